// Stand-in for UnityEngine (see README.md): answers from the key and axis state the host sets
// before each frame (mouse buttons are keys too); a key's Down and Up hold for that one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static bool anyKey { get { return s_held.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        /// <summary>The value the host last set for that axis (0 until then).</summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_held.Add(key))
            {
                s_down.Add(key);
            }
            else if (!down && s_held.Remove(key))
            {
                s_up.Add(key);
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
        }
    }
}
