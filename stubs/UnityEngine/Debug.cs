// Stand-in for UnityEngine.Debug: log lines go to standard output; not Unity's code.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
