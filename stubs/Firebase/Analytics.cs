// Stand-in for Firebase Analytics (namespace Firebase.Analytics): every event is written to
// the console log (as the device would show it, whatever the scripts do with their own logging)
// instead of being sent.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public static string EventLogin { get { return "login"; } }

        public static string EventTutorialComplete { get { return "tutorial_complete"; } }

        public static string ParameterItemName { get { return "item_name"; } }

        public static string ParameterValue { get { return "value"; } }

        public static void LogEvent(string name)
        {
            Debug.HostLog("Analytics event: " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.HostLog("Analytics event: " + name + " (" + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)) + ")");
        }
    }
}
