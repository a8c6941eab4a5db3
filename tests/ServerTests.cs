// A request of the game's own DBMessageControl without a server: it fails into the dialog.
using System;
using UnityEngine;
using Xunit;

namespace Tunny.Tests
{
    public class ServerTests : GameTest
    {
        const string Me = "1000006";
        DBMessageControl db;

        /// <summary>Loads only the Login scene's persistent root and waits for the server time.</summary>
        void LoadRoot()
        {
            Host.RegisterScenes(("Login", (Action)(() => Example.PersistentRoot.Build())));
            Host.LoadFirstScene();
            db = UnityEngine.Object.FindObjectOfType<DBMessageControl>();
            Assert.True(RunUntil(() => Tunny.Timer.timer.GetTimeStamp > 1e9, 2), "no server time");
        }

        [Fact]
        public void WithoutTheServerARequestFailsIntoTheDialog()
        {
            LoadRoot();
            Environment.SetEnvironmentVariable("WWW_SERVER", null);
            bool answered = false;
            db.StartCoroutine(db.DataLoad(v => answered = true, Me));
            Host.Run(0.1f);
            Assert.False(answered);
            Assert.False(db.IsLoading);
            Assert.Equal("連線失敗:接收玩家資料", TextOf("GameControl/Canvas/Dialog/Nevin"));
            Tap("GameControl/Canvas/Dialog/Confirm1");
            Assert.Null(Host.Find("GameControl/Canvas/Dialog"));
        }
    }
}
