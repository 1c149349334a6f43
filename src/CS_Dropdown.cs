/*
 * Wires the cross-section type dropdown to its three parameter panels, passing the dropdown and
 * the panels to a DropdownTemplate on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CS_Dropdown : MonoBehaviour
{

    // Cross Section creator panel containers (CS Params)
    GameObject Retangular;
    GameObject Circular;
    GameObject Generic;

    
    // Start is called before the first frame update
    void Start()
    {
        Dropdown thisDropdown = gameObject.GetComponent<Dropdown>();
        DropdownTemplate template = new DropdownTemplate();
        
        // Child order must match dropdown order (0 rectangular, 1 circular, 2 generic), which
        // CS_Create also relies on.
        Retangular = gameObject.transform.GetChild(0).gameObject;
        Circular = gameObject.transform.GetChild(1).gameObject;
        Generic = gameObject.transform.GetChild(2).gameObject;

        GameObject[] children = new GameObject[3] { Retangular, Circular, Generic};
        thisDropdown.onValueChanged.AddListener(delegate { 
            template.DropdownValueChanged(thisDropdown, children); }
            );
    }
}
