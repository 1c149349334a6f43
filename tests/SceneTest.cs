using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the user's commands on the example's scene, as the start does. Each test begins with
/// empty ExportLists, no selected nodes and a new scene, and reads what the program logs.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    readonly Player player;

    protected SceneTest()
    {
        ExportLists.Clear();
        BeamDrawer.selectedNodes.Clear();
        Console.SetOut(log);
        player = new Player();
    }

    public void Dispose() => Console.SetOut(console);

    protected void Play(string commands)
    {
        foreach (string line in commands.Split('\n')) player.Run(line.Trim());
    }

    protected static GameObject Find(string name) => Player.Find(name);

    protected void Node(float x, float y, float z) => Play($"type Node X {x}\ntype Node Y {y}\ntype Node Z {z}\nclick Create Node");

    /// <summary>
    /// Beam 0 from model (0, 0, 0) to (2, 0, 0).
    /// </summary>
    protected void Beam()
    {
        Node(0, 0, 0);
        Node(2, 0, 0);
        Play("pick Node 1\npick Node 2");
    }

    /// <summary>
    /// Beam 0, Rectangular 100 x 200 mm, fixed at Node 1, with a load along model y at Node 2.
    /// </summary>
    protected void SolveCantilever(float load)
    {
        Beam();
        Play($@"click Sections
            type Width 100
            type Height 200
            click Add Section
            choose BeamSelector All beams
            click Apply Properties
            pick Node 1
            choose Support Type Fixed Support
            click Add Support
            pick Node 2
            type Load X 0
            type Load Y {load}
            type Load Z 0
            click Add Load
            click Solve");
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
}
