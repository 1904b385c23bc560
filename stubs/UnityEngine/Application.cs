// Stand-in for UnityEngine.Application (data folder, quit request, URL and screenshot placeholders); not Unity's code.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static void Quit() { Engine.quitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        // Nothing is rendered: an empty placeholder file stands for the PNG.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, new byte[0]);
        }
    }
}
