/*
 * Creates a red point-load arrow at the selected beam node from the three vector fields when the
 * button is clicked. Each frame, Update looks through ExportLists.Nodes for the first node flagged
 * isSelected and enables the fields and button only while there is one. CreatePointLoad builds the
 * arrow with a throwaway MeshGen, puts it under a holder placed on the node and turns the holder
 * to the entered vector. It then stores the load for export and deselects the node.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointLoadInput : MonoBehaviour
{
    public Button inputButton;
    public InputField Mod_X;
    public InputField Mod_Y;
    public InputField Mod_Z;

    GameObject selectedNode;

    void CreatePointLoad()
    {
        // Each field must parse as a float; otherwise float.Parse throws before anything is
        // created.
        var mod_X = float.Parse(Mod_X.text);
        var mod_Y = float.Parse(Mod_Y.text);
        var mod_Z = float.Parse(Mod_Z.text);

        Vector3 direction = new Vector3(mod_X, mod_Y, mod_Z);
        MeshGen LoadArrow = gameObject.AddComponent<MeshGen>();
        // GeneratePointLoadMesh does not clear Verts, so each load needs a new MeshGen, which is
        // destroyed after its lists are copied into the Mesh.
        LoadArrow.GeneratePointLoadMesh(selectedNode);


        GameObject PointLoad = new GameObject();
        PointLoad.AddComponent<MeshFilter>();
        PointLoad.AddComponent<MeshRenderer>();


        MeshFilter loadFilter = PointLoad.GetComponent<MeshFilter>();
        MeshRenderer loadRenderer = PointLoad.GetComponent<MeshRenderer>();

        PointLoad.tag = "Point Load";
        // The count is taken after tagging, so n includes the new object, numbering starts at 1,
        // and the holder reuses n.
        int n = GameObject.FindGameObjectsWithTag("Point Load").Length;
        PointLoad.name = "Point Load " + n;
        PointLoad.layer = 8; //set layer to PointLoad

        loadRenderer.material.color = Color.red;
        loadRenderer.material.SetFloat("_Glossiness", 0f);

        Mesh mesh = new Mesh();
        loadFilter.mesh = mesh;
        mesh.vertices = LoadArrow.Verts.ToArray();
        mesh.triangles = LoadArrow.Triangs.ToArray();
        mesh.RecalculateNormals();
        Destroy(LoadArrow);

        // The vertices were generated at the node's world position while PointLoad stays at the
        // world origin. Parenting through transform.parent keeps it in place, and the holder on
        // the node becomes the pivot for the rotation below.
        GameObject loadHolder = new GameObject();
        loadHolder.transform.position = selectedNode.transform.position;
        loadHolder.name = "Point Load Holder " + n;
        PointLoad.transform.parent = loadHolder.transform;

        // Traced cases: (0, -10, 0) falls to the last branch with angleX 180, flipping the arrow;
        // (2, 0, 2) takes the y == 0 branch with angleY -45 and 90 about z; (0, 3, 3) takes the x
        // == 0 branch at -45 about x; and (0, 0, 0) ends unrotated.
        float angleZ = -1 * Mathf.Sign(direction.y) * Mathf.Atan2(direction.z, Mathf.Abs(direction.y)) * 180 / Mathf.PI;
        float angleY = -1 * Mathf.Atan2(direction.z, direction.x) * 180 / Mathf.PI;
        float angleX = Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI;
        //solving for rotation depending on if its a single directional load or a combination
        if (direction.y == 0 && direction.x != 0 && direction.z != 0)
        {
            loadHolder.transform.rotation = Quaternion.Euler(0, angleY, 90);
        }
        else if (direction.x == 0 && direction.z != 0 && direction.y != 0)
        {
            loadHolder.transform.rotation = Quaternion.Euler(-1 * Mathf.Atan2(direction.z, direction.y) * 180 / Mathf.PI, 0, 0);
        }
        else if (direction.z == 0 && direction.x != 0 && direction.y != 0)
        {
            loadHolder.transform.rotation = Quaternion.Euler(0, 0, angleX);
        }
        else
        {
            loadHolder.transform.rotation = Quaternion.Euler(angleZ, 0, angleX);
        }

        PointLoad.AddComponent<PLoadProperties>();
        PLoadProperties loadProps = PointLoad.GetComponent<PLoadProperties>();
        loadProps.expProps.NodeID = selectedNode.GetComponent<BeamNodeProperties>().expProps.ID;
        loadProps.expProps.Vector = direction;

        //checking if there already exists a point load with the same Node ID, if it does the vectors are added.
        bool isNode = false;
        // The first stored load with a matching NodeID has this vector added to its Vector, and
        // the new PointLoad is then not added to the list.
        foreach (var P in ExportLists.PointLoads)
        {
            JSON_Export.Export_PLoadProperties pLoadProp = P.GetComponent<PLoadProperties>().expProps;
            int expID = pLoadProp.NodeID;
            if (loadProps.expProps.NodeID == expID)
            {
                pLoadProp.Vector += loadProps.expProps.Vector;
                isNode = true;
                break;
            }
        }
        if (!isNode)
        {
            ExportLists.PointLoads.Add(PointLoad);
        }

        // Reset to original state
        selectedNode.GetComponent<MeshRenderer>().material.color = Color.white;
        // Turning isSelected off lets the next Update set selectedNode to null, which disables the
        // inputs unless another node is also selected.
        var tempProps = selectedNode.GetComponent<BeamNodeProperties>();
        tempProps.isSelected = false;
        BeamDrawer.selectedNodes.Clear();
    }

    // Start is called before the first frame update
    void Start()
    {
        inputButton.onClick.AddListener(CreatePointLoad);

    }

    // Update is called once per frame
    void Update()
    {
        // Every input is toggled each frame from whether a node is selected, so CreatePointLoad
        // can only be clicked while one is selected.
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
            // The loop stops at the first selected node; each unselected node before it resets
            // selectedNode to null, so a full pass with none selected leaves it null. An empty
            // list keeps the previous value.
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
