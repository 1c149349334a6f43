// A stand-in for the Unity engine: the player loop, which the host calls once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static GameObject hovered;

        /// <summary>
        /// Stand-in only: the scene's objects, inactive ones too, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Start on the active behaviours not yet started, then the mouse events, then Update. A
        /// component added during the frame starts in the next.
        /// </summary>
        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            GameObject over = null;
            Camera camera = Camera.main;
            if (camera && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                over = hit.transform.gameObject;
            if (hovered && hovered != over)
                foreach (MonoBehaviour b in hovered.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnMouseExit");
            hovered = over;
            if (over)
                foreach (MonoBehaviour b in over.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnMouseOver");

            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b)) Send(b, "Update");
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>
        /// As in Unity, an exception in a callback is logged and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
