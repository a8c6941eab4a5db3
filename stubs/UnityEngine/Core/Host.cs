// Stand-in for Unity's engine: the host's calls that play Unity's part (build settings, frames, prefabs, reset).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetParts();
        static partial void BeginFrameParts();
        static partial void EndFrameParts();

        // The Resources folder.
        public static string ResourcesRoot { get; set; } = Environment.GetEnvironmentVariable("RESOURCES_ROOT");

        // Destroys everything and clears build settings, prefabs, PlayerPrefs memory, time and the stand-in's statics.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            Application.Reset();
            CrashLog.CrashReporting.Reset();
            Time.time = 0;
            ResetParts();
        }

        // Build settings: a scene's index is its place in the list.
        public static void RegisterScenes(params (string name, Action build)[] scenes) => SceneManager.Reset(scenes);

        public static void LoadFirstScene() => SceneManager.LoadNow(0);

        // Everything made while build runs is a prefab asset; the root is found by Resources.Load(path).
        public static void BuildPrefab(string path, Func<GameObject> build)
        {
            var before = Engine.mode;
            Engine.mode = Engine.Kind.Asset;
            try { Resources.prefabs[path] = build(); }
            finally { Engine.mode = before; }
        }

        // One frame: Starts, Updates, coroutines, end-of-frame waits, destroys, a due scene load.
        public static void Frame()
        {
            BeginFrameParts();
            Engine.Frame(SceneManager.LoadDue);
            EndFrameParts();
        }

        // Frames of 1/60 s for that much game time, at least one.
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds * 60f - 1e-3f));
            for (int i = 0; i < n; i++) Frame();
        }

        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        public static void SetVersion(string version) => Application.version = version;

        // An active object by name, "A/B" path or "NAME#N" (the Nth of that name) in the loaded scenes; null when none.
        public static GameObject Find(string path) => Engine.Find(path);
        public static List<GameObject> FindAll(string name) => Engine.FindAll(name);
    }
}
