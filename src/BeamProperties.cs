using JSON_Export;
using UnityEngine;

public class BeamProperties : MonoBehaviour
{
    // Changed props to NonSerialized, so that GameObjects don't appear in the export
    [System.NonSerialized]
    public bool isSelected;
    [System.NonSerialized]
    public GameObject StartNode;
    [System.NonSerialized]
    public GameObject EndNode;
    [System.NonSerialized]
    public float lenght;
    [System.NonSerialized]
    public Vector3 beamVector;
    [System.NonSerialized]
    public float angle_y;
    [System.NonSerialized]
    public float angle_z;
    public Export_BeamProperties expProps = new Export_BeamProperties();

    // Start is called before the first frame update
    void Start()
    {
        // These are the same angles BeamDrawer gives the collider, in degrees.
        angle_y = -Mathf.Rad2Deg * Mathf.Atan2(beamVector.z, beamVector.x);
        angle_z = Mathf.Rad2Deg * Mathf.Atan2(beamVector.y, Mathf.Sqrt(Mathf.Pow(beamVector.x, 2) + Mathf.Pow(beamVector.z, 2)));
        // Start runs after DrawBeam has filled StartNode and EndNode. IndexOf gives -1 for a node
        // not in ExportLists.Nodes.
        expProps.StartNode = ExportLists.Nodes.IndexOf(StartNode);
        expProps.EndNode = ExportLists.Nodes.IndexOf(EndNode);
    }

}
