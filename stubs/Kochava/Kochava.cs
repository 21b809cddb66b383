// Stand-in for the Kochava attribution SDK (KochavaUnity.Tracker, KochavaEvent): it keeps its
// configuration and the events it is sent (Tracker.SentEvents, Tracker.SentCustomEvents) and
// sends nothing.
using System.Collections.Generic;

namespace KochavaUnity
{
    public enum KochavaEventType { LevelComplete, RegistrationComplete, TutorialComplete }

    public class KochavaEvent
    {
        public readonly KochavaEventType type;
        public string userId;
        public string userName;
        public string referralFrom;
        public string level;
        public double duration;

        public KochavaEvent(KochavaEventType type) { this.type = type; }
    }

    public static class Tracker
    {
        public static readonly List<KochavaEvent> SentEvents = new List<KochavaEvent>();
        /// Custom events as (name, info).
        public static readonly List<KeyValuePair<string, string>> SentCustomEvents = new List<KeyValuePair<string, string>>();
        public static bool Initialized { get; private set; }

        public static class Config
        {
            public static string AppGuid { get; private set; }
            public static int LogLevel { get; private set; }
            public static bool RetrieveAttribution { get; private set; }
            public static bool AppLimitAdTracking { get; private set; }

            public static void setAppGuid(string appGuid) { AppGuid = appGuid; }
            public static void setLogLevel(int logLevel) { LogLevel = logLevel; }
            public static void setRetrieveAttribution(bool value) { RetrieveAttribution = value; }
            public static void setAppLimitAdTracking(bool value) { AppLimitAdTracking = value; }
        }

        public static void Initialize() { Initialized = true; }

        public static void SendEvent(KochavaEvent kochavaEvent) { SentEvents.Add(kochavaEvent); }

        public static void SendEvent(string eventName, string eventInfo)
        {
            SentCustomEvents.Add(new KeyValuePair<string, string>(eventName, eventInfo));
        }
    }
}
