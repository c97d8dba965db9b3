// Part of the Unity engine stand-in: Application, SystemInfo, Time and Debug.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Settings: env ACE_PLATFORM names a RuntimePlatform member (default WindowsPlayer), env ACE_NETWORK a
    /// NetworkReachability member (default ReachableViaLocalAreaNetwork); env ACE_DATA_PATH is
    /// persistentDataPath (default ~/.ace, created on first use, read once until StandIn.Reset). The start and the
    /// tests change platform, reachability and version through StandIn.</summary>
    public static class Application
    {
        internal static RuntimePlatform s_Platform = Setting("ACE_PLATFORM", RuntimePlatform.WindowsPlayer);
        internal static NetworkReachability s_Reachability = Setting("ACE_NETWORK", NetworkReachability.ReachableViaLocalAreaNetwork);
        /// <summary>
        /// Fixed at "1.0" until StandIn changes it, unlike Unity, which reports the version set in
        /// Player Settings.
        /// </summary>
        internal static string s_Version = "1.0";
        static string s_DataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug message, as in Unity (tests can watch for exceptions here).</summary>
        public static event LogCallback logMessageReceived;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        static T Setting<T>(string name, T fallback) where T : struct
        {
            T p;
            string value = Environment.GetEnvironmentVariable(name);
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out p) ? p : fallback;
        }

        internal static void Reset()
        {
            s_Platform = Setting("ACE_PLATFORM", RuntimePlatform.WindowsPlayer);
            s_Reachability = Setting("ACE_NETWORK", NetworkReachability.ReachableViaLocalAreaNetwork);
            s_Version = "1.0";
            s_DataPath = null;
            logMessageReceived = null;
            targetFrameRate = -1;
        }

        public static RuntimePlatform platform { get { return s_Platform; } }

        public static bool isMobilePlatform { get { return s_Platform == RuntimePlatform.IPhonePlayer || s_Platform == RuntimePlatform.Android; } }

        public static NetworkReachability internetReachability { get { return s_Reachability; } }

        public static string version { get { return s_Version; } }

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("ACE_DATA_PATH");
                    if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ace");
                    Directory.CreateDirectory(path);
                    s_DataPath = path.Replace('\\', '/').TrimEnd('/');
                }
                return s_DataPath;
            }
        }

        /// <summary>The player's data folder beside the program: &lt;program folder&gt;/Ace_Data.</summary>
        public static string dataPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ace_Data").Replace('\\', '/'); } }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        /// <summary>Recorded in StandIn.OpenedUrls; nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            StandIn.OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        /// <summary>Sets StandIn.QuitRequested; the start ends its frame loop on it.</summary>
        public static void Quit() { StandIn.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine: /etc/machine-id, else a hash of the host name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                try { string id = File.ReadAllText("/etc/machine-id").Trim(); if (id.Length > 0) return id; }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                using (SHA1 sha = SHA1.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
            }
        }

        public static string deviceModel
        {
            get
            {
                try { return File.ReadAllText("/sys/class/dmi/id/product_name").Trim(); }
                catch (Exception) { return "PC"; }
            }
        }

        public static string deviceName { get { return Environment.MachineName; } }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static float s_Delta;
        internal static int s_Frame;

        /// <summary>Game time at the start of this frame, advanced by StandIn.Frame.</summary>
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static int frameCount { get { return s_Frame; } }
    }

    /// <summary>Writes to standard error and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, ""); }
        /// <summary>
        /// The context object is ignored in this stub; Unity uses it to tie the console entry to
        /// that object in the Editor. The LogWarning and LogError overloads below ignore it the
        /// same way.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, "Warning: "); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message, "Error: "); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        static void Write(LogType type, object message, string prefix)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(prefix + text);
            // The stack trace passed to logMessageReceived is always empty for these messages in
            // this stub, whereas Unity normally passes the call stack of the logging call.
            Application.Log(text, "", type);
        }
    }
}
