// Stand-in for the Facebook SDK (Facebook.Unity, analytics): records each call in Logged and
// prints it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> Logged = new List<string>();

        /// <summary>
        /// Only records and prints the call; the SDK's FB.Init starts Facebook SDK initialization,
        /// which this does not do.
        /// </summary>
        public static void Init()
        {
            Log("Init");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log("LogAppEvent " + logEvent + " " + valueToSum + Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Log("LogPurchase " + logPurchase + " " + currency + Format(parameters));
        }

        private static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? "" : string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
        }

        private static void Log(string call)
        {
            Logged.Add(call);
            Debug.Log("FB." + call);
        }
    }
}
