/*
 * Checks what follows Solve: the model saved to save.json, the results read back from
 * results.json, and the plots, panels and hover labels built from them. It also covers the camera
 * controls and Restart. Most tests start from SolveCantilever, a beam of length 2 fixed at one end
 * with a tip load along model y. Expected values come from its closed-form moment and from
 * evaluating the result polynomials at model positions. Scene values are compared after undoing
 * the scene's scale of 5 and its y mirror.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Solve, the result plots and their values on hover, the camera and restart.
/// </summary>
public class ResultTests : SceneTest
{
    /// <summary>
    /// Sums c_i·x^i over the coefficients, lowest power first: coefficients [1, 2] at x 3 give 1 +
    /// 2·3 = 7.
    /// </summary>
    static float Poly(JToken coefficients, float x) => coefficients.Select((c, i) => (float)c * Mathf.Pow(x, i)).Sum();

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void SolveExportsTheModelAndDrawsTheDeflectionThatTheResultsGive()
    {
        SolveCantilever(10);

        // Solve writes the model to save.json in the working directory, where the fixed support
        // keeps its type name.
        JObject model = JObject.Parse(File.ReadAllText("save.json"));
        Assert.Equal("Fixed Support", (string)model["Links"][0]["Type"]);
        // The model tabs close, the result panel opens, and the load and support objects are
        // hidden.
        Assert.False(Find("TabbedPanel").activeSelf);
        Assert.True(Find("ResultPanel").activeSelf);
        Assert.False(Find("Point Load 1").activeSelf);
        Assert.False(Find("Link 1").activeSelf);

        Play("click Deform");
        LineRenderer line = Find("Elastic Line 0").GetComponent<LineRenderer>();
        Vector3 last = line.GetPosition(line.positionCount - 1);
        JToken v = JObject.Parse(File.ReadAllText("results.json"))["Elements"][0]["ElasticLineY"];
        // The solver gives a tip deflection of 0.002 for this load; scaled by 5 and mirrored in y,
        // that is -0.01 in the scene.
        Assert.InRange(last.y, -0.0105f, -0.0095f);
        // Dividing scene x by 5 gives model x, and -5 times the polynomial gives scene y: scene x
        // 10 is model x 2, where 0.002 becomes -0.01.
        Assert.Equal(-5 * Poly(v, last.x / 5), last.y, 4);
    }

    [Fact]
    public void EachDiagramIsBuiltOnceAndShownAlone()
    {
        SolveCantilever(10);
        Play("click Bending\nclick Shear");

        string[] groups = { "Elastic Lines", "Shear Forces", "Bending Moments", "Normal Forces", "Torsions" };
        // Only the diagram clicked last stays shown.
        Assert.Equal(new[] { false, true, false, false, false }, groups.Select(g => Find(g).activeSelf));
        Play("click Normal\nclick Torsion\nclick Bending");
        Assert.Equal(new[] { false, false, true, false, false }, groups.Select(g => Find(g).activeSelf));
        // Clicking Bending a second time adds no children. For the one beam, shear and bending
        // have two plots each and normal and torsion one each. Elastic Lines has none, as Deform
        // was never clicked.
        Assert.Equal(new[] { 0, 2, 2, 1, 1 }, groups.Select(g => Find(g).transform.childCount));
    }

    [Fact]
    public void HoveringADataPointShowsItsValues()
    {
        SolveCantilever(1000);
        Play("click Deform\nhover Deform_Data(Clone)[151]");
        JToken v = JObject.Parse(File.ReadAllText("results.json"))["Elements"][0]["ElasticLineY"];
        Assert.Equal("Deform", Text("Type_value"));
        // The hovered point lies at model x 1.5, and its DY label matches the elastic line there
        // to three decimals.
        Assert.Equal(Poly(v, 1.5f), float.Parse(Text("DY_value")), 3);
        Assert.True(Find("Deforms").activeSelf);

        // The bending diagram about y comes first and is zero here; the one about z follows.
        Play("click Bending\nhover Diag_Data(Clone)[350]");
        Assert.Equal("Bending Moment", Text("Type_value"));
        // A tip load of 1000 on a length of 2 gives a moment of -1000·(2 - x): at x 0.5 that is
        // -1500, compared to the nearest unit.
        Assert.Equal(-1000 * (2 - float.Parse(Text("LocalX_value"))), float.Parse(Text("Value_value")), 0);
        Assert.True(Find("Diagrams").activeSelf);
        // The diagram labels replace the deform ones.
        Assert.False(Find("Deforms").activeSelf);

        Play("hover");
        // Hovering nothing resets the value label to its placeholder.
        Assert.Equal("________", Text("Value_value"));
    }

    [Fact]
    public void AModelTheSolverRefusesIsLoggedAndPlayGoesOn()
    {
        Beam();
        // A section and properties are set but no support is added, so the solver refuses the
        // model.
        Play("click Sections\nchoose Section Type Circular\ntype Radius 50\nclick Add Section\nchoose BeamSelector All beams\nclick Apply Properties\nclick Solve");

        Assert.Contains("Unstable", log.ToString());
        // The failure is only logged: the model panel stays open, and a new node is still created
        // as the third record.
        Assert.True(Find("TabbedPanel").activeSelf);
        Assert.False(Find("ResultPanel").activeSelf);
        Node(4, 0, 0);
        Assert.Equal(3, ExportLists.Nodes.Count);
    }

    [Fact]
    public void TheSampleSessionBuildsSolvesAndPlotsTheFrame()
    {
        // frame.txt, read from the working directory, holds a whole session of commands.
        Play(File.ReadAllText("frame.txt"));

        // No exception of any kind reaches the log.
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Equal(new[] { 4, 3, 1, 1, 1, 2 }, new[] { ExportLists.Nodes.Count, ExportLists.Beams.Count, ExportLists.PointLoads.Count,
            ExportLists.Moment.Count, ExportLists.DistributedLoads.Count, ExportLists.Links.Count });
        Assert.Equal(3, JObject.Parse(File.ReadAllText("results.json"))["Elements"].Count());
        Assert.True(Find("Torsions").activeSelf);
        // There is one elastic line for each of the three beams.
        Assert.Equal(3, Find("Elastic Lines").transform.childCount);
    }

    [Fact]
    public void TheCameraOrbitsPansZoomsAndResets()
    {
        Node(0, 0, 0);
        Transform camera = Find("Main Camera").transform;
        Vector3 start = camera.position;
        Quaternion rotation = camera.rotation;

        Play("drag right 50 0");
        // A right drag of 50 pixels moves the camera by more than 1 but keeps its distance from
        // the origin, so it orbits about the origin.
        Assert.True(Vector3.Distance(start, camera.position) > 1);
        Assert.Equal(start.magnitude, camera.position.magnitude, 3);

        Play("keys LeftShift O\ndrag middle 10 10");
        // Shift+O first resets the camera; a middle drag of (10, 10) then moves it by (-1, -1, 0)
        // in its own axes.
        Near(start + rotation * new Vector3(-1, -1, 0), camera.position);

        Play("keys LeftShift O\nhover Node 1\nscroll 1");
        // Node 1 lies at the origin, and one scroll step while hovering it leaves the camera 1
        // nearer the origin.
        Assert.Equal(start.magnitude - 1, camera.position.magnitude, 3);

        Play("keys LeftShift O\ndrag left 10 10");
        // After another reset, a left drag of (10, 10) pans by the same amount as the middle drag.
        Near(start + rotation * new Vector3(-1, -1, 0), camera.position);

        Play("keys LeftShift O");
        // Shift+O alone brings the camera back to its start.
        Near(start, camera.position);
    }

    [Fact]
    public void RestartEmptiesTheModelAndANewOneStartsFromIDZero()
    {
        Node(0, 0, 0);
        Play("pick Node 1\ntype Load X 1\ntype Load Y 0\ntype Load Z 0\nclick Add Load\nclick Sections\ntype Width 100\ntype Height 100\nclick Add Section");
        GameObject old = Find("Node 1");
        Dropdown oldSections = Find("Cross_Sections").GetComponent<Dropdown>();

        Play("click Restart\nframe 3");
        // old == null holds for a destroyed object through Unity's overloaded equality, which
        // Assert.Null would not use.
        Assert.True(old == null);
        Assert.Empty(ExportLists.Nodes);
        Assert.Empty(ExportLists.RectangularSections);

        // The old scene's dropdown is left out of the new sections.
        Play("click Sections\ntype Width 100\ntype Height 200\nclick Add Section");
        // The dropdown from before the restart still holds only its one old option, so the new
        // section went only to the new scene's dropdown.
        Assert.Single(oldSections.options);
        Assert.Equal("Rectangular0.1x0.2", Find("Cross_Sections").GetComponent<Dropdown>().options.Single().text);

        Node(3, 0, 0);
        Play("pick Node 1\ntype Load X 1\ntype Load Y 0\ntype Load Z 0\nclick Add Load\nclick Solve");
        // No code touches the destroyed objects of the old scene while solving.
        Assert.DoesNotContain("MissingReferenceException", log.ToString());
        // IDs restart at 0 after Restart, so the new node and its load are record 0, and save.json
        // holds one node, one load and one section.
        Assert.Equal(0, ExportLists.PointLoads.Single().GetComponent<PLoadProperties>().expProps.NodeID);
        JObject model = JObject.Parse(File.ReadAllText("save.json"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "Nodes", "Loads", "Sections" }.Select(k => model[k].Count()));
    }
}
