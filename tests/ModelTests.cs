/*
 * Drives model building through played commands and checks both the scene and the ExportLists
 * records. Scene positions are model coordinates scaled by 5 with y negated. Records keep the
 * model values and IDs counted from 0, so scene "Node 1" is record 0. Selection is read from
 * BeamNodeProperties, BeamProperties and BeamDrawer.selectedNodes. Section sizes are typed in
 * millimetres but recorded in metres.
 */
using System.Linq;
using JSON_Export;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Building the model: nodes, beams, lines, sections, properties and supports.
/// </summary>
public class ModelTests : SceneTest
{
    [Fact]
    public void CreateNodePlacesTheMirroredScaledNodeAndExportsModelCoordinates()
    {
        Node(1, 2, 0);

        // Model (1, 2, 0) becomes scene (5, -10, 0), while the record keeps (1, 2, 0).
        Near(new Vector3(5, -10, 0), Find("Node 1").transform.position);
        Export_NodeProperties props = ExportLists.Nodes.Single().GetComponent<BeamNodeProperties>().expProps;
        Assert.Equal((0, 1f, 2f, 0f), (props.ID, props.x, props.y, props.z));
    }

    [Fact]
    public void AnEmptyCoordinateIsLoggedAndMakesNoNode()
    {
        // Node Z is left empty, so Create Node logs a FormatException and records nothing.
        Play("type Node X 1\ntype Node Y 2\nclick Create Node");
        Assert.Contains("FormatException", log.ToString());
        Assert.Empty(ExportLists.Nodes);

        // X and Y keep their typed text, so typing Z alone completes the node.
        Play("type Node Z 0\nclick Create Node");
        Assert.Single(ExportLists.Nodes);
    }

    [Fact]
    public void PickingTwoNodesDrawsABeam()
    {
        Beam();

        GameObject beam = Find("Beam 0");
        LineRenderer line = beam.GetComponent<LineRenderer>();
        Near(Vector3.zero, line.GetPosition(0));
        // Node 2 at model x 2 lies at scene x 10, while lenght keeps the model length 2 and the
        // ends are record IDs 0 and 1.
        Near(new Vector3(10, 0, 0), line.GetPosition(1));
        BeamProperties props = beam.GetComponent<BeamProperties>();
        Assert.Equal((2f, 0, 1), (props.lenght, props.expProps.StartNode, props.expProps.EndNode));
        Assert.Same(beam, ExportLists.Beams.Single());
        // The new beam is listed by name in the beam selector, and the node selection is emptied
        // for the next beam.
        Assert.Contains("Beam 0", Find("BeamSelector").GetComponent<Dropdown>().options.Select(o => o.text));
        Assert.Empty(BeamDrawer.selectedNodes);
    }

    [Fact]
    public void PickingANodeTwiceDeselectsIt()
    {
        Node(0, 0, 0);
        Play("pick Node 1");
        Assert.True(Find("Node 1").GetComponent<BeamNodeProperties>().isSelected);

        // A second pick of the same node undoes the first and leaves no node queued for a beam.
        Play("pick Node 1");
        Assert.False(Find("Node 1").GetComponent<BeamNodeProperties>().isSelected);
        Assert.Empty(BeamDrawer.selectedNodes);
    }

    [Fact]
    public void HoveringANodeOrABeamTurnsItCyanUntilTheMouseLeaves()
    {
        Beam();
        Play("hover Node 1");
        Assert.Equal(Color.cyan, Find("Node 1").GetComponent<MeshRenderer>().material.color);

        Play("hover Beam 0");
        // Hovering the beam takes the highlight off the node, which goes back to white.
        Assert.Equal(Color.white, Find("Node 1").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.cyan, Find("Beam 0").GetComponent<LineRenderer>().material.color);

        Play("hover");
        // Hovering nothing returns the beam to black.
        Assert.Equal(Color.black, Find("Beam 0").GetComponent<LineRenderer>().material.color);
    }

