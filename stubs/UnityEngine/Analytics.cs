// Stand-in for Unity Analytics: custom events go to the log; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Returns void; Unity returns AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = "Analytics " + customEventName + ":";
            foreach (KeyValuePair<string, object> p in eventData)
            {
                line += " " + p.Key + "=" + p.Value;
            }
            Debug.Log(line);
        }
    }
}
