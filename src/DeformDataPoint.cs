/*
 * A hoverable marker that holds one deformation vector. Its mesh stays hidden until the pointer is
 * over it; it then fills the shared data labels with its values and clears them on exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeformDataPoint : MonoBehaviour
{
    private Text Type;
    private Text X_Text;
    private Text Y_Text;
    private Text Z_Text;

    float X_value;
    float Y_value;
    float Z_value;


    string NO_CONTENT = "________";
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        // The labels are found by name once, so they must exist and be active when Start runs.
        Type = GameObject.Find("Type_value").GetComponent<Text>();
        X_Text = GameObject.Find("DX_value").GetComponent<Text>();
        Y_Text = GameObject.Find("DY_value").GetComponent<Text>();
        Z_Text = GameObject.Find("DZ_value").GetComponent<Text>();
    }

    /// <summary>
    /// Values stay zero until this is called.
    /// </summary>
    public void SetValues(float set_X, float set_Y, float set_Z) {
        X_value = set_X;
        Y_value = set_Y;
        Z_value = set_Z;
    }
    private void OnMouseOver()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        Type.text = "Deform";
        X_Text.text = X_value.ToString();
        Y_Text.text = Y_value.ToString();
        Z_Text.text = Z_value.ToString();

    }


    private void OnMouseExit()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        Type.text = NO_CONTENT;
        X_Text.text = NO_CONTENT;
        Y_Text.text = NO_CONTENT;
        Z_Text.text = NO_CONTENT;
    }

}
