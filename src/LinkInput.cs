using JSON_Export;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places a support of the chosen type at the selected node and adds its record to
/// ExportLists.Links.
/// </summary>
public class LinkInput : MonoBehaviour
{
    public Button inputButton;
    public Dropdown linkType;

    GameObject selectedNode;

    void CreateLink()
    {
        int nodeID = selectedNode.GetComponent<BeamNodeProperties>().expProps.ID;
        string type = linkType.options[linkType.value].text;

        // "Support X" to "Support Z" hold the translation along the axis of their last letter.
        if (type == "Fixed Support")
            ExportLists.Links.Add(new Export_FSup(nodeID));
        else if (type == "Mount")
            ExportLists.Links.Add(new Export_Mount(nodeID));
        else
            ExportLists.Links.Add(new Export_Sup(type[type.Length - 1], nodeID));

        // The marker sits below the node, not over it, so the node stays clickable.
        GameObject link = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        link.tag = "Link";
        int n = GameObject.FindGameObjectsWithTag("Link").Length;
        link.name = "Link " + n;
        link.transform.position = selectedNode.transform.position + new Vector3(0f, 0.3f, 0f);
        link.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        link.GetComponent<MeshRenderer>().material.color = Color.green;

        // Reset to original state
        selectedNode.GetComponent<MeshRenderer>().material.color = Color.white;
        selectedNode.GetComponent<BeamNodeProperties>().isSelected = false;
        BeamDrawer.selectedNodes.Clear();
    }

    void Start()
    {
        inputButton.onClick.AddListener(CreateLink);
    }

    void Update()
    {
        // As in PointLoadInput, the previous frame's selection sets the inputs, and the scan below
        // finds the one for the next frame.
        linkType.interactable = selectedNode != null;
        inputButton.interactable = selectedNode != null;

        selectedNode = null;
        foreach (var N in ExportLists.Nodes)
        {
            if (N.GetComponent<BeamNodeProperties>().isSelected)
            {
                selectedNode = N;
                break;
            }
        }
    }
}
