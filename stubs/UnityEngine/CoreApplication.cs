// Stand-in for Unity's Application, Debug, SystemInfo, Screen, QualitySettings and
// UnityEngine.SceneManagement: a Linux player whose folders the host chooses; Debug.Log* prints a
// line to stdout ("[Log] message", "[Warning] ...", "[Error] ..."); Application.Quit() ends Player.Run.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        // Set by the host (Main's options, tests); Unity takes these from the player settings.
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.example.game";

        // The opened URLs, newest last (nothing is opened).
        public static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();

        // A folder the host chooses (Main's --data); PlayerPrefs are kept in it.
        public static string persistentDataPath
        {
            get { return dataFolder; }
            set
            {
                dataFolder = Path.GetFullPath(value).TrimEnd('/');
                Directory.CreateDirectory(dataFolder);
                PlayerPrefs.Reload();
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        // The local network when an interface is up at the start; the host may set it (e.g. mobile data).
        public static NetworkReachability internetReachability { get; set; } =
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void Quit() { Player.QuitRequested = true; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        // No advertising identifier on this platform: answers false and never calls back.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static readonly Logger logger = new Logger();

        static void Write(LogType type, object message)
        {
            if (!logger.logEnabled) return;
            Console.WriteLine("[" + type + "] " + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public static class SystemInfo
    {
        static string uniqueId;

        // As Unity does on desktop: a SHA-1 hex digest of the machine's identity.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueId != null) return uniqueId;
                string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                var sb = new StringBuilder();
                foreach (byte b in SHA1.HashData(Encoding.UTF8.GetBytes(source))) sb.Append(b.ToString("x2"));
                return uniqueId = sb.ToString();
            }
        }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int qualityLevel { get; private set; }
        public static void SetQualityLevel(int index) { qualityLevel = index; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes have no content of their own here: at the end of the frame the objects not kept
        // with DontDestroyOnLoad are destroyed, then LevelObjects (set by the host) creates the
        // objects that every level of the game holds.
        public static System.Action LevelObjects;
        public static void LoadScene(string sceneName) { Player.LoadSceneAtEndOfFrame(); }
    }
}
