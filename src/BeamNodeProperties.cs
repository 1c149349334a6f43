/*
 * Per-node selection flag and the node data exported to JSON.
 */
using JSON_Export;
using UnityEngine;

public class BeamNodeProperties : MonoBehaviour
{

    public bool isSelected;


    public Export_NodeProperties expProps = new Export_NodeProperties();
}
