// Stand-in for the analytics service: each event is written to the log instead of being sent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void LogEvent(string name)
        {
            Debug.Log("Analytics: " + name);
        }

        public static void LogEvent(string name, Dictionary<string, string> fields)
        {
            Debug.Log("Analytics: " + name + " " + Format(fields));
        }

        /// <summary>Fields the service attaches to every later event.</summary>
        public static void SetCustomData(Dictionary<string, string> fields)
        {
            Debug.Log("Analytics: custom data " + Format(fields));
        }

        static string Format(Dictionary<string, string> fields)
        {
            var text = new StringBuilder("{");
            if (fields != null)
            {
                foreach (var pair in fields)
                {
                    if (text.Length > 1)
                        text.Append(", ");
                    text.Append(pair.Key).Append('=').Append(pair.Value);
                }
            }
            return text.Append('}').ToString();
        }
    }
}
