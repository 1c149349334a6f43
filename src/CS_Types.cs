using UnityEngine;

public class CS_Types : MonoBehaviour

{
    // First, create the skeleton class for all cross sections
    
    public class Sections
    {
        // Name for Dropdown selection and exporting
        public string name;
        //ID for exporting and selection
        public int ID;
        
    }

    // Rectangular, the easiest
    public class Rectangular : Sections
    {
        public float width;
        public float height;
        // Use Meters
        public Rectangular(float w, float h, int SectionID)
        {
            width = w;
            height = h;
            ID = SectionID;
            // Built from metre values, so 0.25 by 0.5 gives "Rectangular0.25x0.5". FindSectionID
            // relies on this prefix and the exact name.
            name = $"Rectangular{width}x{height}";
        }
    }

    public class Circular : Sections
    {
        // Radius only
        public float radius;

        public Circular(float r, int SectionID)
        {
            radius = r;
            ID = SectionID;
            // The "Circular" prefix is what FindSectionID uses to search this list.
            name = $"Circular{radius}";
        }
    }

    public class Generic : Sections
    {
        public float InertiaY;
        public float InertiaZ;
        public float PolarInertia;
        public float Area;

        public Generic(float iY, float iZ, float iP, float area, string n, int SectionID)
        {
            InertiaY = iY;
            InertiaZ = iZ;
            PolarInertia = iP;
            Area = area;
            // User text. FindSectionID treats any name without the other prefixes as generic.
            name = n;
            ID = SectionID;
        }
    }
}
