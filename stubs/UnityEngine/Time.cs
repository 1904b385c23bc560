// Stand-in for UnityEngine.Time: simulated, deterministic time that Engine.Frame advances; not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, level, real;

        public static float time { get { return (float)t; } }

        public static float timeSinceLevelLoad { get { return (float)level; } }

        public static float realtimeSinceStartup { get { return (float)real; } }

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        public static int captureFramerate { get; set; }

        /// <summary>
        /// Reset has no counterpart in Unity's Time, which offers no call that puts these values
        /// back to their defaults.
        /// </summary>
        internal static void Reset()
        {
            t = level = real = 0;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = captureFramerate = 0;
        }
    }
}
