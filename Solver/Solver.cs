using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solver
{
    /// <summary>
    /// Linear-elastic 3D frame solver. Reads the model that _JsonTest.PrintJson writes and writes the
    /// results that ImportedResultsManager reads. Units: m, kN, kNm, kN/m; E is given in MPa.
    /// </summary>
    public static class Solver
    {
        /// <summary>
        /// One beam: its nodes, length, stiffness properties, rotation and local distributed load.
        /// </summary>
        private class Element
        {
            public int ID, Start, End;
            public double L, EA, GJ, EIy, EIz;
            public double[,] T = new double[12, 12];
            public double[] QStart = new double[3], QEnd = new double[3];
        }

        /// <summary>
        /// Solves the model at modelPath and writes the results to resultsPath. Throws, writing
        /// nothing, when a beam's section does not exist or the model is unstable.
        /// </summary>
        public static void Calculate(string modelPath, string resultsPath)
        {
            JObject model = JObject.Parse(File.ReadAllText(modelPath));
            JArray nodes = (JArray)model["Nodes"];
            JArray materials = (JArray)model["Materials"];
            JArray sections = (JArray)model["Sections"];

            Dictionary<int, int> nodeIndex = new Dictionary<int, int>();
            for (int i = 0; i < nodes.Count; i++)
            {
                nodeIndex[(int)nodes[i]["ID"]] = i;
            }

            List<Element> elements = new List<Element>();
            foreach (JToken beam in model["Beams"])
            {
                elements.Add(MakeElement(beam, nodes, nodeIndex, materials, sections));
            }

            int n = 6 * nodes.Count;
            double[,] K = new double[n, n];
            double[] F = new double[n];
            bool[] free = new bool[n];

            foreach (JToken load in model["Loads"])
            {
                int node = nodeIndex[(int)load["Node"]];
                for (int i = 0; i < 3; i++)
                {
                    F[6 * node + i] += (double)load["Forces"][i];
                    F[6 * node + 3 + i] += (double)load["Moments"][i];
                }
            }

            foreach (JToken dLoad in model["DistributedLoads"])
            {
                Element e = elements.First(el => el.ID == (int)dLoad["Beam"]);
                for (int i = 0; i < 3; i++)
                {
                    e.QStart[i] += (double)dLoad["StartVector"][i];
                    e.QEnd[i] += (double)dLoad["EndVector"][i];
                }
            }

            // Assemble T^T k T and T^T f; every DOF of a node that a beam uses is stiffened
            foreach (Element e in elements)
            {
                double[,] k = LocalStiffness(e);
                double[] f = FixedEndLoads(e);
                int[] dofs = Dofs(e);
                for (int a = 0; a < 12; a++)
                {
                    free[dofs[a]] = true;
                    for (int c = 0; c < 12; c++)
                    {
                        F[dofs[a]] += e.T[c, a] * f[c];
                        for (int d = 0; d < 12; d++)
                        {
                            if (k[c, d] == 0)
                            {
                                continue;
                            }
                            for (int b = 0; b < 12; b++)
                            {
                                K[dofs[a], dofs[b]] += e.T[c, a] * k[c, d] * e.T[d, b];
                            }
                        }
                    }
                }
            }

            foreach (JToken link in model["Links"])
            {
                int node = nodeIndex[(int)link["Node"]];
                switch ((string)link["Type"])
                {
                    case "Fixed Support":
                        for (int i = 0; i < 6; i++) free[6 * node + i] = false;
                        break;
                    case "Mount":
                        for (int i = 0; i < 3; i++) free[6 * node + i] = false;
                        break;
                    case "Support":
                        free[6 * node + "XYZ".IndexOf((string)link["Direction"])] = false;
                        break;
                }
            }

            // Reduce to the free DOFs, solve, and scatter back; the others stay 0
            int[] map = Enumerable.Range(0, n).Where(i => free[i]).ToArray();
            double[,] Kff = new double[map.Length, map.Length];
            double[] Ff = new double[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                Ff[i] = F[map[i]];
                for (int j = 0; j < map.Length; j++)
                {
                    Kff[i, j] = K[map[i], map[j]];
                }
            }
            double[] solution = Solve(Kff, Ff);
            double[] D = new double[n];
            for (int i = 0; i < map.Length; i++)
            {
                D[map[i]] = solution[i];
            }

            var results = new
            {
                Nodes = nodes.Select((node, i) => new
                {
                    ID = (int)node["ID"],
                    NodalDisplacements = Enumerable.Range(6 * i, 6).Select(j => (float)D[j]).ToArray()
                }).ToList(),
                Elements = elements.Select(e => ElementResults(e, D)).ToList()
            };
            File.WriteAllText(resultsPath, JsonConvert.SerializeObject(results, Formatting.Indented));
        }

        /// <summary>
        /// Builds a beam from its nodes, material and section, with local axes as
        /// ImportedResultsManager draws them.
        /// </summary>
        private static Element MakeElement(JToken beam, JArray nodes, Dictionary<int, int> nodeIndex, JArray materials, JArray sections)
        {
            Element e = new Element();
            e.ID = (int)beam["ID"];
            e.Start = nodeIndex[(int)beam["StartNode"]];
            e.End = nodeIndex[(int)beam["EndNode"]];

            JToken material = materials.FirstOrDefault(m => (string)m["Name"] == (string)beam["Material"]) ?? materials[0];
            double E = 1000 * (double)material["E"];
            double G = E / (2 * (1 + (double)material["Poisson"]));

            int sectionID = (int)beam["Section"];
            JToken section = sections.FirstOrDefault(s => (int)s["ID"] == sectionID);
            if (section == null)
            {
                throw new InvalidOperationException("Beam " + e.ID + " names section " + sectionID + ", which does not exist");
            }

            double A = 0, Iy = 0, Iz = 0, J = 0;
            switch ((string)section["Type"])
            {
                case "Rectangular":
                    double w = (double)section["Width"], h = (double)section["Height"];
                    double a = Math.Max(w, h), b = Math.Min(w, h);
                    A = w * h;
                    Iz = w * h * h * h / 12;
                    Iy = h * w * w * w / 12;
                    J = a * b * b * b * (1.0 / 3 - 0.21 * (b / a) * (1 - Math.Pow(b / a, 4) / 12));
                    break;
                case "Circular":
                    double r = (double)section["Radius"];
                    A = Math.PI * r * r;
                    Iy = Iz = Math.PI * Math.Pow(r, 4) / 4;
                    J = Math.PI * Math.Pow(r, 4) / 2;
                    break;
                case "Generic":
                    A = (double)section["Area"];
                    Iy = (double)section["InertiaY"];
                    Iz = (double)section["InertiaZ"];
                    J = (double)section["PolarInertia"];
                    break;
            }
            e.EA = E * A;
            e.GJ = G * J;
            e.EIy = E * Iy;
            e.EIz = E * Iz;

            // x from start to end; z = x × (0, 1, 0), or (0, 0, 1) for a beam parallel to y; y = z × x
            double[] x = new double[3];
            for (int i = 0; i < 3; i++)
            {
                string c = "xyz".Substring(i, 1);
                x[i] = (double)nodes[e.End][c] - (double)nodes[e.Start][c];
            }
            e.L = Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]);
            x = x.Select(c => c / e.L).ToArray();
            double[] z = Cross(x, new double[] { 0, 1, 0 });
            double zLength = Math.Sqrt(z[0] * z[0] + z[1] * z[1] + z[2] * z[2]);
            z = zLength < 1e-9 ? new double[] { 0, 0, 1 } : z.Select(c => c / zLength).ToArray();
            double[] y = Cross(z, x);

            // T carries global end displacements to local ones: rows of each 3x3 block are x, y, z
            double[][] axes = { x, y, z };
            for (int block = 0; block < 12; block += 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        e.T[block + i, block + j] = axes[i][j];
                    }
                }
            }
            return e;
        }

        private static double[] Cross(double[] a, double[] b)
        {
            return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        /// <summary>
        /// Global DOF numbers of the element's 12 end DOFs (ux, uy, uz, rx, ry, rz at each end).
        /// </summary>
        private static int[] Dofs(Element e)
        {
            return Enumerable.Range(0, 12).Select(i => i < 6 ? 6 * e.Start + i : 6 * e.End + i - 6).ToArray();
        }

        /// <summary>
        /// The 12x12 Euler-Bernoulli stiffness in local axes.
        /// </summary>
        private static double[,] LocalStiffness(Element e)
        {
            double[,] k = new double[12, 12];
            double[] axial = { e.EA / e.L, e.GJ / e.L };
            for (int i = 0; i < 2; i++)
            {
                int a = 3 * i, b = 3 * i + 6;
                k[a, a] = k[b, b] = axial[i];
                k[a, b] = k[b, a] = -axial[i];
            }
            // θz = dv/dx, but θy = -dw/dx: the rotation rows and columns of the x-z plane change sign
            AddBending(k, new[] { 1, 5, 7, 11 }, e.EIz, e.L, 1);
            AddBending(k, new[] { 2, 4, 8, 10 }, e.EIy, e.L, -1);
            return k;
        }

        private static void AddBending(double[,] k, int[] dofs, double EI, double L, double s)
        {
            double[,] b =
            {
                { 12, 6 * L, -12, 6 * L },
                { 6 * L, 4 * L * L, -6 * L, 2 * L * L },
                { -12, -6 * L, 12, -6 * L },
                { 6 * L, 2 * L * L, -6 * L, 4 * L * L }
            };
            double[] sign = { 1, s, 1, s };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    k[dofs[i], dofs[j]] = sign[i] * sign[j] * b[i, j] * EI / (L * L * L);
                }
            }
        }

        /// <summary>
        /// Consistent nodal loads, in local axes, of the linear distributed load.
        /// </summary>
        private static double[] FixedEndLoads(Element e)
        {
            double L = e.L;
            double[] f = new double[12], a = e.QStart, b = e.QEnd;
            f[0] = L * (a[0] / 3 + b[0] / 6);
            f[6] = L * (a[0] / 6 + b[0] / 3);
            // Transverse: v with θz (sign +1), w with θy (sign -1)
            for (int c = 1; c <= 2; c++)
            {
                int rotation = c == 1 ? 5 : 4;
                double s = c == 1 ? 1 : -1;
                f[c] = L * (7 * a[c] + 3 * b[c]) / 20;
                f[c + 6] = L * (3 * a[c] + 7 * b[c]) / 20;
                f[rotation] = s * L * L * (a[c] / 20 + b[c] / 30);
                f[rotation + 6] = -s * L * L * (a[c] / 30 + b[c] / 20);
            }
            return f;
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting. A pivot that is tiny against its column's
        /// largest original entry means the stiffness matrix is singular.
        /// </summary>
        private static double[] Solve(double[,] a, double[] b)
        {
            int n = b.Length;
            double[] scale = new double[n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    scale[j] = Math.Max(scale[j], Math.Abs(a[i, j]));
                }
            }

            for (int c = 0; c < n; c++)
            {
                int p = c;
                for (int r = c + 1; r < n; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                }
                if (Math.Abs(a[p, c]) <= 1e-10 * scale[c])
                {
                    throw new InvalidOperationException("Unstable model: the stiffness matrix is singular (check the supports)");
                }
                for (int j = c; j < n; j++)
                {
                    (a[c, j], a[p, j]) = (a[p, j], a[c, j]);
                }
                (b[c], b[p]) = (b[p], b[c]);
                for (int r = c + 1; r < n; r++)
                {
                    double factor = a[r, c] / a[c, c];
                    for (int j = c; j < n; j++)
                    {
                        a[r, j] -= factor * a[c, j];
                    }
                    b[r] -= factor * b[c];
                }
            }

            double[] x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double sum = b[i];
                for (int j = i + 1; j < n; j++)
                {
                    sum -= a[i, j] * x[j];
                }
                x[i] = sum / a[i, i];
            }
            return x;
        }

        /// <summary>
        /// The element's polynomials in X (0 to L): Hermite part from the local end displacements
        /// plus the fixed-end solution of the linear load.
        /// </summary>
        private static object ElementResults(Element e, double[] D)
        {
            int[] dofs = Dofs(e);
            double[] d = new double[12];
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    d[i] += e.T[i, j] * D[dofs[j]];
                }
            }
            double L = e.L;

            // Axial: EA u'' = -qx, fixed-end part plus the linear interpolation of the end values
            double[] u = new double[6];
            u[2] = -e.QStart[0] / (2 * e.EA);
            u[3] = -(e.QEnd[0] - e.QStart[0]) / L / (6 * e.EA);
            double uEnd = d[6] - Evaluate(u, L);
            u[0] += d[0];
            u[1] += (uEnd - d[0]) / L;

            double[] v = Deflection(e.QStart[1], e.QEnd[1], e.EIz, L, d[1], d[5], d[7], d[11]);
            double[] w = Deflection(e.QStart[2], e.QEnd[2], e.EIy, L, d[2], -d[4], d[8], -d[10]);
            double[] bendingZ = Scale(Derivative(Derivative(v)), -e.EIz);
            double[] bendingY = Scale(Derivative(Derivative(w)), -e.EIy);
            double[] lineX = (double[])u.Clone();
            lineX[1] += 1;
            double[] torsion = new double[6];
            torsion[0] = e.GJ * (d[9] - d[3]) / L;

            return new
            {
                ID = e.ID,
                ElasticLineX = ToFloat(lineX),
                ElasticLineY = ToFloat(v),
                ElasticLineZ = ToFloat(w),
                NormalForce = ToFloat(Scale(Derivative(u), e.EA)),
                ShearForceY = ToFloat(Derivative(bendingZ)),
                ShearForceZ = ToFloat(Derivative(bendingY)),
                BendingMomentY = ToFloat(bendingY),
                BendingMomentZ = ToFloat(bendingZ),
                Torsion = ToFloat(torsion)
            };
        }

        /// <summary>
        /// Transverse displacement with EI v'''' = q (q linear from q0 to q1), end values d1, d2 and
        /// end slopes p1, p2.
        /// </summary>
        private static double[] Deflection(double q0, double q1, double EI, double L, double d1, double p1, double d2, double p2)
        {
            double[] v = new double[6];
            v[4] = q0 / (24 * EI);
            v[5] = (q1 - q0) / L / (120 * EI);
            // The Hermite part makes up what the load part leaves at the far end
            d2 -= Evaluate(v, L);
            p2 -= Evaluate(Derivative(v), L);
            v[0] += d1;
            v[1] += p1;
            v[2] += (-3 * d1 - 2 * p1 * L + 3 * d2 - p2 * L) / (L * L);
            v[3] += (2 * d1 + p1 * L - 2 * d2 + p2 * L) / (L * L * L);
            return v;
        }

        private static double Evaluate(double[] p, double x)
        {
            double value = 0;
            for (int i = p.Length - 1; i >= 0; i--)
            {
                value = value * x + p[i];
            }
            return value;
        }

        private static double[] Derivative(double[] p)
        {
            double[] result = new double[p.Length];
            for (int i = 1; i < p.Length; i++)
            {
                result[i - 1] = i * p[i];
            }
            return result;
        }

        private static double[] Scale(double[] p, double factor)
        {
            return p.Select(c => c * factor).ToArray();
        }

        private static float[] ToFloat(double[] p)
        {
            return p.Select(c => (float)c).ToArray();
        }
    }
}
