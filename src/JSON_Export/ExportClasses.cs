/*
 * Plain data records describing materials, sections, nodes, beams, loads, distributed loads and
 * supports for JSON export; the [System.Serializable] attribute lets Unity's JsonUtility write
 * their public fields. Section and link subclasses extend a base that carries a Type string, and
 * only the link constructors fill that string themselves.
 */
using UnityEngine;

using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON_Export
{
    [System.Serializable]
    public class Export_Materials
    {
        public string Name;
        public float E;
        public float Poisson;
    }
    [System.Serializable]
    public class Export_Section
    {
        public int ID;
        public string Type;
    }

    [System.Serializable]
    public class Export_RSectionProperties : Export_Section
    {
        public float Width;
        public float Height;
    }

    [System.Serializable]
    public class Export_CSectionProperties : Export_Section
    {
        public float Radius;
    }

    [System.Serializable]
    public class Export_GSectionProperties : Export_Section
    {
        public float Area, InertiaY, InertiaZ, PolarInertia;
    }

    [System.Serializable]
    public class Export_NodeProperties
    {
        public int ID;
        public float x, y, z;
    }

    [System.Serializable]
    public class Export_BeamProperties
    {
        public int ID;
        /// <summary>
        /// Nodes and the section are referenced by integer, the material by a string.
        /// </summary>
        public int StartNode;
        public int EndNode;
        public string Material;
        public int Section;
    }

    [System.Serializable]
    public class Export_PLoadProperties
    {
        public int NodeID;
        public Vector3 Vector;
    }

    [System.Serializable]
    public class Export_MomentProperties
    {
        public int NodeID;
        public Vector3 Vector;
    }

    [System.Serializable]
    public class Export_LoadProperties
    {
        public int Node;
        /// <summary>
        /// The arrays are allocated with three components up front, so a new record holds zeros
        /// until it is filled.
        /// </summary>
        public float[] Forces = new float[3];
        public float[] Moments = new float[3];
    }

    [System.Serializable]
    public class Export_DLoadProperties
    {
        public int Beam;
        public float[] StartVector = new float[3];
        public float[] EndVector = new float[3];
    }

    [System.Serializable]
    public class Export_Links
    {
        public string Type;
        public int Node;
    }

    [System.Serializable]
    public class Export_Mount : Export_Links
    {
        /// <summary>
        /// Each link subclass sets Type in its constructor, so the exported record names its own
        /// support kind next to the node it applies to.
        /// </summary>
        public Export_Mount(int node)
        {
            Type = "Mount";
            Node = node;
        }
    }

    [System.Serializable]
    public class Export_FSup : Export_Links
    {
        public Export_FSup(int node)
        {
            Type = "Fixed Support";
            Node = node;
        }
    }

    [System.Serializable]
    public class Export_Sup : Export_Links
    {
        /// <summary>
        /// Set only through the constructor, together with the node.
        /// </summary>
        public char Direction;
        public Export_Sup(char dir, int node)
        {
            Type = "Support";
            Node = node;
            Direction = dir;
        }
    }

}
