// Stand-in for the Kochava attribution SDK (KochavaUnity.Tracker, KochavaEvent): it takes its
// configuration and events and sends nothing.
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
        public static class Config
        {
            public static void setAppGuid(string appGuid) { }
            public static void setLogLevel(int logLevel) { }
            public static void setRetrieveAttribution(bool value) { }
            public static void setAppLimitAdTracking(bool value) { }
        }

        public static void Initialize() { }

        public static void SendEvent(KochavaEvent kochavaEvent) { }

        public static void SendEvent(string eventName, string eventInfo) { }
    }
}
