// Issue 3: the server's routes as the game's own DBMessageControl calls them (player, coins, steal, fight result,
// energy, server time) and a request without a server.
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tunny.Tests
{
    public class ServerTests : GameTest
    {
        const string Me = "1000006", Mimi = "1000007", Leo = "1000008";
        DBMessageControl db;
        PlayerMainMessage player;

        /// <summary>Loads only the Login scene's persistent root and waits for the server time.</summary>
        void LoadRoot()
        {
            Host.RegisterScenes(("Login", (Action)(() => Example.PersistentRoot.Build())));
            Host.LoadFirstScene();
            db = UnityEngine.Object.FindObjectOfType<DBMessageControl>();
            player = UnityEngine.Object.FindObjectOfType<PlayerMainMessage>();
            Assert.True(RunUntil(() => Tunny.Timer.timer.GetTimeStamp > 1e9, 2), "no server time");
        }

        /// <summary>Runs one of DBMessageControl's requests and returns what it hands its callback.</summary>
        string Call(Func<Action<string>, IEnumerator> request)
        {
            string answer = null;
            db.StartCoroutine(request(v => answer = v));
            Assert.True(RunUntil(() => answer != null, 2), "no answer");
            return answer;
        }

        JsonData Ask(Func<Action<string>, IEnumerator> request) => JsonMapper.ToObject(Call(request));

        DBPlayerInfo Load(string uid = Me) => JsonMapper.ToObject<DBPlayerInfo>(Call(cb => db.DataLoad(cb, uid)));


        static bool Refused(JsonData reply) => reply.ContainsKey("message");

        [Fact]
        public void DataLoadFillsThePlayerOnServerTime()
        {
            LoadRoot();
            Assert.InRange(Tunny.Timer.timer.GetTimeStamp, Now - 3, Now + 3);
            db.StartCoroutine(db.DataLoad(player.SetPlayer_Info, Me));
            Assert.True(RunUntil(() => player.Player_Info.UID == 1000006, 2), "player not loaded");
            DBPlayerInfo info = player.Player_Info;
            Assert.Equal(("Tunny", 6, 1, 120, 30, 15000, 60, 3), (info.UserName, info.Star, info.Tower_Level, info.Cup, info.Energy, info.GoldCoin, info.CatCoin, info.Steal));
            Assert.Equal((3, 0, 4), (player.Building_1_Level.AllLevel, player.Building_1_Level.Rank, player.Building_1_Level.Level));
            Assert.Equal((1, 0), (player.Box_1.Quality, player.Box_1.IsGet));
            Assert.InRange(player.Box_1.Time, Now - 9005, Now - 8995);
            Assert.Equal(1, player.Box_3.IsGet);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, player.Fight_Card);
            Assert.Equal(10, player.CardDataList.Count);
            Assert.Equal((4, 3, 5), (player.CardDataList[4].CID, player.CardDataList[4].CardLv, player.CardDataList[4].Hold));
            Assert.InRange(player.Energy_Time, Now - 605, Now - 595);
        }

        [Fact]
        public void CoinRouteAddsAndTakesButRefusesWhatThePlayerLacks()
        {
            LoadRoot();
            JsonData added = Ask(cb => db.AddCoin(cb, Me, 500));
            Assert.Equal(("AddGoldCoin", 15500), ((string)added["fn"], (int)added["goldcoin"]));
            Assert.Equal(15500, Load().GoldCoin);

            JsonData refused = Ask(cb => db.AddCatCoin(cb, Me, 0, 100));
            Assert.Equal("Null", (string)refused["fn"]);
            Assert.True(Refused(refused));
            JsonData paid = Ask(cb => db.AddCatCoin(cb, Me, 0, 10));
            Assert.Equal(("LesCatCoin", 50), ((string)paid["fn"], (int)paid["catcoin"]));
            Assert.Equal(50, Load().CatCoin);
        }

        [Fact]
        public void StealTakesTenPercentPerStealUntilNoneIsLeft()
        {
            LoadRoot();
            JsonData targets = Ask(cb => db.FindStealTargets(cb, Me));
            Assert.Equal(3, (int)targets["total"]);
            Assert.Equal(1000007, (int)targets["rows"][0]["UID"]);
            Assert.False(Refused(targets));

            foreach (int gold in new[] { 6000, 5400, 4860 })
            {
                JsonData stolen = Ask(cb => db.StealTarget(cb, Me, Mimi));
                Assert.Equal(gold, (int)stolen["StealGoldCoin"]);
                Assert.False(Refused(stolen));
            }
            JsonData none = Ask(cb => db.StealTarget(cb, Me, Mimi));
            Assert.True(Refused(none));
            Assert.Equal(0, (int)none["StealGoldCoin"]);
            DBPlayerInfo me = Load();
            Assert.Equal((0, 15000 + 16260), (me.Steal, me.GoldCoin));
            Assert.Equal(60000 - 16260, Load(Mimi).GoldCoin);
            // Now only two players are richer: the list answers with a message.
            Assert.True(Refused(Ask(cb => db.FindStealTargets(cb, Me))));
        }

        [Fact]
        public void FightResultDemotesTheLosersHighestBuildingButNotBelowItsGroupFloor()
        {
            LoadRoot();
            FightResultData win = JsonMapper.ToObject<FightResultData>(Call(cb => db.FightResult(cb, Me, Leo, "WinY")));
            Assert.Equal(("Building_1_Level", 4), (win.BD, win.steal));
            Assert.Equal(11, Load(Leo).Building_1_Level);
            // 11 is the first level of its group of five: the next win leaves it.
            FightResultData again = JsonMapper.ToObject<FightResultData>(Call(cb => db.FightResult(cb, Me, Leo, "WinY")));
            Assert.Equal(("", 5), (again.BD, again.steal));
            DBPlayerInfo leo = Load(Leo);
            Assert.Equal((11, 8, 5), (leo.Building_1_Level, leo.Building_2_Level, leo.Building_3_Level));

            FightResultData lose = JsonMapper.ToObject<FightResultData>(Call(cb => db.FightResult(cb, Me, Leo, "Lose")));
            Assert.Equal("Building_1_Level", lose.BD);
            DBPlayerInfo me = Load();
            Assert.Equal((2, 17500, 123, 5), (me.Building_1_Level, me.GoldCoin, me.Cup, me.Star));
            // The loss adds a revenge entry against Leo to the seeded one.
            Assert.Equal(2, (int)Ask(cb => db.FindRevengeTargets(cb, Me))["total"]);
        }

        [Fact]
        public void EnergyRouteSetsEnergyAndItsTimeButCannotTakeMoreThanThePlayerHas()
        {
            LoadRoot();
            long ts = Now - 100;
            Timer.EnergyInfo added = JsonMapper.ToObject<Timer.EnergyInfo>(Call(cb => db.SetEnergyAndTs(cb, Me, ts.ToString(), 5)));
            Assert.Equal((35, (int)ts), (added.energy, added.ts));
            DBPlayerInfo me = Load();
            Assert.Equal((35, (double)ts), (me.Energy, me.Energy_Time));

            Timer.EnergyInfo refused = JsonMapper.ToObject<Timer.EnergyInfo>(Call(cb => db.SetEnergyAndTs(cb, Me, Now.ToString(), 0, 40)));
            Assert.Equal((35, (int)ts), (refused.energy, refused.ts));
            Assert.Equal(30, JsonMapper.ToObject<Timer.EnergyInfo>(Call(cb => db.SetEnergyAndTs(cb, Me, ts.ToString(), 0, 5))).energy);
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
