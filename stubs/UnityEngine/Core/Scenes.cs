// Stand-in for Unity's engine: SceneManager (written from the project's calls).
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static (string name, Action build)[] scenes = new (string, Action)[0];   // build settings
        internal static int current = -1;
        static int due = -1;                                // LoadScene: loads at the end of the frame
        static AsyncOperation asyncOp;
        static int asyncScene, asyncSteps;

        internal static string CurrentName => current < 0 ? "" : scenes[current].name;

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) { if (Check(sceneBuildIndex)) due = sceneBuildIndex; }

        // Progress climbs by 0.1 a frame to 0.9; the scene comes in at the end of a frame once activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            if (!Check(sceneBuildIndex)) return op;
            asyncOp = op; asyncScene = sceneBuildIndex; asyncSteps = 0;
            return op;
        }

        static int IndexOf(string name) => Array.FindIndex(scenes, s => s.name == name);
        static bool Check(int index)
        {
            if (index >= 0 && index < scenes.Length) return true;
            Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void Reset(params (string name, Action build)[] buildSettings)
        {
            scenes = buildSettings; current = -1; due = -1; asyncOp = null;
        }

        internal static void LoadNow(int index)
        {
            current = index;
            Console.WriteLine("[Scene] " + scenes[index].name);
            Engine.LoadScene(index, scenes[index].build);
        }

        // End of a frame: a pending load, or a step of the asynchronous one.
        internal static void LoadDue()
        {
            if (due >= 0) { int i = due; due = -1; LoadNow(i); return; }
            if (asyncOp == null) return;
            asyncSteps++;
            asyncOp.progress = Math.Min(asyncSteps, 9) / 10f;
            if (asyncSteps < 9 || !asyncOp.allowSceneActivation) return;
            var op = asyncOp;
            asyncOp = null;
            LoadNow(asyncScene);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
