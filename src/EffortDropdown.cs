/*
 * Links its Dropdown to its first three child objects, so that option i shows only child i.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffortDropdown : MonoBehaviour
{
    GameObject PointLoad;
    GameObject Moment;
    GameObject DistrLoad;

    void Start()
    {
        Dropdown            thisDropdown        = gameObject.GetComponent<Dropdown>();
        DropdownTemplate    template            = new DropdownTemplate();

        PointLoad       = gameObject.transform.GetChild(0).gameObject;
        Moment          = gameObject.transform.GetChild(1).gameObject;
        DistrLoad       = gameObject.transform.GetChild(2).gameObject;

        GameObject[] children = { PointLoad, Moment, DistrLoad };

        // The listener fires only when the value changes, so which child shows before the first
        // change is left to the scene.
        thisDropdown.onValueChanged.AddListener(delegate { template.DropdownValueChanged(thisDropdown, children); });

    }
}
