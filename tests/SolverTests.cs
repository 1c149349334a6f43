/*
 * Tests the solver directly. Each test builds anonymous objects for nodes, beams, sections, links
 * and loads, serializes them to save.json in its own temp directory, runs Solver.Calculate on that
 * path and reads results.json back. Expected values are closed-form beam formulas in kN and
 * metres, compared within a relative tolerance. Element results are polynomials in the local
 * coordinate, evaluated by Poly. The last two tests check that a bad model throws with a telling
 * message and leaves no results file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The solver's rules on small models written in the shape _JsonTest.PrintJson writes. Each test
/// works in its own temp directory and touches no static state.
/// </summary>
public class SolverTests
{
    const double E = 2e8; // kN/m², from 200000 MPa

    /// <summary>
    /// Property names become the JSON keys; y and z default to 0, so Node(1, 2) sits at x 2.
    /// </summary>
    static object Node(int id, double x, double y = 0, double z = 0) => new { ID = id, x, y, z };
    static object Beam(int id, int start, int end, int section = 0) => new { ID = id, StartNode = start, EndNode = end, Material = "Steel", Section = section };
    static object Rect(double w, double h) => new { ID = 0, Type = "Rectangular", Width = w, Height = h };
    static object Link(string type, int node) => new { Type = type, Node = node };
    static object Sup(char direction, int node) => new { Type = "Support", Node = node, Direction = direction };
    /// <summary>
    /// Moments default to three zeros.
    /// </summary>
    static object Load(int node, double[] forces, double[] moments = null) => new { Node = node, Forces = forces, Moments = moments ?? new double[3] };
    static object DLoad(int beam, double[] start, double[] end) => new { Beam = beam, StartVector = start, EndVector = end };

    /// <summary>
    /// Writes the model to save.json in a fresh temp directory; returns its path and the results
    /// path beside it.
    /// </summary>
    static (string model, string results) Write(object[] nodes, object[] beams, object[] sections, object[] links, object[] loads = null, object[] dLoads = null)
    {
        // A random name under the temp path keeps each test's files apart.
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        var model = new
        {
            Nodes = nodes, Beams = beams, Loads = loads ?? new object[0], DistributedLoads = dLoads ?? new object[0],
            Sections = sections, Materials = new[] { new { Name = "Steel", E = 200000f, Poisson = 0.3f } }, Links = links
        };
        File.WriteAllText(Path.Combine(dir, "save.json"), JsonConvert.SerializeObject(model, Formatting.Indented));
        // results.json is not written here; the solver creates it.
        return (Path.Combine(dir, "save.json"), Path.Combine(dir, "results.json"));
    }

    static JObject Solve(object[] nodes, object[] beams, object[] sections, object[] links, object[] loads = null, object[] dLoads = null)
    {
        var (model, results) = Write(nodes, beams, sections, links, loads, dLoads);
        Solver.Solver.Calculate(model, results);
        return JObject.Parse(File.ReadAllText(results));
    }

    /// <summary>
    /// As the tests read them, entries 0 to 2 are translations along x, y and z and entries 3 to 5
    /// are rotations: 1 is the y deflection, 3 the twist about x and 5 the rotation about z.
    /// </summary>
    static double Disp(JObject r, int node, int dof) => (double)r["Nodes"][node]["NodalDisplacements"][dof];

    static double Poly(JObject r, int beam, string key, double x)
    {
        // power carries x to the next exponent, so coefficients are taken lowest power first.
        double value = 0, power = 1;
        foreach (JToken c in r["Elements"][beam][key])
        {
            value += (double)c * power;
            power *= x;
        }
        return value;
    }

    /// <summary>
    /// Allows a relative error of 1e-4; the extra 1e-9 lets an expected 0 pass.
    /// </summary>
    static void Near(double expected, double actual) => Assert.InRange(actual, expected - 1e-4 * Math.Abs(expected) - 1e-9, expected + 1e-4 * Math.Abs(expected) + 1e-9);

    [Fact]
    public void CantileverTipLoad()
    {
        JObject r = Solve(new[] { Node(0, 0), Node(1, 2) }, new[] { Beam(0, 0, 1) }, new[] { Rect(0.1, 0.2) },
            new[] { Link("Fixed Support", 0) }, new[] { Load(1, new double[] { 0, 10, 0 }) });
        // With I = 0.1·0.2³/12 = 6.667e-5, the tip deflection PL³/(3EI) = 10·8/(3·2e8·6.667e-5) =
        // 0.002, and the root moment is -PL = -20.
        Near(0.002, Disp(r, 1, 1));
        Near(-20, Poly(r, 0, "BendingMomentZ", 0));
        Near(10, Poly(r, 0, "ShearForceY", 1));
        Near(Disp(r, 1, 1), Poly(r, 0, "ElasticLineY", 2));
        // ElasticLineX at x 2 is 2: with no axial load, the end point keeps its place along the
        // axis.
        Near(2, Poly(r, 0, "ElasticLineX", 2));
        Assert.Equal(0, (int)r["Elements"][0]["ID"]);
    }

    [Fact]
    public void FixedFixedUniformLoad()
    {
        double q = 12, L = 3, I = 0.1 * Math.Pow(0.2, 3) / 12;
        JObject r = Solve(new[] { Node(0, 0), Node(1, L) }, new[] { Beam(0, 0, 1) }, new[] { Rect(0.1, 0.2) },
            new[] { Link("Fixed Support", 0), Link("Fixed Support", 1) }, null,
            new[] { DLoad(0, new[] { 0, q, 0 }, new[] { 0, q, 0 }) });
        // The midspan deflection is qL⁴/(384EI), and the end moments are -qL²/12 = -12·9/12 = -9.
        Near(q * Math.Pow(L, 4) / (384 * E * I), Poly(r, 0, "ElasticLineY", L / 2));
        Near(-q * L * L / 12, Poly(r, 0, "BendingMomentZ", 0));
        Near(-q * L * L / 12, Poly(r, 0, "BendingMomentZ", L));
    }

    [Fact]
    public void CantileverFallingLoadInYAndZ()
    {
        double q = 5, L = 2, Iz = 0.1 * Math.Pow(0.2, 3) / 12, Iy = 0.2 * Math.Pow(0.1, 3) / 12;
        JObject r = Solve(new[] { Node(0, 0), Node(1, L) }, new[] { Beam(0, 0, 1) }, new[] { Rect(0.1, 0.2) },
            new[] { Link("Fixed Support", 0) }, null, new[] { DLoad(0, new[] { 0, q, q }, new double[3]) });
        // The load falls from q at the fixed end to 0 at the tip, which gives a tip deflection of
        // qL⁴/(30EI).
        Near(q * Math.Pow(L, 4) / (30 * E * Iz), Disp(r, 1, 1));
        // Bending in z uses Iy = 0.2·0.1³/12, a quarter of Iz, so this deflection is four times
        // the one in y.
        Near(q * Math.Pow(L, 4) / (30 * E * Iy), Disp(r, 1, 2));
        Near(Disp(r, 1, 2), Poly(r, 0, "ElasticLineZ", L));
    }

    [Fact]
    public void CircularCantileverTipTorque()
    {
        // G = E/(2·(1 + 0.3)) = E/2.6 comes from the material's Poisson ratio, and J = πr⁴/2 is
        // for the solid circle.
        double T = 3, L = 2, r0 = 0.05, G = E / 2.6, J = Math.PI * Math.Pow(r0, 4) / 2;
        JObject r = Solve(new[] { Node(0, 0), Node(1, L) }, new[] { Beam(0, 0, 1) },
            new[] { new { ID = 0, Type = "Circular", Radius = r0 } }, new[] { Link("Fixed Support", 0) },
            new[] { Load(1, new double[3], new[] { T, 0, 0 }) });
        // The twist at the tip is TL/(GJ), read from entry 3, the rotation about x.
        Near(T * L / (G * J), Disp(r, 1, 3));
        Near(T, Poly(r, 0, "Torsion", 1));
    }

    /// <summary>
    /// A span with a Mount at node 0 and Supports Y and Z at node 1; a stub from node 1 along z,
    /// held in y at its end, stops the span turning about its axis.
    /// </summary>
    [Fact]
    public void MountAndSupportsHoldTranslationsOnly()
    {
        double q = 6, L = 4, I = 0.1 * Math.Pow(0.2, 3) / 12;
        JObject r = Solve(new[] { Node(0, 0), Node(1, L), Node(2, L, 0, 1) }, new[] { Beam(0, 0, 1), Beam(1, 1, 2) },
            new[] { Rect(0.1, 0.2) }, new[] { Link("Mount", 0), Sup('Y', 1), Sup('Z', 1), Sup('Y', 2) }, null,
            new[] { DLoad(0, new[] { 0, q, 0 }, new[] { 0, q, 0 }) });
        for (int dof = 0; dof < 3; dof++)
        {
            // The Mount holds all three translations of node 0 at exactly zero.
            Assert.Equal(0, Disp(r, 0, dof));
        }
        Assert.Equal(0, Disp(r, 1, 1));
        Assert.Equal(0, Disp(r, 1, 2));
        // The rotations about z at the two ends of the simply supported span are ±qL³/(24EI),
        // opposite in sign.
        Near(q * Math.Pow(L, 3) / (24 * E * I), Disp(r, 0, 5));
        Near(-q * Math.Pow(L, 3) / (24 * E * I), Disp(r, 1, 5));
        // The midspan deflection is 5qL⁴/(384EI).
        Near(5 * q * Math.Pow(L, 4) / (384 * E * I), Poly(r, 0, "ElasticLineY", L / 2));
    }

    /// <summary>
    /// A Generic column along y (local z stays global z): axial shortening and bending in the
    /// local x-z plane, where θy = -dw/dx.
    /// </summary>
    [Fact]
    public void GenericSectionColumn()
    {
        double A = 0.01, Iy = 2e-5, L = 3, P = 4;
        // The beam names section ID 7, so sections are found by ID, not by list position.
        JObject r = Solve(new[] { Node(0, 0), Node(1, 0, L) }, new[] { Beam(0, 0, 1, 7) },
            new[] { new { ID = 7, Type = "Generic", Area = A, InertiaY = Iy, InertiaZ = 5e-5, PolarInertia = 1e-5 } },
            new[] { Link("Fixed Support", 0) }, new[] { Load(1, new[] { 0, -P, P }) });
        // The -P along y compresses the column: it shortens by PL/(EA) = 4·3/(2e8·0.01) = 6e-6.
        Near(-P * L / (E * A), Disp(r, 1, 1));
        // The P along z bends the column about its weaker Iy, giving a tip deflection of
        // PL³/(3EIy) and a rotation about global x of PL²/(2EIy).
        Near(P * Math.Pow(L, 3) / (3 * E * Iy), Disp(r, 1, 2));
        Near(P * L * L / (2 * E * Iy), Disp(r, 1, 3));
        // Compression gives a negative normal force.
        Near(-P, Poly(r, 0, "NormalForce", 1));
        Near(-P * L, Poly(r, 0, "BendingMomentY", 0));
        // The local x of the end point is L less the shortening.
        Near(L - P * L / (E * A), Poly(r, 0, "ElasticLineX", L));
    }

    [Fact]
    public void UnstableModelThrows()
    {
        // With no links at all, the beam is free, so Calculate throws with "unstable" in its
        // message and writes no results file.
        var (model, results) = Write(new[] { Node(0, 0), Node(1, 2) }, new[] { Beam(0, 0, 1) }, new[] { Rect(0.1, 0.2) },
            new object[0], new[] { Load(1, new double[] { 0, 10, 0 }) });
        Exception e = Assert.ThrowsAny<Exception>(() => Solver.Solver.Calculate(model, results));
        Assert.Contains("unstable", e.Message, StringComparison.OrdinalIgnoreCase);
        Assert.False(File.Exists(results));
    }

    [Fact]
    public void MissingSectionThrows()
    {
        // The beam asks for section 3 while only ID 0 exists, and the message names the missing
        // ID.
        var (model, results) = Write(new[] { Node(0, 0), Node(1, 2) }, new[] { Beam(0, 0, 1, 3) }, new[] { Rect(0.1, 0.2) },
            new[] { Link("Fixed Support", 0) });
        Exception e = Assert.ThrowsAny<Exception>(() => Solver.Solver.Calculate(model, results));
        Assert.Contains("section 3", e.Message);
        Assert.False(File.Exists(results));
    }
}
