using UnityEngine;

/// <summary>
/// These guarantee that the lookups in Start find both components.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(BeamNodeProperties))]

public class BeamNodeSelection : MonoBehaviour
{
    /// <summary>
    /// Captured once in Start. On exit this colour is restored only for unselected nodes.
    /// </summary>
    Color m_OriginalColor;

    BeamNodeProperties selector;
    MeshRenderer m_Renderer;

    //Use this to initialize the original color of the material
    private void Start()
    {
        //Fetch the MeshRenderer component from the GameObjectdd
        m_Renderer = GetComponent<MeshRenderer>();
        //Fetch the original color of the GameObject’s material
        m_OriginalColor = m_Renderer.material.color;

        selector = GetComponent<BeamNodeProperties>();
    }

    private void OnMouseOver()
    {

        // Hovering shows cyan when the node is unselected and blue when it is selected.
        if (!selector.isSelected)
        {
            // Changes color if there is no selection
            m_Renderer.material.color = Color.cyan;
        }
        else
        {
            m_Renderer.material.color = Color.blue;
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
