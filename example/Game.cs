// The host's build settings: what Unity's project settings and build list hold for this game.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Game
    {
        /// <summary>Resets the engine, registers the four scenes and every prefab, sets platform and version.</summary>
        public static void Setup(string resourcesRoot = null)
        {
            Host.Reset();
            Host.ResourcesRoot = resourcesRoot ?? FindResources();
            Host.RegisterScenes(
                ("Login", (Action)LoginScene.Build),
                ("StartPage", (Action)StartPageScene.Build),
                ("Main", (Action)MainScene.Build),
                ("Play", (Action)PlayScene.Build));
            MainPrefabs.Register();
            BattlePrefabs.Register();
            Host.SetPlatform(RuntimePlatform.Android);
            Host.SetVersion("1.0.0");
        }

        /// <summary>Loads scene 0 (Login).</summary>
        public static void Start()
        {
            Host.LoadFirstScene();
        }

        /// <summary>RESOURCES_ROOT, else Resources above the executable or the current folder.</summary>
        static string FindResources()
        {
            string env = Environment.GetEnvironmentVariable("RESOURCES_ROOT");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "Resources");
                    if (Directory.Exists(p)) return p;
                }
            }
            return null;
        }
    }
}
