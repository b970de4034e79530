// Stand-in for the engine's Application (settings file, paths, quit, URL, log event) and Debug (printed: Log to stdout, the rest to stderr).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        private static string root;
        private static Dictionary<string, string> settings;

        /// <summary>The folder holding ProjectSettings/ProjectSettings.asset, searched up from the current directory, then from the program's.</summary>
        private static string ProjectRoot => root ??= Find(Directory.GetCurrentDirectory()) ?? Find(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();

        private static string Find(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "ProjectSettings", "ProjectSettings.asset"))) return d.FullName;
            return null;
        }

        private static string Setting(string key)
        {
            if (settings == null)
            {
                settings = new Dictionary<string, string>();
                var file = Path.Combine(ProjectRoot, "ProjectSettings", "ProjectSettings.asset");
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0) settings[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
            }
            return settings.TryGetValue(key, out var value) ? value : "";
        }

        public static string version => Setting("bundleVersion");
        public static string productName => Setting("productName");
        public static string dataPath => Path.Combine(ProjectRoot, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>The folder in PERSISTENT_DATA_PATH, else one named after the product under the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Raised for every Debug message.</summary>
        public static event LogCallback logMessageReceived;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? condition : $"[{type}] {condition}\n{stackTrace}".TrimEnd());
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("[Exception in a log handler] " + e); }
        }

        public static bool isPlaying => true;
        /// <summary>
        /// The value is only stored here, and frames keep EngineLoop.FrameStep whatever is set,
        /// while the engine paces its frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This is fixed here; the engine's value follows the device's network and gives
        /// NotReachable when offline.
        /// </summary>
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Quits at the end of the current frame, or now when called between frames (see EngineLoop.Quit).</summary>
        public static void Quit() => EngineLoop.RequestQuit();

        /// <summary>
        /// This only prints the URL, while the engine opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Debug
    {
        /// <summary>
        /// The stack trace handed on is always empty here, while the engine gives the calling stack
        /// to logMessageReceived.
        /// </summary>
        public static void Log(object message) => Application.Log(message?.ToString(), "", LogType.Log);
        public static void LogWarning(object message, Object context = null) => Application.Log(message?.ToString(), "", LogType.Warning);
        public static void LogError(object message, Object context = null) => Application.Log(message?.ToString(), "", LogType.Error);
        public static void LogException(Exception exception) =>
            Application.Log($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace, LogType.Exception);
    }
}
