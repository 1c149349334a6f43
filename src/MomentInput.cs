/*
 * Turns the X, Y and Z fields into a moment at the selected beam node when the button is clicked.
 * Each frame, Update scans ExportLists.Nodes for a node flagged isSelected and enables the inputs
 * only while one is found. CreateMoment builds the mesh through a temporary MeshGen, wraps it in a
 * holder at the node and rotates the holder toward the entered vector. It then records the moment
 * for export, merging it with an existing entry on the same node, and clears the selection, which
 * disables the inputs again on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MomentInput : MonoBehaviour
{
    public Button inputButton;
    public InputField Mod_X;
    public InputField Mod_Y;
    public InputField Mod_Z;

    GameObject selectedNode;

    void CreateMoment()
    {
        // float.Parse throws on empty or non-numeric text, so all three fields must hold numbers.
        var mod_X = float.Parse(Mod_X.text);
        var mod_Y = float.Parse(Mod_Y.text);
        var mod_Z = float.Parse(Mod_Z.text);

        Vector3 direction = new Vector3(mod_X, mod_Y, mod_Z);
        // A new MeshGen is added each time so its lists start empty, and it is destroyed once the
        // mesh data is copied out.
        MeshGen MomentMesh = gameObject.AddComponent<MeshGen>();
        MomentMesh.GenerateMomentMesh(selectedNode);


        GameObject Moment = new GameObject();
        Moment.AddComponent<MeshFilter>();
        Moment.AddComponent<MeshRenderer>();


        MeshFilter loadFilter = Moment.GetComponent<MeshFilter>();
        MeshRenderer loadRenderer = Moment.GetComponent<MeshRenderer>();

        Moment.tag = "Moment";
        // The count is taken after the tag is set, so it includes this object and the first moment
        // becomes "Moment 1".
        int n = GameObject.FindGameObjectsWithTag("Moment").Length;
        Moment.name = "Moment " + n;
        Moment.layer = 8; //set layer to PointLoad

        loadRenderer.material.color = Color.cyan;
        loadRenderer.material.SetFloat("_Glossiness", 0f);

        Mesh mesh = new Mesh();
        loadFilter.mesh = mesh;
        mesh.vertices = MomentMesh.Verts.ToArray();
        mesh.triangles = MomentMesh.Triangs.ToArray();
        mesh.RecalculateNormals();
        Destroy(MomentMesh);

        // The vertices are in world space and Moment sits at the world origin. Assigning
        // transform.parent keeps that world pose, so rotating the holder, which is placed on the
        // node, turns the arrow about the node.
        GameObject mommentHolder = new GameObject();
        mommentHolder.transform.position = selectedNode.transform.position;
        mommentHolder.name = "Moment Holder " + n;
        Moment.transform.parent = mommentHolder.transform;

        // The arrow is built along +y from the node. Traced through the branches: (0, 5, 0)
        // reaches the last branch with both angles 0; (0, -2, 0) gives angleX 180; (3, 0, 0) gives
        // angleX 90; (0, 0, 4) gives angleZ -90 because Mathf.Sign(0) is 1; and (1, 1, 0) takes
        // the z == 0 branch with 45 about z.
        float angleZ = -1 * Mathf.Sign(direction.y) * Mathf.Atan2(direction.z, Mathf.Abs(direction.y)) * 180 / Mathf.PI;
        float angleY = -1 * Mathf.Atan2(direction.z, direction.x) * 180 / Mathf.PI;
        float angleX = Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI;
        //solving for rotation depending on if its a single directional load or a combination
        if (direction.y == 0 && direction.x != 0 && direction.z != 0)
        {
            mommentHolder.transform.rotation = Quaternion.Euler(0, angleY, 90);
        }
        else if (direction.x == 0 && direction.z != 0 && direction.y != 0)
        {
            mommentHolder.transform.rotation = Quaternion.Euler(-1 * Mathf.Atan2(direction.z, direction.y) * 180 / Mathf.PI, 0, 0);
        }
        else if (direction.z == 0 && direction.x != 0 && direction.y != 0)
        {
            mommentHolder.transform.rotation = Quaternion.Euler(0, 0, angleX);
        }
        else
        {
            mommentHolder.transform.rotation = Quaternion.Euler(angleZ, 0, angleX);
        }

        Moment.AddComponent<MomentProperties>();
        MomentProperties momentProps = Moment.GetComponent<MomentProperties>();
        momentProps.expProps.NodeID = selectedNode.GetComponent<BeamNodeProperties>().expProps.ID;
        momentProps.expProps.Vector = direction;

        bool isNode = false;
        // The first stored moment with the same NodeID has this vector added to its Vector, and
        // this object is then kept out of ExportLists.Moment while remaining in the scene.
        foreach (var M in ExportLists.Moment)
        {
            JSON_Export.Export_MomentProperties momProp = M.GetComponent<MomentProperties>().expProps;
            int expID = momProp.NodeID;
            if (momentProps.expProps.NodeID == expID)
            {
                momProp.Vector += momentProps.expProps.Vector;
                isNode = true;
                break;
            }
        }
        if (!isNode)
        {
            ExportLists.Moment.Add(Moment);
        }

        // Reset to original state
        selectedNode.GetComponent<MeshRenderer>().material.color = Color.white;
        // Clearing isSelected lets the next Update reset selectedNode unless another node is
        // selected.
        var tempProps = selectedNode.GetComponent<BeamNodeProperties>();
        tempProps.isSelected = false;
        BeamDrawer.selectedNodes.Clear();
    }

    // Start is called before the first frame update
    void Start()
    {
        // CreateMoment runs on each click, and Update keeps the button disabled while no node is
        // selected.
        inputButton.onClick.AddListener(CreateMoment);
    }

    // Update is called once per frame
    void Update()
    {
        if (selectedNode != null)
        {
            Mod_X.interactable = true;
            Mod_Y.interactable = true;
            Mod_Z.interactable = true;
            inputButton.interactable = true;
        }
        else
        {
            Mod_X.interactable = false;
            Mod_Y.interactable = false;
            Mod_Z.interactable = false;
            inputButton.interactable = false;
        }
        //traversing exp[ort list to see if there already exists a node with selected
        //ID's, if found it is selected
        if (ExportLists.Nodes != null)
        {
            // selectedNode ends as the first node in list order with isSelected set, or null if
            // none is set; an empty or null list leaves it unchanged.
            foreach (var N in ExportLists.Nodes)
            {
                BeamNodeProperties props = N.GetComponent<BeamNodeProperties>();
                if (props.isSelected)
                {
                    selectedNode = N;
                    break;
                }
                else { selectedNode = null; }
            }
        }
    }
}
