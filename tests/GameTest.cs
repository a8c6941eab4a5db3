// Test helper: each test gets a fresh game server stand-in on a free port, its own PlayerPrefs file and
// the example's build settings; the engine is global, so tests run one at a time.
using System;
using System.IO;
using System.Net.Http;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tunny.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly GameServer.Server Server = new GameServer.Server();
        protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "tunny-prefs-" + Guid.NewGuid() + ".json");

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + Server.Start(0));
            Environment.SetEnvironmentVariable("BELUGA_UID", "1000006");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
            Example.Game.Setup();
        }

        /// <summary>Starts at the Login scene and plays frames until the Main scene has run a second.</summary>
        protected void StartToMain()
        {
            Example.Game.Start();
            Assert.True(RunUntil(() => Application.loadedLevelName == "Main", 30), "Main was not reached");
            Host.Run(1);
        }

        /// <summary>Runs frames until the condition holds or the game time runs out.</summary>
        protected static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                if (condition()) return true;
                Host.Frame();
            }
            return condition();
        }

        protected static GameObject Find(string path)
        {
            GameObject go = Host.Find(path);
            Assert.True(go != null, "no active object " + path);
            return go;
        }

        protected static void Tap(string path) => Assert.True(Host.Tap(Find(path)), "nothing fired on " + path);

        protected static string TextOf(string path)
        {
            GameObject go = Find(path);
            UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
            return text != null ? text.text : go.GetComponent<TMPro.TextMeshProUGUI>().text;
        }

        protected static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>A route of the game server stand-in, asked directly rather than through the game.</summary>
        protected static JsonData Ask(string group, string query, int uid = 1000006) =>
            JsonMapper.ToObject(new HttpClient().GetStringAsync(Environment.GetEnvironmentVariable("WWW_SERVER")
                + "/api/kittygo/" + group + "/?uid=" + uid + "&" + query).Result);

        /// <summary>A player as the server holds it.</summary>
        protected static DBPlayerInfo ServerPlayer(int uid = 1000006) => JsonMapper.ToObject<DBPlayerInfo>(Ask("userinfo", "fn=MemberInfo", uid).ToJson());

        /// <summary>Runs the action with the Console output captured (the engine prints logs, movies, addresses
        /// and crash reports there) and returns that output.</summary>
        protected static string Printed(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        public void Dispose()
        {
            Host.Reset();
            Server.Stop();
            File.Delete(PrefsFile);
            Environment.SetEnvironmentVariable("WWW_SERVER", null);
        }
    }
}
