// Stand-ins for the analytics services: GameAnalytics (GameAnalyticsSDK), the engine's own
// analytics (UnityEngine.Analytics) and the Flurry plug-in (KHD.FlurryAnalytics). Each keeps
// the settings the game writes and records and prints every event with its values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
    public enum GAResourceFlowType { Undefined, Source, Sink }

    public class Settings
    {
        public List<string> ResourceCurrencies = new List<string>();
        public List<RuntimePlatform> Platforms = new List<RuntimePlatform>();
        public List<string> Build = new List<string>(), GameKeys = new List<string>(), SecretKeys = new List<string>();

        public void AddPlatform(RuntimePlatform platform)
        {
            Platforms.Add(platform);
            Build.Add("");
            GameKeys.Add("");
            SecretKeys.Add("");
        }

        public void UpdateGameKey(int index, string key) => GameKeys[index] = key;
        public void UpdateSecretKey(int index, string key) => SecretKeys[index] = key;
    }

    public class GameAnalytics : MonoBehaviour
    {
        public static Settings SettingsGA = new Settings();
        /// <summary>Every event sent, as "Kind:values".</summary>
        public static List<string> events = new List<string>();

        static void Record(string e)
        {
            events.Add(e);
            Console.WriteLine("GameAnalytics " + e);
        }

        public static void NewDesignEvent(string eventName) => Record("Design:" + eventName);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1) => Progression(status, null, p1);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2) => Progression(status, null, p1, p2);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, string p3) => Progression(status, null, p1, p2, p3);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, int score) => Progression(status, score, p1);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, int score) => Progression(status, score, p1, p2);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, string p3, int score) => Progression(status, score, p1, p2, p3);

        static void Progression(GAProgressionStatus status, int? score, params string[] parts) =>
            Record("Progression:" + status + ":" + string.Join(":", parts) + (score.HasValue ? ":" + score : ""));

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Record($"Resource:{flowType}:{currency}:{amount}:{itemType}:{itemId}");
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled = true;
        public static List<string> events = new List<string>();

        public static void CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        /// <summary>
        /// Events are recorded even while enabled is false, and nothing is returned; Unity's
        /// CustomEvent returns an AnalyticsResult and sends nothing while analytics is disabled.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string e = customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            events.Add(e);
            Console.WriteLine("Analytics " + e);
        }
    }
}

namespace KHD
{
    public class FlurryAnalytics
    {
        public static FlurryAnalytics Instance { get; private set; } = new FlurryAnalytics();
        public List<string> events = new List<string>();

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            string e = eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            events.Add(e);
            Console.WriteLine("Flurry " + e);
        }
    }
}
