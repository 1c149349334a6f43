using JSON_Export;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class BeamNode : MonoBehaviour
{
    public InputField X_Field;
    public InputField Y_Field;
    public InputField Z_Field;
    // For more control, keep num->display separately
    public static float displayAmp = 5.0f;
    public Transform origin;
    public GameObject myNode;
    
    NumberFormatInfo style = CultureInfo.InvariantCulture.NumberFormat;

    public Vector3 GetCoords()
    {
        Vector3 originalPos = origin.position;
        // May have a parsing problem when decimal separator is a comma
        float x_f = float.Parse(X_Field.text, style) + originalPos.x;
        float y_f = float.Parse(Y_Field.text, style)+originalPos.y;
        float z_f = float.Parse(Z_Field.text, style)+originalPos.z;
        Vector3 coords = new Vector3(x_f, y_f, z_f);
        return coords;
    }
    public void CreateNode()
    {
        Vector3 coords = GetCoords();

        // In the scene, y is mirrored and everything is scaled: model (1, 2, 0) sits at (5, -10,
        // 0). The export below keeps the model values.
        myNode = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // Transforms node location before displaceing in scene
        myNode.transform.position = new Vector3(coords.x, -1f * coords.y, coords.z)*displayAmp;
        myNode.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);

        // Custom tag 
        myNode.tag = "Beam Node";
        // Node Count
        int nodeCount = GameObject.FindGameObjectsWithTag("Beam Node").Length;
        // The tag is already set, so the count includes this node; the first one is "Node 1" while
        // its ID is 0.
        myNode.name = "Node " + nodeCount.ToString();

        // Add Beam Node Properties and Selection    
        myNode.AddComponent<BeamNodeSelection>();
        myNode.AddComponent<BeamNodeProperties>();
        BeamNodeProperties props = myNode.GetComponent<BeamNodeProperties>();

        
        // Fills Node Properties        
        props.expProps.x = coords.x;
        props.expProps.y = coords.y;
        props.expProps.z = coords.z;
        props.expProps.ID = ExportLists.Nodes.Count;

        // Adding node reference to seperate lists F
        ExportLists.Nodes.Add(myNode);


    }

}
