// Stand-in for Stan's Assets Google Analytics: lets the game's code run here; not the real Google Analytics. Hits are printed and recorded, never sent.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Analytics.Google
{
    public static class Manager
    {
        private static readonly AnalyticsClient _client = new AnalyticsClient();

        public static AnalyticsClient Client
        {
            get { return _client; }
        }

        public static void StartTracking()
        {
            AnalyticsHost.Started = true;
            Debug.Log("[Analytics] tracking started");
        }
    }

    public class AnalyticsClient
    {
        public void SendEventHit(string category, string action, string label = null, int value = -1, bool nonInteraction = false)
        {
            AnalyticsHost.Add(new AnalyticsHit { Type = "event", Category = category, Action = action, Label = label, Value = value });
        }

        public void SendUserTimingHit(string category, string variable, int time, string label = null)
        {
            AnalyticsHost.Add(new AnalyticsHit { Type = "timing", Category = category, Action = variable, Label = label, Value = time });
        }
    }

    // One hit: for timing hits Action is the variable and Value the time; Value -1 means none given.
    public class AnalyticsHit
    {
        public string Type;
        public string Category;
        public string Action;
        public string Label;
        public int Value;

        public override string ToString()
        {
            return Type + " " + Category + "/" + Action + (Label != null ? "/" + Label : "") + (Value != -1 ? " = " + Value : "");
        }
    }

    public static class AnalyticsHost
    {
        public static readonly List<AnalyticsHit> Hits = new List<AnalyticsHit>();
        public static bool Started;

        internal static void Add(AnalyticsHit hit)
        {
            Hits.Add(hit);
            Debug.Log("[Analytics] " + hit);
        }

        public static void Reset() { Hits.Clear(); Started = false; }
    }
}
