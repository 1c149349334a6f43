/*
 * Shows only the object whose index matches a dropdown's selected option and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownTemplate
{
    public void DropdownValueChanged(Dropdown change, GameObject[] relevantChildren)
    {
        int count = change.options.Count;
        int selected = change.value;

        // The loop only checks that the selection lies within the option count; selection 1 of 3
        // activates objects[1] and deactivates every other entry.
        for (int i = 0; i < count; i++)
        {
            if (selected == i)
            {
                MakeOnlyTargetActive(i, relevantChildren);
                break;
            }
        }
    }

    public void MakeOnlyTargetActive(int target, GameObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            if (i == target)
            {
                objects[i].SetActive(true);
            }

            else
            {
                objects[i].SetActive(false);
            }
        }
    }
}
