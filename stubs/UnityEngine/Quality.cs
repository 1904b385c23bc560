// Stand-in for UnityEngine.QualitySettings (two levels; the level is only remembered), not Unity's code.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 1;

        public static string[] names { get { return new string[] { "Low", "High" }; } }

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}
