/*
 * Lets the user pick a beam by clicking it, then attach a linearly varying distributed load to
 * that beam from UI fields. Update raycasts on each left mouse release and toggles the clicked
 * beam's selection along with a copied coordinate system marker. It enables the load controls
 * tagged with targetTag only while a beam is selected. CreateLoad is wired to inputButton in
 * Start: it builds the load mesh, places it under a rotated holder, records it in
 * ExportLists.DistributedLoads and clears the selection. selectedBeam and selectedBeam_props are
 * the state both paths share.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class DistributedLoadInput : MonoBehaviour
{
    /// <summary>
    /// The name of the active toggle's GameObject is the load direction; CreateLoad compares it
    /// with "Z", and DistributedLoadProperties maps "X", "Y" and "Z" to axes.
    /// </summary>
    public  ToggleGroup load_selector;                

    /// <summary>
    /// Read with float.Parse in CreateLoad, so text that is not a number throws FormatException
    /// there.
    /// </summary>
    public  InputField iValueField;
    public  InputField eValueField;

    public  Button  inputButton;

    /// <summary>
    /// Filled in Start with Resources.FindObjectsOfTypeAll, so inactive objects are included;
    /// Update filters them by targetTag.
    /// </summary>
    private InputField[]    InputFields; 
    private Toggle[]        Toggles;
    private Button[]        Buttons;

    /// <summary>
    /// Set by a click on a beam and cleared on deselection or after CreateLoad; while null, the
    /// load controls are disabled.
    /// </summary>
    private GameObject  selectedBeam;
    private GameObject  CoordinateSystem;

    private BeamProperties selectedBeam_props;

    private string  targetTag = "DistributedLoad_Content";


    public void CreateLoad()
    {
        // get active toggle
        Toggle  active_load     = load_selector.ActiveToggles().First();

        // transfer toggle name to different variable
        string  load_direction = active_load.name;

        // get selected beams start position
        Vector3 load_startpos    = selectedBeam_props.StartNode.transform.position;

        // get selected beams script
        BeamProperties  beamtemp = selectedBeam.GetComponent<BeamProperties>();

        // get lenght of beam
        float l = beamtemp.lenght * BeamNode.displayAmp;

        // get inital and end value
        float v1 = float.Parse(iValueField.text);
        float v2 = float.Parse(eValueField.text);

        // generate mesh
        MeshGen generator = gameObject.AddComponent<MeshGen>();
        generator.GenerateDistLoadMesh(load_startpos, l, selectedBeam, v1, v2, load_direction);

        // instantiate mesh gameobject
        GameObject mesh_go = new GameObject();
        mesh_go.AddComponent<MeshFilter>();
        mesh_go.AddComponent<MeshRenderer>();

        MeshFilter      meshfilter      = mesh_go.GetComponent<MeshFilter>();
        MeshRenderer    meshrenderer    = mesh_go.GetComponent<MeshRenderer>();

        // set tag
        mesh_go.tag = "Distributed Load";

        // set name
        int c = GameObject.FindGameObjectsWithTag("Distributed Load").Length;
        mesh_go.name = "Distributed Load " + c.ToString();

        // set layer
        mesh_go.layer = 8;

        // set material
        meshrenderer.material.color = Color.blue;
        meshrenderer.material.SetFloat("_Glossiness", 0.0F);

        // create and define mesh
        Mesh    load_mesh = new Mesh();
        meshfilter.mesh = load_mesh;
        load_mesh.vertices = generator.Verts.ToArray();
        load_mesh.triangles = generator.Triangs.ToArray();
        load_mesh.RecalculateNormals();
        Destroy(generator);

        // get script from selected beam
        BeamProperties  selectedBeamProps = selectedBeam.GetComponent<BeamProperties>();

        // instantiate holder gameobject
        GameObject holder = new GameObject();
        holder.transform.position = load_startpos;
        holder.name = "Distributed Load Holder " + c.ToString();

        // rotate around node        
        mesh_go.transform.parent = holder.transform;
        // The z rotation is applied in the frame already turned by the y rotation; a Z load is
        // then turned a further -90 degrees about the beam's axis.
        holder.transform.Rotate(0f, selectedBeamProps.angle_y, 0f);
        holder.transform.Rotate(0f, 0f, selectedBeamProps.angle_z);

        if (load_direction == "Z")
            holder.transform.RotateAround(load_startpos, selectedBeamProps.beamVector, -90f);

        // create script    
        mesh_go.AddComponent<DistributedLoadProperties>();
        DistributedLoadProperties   props = mesh_go.GetComponent<DistributedLoadProperties>();
        
        // set properties
        props.lenght = l / BeamNode.displayAmp;
        props.local_startPosition = Mathf.Abs(load_startpos.x - selectedBeamProps.StartNode.transform.position.x);
        props.initialValue = v1;
        props.endValue = v2;
        props.local_loadDirection = load_direction;

        props.targetBeam = selectedBeam;

        ExportLists.DistributedLoads.Add(mesh_go);

        //untoggle beam selection
        beamtemp.isSelected = false;
        beamtemp.StartNode.GetComponent<MeshRenderer>().material.color = Color.white;
        selectedBeam.GetComponent<LineRenderer>().material.color = Color.black;
        Destroy(GameObject.Find("Local Coordinate System"));
        selectedBeam = null;
        selectedBeam_props = null;
    }

    private void Start()
    {
        InputFields = Resources.FindObjectsOfTypeAll<InputField>();
        Toggles     = Resources.FindObjectsOfTypeAll<Toggle>();
        Buttons     = Resources.FindObjectsOfTypeAll<Button>();

        inputButton.onClick.AddListener(CreateLoad);
    }

    private void Update()
    {
        Ray         ray     = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit  hit;        

        // Selection changes only on release of the left button, and only when the ray hits an
        // object tagged Beam.
        if (Input.GetMouseButtonUp(0))
        {
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag == "Beam")
                {
                    selectedBeam = hit.transform.gameObject;
                    selectedBeam_props = selectedBeam.GetComponent<BeamProperties>();

                    // A click on an unselected beam selects it and deselects all other beams; a
                    // click on the beam already selected deselects it.
                    if (!selectedBeam_props.isSelected)
                    {
                        // find all Game Objects with the tag "Beam"                   
                        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("Beam");

                        foreach (GameObject o in taggedObjects)
                        {
                            if (o == selectedBeam)
                            {
                                selectedBeam_props.isSelected = true;
                                CoordinateSystem = GameObject.Find("Coordinate System");
                                // The copy of the scene's Coordinate System object is renamed so
                                // that deselection or CreateLoad can find and destroy it.
                                GameObject  tcs = Instantiate(CoordinateSystem, selectedBeam_props.StartNode.transform.position, selectedBeam.transform.rotation);
                                tcs.name = "Local Coordinate System";
                                continue;
                            }

                            BeamProperties  temp = o.GetComponent<BeamProperties>();
                            temp.isSelected = false;
                            temp.StartNode.GetComponent<MeshRenderer>().material.color = Color.white;
                            o.GetComponent<LineRenderer>().material.color = Color.black;
                        }
                    }

                
                    else
                    {
                        Destroy(GameObject.Find("Local Coordinate System"));
                        selectedBeam_props.isSelected = false;
                        selectedBeam_props.StartNode.GetComponent<MeshRenderer>().material.color = Color.white;
                        selectedBeam = null;
                        selectedBeam_props = null;
                    }
                }
            }
        }

        // The interactable state of every tagged button, toggle and input field follows
        // selectedBeam on every frame.
        if (selectedBeam != null)
        {
            foreach (Button button in Buttons)
            {
                if (button.tag == targetTag)
                {
                    button.interactable = true;
                }
            }

            foreach (Toggle toggle in Toggles)
            {
                if (toggle.tag == targetTag)
                {
                    toggle.interactable = true;
                }
            }

            foreach (InputField inputField in InputFields)
            {
                if (inputField.tag == targetTag)
                {
                    inputField.interactable = true;
                }
            }
        }

        else
        {
            foreach (Button button in Buttons)
            {
                if (button.tag == targetTag)
                {
                    button.interactable = false;
                }
            }

            foreach (Toggle toggle in Toggles)
            {
                if (toggle.tag == targetTag)
                {
                    toggle.interactable = false;
                }
            }

            foreach (InputField inputField in InputFields)
            {
                if (inputField.tag == targetTag)
                {
                    inputField.interactable = false;
                }
            }
        }
    }
}
