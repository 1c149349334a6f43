// A stand-in for the Unity engine: the mouse and keyboard, whose state the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { O = 111, LeftShift = 304, LeftControl = 306 }

    public static class Input
    {
        /// <summary>
        /// Stand-in only: the host sets these; EndFrame clears what lasts one frame.
        /// </summary>
        public static readonly bool[] held = new bool[3], pressed = new bool[3], released = new bool[3];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => pressed[button];
        public static bool GetMouseButtonUp(int button) => released[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysPressed.Contains(key);
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float value) ? value : 0f;

        public static void EndFrame()
        {
            System.Array.Clear(pressed);
            System.Array.Clear(released);
            keysPressed.Clear();
            axes.Clear();
        }
    }
}
