// The crash-report check, the energy refill clock, and the effects where the scenes hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Builder;
using Object = UnityEngine.Object;

namespace Tunny.Tests
{
    public class EffectTests : GameTest
    {
        static Soldier[] Enemies() => Object.FindObjectsOfType<Soldier>().Where(s => s.Camp == 1).ToArray();

        /// <summary>The energy countdown in seconds, read from its "mm : ss".</summary>
        static int Countdown()
        {
            string shown = TextOf("Canvas/MyInfo/Energy/EnergyTime");
            Assert.Matches(@"^\d\d : \d\d$", shown);
            return int.Parse(shown.Substring(0, 2)) * 60 + int.Parse(shown.Substring(5));
        }

        [Fact]
        public void CrashButtonThrowsAndTheCrashReportIsPrinted()
        {
            List<LogType> logged = new List<LogType>();
            string printed = Printed(() =>
            {
                Example.Game.Start();
                Application.logMessageReceived += (condition, stack, type) => logged.Add(type);
                Tap("Canvas/CrashButton");
            });
            Assert.Contains(LogType.Exception, logged);
            Assert.Contains("[CrashReport] project YOUR_CRASH_REPORTING_PROJECT_ID, version 1.0.0", printed);
            Assert.Contains("Button press exception", printed);
        }

