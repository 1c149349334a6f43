/*
 * Draws the deformed shape of one beam as two red polylines, one for each transverse local axis.
 * calculate_and_plot_Deform samples the beam at fixed steps, offsets each sample by a polynomial
 * from calcValue, and passes each point list to drawDeform.
 */
using System.Collections.Generic;
using UnityEngine;

public class _DeformTest : MonoBehaviour
{
    private BeamProperties testBeam;
    private float step =0.01f;
    private float[] pCoefs = {0f, 0f, -1f };//these are by default xy coefficients, since I am still testing
    public List<Vector3> Y_deformPoints = new List<Vector3>();
    public List<Vector3> Z_deformPoints = new List<Vector3>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Needs BeamProperties.Start to have filled angle_y and angle_z first. Each call rebuilds both
    /// point lists but adds two new line objects without removing earlier ones.
    /// </summary>
    public void calculate_and_plot_Deform(int BeamID, float[] yCoefs, float[] zCoefs)
    {

        testBeam = ExportLists.Beams[BeamID].GetComponent<BeamProperties>();
        Y_deformPoints.Clear();
        Z_deformPoints.Clear();



        float XZ_Angle = testBeam.angle_y;
        float XY_Angle = testBeam.angle_z;
        Vector3 beamAxis = testBeam.beamVector;
        //create local axis vectors
        Quaternion localXYRotation = Quaternion.Euler(0f, XZ_Angle, XY_Angle);
        // These are the same Y and Z angles that turn the beam collider so local x lies along the
        // beam, so the rotated up and forward vectors are the two axes perpendicular to it.
        Matrix4x4 localAxis = Matrix4x4.TRS(Vector3.zero, localXYRotation, Vector3.one);


        Vector3 localXY = localAxis.MultiplyVector(Vector3.up);
        Vector3 localXZ = localAxis.MultiplyVector(Vector3.forward);



        Vector3 initialPoint = testBeam.StartNode.transform.position;//aka p0
        Vector3 EndPoint = testBeam.EndNode.transform.position;

        Vector3 deformPoint_XY = new Vector3();
        Vector3 deformPoint_XZ = new Vector3();

        // x runs in model units from 0 to the beam length, e.g. a length of 1 gives about 100
        // samples.
        for (float x = 0; x <= testBeam.lenght; x += step)
        {
            // The polynomial offset is added to scene positions without displayAmp scaling.
            deformPoint_XY = initialPoint + calcValue(x, yCoefs) * localXY;
            Y_deformPoints.Add(deformPoint_XY);


            deformPoint_XZ = initialPoint + calcValue(x, zCoefs) * localXZ;
            Z_deformPoints.Add(deformPoint_XZ);


            // Scene coordinates are model coordinates times BeamNode.displayAmp, so each 0.01 step
            // in x moves 0.05 along the beam in the scene.
            initialPoint += BeamNode.displayAmp *beamAxis * step;
        }

        drawDeform(Y_deformPoints);
        drawDeform(Z_deformPoints);

    }
    public void drawDeform(List<Vector3> deform)
    {
        GameObject someGameObject = new GameObject();
        someGameObject.AddComponent<LineRenderer>();
        LineRenderer lineRenderer = someGameObject.GetComponent<LineRenderer>();
        lineRenderer.numCapVertices = 90;
        lineRenderer.material.color = Color.red;
        lineRenderer.startWidth = 0.05f;
        lineRenderer.endWidth = 0.05f;
        lineRenderer.positionCount = deform.Count;
        for (int i = 0; i < deform.Count; i++)
        {
            lineRenderer.SetPosition(i, deform[i]);
        }
    }
    /// <summary>
    /// Sums pCoefs[i]·X^i, so index 0 is the constant term; {0, 0, -1} at X = 2 gives -4.
    /// </summary>
    public float calcValue(float X, float[] pCoefs)
    {
        float value = 0f;
        int degree = pCoefs.Length - 1;

        for (int i = degree; i >= 0; i--)
        {
            value += pCoefs[i] * Mathf.Pow(X, i);
        }
        return value;
    }

}
