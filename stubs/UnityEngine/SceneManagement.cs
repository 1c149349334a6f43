// A stand-in for the Unity engine: loading a scene, built by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active;

        /// <summary>
        /// Stand-in only: the host says how the scene of that name is built.
        /// </summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>
        /// Destroys the scene's objects, then builds the named scene.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject g in PlayerLoop.objects.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(g);
            active = name;
            builders[name]();
        }
    }
}
