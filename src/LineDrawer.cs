/*
 * Reads start and end coordinates from six input fields, offsets them by the origin transform, and
 * draws a black line between the two world points.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineDrawer : MonoBehaviour
{
    public InputField StartX_Field, StartY_Field, StartZ_Field, EndX_Field, EndY_Field, EndZ_Field;

    public Transform origin;

    public void GetCord()
    {
        Vector3 center = origin.position;

        float sx, sy, sz, ex, ey, ez;

        // float.Parse throws on empty or non-numeric text, so a single bad field stops the line
        // from being drawn.
        sx = float.Parse(StartX_Field.text) + center.x;
        sy = float.Parse(StartY_Field.text) + center.y;
        sz = float.Parse(StartZ_Field.text) + center.z;

        Vector3 start = new Vector3(sx, sy, sz);

        ex = float.Parse(EndX_Field.text) + center.x;
        ey = float.Parse(EndY_Field.text) + center.y;
        ez = float.Parse(EndZ_Field.text) + center.z;

        Vector3 end = new Vector3(ex, ey, ez);
        DrawLine(start, end);
    }

    public void DrawLine(Vector3 start, Vector3 end)
    {
        GameObject go = new GameObject();
        go.transform.position = start;
        go.AddComponent<LineRenderer>();
        LineRenderer lr = go.GetComponent<LineRenderer>();
        // The tag is assigned before counting, so the count includes this line and the first one
        // is named "Line1".
        lr.tag = "Drawed Line";
        int num = GameObject.FindGameObjectsWithTag("Drawed Line").Length;
        lr.name = "Line" + num;
        lr.numCapVertices = 90;
        lr.material.color = Color.black;
        lr.startWidth = 0.1f;
        lr.endWidth = 0.1f;
        // Only indices 0 and 1 are set, which relies on a new LineRenderer starting with two
        // positions.
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
    }
}
