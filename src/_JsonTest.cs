/*
 * Gathers the model from the static export lists into one serializable structure and writes it as
 * indented JSON to save.json in the working directory. It then runs the solver on that file and
 * has ImportedResultsManager read the results. PrintJson fixes the order: initialize the lists,
 * fill them, serialize, write, solve, import.
 */
using JSON_Export;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Solver;

[System.Serializable]
public class _JsonTest : MonoBehaviour
{
    /// <summary>
    /// Each list becomes a top-level JSON array named after its field.
    /// </summary>
    public struct Sys
    {
        public List<Export_NodeProperties> Nodes;
        public List<Export_BeamProperties> Beams;
        public List<Export_LoadProperties> Loads;
        public List<Export_DLoadProperties> DistributedLoads;
        public List<Export_Section> Sections;
        public List<Export_Materials> Materials;
        public List<Export_Links> Links;
    }

    public Sys sys;

    public void PrintJson()
    {



        sys = new Sys();
        string jsPath = Directory.GetCurrentDirectory();
        // Sys is a struct, so InitializeSys works on a copy, and its return value must be assigned
        // back.
        sys = InitializeSys(sys);


        // FillLists also gets a copy, but the lists inside are shared references, so the items it
        // adds land in these same lists.
        FillLists(sys);

        // Ignore drops references that loop back to an object already being written, instead of
        // failing.
        string json = JsonConvert.SerializeObject(sys, Formatting.Indented, new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });
        Debug.Log(json);
        File.WriteAllText(jsPath+"/save.json", json);

        // Runs only after the file is written, since the solver is given save.json as input and
        // results.json as its output name.
        Solver.Solver.Calculate("save.json", "results.json");

        GetComponent<ImportedResultsManager>().Serialize();
    }


    private float[] VectorToArray(Vector3 vector)
    {
        float[] array = new float[3];
        array[0] = vector.x;
        array[1] = vector.y;
        array[2] = vector.z;
        return array;
    }

    public Sys InitializeSys(Sys sys)
    {
        sys.Nodes = new List<Export_NodeProperties>();
        sys.Beams = new List<Export_BeamProperties>();
        sys.Loads = new List<Export_LoadProperties>();
        sys.DistributedLoads = new List<Export_DLoadProperties>();
        sys.Sections = new List<Export_Section>();
        sys.Materials = new List<Export_Materials>();
        sys.Links = new List<Export_Links>();

        return sys;
    }
    /// <summary>
    /// Reads the solver output from the working directory; File.ReadAllText throws if the file does
    /// not exist yet.
    /// </summary>
    public string GetJSONResult()
    {
        string path = Directory.GetCurrentDirectory() + "/results.json";
        string result = File.ReadAllText(path);
        return result;
    }
    public void FillLists(Sys sys)
    {
        //Nodes & Beams
        foreach (GameObject node in ExportLists.Nodes)
        {
            // Node and beam export data are taken as they are; beam start and end indices come
            // from positions in ExportLists.Nodes.
            sys.Nodes.Add(node.GetComponent<BeamNodeProperties>().expProps);
        }
        foreach (GameObject beam in ExportLists.Beams)
        {
            sys.Beams.Add(beam.GetComponent<BeamProperties>().expProps);
        }

        //Point Loads
        foreach (GameObject load in ExportLists.PointLoads)
        {
            Export_LoadProperties expLoadProperties = new Export_LoadProperties();
            expLoadProperties.Node = load.GetComponent<PLoadProperties>().expProps.NodeID;
            expLoadProperties.Forces = VectorToArray(load.GetComponent<PLoadProperties>().expProps.Vector);
            // Each point load becomes a load entry with zero moments; a later moment on the same
            // node fills these in.
            expLoadProperties.Moments = VectorToArray(Vector3.zero);
            sys.Loads.Add(expLoadProperties);
        }

        //Moments
        foreach (GameObject moment in ExportLists.Moment)
        {
            // Merges a moment into the first load entry with the same node ID, e.g. a force and a
            // moment both on node 3 give one entry; otherwise it adds an entry with zero forces.
            bool loadcreated = false;
            foreach (Export_LoadProperties load in sys.Loads)
            {
                if (load.Node == moment.GetComponent<MomentProperties>().expProps.NodeID)
                {
                    load.Moments = VectorToArray(moment.GetComponent<MomentProperties>().expProps.Vector);
                    loadcreated = true;
                    break;
                }
            }

            if (!loadcreated)
            {
                Export_LoadProperties expLoadProperties = new Export_LoadProperties();
                expLoadProperties.Node = moment.GetComponent<MomentProperties>().expProps.NodeID;
                expLoadProperties.Moments = VectorToArray(moment.GetComponent<MomentProperties>().expProps.Vector);
                expLoadProperties.Forces = VectorToArray(Vector3.zero);
                sys.Loads.Add(expLoadProperties);
            }
        }

        //distributed loads
        foreach (GameObject dLoad in ExportLists.DistributedLoads)
        {
            sys.DistributedLoads.Add(dLoad.GetComponent<DistributedLoadProperties>().expProps);
        }



        //materials and sections
        Export_Materials mat_json = new Export_Materials();
        // This one fixed material is exported regardless of the material names set on beams.
        mat_json.Name = "Steel";
        mat_json.E = 200000;
        mat_json.Poisson = 0.3f;
        sys.Materials.Add(mat_json);

        // All three section kinds go into one Sections list and are told apart by Type; their IDs
        // come from the counter that CS_Create increments after each section.
        foreach (CS_Types.Rectangular rec in ExportLists.RectangularSections)
        {
            Export_RSectionProperties new_rec = new Export_RSectionProperties();
            new_rec.ID = rec.ID;
            new_rec.Type = "Rectangular";
            new_rec.Height = rec.height;
            new_rec.Width = rec.width;
            sys.Sections.Add(new_rec);
        }

        foreach (CS_Types.Circular rec in ExportLists.CircularSections)
        {
            Export_CSectionProperties new_circ = new Export_CSectionProperties();
            new_circ.ID = rec.ID;
            new_circ.Type = "Circular";
            new_circ.Radius = rec.radius;
            sys.Sections.Add(new_circ);
        }

        foreach (CS_Types.Generic rec in ExportLists.GenericSections)
        {
            Export_GSectionProperties new_gen = new Export_GSectionProperties();
            new_gen.ID = rec.ID;
            new_gen.Type = "Generic";
            new_gen.Area = rec.Area;
            new_gen.InertiaY = rec.InertiaY;
            new_gen.InertiaZ = rec.InertiaZ;
            new_gen.PolarInertia = rec.PolarInertia;
            sys.Sections.Add(new_gen);
        }

        // Links are copied over unchanged.
        foreach (Export_Links exp in ExportLists.Links)
        {
            sys.Links.Add(exp);
        }
    }

}
