/*
 * Shows one diagram point's stored type, x and value in three shared UI texts while the mouse is
 * over its collider, revealing its mesh only during hover.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiagramDataPoint : MonoBehaviour
{
    public Text Type;
    private string type_value;

    public Text localX;
    private float localX_value;

    public Text Value;
    private float value_value;

    private string NO_CONTENT = "________";
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        // Overrides any Inspector-assigned references by name lookup; the named objects must exist
        // when Start runs.
        Type = GameObject.Find("Type_value").GetComponent<Text>();
        localX = GameObject.Find("LocalX_value").GetComponent<Text>();
        Value = GameObject.Find("Value_value").GetComponent<Text>();
    }

    public void SetValues(string set_type, float set_localX, float set_Value)
    {
        localX_value = set_localX;
        value_value = set_Value;
        type_value = set_type;
    }

    private void OnMouseOver()
    {
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        Type.text = type_value;
        localX.text = (localX_value).ToString();
        Value.text = (value_value).ToString();
    }

    private void OnMouseExit()
    {
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        // Every point writes the same texts, so the latest hover or exit decides what they show.
        Type.text = NO_CONTENT;
        localX.text = NO_CONTENT;
        Value.text = NO_CONTENT;
    }
}
