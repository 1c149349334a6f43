using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class CS_Create : MonoBehaviour
{
    public Dropdown section_type;
    public InputField width_field;
    public InputField heigh_field;
    public InputField radius_field;
    public InputField iY_field;
    public InputField iZ_field;
    public InputField iP_field;
    public InputField area_field;
    public InputField generic_name;

    int SectionCounter;

    NumberFormatInfo style = CultureInfo.InvariantCulture.NumberFormat;
    // Start is called before the first frame update
    void Start()
    {
        SectionCounter = 0;
    }

    public void CreateSection()
    {
        /*
         3 types of dropdown: Rectangular, Circular and Generic
         *Panel setter should have set values for the chosen section type
         *CS_Create should check the type, get the values and add it to corresponding lists
         */

        int type = section_type.value;

        // 3 cases: Rectangular, Circular and Generic
        switch (type)
        {
            // Dropdown indices 0, 1 and 2 must stay Rectangular, Circular and Generic.
            case 0:
                // Parse as float
                // 0.25 -> 0.250
                float width = float.Parse(width_field.text, style) / 1000.0f;
                float height = float.Parse(heigh_field.text, style) / 1000.0f;

                CS_Types.Rectangular section = new CS_Types.Rectangular(width, height, SectionCounter);
                ExportLists.RectangularSections.Add(section);
                break;
            case 1:
                // Millimetres to metres, so 250 becomes 0.25.
                float radius = float.Parse(radius_field.text, style) / 1000.0f;
                CS_Types.Circular circ = new CS_Types.Circular(radius, SectionCounter);
                ExportLists.CircularSections.Add(circ);
                break;
            case 2:
                // e-12 is: mm^4 to m^4
                float iY = float.Parse(iY_field.text, style) / (1000000000000);
                float iZ = float.Parse(iZ_field.text, style) / (1000000000000);
                float iP = float.Parse(iP_field.text, style) / (1000000000000);
                // mm² to m², so 5000 becomes 0.005.
                float Area = float.Parse(area_field.text, style) / (1000000);
                string name = generic_name.text;
                                
                CS_Types.Generic newGeneric = new CS_Types.Generic(iY, iZ, iP, Area, name, SectionCounter);
                ExportLists.GenericSections.Add(newGeneric);
                break;
        }
        // One counter for all types keeps section IDs unique across the lists. A parse failure
        // throws before this, so the counter holds and the popup stays open.
        SectionCounter += 1;
        GetComponent<CS_Popup>().Close();
    }
}
