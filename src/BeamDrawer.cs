using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Turns two clicked nodes into a beam and registers it in ExportLists.Beams.
/// </summary>
public class BeamDrawer : MonoBehaviour
{
    // Update is called once per frame

    public static List<GameObject> selectedNodes = new List<GameObject>();

    public GameObject Exports;
    void Update()
    {
        // Only Beam Nodes can be chosen by clicking
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Selection fires when the left button is released over a collider.
        if (Input.GetMouseButtonUp(0) && Physics.Raycast(ray, out hit))
        {
            if (hit.transform.tag == "Beam Node")
            {
                BeamNodeProperties props = hit.transform.gameObject.GetComponent<BeamNodeProperties>();
                // Only selects the same Beam Node once (Doesn't make sense to do otherwise)
                if (!selectedNodes.Contains(hit.transform.gameObject))
                {
                    // Basically, just change the color of selected nodes             
                    props.isSelected = true;
                    // Only allows for 2 nodes to be selected at a time
                    if (selectedNodes.Count < 2)
                    {
                        selectedNodes.Add(hit.transform.gameObject);
                    }

                }
                // Execute deselection when the same node is clicked twice
                else
                {
                    // Deselects node
                    props.isSelected = false;
                    // Removes it from the pendent beams
                    selectedNodes.Remove(hit.transform.gameObject);
                }
            }
        }
        // When 2 nodes are selected, drawn a Beam based on those nodes
        if (selectedNodes != null)
        {
            // The beam is drawn in the same frame the second node is picked, so a selection never
            // holds more than two nodes.
            if (selectedNodes.Count == 2)
            {
                DrawBeam(selectedNodes[0], selectedNodes[1]);
                // When the beam is drawn, deselect both nodes
                foreach (GameObject node in selectedNodes)
                {
                    BeamNodeProperties props = node.GetComponent<BeamNodeProperties>();
                    props.isSelected = false;

                    MeshRenderer UnselectedColor = node.GetComponent<MeshRenderer>();
                    // Set directly, since BeamNodeSelection leaves a selected node's colour alone
                    // on mouse exit.
                    UnselectedColor.material.color = Color.white;
                }
                // Clear pendent beams
                selectedNodes.Clear();
            }
        }
    }

    private void DrawBeam(GameObject start, GameObject end)
    {

        Vector3 st_pos = start.transform.position;
        Vector3 ed_pos = end.transform.position;

        GameObject beam = new GameObject();
        beam.transform.position = st_pos;
        // custom tag
        beam.tag = "Beam";
        // The count already includes this beam, so the first beam is "Beam 0" with ID 0.
        int beamCount = GameObject.FindGameObjectsWithTag("Beam").Length-1;
        beam.name="Beam "+beamCount.ToString();


        beam.AddComponent<LineRenderer>();
        LineRenderer lineRenderer = beam.GetComponent<LineRenderer>();
        lineRenderer.numCapVertices = 90;
        lineRenderer.material.color = Color.black;
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        lineRenderer.SetPosition(0, st_pos);
        lineRenderer.SetPosition(1, ed_pos);


        beam.AddComponent<BeamProperties>();
        BeamProperties beamProps = beam.GetComponent<BeamProperties>();
        beamProps.StartNode = start;
        beamProps.EndNode = end;
        beamProps.beamVector = (ed_pos - st_pos).normalized;
        // Length is kept in model units, so nodes 10 scene units apart give 2.
        beamProps.lenght = (ed_pos - st_pos).magnitude/BeamNode.displayAmp;
        beamProps.expProps.ID = beamCount;



        beam.AddComponent<BeamSelection>();
        beam.AddComponent<BoxCollider>();
        BoxCollider beamCollider = beam.GetComponent<BoxCollider>();
        // box collider size = beamAmp*length
        beamCollider.size = new Vector3(beamProps.lenght * BeamNode.displayAmp, 0.1f, 0.1f);
        // test to position box collider in the middle of the beam
        beamCollider.center = Vector3.zero;
        // This is the beam's own transform, so the beam object moves to the midpoint. The line
        // positions are world-space and stay put.
        beamCollider.transform.position = (ed_pos + st_pos) / 2;
        //test to angle the box colider

        float Y_angle = -Mathf.Rad2Deg * Mathf.Atan2(beamProps.beamVector.z, beamProps.beamVector.x);
        // The pair turns local x onto the beam; for example, a beam along +z gives Y -90 and Z 0.
        float Z_angle = Mathf.Rad2Deg * Mathf.Atan2(beamProps.beamVector.y, Mathf.Sqrt(Mathf.Pow(beamProps.beamVector.x, 2) + Mathf.Pow(beamProps.beamVector.z, 2)));
        beamCollider.transform.Rotate(0f, Y_angle, Z_angle);

        // The index in this list is what _DeformTest takes as BeamID.
        ExportLists.Beams.Add(beam);
    }
}