        [Fact]
        public void EnergyClockCountsDownToTheNextFullHalfHourAndAgainAfterARefill()
        {
            // 30 energy since 28 minutes ago: no refill yet, about 2 minutes to go.
            Ask("energy", "fn=UpdEnergyM&energy=0&ts=" + (Now - 1680));
            StartToMain();
            int left = Countdown();
            Assert.InRange(left, 90, 121);
            Host.Run(3);
            Assert.InRange(Countdown(), left - 4, left - 2);
            Assert.Equal("30", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.Equal(30, ServerPlayer().Energy);

            // The refill restarts the clock: a full half hour from then, however long the game has run.
            Host.Run(left);
            Assert.Equal(35, ServerPlayer().Energy);
            Assert.InRange(Countdown(), 1790, 1801);
        }

        [Fact]
        public void EnergyClockRefillsFivePerFullHalfHourUpToFifty()
        {
            // 12 energy since 61 minutes ago: two full periods give 10, and the clock restarts.
            Ask("energy", "fn=UpdEnergyM&energy=18&ts=" + (Now - 3700));
            StartToMain();
            Assert.Equal("22", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.InRange(Countdown(), 1740, 1801);
            DBPlayerInfo player = ServerPlayer();
            Assert.Equal(22, player.Energy);
            Assert.InRange(player.Energy_Time, Now - 30, Now + 30); // the game's clock runs on game time, ahead of real time here

            // 48 energy since 92 minutes ago: three periods would give 15, but 50 is the top, and at 50 no clock runs.
            Ask("energy", "fn=UpdEnergyP&energy=26&ts=" + (Now - 5500));
            Example.Game.Setup();
            StartToMain();
            Assert.Equal("50", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.Equal(50, ServerPlayer().Energy);
            Host.Run(2);
            Assert.Equal("", TextOf("Canvas/MyInfo/Energy/EnergyTime"));
        }

        [Fact]
        public void LoadingPageTipsTurnEveryFiveSecondsInTheChosenLanguage()
        {
            PlayerPrefs.SetInt("language", 1);
            Host.RegisterScenes(("StartPage", (Action)Example.StartPageScene.Build));
            Host.LoadFirstScene();
            Find("StartPageControl").SetActive(false); // holds the loader back, so the page stays
            Host.Frame();
            string first = TextOf("Canvas/Tutorial");
            Assert.Matches("^[ -~]+$", first);
            Host.Run(5.1f);
            string second = TextOf("Canvas/Tutorial");
            Assert.NotEqual(first, second);
            Assert.Matches("^[ -~]+$", second);
            Host.Run(90.5f); // all 19 tips, then the first again
            Assert.Equal(first, TextOf("Canvas/Tutorial"));
        }

        [Fact]
        public void MainScreenEffectsPlay()
        {
            StartToMain();
            // Hover explanation on the stat bar.
            Host.Hover(Find("Canvas/MyInfo/Energy"));
            Assert.Equal("每場戰鬥消耗5點，每30分鐘恢復5點", TextOf("Canvas/MyInfo/Energy/Explanation/EnergyExplain"));
            Host.Hover(Find("Canvas/MyInfo/Star"));
            Assert.Null(Host.Find("Canvas/MyInfo/Energy/Explanation"));
            Find("Canvas/MyInfo/Star/Explanation");
            Host.Hover(null);
            Assert.Null(Host.Find("Canvas/MyInfo/Star/Explanation"));

            // The energy flash sweeps from 2 units left of the stat to 2 right, once a second.
            Transform flash = Find("Canvas/MyInfo/Energy/Flash").transform;
            List<float> sweep = new List<float>();
            for (int i = 0; i < 60; i++) { Host.Frame(); sweep.Add(flash.position.x - flash.parent.position.x); }
            Assert.InRange(sweep.Min(), -2f, -1.8f);
            Assert.InRange(sweep.Max(), 1.8f, 2f);

            // The cat follows a new place on a critically damped spring: no overshoot, about 26 % of the way after 1 s.
            Transform cat = Find("Canvas/Menu/Cat").transform;
            float start = cat.localPosition.x, last = start;
            cat.GetComponent<MoveWithSpring>().m_TargetPos += new Vector3(10, 0, 0);
            for (int i = 1; i <= 600; i++)
            {
                Host.Frame();
                Assert.InRange(cat.localPosition.x, last, start + 10);
                last = cat.localPosition.x;
                if (i == 60) Assert.InRange(last - start, 2.3f, 2.9f);
            }
            Assert.InRange(last - start, 9.9f, 10f);

            // Closing the first explanation opens the calendar, whose board pops in: 0 to 1.25, then back to 1.
            Tap("Canvas/Explanation_View/Close");
            Transform board = Find("Canvas/Login_View/Board").transform;
            Host.Frame();
            Assert.InRange(board.localScale.x, 0f, 0.2f);
            float peak = 0;
            for (int i = 0; i < 30; i++) { Host.Frame(); peak = Math.Max(peak, board.localScale.x); }
            Assert.InRange(peak, 1.24f, 1.25f);
            Assert.True(board.localScale == Vector3.one);
            Assert.False(board.GetComponent<ScaleFadeIn>().enabled);

            // The test scripts: `test` draws on a click the one value of 0..8 missing from its list,
            // `test3` reads a player's JSON into DBEnemyData.
            test picker = Add<test>(Go("Picker"));
            picker.listA.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            test3 reader = Add<test3>(Go("Reader"));
            reader.tempString = Ask("rival", "fn=GetRival").ToJson();
            for (int click = 0; click < 3; click++)
            {
                Host.Press(Find("Canvas/Background"));
                Host.Frame();
                Host.Release();
                Host.Frame();
                Assert.DoesNotContain(picker.tempInt, picker.listA);
                Assert.Equal(Enumerable.Range(0, 9), picker.listA.Append(picker.tempInt).OrderBy(v => v));
            }
            Assert.Equal(("Mimi", 1000007, 10), (reader.tempEnemyData.UserName, reader.tempEnemyData.Rival, reader.tempEnemyData.rows.Count));
        }

        [Fact]
        public void BattleEffectsPlay()
        {
            StartToMain();
            // The search for an enemy turns its spinner: a full turn every 10 s.
            Tap("Canvas/Menu/FightButton");
            Host.Run(1);
            Assert.InRange(Find("Canvas/FindEnemy/Spinner").transform.rotation.eulerAngles.z, 33f, 39f);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Play", 10), "Play was not loaded");
            GameMessage game = Object.FindObjectOfType<GameMessage>();
            Assert.True(RunUntil(() => game.IsStart, 5), "the battle did not start");

            // The energy bar fills a tenth per energy point and flashes when full.
            Host.Run(5.5f);
            Assert.Equal(game.PlayerA.Energy / 10f, Find("Canvas/EnergyBar").GetComponent<Image>().fillAmount);
            Assert.InRange(game.PlayerA.Energy, 4f, 6f);
            Assert.Null(Host.Find("Canvas/EnergyBar/EnergyFlash"));
            Assert.True(RunUntil(() => game.PlayerA.Energy >= 10, 6));
            Host.Frame();
            Assert.Equal(1f, Find("Canvas/EnergyBar").GetComponent<Image>().fillAmount);
            Find("Canvas/EnergyBar/EnergyFlash");

            // The AI, at full energy, sends soldiers: an area hit from the player's side hurts them; HP bar and flash show it.
            Assert.True(RunUntil(() => Enemies().Length > 0, 2), "the AI sent no soldier");
            Host.Run(1); // a card of ID 1 sends three, 0.3 s apart
            Soldier target = Enemies()[0];
            GameObject area = Go("Area");
            area.transform.position = target.transform.position;
            DamgeObject damage = Add<DamgeObject>(area);
            damage.DamgeCollider = Add<CircleCollider2D>(area);
            damage.PlayerLayer = 1 << Example.PlayScene.PlayerLayer;
            damage.EnemyLayer = 1 << Example.PlayScene.EnemyLayer;
            damage.setDamgeInfo(game.PlayerA, 2, 40);
            int before = target.CurrentHP;
            damage.Damge();
            Assert.Equal(before - 40, target.CurrentHP);
            Assert.False(damage.enabled);
            damage.Damge(target, 7); // one target, the damage given
            Assert.Equal(before - 47, target.CurrentHP);
            Assert.Equal(target.CurrentHP + "/" + target.HP, target.HP_Display.HPText.text);
            MeshRenderer mesh = target.GetComponent<MeshRenderer>();
            Assert.Equal(30f, mesh.material.color.r);
            Host.Run(0.2f);
            Assert.Equal((1f, 1f, 1f, 1f), (mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, mesh.material.color.a));
            Assert.Equal(8f * target.CurrentHP / target.HP, target.HP_Display.transform.GetChild(0).localScale.x, 3);
            // Range 0: one hit of radius 1 on the first collider, soldier or not (so away from the castle); it stays on.
            Transform castle = game.PlayerB.MyCastle.transform;
            Assert.True(RunUntil(() => castle.position.x - target.transform.position.x > 3f, 5), "the soldier did not walk off");
            area.transform.position = target.transform.position;
            damage.enabled = true;
            damage.setDamgeInfo(game.PlayerA, 0, 40);
            int total = Enemies().Sum(s => s.CurrentHP);
            damage.Damge();
            Assert.Equal((total - 40, 1f, true), (Enemies().Sum(s => s.CurrentHP), damage.DamgeCollider.radius, damage.enabled));

            // The rival's soldiers reach the player's castle, which knocks out a coin per 10 HP: each flies up, fades
            // and is gone after 1.75 s.
            Assert.True(RunUntil(() => Host.FindAll("Coin(Clone)").Count > 0, 30), "no coin was knocked out");
            Host.Frame();
            GameObject coin = Host.FindAll("Coin(Clone)")[0];
            float y = coin.transform.position.y;
            Host.Run(0.25f);
            Assert.True(coin.transform.position.y > y, "the coin did not fly up");
            Host.Run(0.75f);
            Assert.InRange(coin.GetComponent<SpriteRenderer>().color.a, 0.6f, 0.8f);
            Host.Run(0.8f);
            Assert.True(coin == null, "the coin was not removed");
        }
    }
}
