// Stand-in for the engine's analytics service (UnityEngine.Analytics): records and prints each
// custom event and answers Ok. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        /// <summary>Every event sent, name and data, oldest first.</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> Sent = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data = null)
        {
            Sent.Add((name, data));
            Console.WriteLine("Analytics: " + name + (data == null ? "" : " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}"));
            return AnalyticsResult.Ok;
        }
    }
}
