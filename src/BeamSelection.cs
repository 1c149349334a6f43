using UnityEngine;

public class BeamSelection : MonoBehaviour
{
    Color m_OriginalColor;

    BeamProperties selector;
    LineRenderer m_Renderer;
    MeshRenderer nodeRenderer;

    //Use this to initialize the original color of the material
    private void Start()
    {
        //Fetch the MeshRenderer component from the GameObjectdd
        m_Renderer = GetComponent<LineRenderer>();
        //Fetch the original color of the GameObject’s material
        m_OriginalColor = m_Renderer.material.color;

        selector = GetComponent<BeamProperties>();
        // The start node is fixed at Start. A selected beam on hover turns green and this node
        // turns red.
        GameObject tempNode = selector.StartNode;
        nodeRenderer = tempNode.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Mouse events reach this through the BoxCollider that BeamDrawer adds.
    /// </summary>
    private void OnMouseOver()
    {

        if (!selector.isSelected)
        {
            // Changes color if there is no selection
            m_Renderer.material.color = Color.cyan;
        }
        else
        {
            m_Renderer.material.color = Color.green;
            nodeRenderer.material.color = Color.red;
        }
    }

    private void OnMouseExit()
    {
        // If not selected, return original color, so that it can be recolored back when beam is drawn
        // *Else* case is handled in beam drawer
        if (!selector.isSelected)
        {
            m_Renderer.material.color = m_OriginalColor;
        }
    }
}
