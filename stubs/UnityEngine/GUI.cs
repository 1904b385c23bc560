// Stand-in for UnityEngine's immediate-mode GUI: labels are recorded as text, not drawn; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // Texts drawn by OnGUI; Engine.RunOnGUI clears and returns it.
        public static List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
