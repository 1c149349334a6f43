// A stand-in for the Unity engine: renderers, meshes, colliders, the camera and ray casts. Nothing
// is drawn; what would be drawn is kept for the host to show.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;

        /// <summary>
        /// Nothing is drawn, so shader values are not kept.
        /// </summary>
        public void SetFloat(string name, float value) { }

        internal Material Copy() => new Material { color = color };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = material.Copy();
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public int numCapVertices { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        internal override Component Clone()
        {
            LineRenderer copy = (LineRenderer)base.Clone();
            copy.positions = (Vector3[])positions.Clone();
            return copy;
        }
    }

    public class Mesh
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

        /// <summary>
        /// Does nothing and no normals are kept, unlike Unity, which computes them from the
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Returns the stored reference; Unity's mesh getter first makes a per-object copy of a
        /// shared mesh.
        /// </summary>
        public Mesh mesh { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>
    /// A pinhole camera with a 60 degree vertical field of view on a fixed 1280 x 720 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        const float Width = 1280f, Height = 720f;
        static readonly float tanHalf = (float)Math.Tan(Math.PI / 6);

        public static Camera main => PlayerLoop.objects
            .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float x = (screen.x / Width * 2f - 1f) * tanHalf * Width / Height;
            float y = (screen.y / Height * 2f - 1f) * tanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((p.x / (p.z * tanHalf * Width / Height) + 1f) / 2f * Width,
                               (p.y / (p.z * tanHalf) + 1f) / 2f * Height, p.z);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit among the active sphere and box colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            // Layers are not checked, so objects on Unity's Ignore Raycast layer are hit here too.
            foreach (GameObject g in PlayerLoop.objects.Where(g => g.activeInHierarchy))
            {
                foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled))
                {
                    float t = c is SphereCollider s ? HitSphere(ray, s) : HitBox(ray, (BoxCollider)c);
                    if (t >= 0f && t < hit.distance)
                        hit = new RaycastHit { transform = g.transform, distance = t, point = ray.origin + t * ray.direction };
                }
            }
            return hit.transform != null;
        }

        static float HitSphere(Ray ray, SphereCollider s)
        {
            Vector3 scale = s.transform.lossyScale;
            float r = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 oc = ray.origin - s.transform.TransformPoint(s.center);
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r, d = b * b - c;
            if (d < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(d);
            // A ray starting inside the sphere hits its far side here; Unity reports no hit for a
            // collider containing the origin.
            return t >= 0f ? t : -b + (float)Math.Sqrt(d);
        }

        /// <summary>
        /// A slab test in the box's own space, where the ray keeps its parameter.
        /// </summary>
        static float HitBox(Ray ray, BoxCollider box)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z };
            float[] lo = { box.center.x - box.size.x / 2, box.center.y - box.size.y / 2, box.center.z - box.size.z / 2 };
            float[] hi = { box.center.x + box.size.x / 2, box.center.y + box.size.y / 2, box.center.z + box.size.z / 2 };
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f)
                {
                    if (oa[i] < lo[i] || oa[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi[i] - oa[i]) / da[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0f) return -1f;
            // Likewise an origin inside the box returns the exit distance, where Unity gives no
            // hit.
            return near >= 0f ? near : far;
        }
    }
}
