/*
 * Builds 0.1-deep extruded arrow meshes for point loads, moments and distributed loads, and
 * callers copy the public Verts and Triangs lists into a Unity Mesh. Each load arrow is seven
 * outline vertices on the front face at z+0.05, followed by the same seven at z-0.05, so arrow n
 * occupies indices n*14 to n*14+13. A Generate method fills Verts and sets type, arrowCount and
 * arrowSpacing, then calls a triangle builder that reads those fields. Indices start at zero, so
 * Verts must be empty first: GenerateDistLoadMesh clears both lists, while the point and moment
 * builders rely on a fresh component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshGen : MonoBehaviour
{
    /// <summary>
    /// Largest absolute end value of the last perpendicular distributed load; arrow lengths are
    /// scaled against it, and only GeneratePerpendicularDistLoadMesh sets it.
    /// </summary>
    public float maxValue;
    /// <summary>
    /// Number of 14-vertex arrows in Verts; CreateLoadTriangs loops over it, so it must match what
    /// the Generate method added, and it is a float because it comes from Mathf.Round.
    /// </summary>
    float arrowCount;
    float arrowSpacing;
    /// <summary>
    /// Set by each Generate method; CreateLoadTriangs stops after the first arrow when it is
    /// "POINT".
    /// </summary>
    string type;
    /// <summary>
    /// Vertices are in world space, built around the node or start position.
    /// </summary>
    public List<Vector3> Verts = new List<Vector3>();
    /// <summary>
    /// Three entries per triangle, each an index into Verts.
    /// </summary>
    public List<int> Triangs = new List<int>();

    public void GeneratePointLoadMesh(GameObject node)
    {
        type = "POINT";
        float length = 2f;
        arrowCount = 1;

        var Pos = node.transform.position;
        // Front outline listed in order around the arrow: the tip on the node, a head corner 0.5
        // above it at x-0.2, the 0.1-wide shaft rising from 0.5 to length and back, then the other
        // head corner; the outline is star-shaped around the tip, which lets CreateLoadTriangs fan
        // from vertex 0.
        Verts.Add(new Vector3(Pos.x, Pos.y, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.2f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + length, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + length, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.2f, Pos.y + 0.5f, Pos.z + 0.05f));

        // Back copies of vertices 0–6 moved by Vector3.back*0.1 become indices 7–13, giving a
        // thickness of 0.1 from z+0.05 to z-0.05.
        for (int i = 0; i < 7; i++)
        {
            Verts.Add(Verts[i] + Vector3.back * 0.1f);
        }

        CreateLoadTriangs();
    }

    public void GenerateMomentMesh(GameObject node)
    {
        type = "MOMENT";
        float length = 2f;
        arrowCount = 1;

        var Pos = node.transform.position;
        // Vertices 0–6 are the same arrow as a point load; 7–9 and 10–12 are the left and right
        // wings of a second head higher on the shaft, from y+0.75 to y+1.25, and they join the
        // shaft outline through 7 and 12.
        Verts.Add(new Vector3(Pos.x, Pos.y, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.2f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + length, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + length, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.2f, Pos.y + 0.5f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + 0.75f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.2f, Pos.y + 1.25f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x - 0.05f, Pos.y + 1.25f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + 1.25f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.2f, Pos.y + 1.25f, Pos.z + 0.05f));
        Verts.Add(new Vector3(Pos.x + 0.05f, Pos.y + 0.75f, Pos.z + 0.05f));

        // Back copies start at 13, not 14, so CreateMomentTriangs pairs front i with back i+13.
        for (int i = 0; i < 13; i++)
        {
            Verts.Add(Verts[i] + Vector3.back * 0.1f);
        }
        CreateMomentTriangs();
    }

    public void GenerateDistLoadMesh(Vector3 start, float load_lenght, GameObject selectedBeam, float initialValue, float endValue, string load_coordinate)
    {
        // Clearing makes the arrows start at index 0, which both the n*14 offsets in the arrow
        // loops and the fixed indices in CreateConnectingLine assume.
        Verts.Clear();
        Triangs.Clear();
        type = "DIST";

        //Calculate Load Distribution

        //We use a fixed arrow count when load is parallell with beam
        if (load_coordinate != "X")
        {
            //We use dynamic arrow count for linearly increasing dist loads
            GeneratePerpendicularDistLoadMesh(start, load_lenght, selectedBeam, initialValue, endValue, load_coordinate);

        }
        else
        {
            // Only the exact, case-sensitive string "X" selects arrows along the beam; any other
            // coordinate draws arrows across it.
            GenerateParallelDistLoadMesh(start, load_lenght, selectedBeam, initialValue, endValue);
        }
    }

    public void GenerateParallelDistLoadMesh(Vector3 start, float load_lenght, GameObject selectedBeam, float initialValue, float endValue)
    {
        arrowCount = 3;
        arrowSpacing = 0.25f;

        // Sizes three arrows so that, with two gaps of arrowSpacing, they exactly fill
        // load_lenght; each arrow is a shaft of arrowLength plus a 0.5 head. Example: load_lenght
        // 6 gives (6 - 0.5) / 3 - 0.5 ≈ 1.333 and a stride of 0.25 + 1.333 + 0.5 ≈ 2.083, so the
        // third tip lands at start.x + 6. arrowLength is positive only when load_lenght exceeds 2.
        float arrowLength = (load_lenght - ((arrowCount - 1) * arrowSpacing)) / arrowCount - 0.5f;
        float edgeLength = 0.5f;

        for (int n = 0; n < arrowCount; n++)
        {
            var x = start.x + n * (arrowSpacing + arrowLength + edgeLength);
            // The arrow points in +x and is centred 0.25 below start.y, with its vertices in the
            // same seven-vertex outline order as the vertical arrows, so CreateLoadTriangs fits it
            // unchanged.
            Verts.Add(new Vector3(x + arrowLength + edgeLength, start.y - 0.25f, start.z + 0.05f));
            Verts.Add(new Vector3(x + arrowLength, start.y - 0.05f, start.z + 0.05f));
            Verts.Add(new Vector3(x + arrowLength, start.y - 0.2f, start.z + 0.05f));
            Verts.Add(new Vector3(x, start.y - 0.2f, start.z + 0.05f));
            Verts.Add(new Vector3(x, start.y - 0.3f, start.z + 0.05f));
            Verts.Add(new Vector3(x + arrowLength, start.y - 0.3f, start.z + 0.05f));
            Verts.Add(new Vector3(x + arrowLength, start.y - 0.45f, start.z + 0.05f));

            for (int i = 0; i < 7; i++)
            {
                // n * 14 addresses this arrow's front vertices, which holds only because Verts was
                // empty before the loop.
                Verts.Add(Verts[i + n * 14] + Vector3.back * 0.1f);
            }
        }

        CreateLoadTriangs();
    }

    public void GeneratePerpendicularDistLoadMesh(Vector3 start, float load_lenght, GameObject selectedBeam, float initialValue, float endValue, string load_coordinate)
    {
        // selectedBeam must carry BeamProperties; its lenght sets how densely arrows are placed.
        BeamProperties beamProps = selectedBeam.GetComponent<BeamProperties>();

        // Compute amount of arrows used for mesh generation, depending on length of load and length of beam.
        // The lenght of beam needs to be factored in as very short beams with long loads
        // will display a lot of arrows

        arrowCount = Mathf.Max(Mathf.Round(load_lenght / (0.2f * beamProps.lenght * BeamNode.displayAmp)), 2);
        // arrowCount gives one arrow per 0.2 * lenght * BeamNode.displayAmp of load, with at least
        // 2. Dividing by arrowCount - 1 puts the first arrow at start.x and the last at start.x +
        // load_lenght, and the minimum of 2 keeps the divisor non-zero. Example: load_lenght 10,
        // lenght 10 and displayAmp 1 give 5 arrows 2.5 apart.
        arrowSpacing = load_lenght / (arrowCount - 1);
        // The end with the larger magnitude scales to the full length of 3.
        maxValue = Mathf.Max(Mathf.Abs(initialValue), Mathf.Abs(endValue));

        //Generate a start arrow at the initial point and then one at each arrowspacing step
        for (int l = 0; l < arrowCount; l++)
        {
            // Example: initialValue 2, endValue 6, load_lenght 10 and 5 arrows give values 2, 3,
            // 4, 5 and 6 at offsets 0, 2.5, 5, 7.5 and 10. Their lengths are 3*v/6, that is 1 to
            // 3, and they become 1.5 to 3.5 after the like-sign addition.
            var x = start.x + l * arrowSpacing;

            // Interpolate between start and end value for distributed load
            float value = (initialValue * (load_lenght - (x - start.x)) + endValue * (x - start.x)) / load_lenght;

            //Generate an arrow set for every generated displayvalue
            //the arrows length should be proportional, but no smaller than 0.5f
            float length = 3 * (Mathf.Abs(value) / (maxValue));

            // sign is +1 or -1 and chooses whether the shaft rises above start.y or hangs below
            // it. For a zero value it is NaN (0/0), and when both ends are zero length is NaN too;
            // the value == 0 branch uses neither.
            float sign = Mathf.Abs(value) / value;
            //the arrow can't get smaller than 0.5, if max value gives that outcome this fixes it
            if (length < 0.5f)
            {
                length = 0.5f;
            }
            //When the start and end are of like sign and can produce an arrow of zero length,
            //this fixes that situation
            if (initialValue * endValue > 0)
            {
                // This applies to every arrow whenever both ends share a sign, so the shortest
                // arrow is 1 rather than 0.5.
                length += 0.5f;
            }
            if (value != 0)
            {
                // The tip sits on start.y and the shaft extends by sign * length, so a negative
                // value draws the arrow below the line, pointing up to it.
                Verts.Add(new Vector3(x, start.y, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.2f, start.y + sign * 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.05f, start.y + sign * 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.05f, start.y + sign * length, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.05f, start.y + sign * length, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.05f, start.y + sign * 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.2f, start.y + sign * 0.5f, start.z + 0.05f));
            }
            else
            {
                // A zero value leaves only a 0.5 arrowhead: vertices 3 and 4 collapse onto 2 and
                // 5, so the count stays at seven and the triangle indices still line up.
                Verts.Add(new Vector3(x, start.y, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.2f, start.y + 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.05f, start.y + 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x - 0.05f, start.y + 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.05f, start.y + 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.05f, start.y + 0.5f, start.z + 0.05f));
                Verts.Add(new Vector3(x + 0.2f, start.y + 0.5f, start.z + 0.05f));
            }

            //extrude
            for (int i = 0; i < 7; i++)
            {
                // l * 14 relies on Verts having been empty before the loop, which
                // GenerateDistLoadMesh ensures.
                Verts.Add(Verts[i + l * 14] + Vector3.back * 0.1f);
            }
        }

        CreateLoadTriangs();

        // This must run after every arrow is added, because it finds the last arrow's vertices by
        // counting back from the end of Verts.
        CreateConnectingLine(initialValue, endValue);
    }

    /// <summary>
    /// Triangulates arrowCount seven-vertex arrows spaced 14 indices apart: a fan for the front
    /// face, two triangles per outline edge for the sides, and a reversed fan for the back.
    /// </summary>
    public void CreateLoadTriangs()
    {
        for (int n = 0; n < arrowCount; n++)
        {
            //Front Cap
            for (int i = 0; i < 5; i++)
            {
                // The fan from the tip gives (0,1,2), (0,2,3) through (0,5,6), five triangles in
                // all.
                Triangs.Add(n * 14);
                Triangs.Add(i + 1 + n * 14);
                Triangs.Add(i + 2 + n * 14);
            }

            //Sides
            for (int i = 0; i < 7; i++)
            {
                // Each side quad joins outline edge i→i+1 to its back copy, as (i, i+7, i+8) and
                // (i+8, i+1, i). For i = 6 the edge closes from 6 back to 0, so 7 and 0 replace
                // indices that would fall into the next arrow.
                Triangs.Add(i + n * 14);
                Triangs.Add(i + 7 + n * 14);
                if (i != 6)
                {
                    Triangs.Add(i + 8 + n * 14);
                }
                else
                {
                    Triangs.Add(7 + n * 14);
                }

                if (i != 6)
                {
                    Triangs.Add(i + 8 + n * 14);
                    Triangs.Add(i + 1 + n * 14);
                }
                else
                {
                    Triangs.Add(7 + n * 14);
                    Triangs.Add(n * 14);
                }
                Triangs.Add(i + n * 14);
            }

            //Backcap
            for (int i = 6; i > 1; i--)
            {

                // The back fan runs from vertex 7 in descending order, (7,13,12) down to (7,9,8),
                // reversing the front winding so the back face points the other way.
                Triangs.Add(7 + n * 14);
                Triangs.Add(7 + i + n * 14);
                Triangs.Add(7 + (i - 1) + n * 14);

            }
            if (type == "POINT")
            {
                // Point loads triangulate a single arrow.
                break;
            }
        }
    }

    /// <summary>
    /// Triangulates the 26-vertex moment arrow with fixed indices, where each back vertex is its
    /// front vertex + 13.
    /// </summary>
    public void CreateMomentTriangs()
    {
        //Front Cap
        int k = 0;
        for (int i = 0; i < 5; i++)
        {
            Triangs.Add(0);
            Triangs.Add(i + 1);
            Triangs.Add(i + 2);
        }

        //Front Head
        for (int i = 0; i < 2; i++)
        {
            // Front faces of the second head's two wings, (7,8,9) then (10,11,12).
            Triangs.Add(7 + k);
            Triangs.Add(8 + k);
            Triangs.Add(9 + k);
            k += 3;
        }

        //Sides
        for (int i = 0; i < 13; i++)
        {
            // The side walls follow the full outline 0,1,2,7,8,9,3,4,10,11,12,5,6 and back to 0.
            // The default case joins i to i+1, and the listed cases are the jumps 2→7, 9→3, 4→10,
            // 12→5 and 6→0; each adds (i, i+13, next+13) and (next+13, next, i).
            Triangs.Add(i);
            Triangs.Add(i + 13);
            switch (i)
            {
                case 2:
                    Triangs.Add(20);
                    Triangs.Add(20);
                    Triangs.Add(7);
                    break;
                case 9:
                    Triangs.Add(16);
                    Triangs.Add(16);
                    Triangs.Add(3);
                    break;
                case 4:
                    Triangs.Add(23);
                    Triangs.Add(23);
                    Triangs.Add(10);
                    break;
                case 12:
                    Triangs.Add(18);
                    Triangs.Add(18);
                    Triangs.Add(5);
                    break;
                case 6:
                    Triangs.Add(13);
                    Triangs.Add(13);
                    Triangs.Add(0);
                    break;

                default:
                    Triangs.Add(i + 14);
                    Triangs.Add(i + 14);
                    Triangs.Add(i + 1);
                    break;
            }

            Triangs.Add(i);
        }

        //Backcap
        for (int i = 6; i > 1; i--)
        {

            // Back fan over 13–19, reversed as in CreateLoadTriangs.
            Triangs.Add(13);
            Triangs.Add(13 + i);
            Triangs.Add(13 + (i - 1));

        }

        //Back Head
        k = 0;
        for (int i = 0; i < 2; i++)
        {
            // Back faces of the wings, (25,24,23) and (22,21,20), with the winding reversed.
            Triangs.Add(25 - k);
            Triangs.Add(24 - k);
            Triangs.Add(23 - k);
            k += 3;
        }
    }
    /// <summary>
    /// Joins the shaft tops of the first and last arrows with a bar. Example with 2 arrows (N = 28
    /// vertices before the call): f0 = 3, f1 = 28, f2 = 18, f3 = 29, b0 = 10, b1 = 30, b2 = 25 and
    /// b3 = 31.
    /// </summary>
    public void CreateConnectingLine(float initialValue, float endValue)
    {
        // Adds copies raised by 0.05 of the first arrow's front corner 3, the last arrow's front
        // corner 4, the first arrow's back corner 3 (index 10) and the last arrow's back corner 4.
        // Each Verts.Count lookup is taken after the previous Add, hence -11 and -6, and the
        // copies land at N to N+3.
        Verts.Add(Verts[3] + Vector3.up * 0.05f);
        Verts.Add(Verts[Verts.Count - 11] + Vector3.up * 0.05f);
        Verts.Add(Verts[10] + Vector3.up * 0.05f);
        Verts.Add(Verts[Verts.Count - 6] + Vector3.up * 0.05f);

        // f* are front-face indices and b* back-face ones: 0 is the first arrow's top-left shaft
        // corner, 2 is the last arrow's top-right corner, and 1 and 3 are their raised copies.
        int f0 = 3;
        int f1 = Verts.Count - 4;
        int f2 = Verts.Count - 14;
        int f3 = Verts.Count - 3;
        int b0 = 10;
        int b1 = Verts.Count - 2;
        int b2 = Verts.Count - 7;
        int b3 = Verts.Count - 1;

        //Different triangle generation for linear vs constant distribution
        if (initialValue != endValue)
        {
            // Different end values give shafts of different heights, so this builds a slanted band
            // directly between corners 3 and 4 of the first and last arrows (f2 - 1 and b2 - 1 are
            // the last arrow's corner 3). It has a front face, two long faces and a back face.
            Triangs.Add(f0);
            Triangs.Add(f2 - 1);
            Triangs.Add(f0 + 1);

            Triangs.Add(f0 + 1);
            Triangs.Add(f2 - 1);
            Triangs.Add(f2);

            Triangs.Add(f0 + 1);
            Triangs.Add(f2);
            Triangs.Add(b2);

            Triangs.Add(b2);
            Triangs.Add(b0 + 1);
            Triangs.Add(f0 + 1);

            Triangs.Add(f0);
            Triangs.Add(b0);
            Triangs.Add(b2 - 1);

            Triangs.Add(b2 - 1);
            Triangs.Add(f2 - 1);
            Triangs.Add(f0);

            Triangs.Add(b0);
            Triangs.Add(b0 + 1);
            Triangs.Add(b2 - 1);

            Triangs.Add(b0 + 1);
            Triangs.Add(b2);
            Triangs.Add(b2 - 1);
        }
        else
        {
            // Equal ends give equal shaft heights, so this builds a closed 0.05-tall box from f0,
            // f2, b0 and b2 up to their raised copies: front, bottom, left end, top, right end and
            // back, with two triangles each.
            Triangs.Add(f0);
            Triangs.Add(f1);
            Triangs.Add(f3);

            Triangs.Add(f0);
            Triangs.Add(f3);
            Triangs.Add(f2);

            Triangs.Add(f0);
            Triangs.Add(f2);
            Triangs.Add(b2);

            Triangs.Add(f0);
            Triangs.Add(b2);
            Triangs.Add(b0);

            Triangs.Add(b0);
            Triangs.Add(b1);
            Triangs.Add(f1);

            Triangs.Add(b0);
            Triangs.Add(f1);
            Triangs.Add(f0);

            Triangs.Add(f1);
            Triangs.Add(b1);
            Triangs.Add(b3);

            Triangs.Add(f1);
            Triangs.Add(b3);
            Triangs.Add(f3);

            Triangs.Add(f3);
            Triangs.Add(b3);
            Triangs.Add(b2);

            Triangs.Add(f3);
            Triangs.Add(b2);
            Triangs.Add(f2);

            Triangs.Add(b2);
            Triangs.Add(b1);
            Triangs.Add(b0);

            Triangs.Add(b2);
            Triangs.Add(b3);
            Triangs.Add(b1);
        }
    }
}
