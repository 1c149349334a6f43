/*
 * Applies the section and material chosen in three dropdowns to one beam or to every beam.
 * SetBeamProperties reads the selected option texts. FindSectionID turns the section name into an
 * ID by searching the export list for that section type. PropertySetter then writes the ID and the
 * material name into the beam's export properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeamPropsSetter : MonoBehaviour
{
    public Dropdown beamSelector;
    public Dropdown materialSelector;
    public Dropdown csSelector;

    /// <summary>
    /// Returns the ID of the first section whose name equals sectionName exactly, or -1 when none
    /// matches; the substring test only picks which list to search, e.g. "Rectangular0.2x0.4" is
    /// looked up among the rectangular sections.
    /// </summary>
    private int FindSectionID(string sectionName)
    {
        int sectionID = -1;
        if (sectionName.Contains("Rectangular"))
        {
            foreach (CS_Types.Rectangular section in ExportLists.RectangularSections)
            {
                if (section.name == sectionName)
                {
                    sectionID = section.ID;
                    break;
                }
            }
        }
        else if (sectionName.Contains("Circular"))
        {
            foreach (CS_Types.Circular section in ExportLists.CircularSections)
            {
                if (section.name == sectionName)
                {
                    sectionID = section.ID;
                    break;
                }
            }
        }
        else
        {
            // A name with neither type word is looked up among generic sections, whose names are
            // typed in by the user.
            foreach (CS_Types.Generic section in ExportLists.GenericSections)
            {
                if (section.name == sectionName)
                {
                    sectionID = section.ID;
                    break;
                }
            }
        }
        return sectionID;
    }

    public void PropertySetter(GameObject beam, int sectionID, string material)
    {
        BeamProperties beamProps = beam.GetComponent<BeamProperties>();
        beamProps.expProps.Section = sectionID;
        beamProps.expProps.Material = material;
    }
    public void SetBeamProperties()
    {
        
        string beamName = beamSelector.options[beamSelector.value].text; 
        /*
         * if   beam is not none:
         *          if  beam != "All beams":
         *              Set props for specific beam
         *          else:
         *              Set properties for every beam in ExportLists  
         */

        if (beamName!="None")
        {
            // Options Text
            string materialName = materialSelector.options[materialSelector.value].text;
            string sectionName = csSelector.options[csSelector.value].text;
            int sectionID=FindSectionID(sectionName);

            if (beamName!="All beams")
            {
                // Beam names such as "Beam 0" are the GameObject names given when beams are drawn,
                // so Find resolves the dropdown text to the beam object.
                GameObject beam = GameObject.Find(beamName);
                PropertySetter(beam, sectionID, materialName);
            }
            else
            {
                foreach (GameObject beam in ExportLists.Beams)
                {
                    PropertySetter(beam, sectionID, materialName);
                }
            }

        }
        

        
    }

}
