using UnityEngine;
using UnityEngine.UI;

public class CS_Popup : MonoBehaviour
{
    // Popup to open cross sections
    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // CS_Create calls this once a section has been added.
        gameObject.SetActive(false);
    }

}
