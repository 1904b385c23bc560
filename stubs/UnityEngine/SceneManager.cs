// Stand-in for UnityEngine.SceneManagement: a scene is a builder the host registers; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string next, active = "";

        public static void Register(string name, Action builder) { builders[name] = builder; }

        // Takes effect at the end of the current (or next) Engine.Frame.
        public static void LoadScene(string name)
        {
            if (builders.ContainsKey(name)) next = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
        }

        public static Scene GetActiveScene() { return new Scene { name = active }; }
    }
}