    [Fact]
    public void DrawLineDrawsTheTypedSegment()
    {
        Play(@"type Line Start X 1
            type Line Start Y 2
            type Line Start Z 3
            type Line End X 4
            type Line End Y 5
            type Line End Z 6
            click Draw Line");

        LineRenderer line = Find("Line1").GetComponent<LineRenderer>();
        Assert.Equal("Drawed Line", line.tag);
        // The segment keeps the typed coordinates as they are, with no scaling or y mirroring,
        // unlike nodes.
        Near(new Vector3(1, 2, 3), line.GetPosition(0));
        Near(new Vector3(4, 5, 6), line.GetPosition(1));
    }

    [Fact]
    public void SectionsOfEachTypeGetMetreValuesAndOneRunningID()
    {
        Play("click Sections\nchoose Section Type Circular");
        // Choosing Circular shows only that type's fields.
        Assert.True(Find("Circular").activeSelf);
        Assert.False(Find("Rectangular").activeSelf);

        // A radius of 50 mm is recorded as 0.05 m, and adding the section closes the popup.
        Play("type Radius 50\nclick Add Section");
        Assert.False(Find("Section Popup").activeSelf);
        Play(@"click Sections
            choose Section Type Rectangular
            type Width 100
            type Height 200
            click Add Section
            click Sections
            choose Section Type Generic
            type Iy 1000000
            type Iz 2000000
            type Ip 3000000
            type Area 5000
            type Section Name HEA
            click Add Section");

        CS_Types.Circular circle = ExportLists.CircularSections.Single();
        CS_Types.Rectangular rectangle = ExportLists.RectangularSections.Single();
        CS_Types.Generic generic = ExportLists.GenericSections.Single();
        // IDs run across all section types in the order they are added: circle 0, rectangle 1,
        // generic 2.
        Assert.Equal((0, 0.05f), (circle.ID, circle.radius));
        Assert.Equal((1, 0.1f, 0.2f), (rectangle.ID, rectangle.width, rectangle.height));
        // Inertias in mm⁴ scale by 1e-12, so 1000000 becomes 1e-6 m⁴, and the area in mm² scales
        // by 1e-6, so 5000 becomes 0.005 m².
        Assert.Equal((2, 1e-6f, 2e-6f, 3e-6f, 0.005f), (generic.ID, generic.InertiaY, generic.InertiaZ, generic.PolarInertia, generic.Area));
        // Circular and rectangular sections are listed by type and metre sizes, the generic one by
        // its typed name.
        Assert.Equal(new[] { "Circular0.05", "Rectangular0.1x0.2", "HEA" },
            Find("Cross_Sections").GetComponent<Dropdown>().options.Select(o => o.text));
    }

    [Fact]
    public void ApplyPropertiesSetsTheChosenBeamOrAllBeamsAndNoneChangesNothing()
    {
        Node(0, 0, 0);
        Node(2, 0, 0);
        Node(2, 2, 0);
        // Nodes 1 and 2 make Beam 0, and nodes 2 and 3 make Beam 1. No type is chosen for the
        // first section, yet it records as Rectangular with ID 0, so the circle gets ID 1.
        Play(@"pick Node 1
            pick Node 2
            pick Node 2
            pick Node 3
            click Sections
            type Width 100
            type Height 200
            click Add Section
            click Sections
            choose Section Type Circular
            type Radius 50
            click Add Section
            click Apply Properties");
        // With both dropdowns as they open, Apply Properties gives Beam 0 no material.
        Assert.Null(Find("Beam 0").GetComponent<BeamProperties>().expProps.Material);

        Play("choose BeamSelector Beam 1\nchoose Cross_Sections Circular0.05\nclick Apply Properties");
        Assert.Null(Find("Beam 0").GetComponent<BeamProperties>().expProps.Material);
        Export_BeamProperties props = Find("Beam 1").GetComponent<BeamProperties>().expProps;
        // Beam 1 gets Steel and the circle's ID 1, while Beam 0 stays unset.
        Assert.Equal(("Steel", 1), (props.Material, props.Section));

        Play("choose BeamSelector All beams\nchoose Cross_Sections Rectangular0.1x0.2\nclick Apply Properties");
        // "All beams" sets every beam, here to the rectangle's ID 0.
        Assert.All(ExportLists.Beams, b => Assert.Equal(0, b.GetComponent<BeamProperties>().expProps.Section));
        Assert.Equal("Steel", Find("Beam 0").GetComponent<BeamProperties>().expProps.Material);
    }

    [Fact]
    public void PrintBeamsLogsEachBeamsPropertiesAsJson()
    {
        Beam();
        Play("click Print Beams");

        // Removing \r makes the match hold for either line ending.
        Assert.Contains("\"expProps\": {\n    \"ID\": 0,\n    \"StartNode\": 0,\n    \"EndNode\": 1", log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void AddSupportRecordsTheChosenTypeAndLeavesTheNodeClickable()
    {
        Node(0, 0, 0);
        Node(2, 0, 0);
        Play("frame");
        // With no node picked, Add Support is disabled.
        Assert.False(Find("Add Support").GetComponent<Button>().interactable);

        Play("pick Node 1\nchoose Support Type Mount\nclick Add Support\npick Node 2\nchoose Support Type Support Y\nclick Add Support");

        Assert.Equal(new[] { "Mount", "Support" }, ExportLists.Links.Select(l => l.Type));
        // Support Y is recorded as Type "Support" with Direction 'Y' on record node 1, which is
        // scene Node 2.
        Assert.Equal((1, 'Y'), (ExportLists.Links[1].Node, ((Export_Sup)ExportLists.Links[1]).Direction));
        Assert.Equal("Link", Find("Link 1").tag);
        // Each support adds one object tagged Link.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Link").Length);
        Assert.False(Find("Node 2").GetComponent<BeamNodeProperties>().isSelected);
        Assert.Empty(BeamDrawer.selectedNodes);

        Play("pick Node 1");
        // Node 1 can still be picked after a support is placed on it.
        Assert.True(Find("Node 1").GetComponent<BeamNodeProperties>().isSelected);
    }
}
