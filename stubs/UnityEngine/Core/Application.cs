// Stand-in for Unity's engine: Application, Time, Debug and crash reporting (written from the project's calls).
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// A fixed LinuxPlayer unless set internally, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static string version { get; internal set; } = "1.0";
        public static bool runInBackground { get; set; }
        public static string loadedLevelName => SceneManager.CurrentName;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        // The browser takes the focus, then the player comes back to the game.
        public static void OpenURL(string url)
        {
            // Only prints the address in this stub, unlike Unity, which opens it in the system
            // browser.
            Console.WriteLine("[OpenURL] " + url);
            Engine.Send("OnApplicationFocus", false);
            Engine.Send("OnApplicationFocus", true);
        }

        internal static void Reset()
        {
            logMessageReceived = null; runInBackground = false;
            platform = RuntimePlatform.LinuxPlayer; version = "1.0";
        }

        static bool raising;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (raising) return;                   // a handler that logs does not loop
            raising = true;
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.WriteLine("[Exception] " + e.GetType().FullName + ": " + e.Message); }
            finally { raising = false; }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 1/60 of a second in this stub, unlike Unity, which gives the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Write("Log", message, LogType.Log);
        public static void LogWarning(object message) => Write("Warning", message, LogType.Warning);
        public static void LogError(object message) => Write("Error", message, LogType.Error);
        public static void LogException(Exception exception)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[Exception] " + condition);
            CrashLog.CrashReporting.Report(exception);
            Application.RaiseLog(condition, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(string kind, object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + kind + "] " + text);
            Application.RaiseLog(text, "", type);
        }
    }
}

namespace UnityEngine.CrashLog
{
    // Once started, every exception logged is printed as a crash report.
    public static class CrashReporting
    {
        static string project, appVersion;

        public static void Init(string projectId, string version, string userId)
        {
            project = projectId; appVersion = version;
        }

        internal static void Reset() => project = appVersion = null;

        internal static void Report(Exception e)
        {
            if (project == null) return;
            Console.WriteLine("[CrashReport] project " + project + ", version " + appVersion + "\n" + e);
        }
    }
}
