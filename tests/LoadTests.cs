/*
 * Checks the load panels end to end by playing typed values, picks and clicks, then reading back
 * the scene objects and the ExportLists records they leave. Each test sets up nodes or a beam
 * through SceneTest's helpers. Fields keep their text between commands, so later steps type only
 * what changes. Repeated loads on one node each add a new scene arrow but sum into the first
 * export record. An empty field logs a FormatException and adds nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Point loads, moments, distributed loads and concentrated efforts.
/// </summary>
public class LoadTests : SceneTest
{
    [Fact]
    public void EffortTypeShowsTheChosenPanelAlone()
    {
        Play("choose Effort Type Distributed Load");

        Assert.Equal(new[] { false, false, true }, new[] { "Point Load", "Moment", "Distributed Load" }.Select(n => Find(n).activeSelf));
    }

    [Fact]
    public void PointLoadsOnOneNodeAreMergedIntoTheFirstRecord()
    {
        Node(0, 0, 0);
        Play("frame");
        // With no node picked, the load fields start disabled.
        Assert.False(Find("Load X").GetComponent<InputField>().interactable);

        // Scene Node 1 is export record 0, as the NodeID check below shows.
        Play("pick Node 1\ntype Load X 10\ntype Load Y 10\ntype Load Z 0\nclick Add Load");
        GameObject load = Find("Point Load 1");
        Assert.Equal("Point Load", load.tag);
        // One force arrow mesh has 14 vertices; the distributed load below is counted in these
        // arrows.
        Assert.Equal(14, load.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Equal("Point Load Holder 1", load.transform.parent.name);
        // Equal X and Y components of 10 put the holder at 45 degrees about z.
        Near(new Vector3(0, 0, 45), load.transform.parent.eulerAngles);
        Assert.False(Find("Node 1").GetComponent<BeamNodeProperties>().isSelected);

        // Only Y is retyped, so X stays 10 and Z stays 0: the second load (10, 5, 0) plus the
        // first (10, 10, 0) gives the single record's (20, 15, 0).
        Play("pick Node 1\ntype Load Y 5\nclick Add Load");
        Assert.NotNull(Find("Point Load 2"));
        PLoadProperties props = ExportLists.PointLoads.Single().GetComponent<PLoadProperties>();
        Assert.Equal(0, props.expProps.NodeID);
        Near(new Vector3(20, 15, 0), props.expProps.Vector);

        // The arrow runs down to its tip at the node, and the scene mirrors y.
        Play("pick Node 1\ntype Load X 0\ntype Load Y -3\ntype Load Z 4\nclick Add Load");
        // (0, -3, 4) has length 5; mirrored in y it points along (0, 3, 4) / 5 = (0, 0.6, 0.8).
        Near(new Vector3(0, 0.6f, 0.8f), Find("Point Load Holder 3").transform.rotation * new Vector3(0, -1, 0));
    }

    [Fact]
    public void MomentsOnOneNodeAreMergedIntoTheFirstRecord()
    {
        Node(0, 0, 0);
        Play(@"choose Effort Type Moment
            pick Node 1
            type Moment X 0
            type Moment Y 0
            type Moment Z 3
            click Add Moment
            pick Node 1
            click Add Moment");

        // A moment's mesh has 26 vertices, against 14 for a force arrow.
        Assert.Equal(26, Find("Moment 1").GetComponent<MeshFilter>().mesh.vertices.Length);
        MomentProperties props = ExportLists.Moment.Single().GetComponent<MomentProperties>();
        // Add Moment is clicked twice with Z still 3, so the one record sums to (0, 0, 6).
        Near(new Vector3(0, 0, 6), props.expProps.Vector);

        Play("pick Node 1\ntype Moment Y -3\ntype Moment Z 4\nclick Add Moment");
        Near(new Vector3(0, 0.6f, 0.8f), Find("Moment Holder 3").transform.rotation * new Vector3(0, -1, 0));
    }

    [Fact]
    public void ADistributedLoadGoesOnThePickedBeamAlongTheChosenLocalAxis()
    {
        Beam();
        // Picking the beam twice selects and then deselects it, so nothing stays selected and no
        // local axes are shown.
        Play("choose Effort Type Distributed Load\npick Beam 0\npick Beam 0");
        Assert.False(Find("Beam 0").GetComponent<BeamProperties>().isSelected);
        Assert.Null(GameObject.Find("Local Coordinate System"));

        // A third pick selects the beam again, which shows the local coordinate system and enables
        // the value fields.
        Play("pick Beam 0");
        Assert.True(Find("Beam 0").GetComponent<BeamProperties>().isSelected);
        Assert.NotNull(GameObject.Find("Local Coordinate System"));
        Assert.True(Find("Start Value").GetComponent<InputField>().interactable);

        // Toggle Y puts the typed values in the y component of each end: start (0, 5, 0) and end
        // (0, 3, 0).
        Play("toggle Y\ntype Start Value 5\ntype End Value 3\nclick Add Distributed Load");
        GameObject load = Find("Distributed Load 1");
        Assert.Equal("Distributed Load Holder 1", load.transform.parent.name);
        DistributedLoadProperties props = ExportLists.DistributedLoads.Single().GetComponent<DistributedLoadProperties>();
        Assert.Equal(0, props.expProps.Beam);
        Assert.Equal(new[] { 0f, 5f, 0f, 0f, 3f, 0f }, props.expProps.StartVector.Concat(props.expProps.EndVector));
        Assert.False(Find("Beam 0").GetComponent<BeamProperties>().isSelected);
        Assert.Null(GameObject.Find("Local Coordinate System"));
        Assert.False(Find("Start Value").GetComponent<InputField>().interactable);
        // No beam is picked after the add, so a second click records nothing more.
        Play("click Add Distributed Load");
        Assert.Single(ExportLists.DistributedLoads);

        // Each face of the sloped load is a cap, in the front or the back plane, or a side wall,
        // with an edge across the depth.
        Mesh mesh = load.GetComponent<MeshFilter>().mesh;
        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
            // Here && binds tighter than ||, so a face passes when all three z values agree or
            // when one of its edges differs only in z.
            Assert.True(a.z == b.z && b.z == c.z || new[] { a - b, b - c, c - a }.Any(d => d.x == 0 && d.y == 0), $"face {i / 3}");
        }

        // Across the beam: five arrows from end to end, 14 vertices each, then the bar; along it: three.
        Assert.Equal(5 * 14 + 4, load.GetComponent<MeshFilter>().mesh.vertices.Length);
        // Start 5 and End 3 stay in their fields, so this second load differs only in its axis,
        // and its mesh holds arrows alone.
        Play("pick Beam 0\ntoggle X\nclick Add Distributed Load");
        Assert.Equal(3 * 14, Find("Distributed Load 2").GetComponent<MeshFilter>().mesh.vertices.Length);
    }

    [Fact]
    public void AConcentratedEffortPointsAlongItsVectorAndShowsItsMagnitude()
    {
        // The vector (3, 4, 0) has length 5, so the arrow's forward is (0.6, 0.8, 0) and its label
        // reads 5 kN.
        Play(@"type Effort Pos X 1
            type Effort Pos Y 1
            type Effort Pos Z 1
            type Effort Mod X 3
            type Effort Mod Y 4
            type Effort Mod Z 0
            click Place Effort");

        GameObject arrow = Find("Concentrated Effort 1");
        Assert.Equal("Concentrated Effort", arrow.tag);
        // Unlike a node, the effort is not scaled by 5 or mirrored in y; it sits at the typed (1,
        // 1, 1).
        Near(new Vector3(1, 1, 1), arrow.transform.position);
        Near(new Vector3(0.6f, 0.8f, 0), arrow.transform.rotation * Vector3.forward);
        Assert.Equal("5 kN", arrow.transform.GetChild(0).GetComponent<TextMesh>().text);
    }

    [Fact]
    public void AnEmptyValueIsLoggedAndPlacesNothing()
    {
        Node(0, 0, 0);
        // Load Z is never typed, and the effort's position, Mod Y and Mod Z fields are left empty,
        // so each of the two clicks meets an empty value.
        Play("pick Node 1\ntype Load X 1\ntype Load Y 1\nclick Add Load\ntype Effort Mod X 1\nclick Place Effort");

        // Splitting on the word and subtracting one counts its occurrences: one for each failed
        // click.
        Assert.Equal(2, log.ToString().Split("FormatException").Length - 1);
        Assert.Null(Find("Point Load 1"));
        Assert.Empty(ExportLists.PointLoads);
        Assert.Null(Find("Concentrated Effort 1"));
    }
}
