// Stand-in for UnityEngine.Input: the host sets buttons, keys and touches; the mouse follows the first touch, as
// Unity's does on a touch screen; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// State comes from the host's Set calls, not from a device.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static List<Vector2> touches = new List<Vector2>();
        static int lastTouches;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return touches.Count; } }

        /// <summary>
        /// An unknown button name gives false here; Unity throws for one not set up in the Input
        /// Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !lastButtons.Contains(buttonName); }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && touches.Count > 0 && lastTouches == 0; }

        public static Touch GetTouch(int index)
        {
            // Phase is only Began or Stationary, never Moved or Ended as in Unity.
            return new Touch { position = touches[index], phase = index < lastTouches ? TouchPhase.Stationary : TouchPhase.Began };
        }

        // Host side: what is held now; the *Down getters compare with the previous frame.
        public static void SetButton(string name, bool held)
        {
            if (held) buttons.Add(name);
            else buttons.Remove(name);
        }

        public static void SetKey(KeyCode k, bool held)
        {
            if (held) keys.Add(k);
            else keys.Remove(k);
        }

        public static void SetTouches(params Vector2[] screenPositions)
        {
            touches = new List<Vector2>(screenPositions);
            if (touches.Count > 0) mousePosition = touches[0];
        }

        internal static void EndFrame()
        {
            lastButtons = new HashSet<string>(buttons);
            lastKeys = new HashSet<KeyCode>(keys);
            lastTouches = touches.Count;
        }

        internal static void Clear()
        {
            buttons.Clear();
            keys.Clear();
            touches.Clear();
            mousePosition = Vector3.zero;
            EndFrame();
        }
    }
}
