/*
 * Each frame shows either the diagrams panel or the deformation panel, depending on the text of
 * the Type_value label, which hover handlers such as DeformDataPoint overwrite.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataPanel : MonoBehaviour
{

    private Text Type_value;
    private GameObject Diagrams;
    private GameObject Deforms;
    // Start is called before the first frame update
    void Start()
    {
        Type_value = GameObject.Find("Type_value").GetComponent<Text>();


        Diagrams = GameObject.Find("Diagrams");
        Deforms = GameObject.Find("Deforms");

    }

    // Update is called once per frame
    void Update()
    {
        switch (Type_value.text)
        {
            case "Shear Force":
            case "Bending Moment":
                Diagrams.SetActive(true);
                Deforms.SetActive(false);
                break;
            case "Deform":
                Diagrams.SetActive(false);
                Deforms.SetActive(true);
                break;
            // Any other text, such as the placeholder written on mouse exit, leaves both panels as
            // they were.
            default:
                break;
        }
    }
}
