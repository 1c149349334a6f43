/*
 * Loads analysis results from a JSON file into per-element polynomial coefficient lists and draws
 * them in the scene, either as deformed elastic lines or as filled force and moment diagrams along
 * each beam. Serialize must run first. It fills the lists, clears the plotted flags, hides loads
 * and links, and rebuilds the five empty parent groups that the plot methods attach their charts
 * to. Each public plot method activates its own group, deactivates the other four, and builds its
 * charts only once per loaded result set, guarded by its flag. Beam geometry comes from
 * BeamProperties components looked up through ExportLists.Beams by element ID.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using JSON_Export;

public class ImportedResultsManager : MonoBehaviour
{
    public GameObject ResultPanel;
    public GameObject TabbedPanel;

    /// <summary>
    /// Replaced by each Serialize call with the contents of results.json.
    /// </summary>
    public ImportedResults results = new ImportedResults();

    /// <summary>
    /// BeamIDs and the coefficient lists below are parallel: index t in each refers to the same
    /// element, in the order of results.Elements.
    /// </summary>
    private List<int> BeamIDs;
    private List<float[]> NodalDisplacements;


    List<float[]> yDeformCoefs;
    List<float[]> yBendingDiagramCoefs;
    List<float[]> yShearDiagramCoefs;

    List<float[]> zDeformCoefs;
    List<float[]> zBendingDiagramCoefs;
    List<float[]> zShearDiagramCoefs;

    List<float[]> xDeformCoefs;
    List<float[]> NormalDiagramCoefs;
    List<float[]> TorsionDiagramCoefs;

    /// <summary>
    /// Set from BeamIDs.Count in Serialize and used as the loop bound of every plot method.
    /// </summary>
    int numElements;

    public GameObject Diag_Data;
    public GameObject Deform_Data;

    public Material testMat;

    /// <summary>
    /// Each flag is set once its chart family is built; Serialize clears them so the next request
    /// rebuilds from the new results.
    /// </summary>
    public bool SD_plotted;
    public bool BD_plotted;
    public bool EL_plotted;

    public bool ND_plotted;
    public bool TD_plotted;

    public GameObject ElasticLines;

    public GameObject ShearForces;
    public GameObject BendingMoments;

    public GameObject NormalForces;
    public GameObject Torsions;

    GameObject[] P_loads;
    GameObject[] M_loads;
    GameObject[] D_loads;
    GameObject[] Links;


    /// <summary>
    /// Sampling interval along the beam in length units, shared by the elastic-line and diagram
    /// loops; PlotDiagram sets it back to 0.01 before sampling.
    /// </summary>
    private float step = 0.01f;
    public void Serialize() //deserialization
    {
        // The file is read from the process working directory and mapped onto ImportedResults by
        // JsonUtility; a missing file makes ReadAllText throw before any field here changes.
        string projectPath = System.IO.Directory.GetCurrentDirectory();
        string json = File.ReadAllText(projectPath + "/results.json");
        results = JsonUtility.FromJson<ImportedResults>(json);
        SD_plotted = BD_plotted = EL_plotted = ND_plotted = TD_plotted = false;
        BeamIDs = new List<int>();
        xDeformCoefs = new List<float[]>();
        yDeformCoefs = new List<float[]>();
        yBendingDiagramCoefs = new List<float[]>();
        yShearDiagramCoefs = new List<float[]>();

        zDeformCoefs = new List<float[]>();
        zBendingDiagramCoefs = new List<float[]>();
        zShearDiagramCoefs = new List<float[]>();

        NormalDiagramCoefs = new List<float[]>();
        TorsionDiagramCoefs = new List<float[]>();

        NodalDisplacements = new List<float[]>();

        foreach (ImportedResultClasses.Node n in results.Nodes)
        {
            NodalDisplacements.Add(n.NodalDisplacements);
        }

        // Each element contributes one entry to every list, so an element's ID and all its
        // coefficient arrays share one index.
        foreach (ImportedResultClasses.Element e in results.Elements)
        {
            BeamIDs.Add(e.ID);
            xDeformCoefs.Add(e.ElasticLineX);
            yDeformCoefs.Add(e.ElasticLineY);
            yBendingDiagramCoefs.Add(e.BendingMomentY);
            yShearDiagramCoefs.Add(e.ShearForceY);

            zDeformCoefs.Add(e.ElasticLineZ);
            zBendingDiagramCoefs.Add(e.BendingMomentZ);
            zShearDiagramCoefs.Add(e.ShearForceZ);

            NormalDiagramCoefs.Add(e.NormalForce);
            TorsionDiagramCoefs.Add(e.Torsion);
        }

        numElements = BeamIDs.Count;
        TabbedPanel.SetActive(false);
        ResultPanel.SetActive(true);

        // Loads and links are found by tag and deactivated so the result view shows only the
        // structure.
        P_loads = GameObject.FindGameObjectsWithTag("Point Load");
        hideObjects(P_loads);
        M_loads = GameObject.FindGameObjectsWithTag("Moment");
        hideObjects(M_loads);
        D_loads = GameObject.FindGameObjectsWithTag("Distributed Load");
        hideObjects(D_loads);
        Links = GameObject.FindGameObjectsWithTag("Link");
        hideObjects(Links);

        //When deserialize is invoked parenting groups for charts are redifened, and the old ones
        //go with the charts of the last result set
        Destroy(ElasticLines); Destroy(ShearForces); Destroy(BendingMoments); Destroy(NormalForces); Destroy(Torsions);
        // Fresh empty groups with fixed names replace the destroyed ones, and with the flags just
        // cleared the plot methods attach new charts to these.
        ElasticLines = new GameObject();
        ElasticLines.name = "Elastic Lines";

        ShearForces = new GameObject();
        ShearForces.name = "Shear Forces";

        BendingMoments = new GameObject();
        BendingMoments.name = "Bending Moments";

        NormalForces = new GameObject();
        NormalForces.name = "Normal Forces";

        Torsions = new GameObject();
        Torsions.name = "Torsions";
    }
    private void hideObjects(GameObject[] targets)
    {
        if (targets.Length != 0)
        {
            foreach (GameObject obj in targets)
            {
                obj.SetActive(false);
            }
        }
    }
    //To deform beams and plot other charts this method is used
    float calcPoly(float X, float[] pCoefs)
    {
        // Evaluates the sum of pCoefs[i] * X^i, so index equals power: {1, 2, 3} at X = 2 gives 1
        // + 4 + 12 = 17. An empty array gives 0.
        float Y = 0;
        int size = pCoefs.Length - 1;
        for (int i = size; i >= 0; i--)
        {
            Y += pCoefs[i] * Mathf.Pow(X, i);
        }
        return Y;
    }


    private float findMaxAbsValue(List<float> values)
    {
        // Returns the largest magnitude, e.g. 12 for {3, -12, 5}; an empty or all-zero list gives
        // 0, which callers replace with 1 before dividing by it.
        float MaxValue = 0;
        for (int i = 0; i < values.Count; i++)
        {
            if (Mathf.Abs(values[i]) > MaxValue)
            {
                MaxValue = Mathf.Abs(values[i]);
            }
        }
        return MaxValue;
    }

    public void Calculate_and_Plot_Deforms()
    {
        // Only the elastic-line group stays active, so switching views hides earlier charts
        // without rebuilding them.
        ElasticLines.SetActive(true);
        ShearForces.SetActive(false);
        BendingMoments.SetActive(false);
        NormalForces.SetActive(false);
        Torsions.SetActive(false);

        if (!EL_plotted)// if elasticline isn't drawn 
        {
            List<Vector3> initPoints = new List<Vector3>();
            List<Vector3> posYpoints = new List<Vector3>();
            List<Vector3> posZpoints = new List<Vector3>();

            List<float> verticalPoints = new List<float>();
            List<float> delYpoints = new List<float>();
            List<float> delZpoints = new List<float>();

            // The sample lists are reused and cleared for each element so one element's points
            // never leak into the next line.
            for (int t = 0; t < numElements; t++)
            {
                initPoints.Clear();
                posYpoints.Clear();
                posZpoints.Clear();

                verticalPoints.Clear();

                delYpoints.Clear();
                delZpoints.Clear();

                // BeamIDs[t] is used as an index into ExportLists.Beams, so element IDs in the
                // results must be valid positions in that list.
                BeamProperties props = ExportLists.Beams[BeamIDs[t]].GetComponent<BeamProperties>();

                float angle_y = props.angle_y;
                float angle_z = props.angle_z;
                Vector3 beamVector = props.beamVector;

                //Local axes transformation
                // Create quaternion  
                Quaternion rotation = Quaternion.Euler(0, angle_y, angle_z);

                // Create matrix from TRS  
                Matrix4x4 trs = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);

                // Multiply on existing vector  
                Vector3 yAxis = trs.MultiplyVector(Vector3.up);
                // yAxis and zAxis are the beam's local up and forward directions after applying
                // the stored angles; deflections are offset along them.
                Vector3 zAxis = trs.MultiplyVector(Vector3.forward);

                Vector3 sNode = props.StartNode.transform.position;
                Vector3 eNode = props.EndNode.transform.position;
                Vector3 tempPositon = new Vector3();

                Vector3 centerPoint = new Vector3();
                Vector3 verticalPoint = new Vector3();
                Vector3 horizontalPoint = new Vector3();

                float[] xCoefs = xDeformCoefs[t];
                float[] yCoefs = yDeformCoefs[t];
                float[] zCoefs = zDeformCoefs[t];

                float X = 0;
                // Samples X = 0, step, 2*step and so on while X stays within props.lenght; a
                // length of 2 with step 0.01 gives roughly 200 samples, the exact count depending
                // on float rounding.
                while (X <= props.lenght)
                {
                    verticalPoints.Add(calcPoly(X, xCoefs));
                    delYpoints.Add(calcPoly(X, yCoefs));
                    delZpoints.Add(calcPoly(X, zCoefs));
                    X += step;
                }
                float maxAbsY, maxAbsZ;
                maxAbsY = findMaxAbsValue(delYpoints);
                if (maxAbsY == 0) maxAbsY = 1;
                maxAbsZ = findMaxAbsValue(delZpoints);
                if (maxAbsZ == 0) maxAbsZ = 1;
                maxAbsY = maxAbsZ = 1;

                GameObject DataHolder = new GameObject();
                DataHolder.transform.position = sNode;
                DataHolder.name = "Data Holder";
                GameObject dataPoint;

                List<Vector3> deform = new List<Vector3>();

                for (int i = 0; i < delYpoints.Count; i++)
                {
                    // Position along the beam comes from the x-direction polynomial value, scaled
                    // by BeamNode.displayAmp and beamVector, not from X itself. The offsets then
                    // add 5 times the y deflection against yAxis and 5 times the z deflection
                    // along zAxis, so a y deflection of 0.02 moves the point 0.1 units opposite
                    // yAxis.
                    tempPositon = sNode + (1 * BeamNode.displayAmp * verticalPoints[i] * beamVector);

                    verticalPoint = delYpoints[i] * 5 / maxAbsY * (-yAxis);
                    horizontalPoint = delZpoints[i] * 5 / maxAbsZ * zAxis;

                    // Each sample gets a data-point object carrying its raw x, y and z values,
                    // parented under DataHolder so it moves and hides with this element's line.
                    dataPoint = Instantiate(Deform_Data, tempPositon + (verticalPoint) + (horizontalPoint), Quaternion.identity);
                    dataPoint.GetComponent<DeformDataPoint>().SetValues(verticalPoints[i], delYpoints[i], delZpoints[i]);
                    dataPoint.transform.parent = DataHolder.transform;
                    deform.Add(tempPositon + (verticalPoint) + (horizontalPoint));
                }
                drawDeform(deform, DataHolder, t);
                EL_plotted = true;
            }
        }
    }

    /// <summary>
    /// Builds one LineRenderer through the sampled points and names it by element index, not beam
    /// ID. The data points are nested under the line and the line under ElasticLines, so toggling
    /// that group shows or hides both together.
    /// </summary>
    private void drawDeform(List<Vector3> deform, GameObject DataHolder, int ID)
    {
        GameObject LineHolder = new GameObject();
        LineHolder.AddComponent<LineRenderer>();
        LineRenderer line = LineHolder.GetComponent<LineRenderer>();
        // A high cap vertex count rounds the line ends.
        line.numCapVertices = 90;

        line.material.color = Color.red;
        line.startWidth = 0.05f;
        line.endWidth = 0.05f;
        line.positionCount = deform.Count;
        for (int i = 0; i < deform.Count; i++)
        {
            line.SetPosition(i, deform[i]);
        }
        LineHolder.name = "Elastic Line " + ID;
        DataHolder.transform.parent = LineHolder.transform;
        LineHolder.transform.parent = ElasticLines.transform;
    }
    public void PlotBYDiagrams() //Wrap up method of PlotDiagram method
    {
        ElasticLines.SetActive(false);
        ShearForces.SetActive(false);
        BendingMoments.SetActive(true);
        NormalForces.SetActive(false);
        Torsions.SetActive(false);
        if (!BD_plotted) //if bending charts (y and z directions) isn't plotted
        {
            // Each element gets two diagrams, one per local direction, and both are parented to
            // BendingMoments.
            for (int i = 0; i < numElements; i++)
            {
                PlotDiagram(BeamIDs[i], yBendingDiagramCoefs[i], 'Y', "Bending Moment");
                PlotDiagram(BeamIDs[i], zBendingDiagramCoefs[i], 'Z', "Bending Moment");
            }
            BD_plotted = true;
        }
    }
    //Wrap up method of PlotDiagram method
    public void PlotSYDiagrams() //Y of shear stroke charts
    {
        ElasticLines.SetActive(false);
        ShearForces.SetActive(true);
        BendingMoments.SetActive(false);
        NormalForces.SetActive(false);
        Torsions.SetActive(false);
        if (!SD_plotted) //if shear charts (y and z directions) isn't plotted
        {
            for (int i = 0; i < numElements; i++)
            {
                PlotDiagram(BeamIDs[i], yShearDiagramCoefs[i], 'Y', "Shear Force");
                PlotDiagram(BeamIDs[i], zShearDiagramCoefs[i], 'Z', "Shear Force");
            }
            SD_plotted = true;
        }
    }


    public void PlotNormalDiagrams() //Wrap up method of PlotDiagram method
    {
        ElasticLines.SetActive(false);
        ShearForces.SetActive(false);
        BendingMoments.SetActive(false);
        NormalForces.SetActive(true);
        Torsions.SetActive(false);
        if (!ND_plotted) //if normal force charts isn't plotted
        {
            for (int i = 0; i < numElements; i++)
            {
                // The 'N' and 'T' direction characters only appear in the holder name; neither
                // matches the quarter-turn branches in PlotDiagram.
                PlotDiagram(BeamIDs[i], NormalDiagramCoefs[i], 'N', "Normal Force");
            }
            ND_plotted = true;
        }
    }
    public void PlotTorsionDiagrams() //Wrap up method of PlotDiagram method
    {
        ElasticLines.SetActive(false);
        ShearForces.SetActive(false);
        BendingMoments.SetActive(false);
        NormalForces.SetActive(false);
        Torsions.SetActive(true);
        if (!TD_plotted) //if torsion charts isn't plotted
        {
            for (int i = 0; i < numElements; i++)
            {
                PlotDiagram(BeamIDs[i], TorsionDiagramCoefs[i], 'T', "Torsion");
            }
            TD_plotted = true;
        }
    }


    /// <summary>
    /// Builds a filled diagram mesh in the beam's local frame (x along the beam at displayAmp units
    /// per length unit, value at 3 / max height), then rotates it onto the beam. diag_type has to
    /// match one of the case labels, otherwise the holder stays at scene root.
    /// </summary>
    private void PlotDiagram(int BeamID, float[] pCoefs, char dir, string diag_type)
    {
        GameObject DiagramHolder = new GameObject();
        // Named from type, direction and beam ID, for example "Shear Force Z 4".
        DiagramHolder.name = diag_type + " " + dir + " " + BeamID;

        switch (diag_type)
        {
            case "Bending Moment":
                DiagramHolder.transform.parent = BendingMoments.transform;
                break;
            case "Shear Force":
                DiagramHolder.transform.parent = ShearForces.transform;
                break;
            case "Normal Force":
                DiagramHolder.transform.parent = NormalForces.transform;
                break;
            case "Torsion":
                DiagramHolder.transform.parent = Torsions.transform;
                break;
        }

        List<Vector3> points = new List<Vector3>();
        List<int> triangles = new List<int>();

        List<float> deformPoints = new List<float>();

        BeamProperties props = ExportLists.Beams[BeamID].GetComponent<BeamProperties>();

        bool lastNotEqual = true; //if true then last and first point aren't same like 0, so in that situtation typical trinagle generator
        //otherwise no static start was needed
        GameObject tempData;
        float X = 0;
        // The start value is snapped to 0 within ±0.001. A nonzero start sets lastNotEqual to
        // false, which later adds the triangle at the start edge.
        float currentDeformY = calcPoly(X, pCoefs);
        if (Mathf.Abs(currentDeformY) <= 0.001f) currentDeformY = 0f;
        Vector3 tempPoint = props.StartNode.transform.position;
        step = 0.01f;

        if (currentDeformY != 0)
        {
            lastNotEqual = false;
        }

        // This first pass only finds the scale. X advances before each sample, so samples begin
        // one step in and the last may fall up to one step beyond props.lenght.
        while (X <= props.lenght)
        {
            X += step;
            deformPoints.Add(calcPoly(X, pCoefs));
        }

        // Values are drawn at 3 / maxAbsValue, so the largest magnitude sits 3 units off the axis;
        // with a peak of 12, a value of -6 is placed 1.5 units below it.
        float maxAbsValue = findMaxAbsValue(deformPoints);
        if (maxAbsValue == 0)
        {
            maxAbsValue = 1;
        }

        GameObject DataHolder = new GameObject();
        DataHolder.transform.position = tempPoint;
        DataHolder.name = "Data Holder";
        X = 0;

        // Vertex 0 is the plotted start value and vertex 1 the start point on the axis. Each loop
        // pass then appends a value vertex at an even index and an axis vertex at the next odd
        // index, both at the same X.
        points.Add(new Vector3(tempPoint.x + X * BeamNode.displayAmp, tempPoint.y + currentDeformY * 3 / maxAbsValue, tempPoint.z));
        points.Add(tempPoint);
        tempData = Instantiate(Diag_Data, new Vector3(tempPoint.x + X * BeamNode.displayAmp, tempPoint.y + currentDeformY * 3 / maxAbsValue, tempPoint.z), Quaternion.identity);
        tempData.GetComponent<DiagramDataPoint>().SetValues(diag_type, X, currentDeformY);
        tempData.transform.parent = DataHolder.transform;

        // This pass repeats the first pass's X sequence, so the vertices match the samples used
        // for scaling.
        while (X <= props.lenght)
        {
            X += step;
            currentDeformY = calcPoly(X, pCoefs);
            if (Mathf.Abs(currentDeformY) <= 0.001f) currentDeformY = 0f;
            points.Add(new Vector3(tempPoint.x + X * BeamNode.displayAmp, tempPoint.y + currentDeformY * 3 / maxAbsValue, tempPoint.z));
            tempData = Instantiate(Diag_Data, new Vector3(tempPoint.x + X * BeamNode.displayAmp, tempPoint.y + currentDeformY * 3 / maxAbsValue, tempPoint.z), Quaternion.identity);
            tempData.GetComponent<DiagramDataPoint>().SetValues(diag_type, X, currentDeformY);
            tempData.transform.parent = DataHolder.transform;

            points.Add(new Vector3(tempPoint.x + X * BeamNode.displayAmp, tempPoint.y, tempPoint.z));
        }

        //Decide triangles 
        if (!lastNotEqual) //if diagram starts with 0 (static start)
        {
            // Triangle 0-1-2 fills the sliver between the start value, the start axis point and
            // the first sampled value; with a zero start, vertices 0 and 1 coincide and the
            // triangle would be degenerate. Every triangle here is added in both windings so the
            // face renders from either side.
            triangles.Add(0);
            triangles.Add(2);
            triangles.Add(1);

            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);
        }

        //first four vertices
        triangles.Add(1);
        triangles.Add(2);
        triangles.Add(3);

        triangles.Add(1);
        triangles.Add(3);
        triangles.Add(2);

        //Hereafter typical trinagle generator method will be used
        for (int i = 0; i < (points.Count / 2) - 2; i++)
        {
            // Pass i joins axis vertex 3+2i and value vertex 2+2i with the next pair 4+2i and 5+2i
            // into a quad, each half wound both ways. With k samples, points.Count is 2 + 2k,
            // giving k - 1 passes, and the last pass reaches the final vertex 2k + 1.
            triangles.Add(3 + (2 * i));
            triangles.Add(2 + (2 * i));
            triangles.Add(4 + (2 * i));

            triangles.Add(3 + (2 * i));
            triangles.Add(4 + (2 * i));
            triangles.Add(5 + (2 * i));

            triangles.Add(3 + (2 * i));
            triangles.Add(4 + (2 * i));
            triangles.Add(2 + (2 * i));

            triangles.Add(3 + (2 * i));
            triangles.Add(5 + (2 * i));
            triangles.Add(4 + (2 * i));
        }

        GameObject MeshHolder = new GameObject();
        MeshHolder.AddComponent<MeshFilter>();
        MeshHolder.AddComponent<MeshRenderer>();
        MeshFilter mf = MeshHolder.GetComponent<MeshFilter>();
        MeshRenderer mr = MeshHolder.GetComponent<MeshRenderer>();
        mr.material = testMat;
        Mesh mesh = new Mesh();
        mf.mesh = mesh;
        mesh.vertices = points.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();

        // The vertices are in world coordinates, so parenting the mesh under realDim, placed at
        // the start node, makes the following rotations pivot about that node.
        GameObject realDim = new GameObject();
        realDim.transform.position = tempPoint;
        MeshHolder.transform.parent = realDim.transform;

        realDim.name = "MeshHolder";
        realDim.transform.Rotate(0f, props.angle_y, 0f);
        // DataHolder gets the same rotations as realDim so the data points stay on the mesh
        // surface.
        DataHolder.transform.Rotate(0f, props.angle_y, 0f);

        realDim.transform.Rotate(0f, 0f, props.angle_z);
        DataHolder.transform.Rotate(0f, 0f, props.angle_z);

        // Y bending and Z shear diagrams get an extra quarter turn about beamVector, in opposite
        // senses, which moves them into the other plane; all other combinations keep the plane set
        // by the two angle rotations.
        if (dir == 'Y' && diag_type == "Bending Moment")
        {
            realDim.transform.RotateAround(tempPoint, props.beamVector, 90);
            DataHolder.transform.RotateAround(tempPoint, props.beamVector, 90);
        }
        else if (dir == 'Z' && diag_type == "Shear Force")
        {
            realDim.transform.RotateAround(tempPoint, props.beamVector, -90);
            DataHolder.transform.RotateAround(tempPoint, props.beamVector, -90);
        }

        // Both parts go under DiagramHolder, whose parent group decides when the diagram is
        // visible.
        realDim.transform.parent = DiagramHolder.transform;
        DataHolder.transform.parent = DiagramHolder.transform;
    }
}
