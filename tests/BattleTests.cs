// The fight button, the battle and its two endings, the skill card, pause/speed/camera, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tunny.Tests
{
    /// <summary>
    /// Each test drives the game frame by frame through the host, reading the screen by object path
    /// and the server through ServerPlayer; the ids below are the seeded player and rival, and a
    /// test changes decks before EnterBattle so the fight is built from them.
    /// </summary>
    public class BattleTests : GameTest
    {
        const int Me = 1000006, Rival = 1000007; // the seed's rival is the player nearest in cups
        const int Skill = 0, Ann = 1, Spear = 3, DragonKnight = 8; // card ids, also their places in the players' card lists
        GameMessage game;

        /// <summary>The player's saved deck (as the card screen keeps it) and the rival's deck on the server.</summary>
        static void Decks(int[] mine, int rival)
        {
            // Card ids are joined with underscores, so eight dragon knights are saved as
            // "8_8_8_8_8_8_8_8", the form the fight reads for the player's deck.
            PlayerPrefs.SetString("FigthCardListString0", string.Join("_", mine));
            // The rival's formation is eight copies of the one card, sent to the server under the
            // rival's id rather than the player's.
            Ask("formation", "fn=UpdFormation&format=" + string.Join("_", Enumerable.Repeat(rival, 8)), Rival);
        }

        static int[] Eight(int card) => Enumerable.Repeat(card, 8).ToArray();

        /// <summary>Main, the fight button, frames until the battle has started (energy 0).</summary>
        void EnterBattle()
        {
            // Must be called after any Decks or energy setup, since the battle is built from what
            // the server and PlayerPrefs hold at this point.
            StartToMain();
            Tap("Canvas/Menu/FightButton");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Play", 10), "Play was not loaded");
            // Kept in a field so the helpers and tests can read energy, castles and the clock
            // without looking it up again.
            game = UnityEngine.Object.FindObjectOfType<GameMessage>();
            Assert.True(RunUntil(() => game.IsStart, 5), "the battle did not start");
        }

        /// <summary>The hand's playable slots (shown, button on).</summary>
        static Card[] Hand() => Enumerable.Range(0, 8).Select(i => Host.Find("Hand/Card" + i))
            .Where(g => g != null && g.GetComponent<Button>().enabled).Select(g => g.GetComponent<Card>()).ToArray();

        /// <summary>Taps the first soldier card in the hand that the energy allows.</summary>
        void PlaySoldier()
        {
            // Typ 0 marks soldier cards and EN is the cost; when nothing is affordable no tap is
            // made, so calling this every frame inside RunUntil is harmless.
            Card card = Hand().FirstOrDefault(c => c.Typ == 0 && c.EN <= game.PlayerA.Energy);
            if (card != null) Host.Tap(card.gameObject);
        }

        /// <summary>The side's living soldiers.</summary>
        static Soldier[] Soldiers(int camp) =>
            UnityEngine.Object.FindObjectsOfType<Soldier>().Where(s => s.Camp == camp && s.CurrentHP > 0).ToArray();

        /// <summary>
        /// Checks that a fight is refused before any matchmaking starts when the server's energy is
        /// set low.
        /// </summary>
        [Fact]
        public void FightWithoutFiveEnergyShowsNoEnergyAndStaysInMain()
        {
            Ask("energy", "fn=UpdEnergyM&energy=27&ts=" + Now, Me);
            StartToMain();
            Tap("Canvas/Menu/FightButton");
            Host.Run(2);
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal(MainManager.Manager.GetLanguage("NoEnergy"), TextOf("Canvas/Dialog/Nevin"));
            // The search panel never appearing shows the fight was stopped before it began.
            Assert.Null(Host.Find("Canvas/FindEnemy"));
            Assert.Equal(3, ServerPlayer(Me).Energy);
        }

        [Fact]
        public void FightSpendsFiveEnergyAndFacesTheServersRival()
        {
            EnterBattle();
            DBPlayerInfo rival = ServerPlayer(Rival);
            // Read after EnterBattle, so this is the server's count once the fight's cost has been
            // taken.
            Assert.Equal(25, ServerPlayer(Me).Energy);
            Assert.Equal(rival.UserName, TextOf("Canvas/EnemyInfo/Name"));
            Assert.Equal(rival.Star.ToString(), TextOf("Canvas/EnemyInfo/Star"));
            Assert.Equal(rival.Cup.ToString(), TextOf("Canvas/EnemyInfo/Cup"));
            Assert.Equal("Tunny", TextOf("Canvas/PlayerInfo/Name"));
            Assert.Equal("Lv." + rival.Building_1_Level, Find("PlayerB/Adornment/Building1/Level").GetComponent<TextMesh>().text);
            // A fresh battle shows three playable slots out of the eight checked by Hand.
            Assert.Equal(3, Hand().Length);
        }

        [Fact]
        public void CastleFallWinsOnceDemotesTheRivalsBuildingAndPaysCoinsAndCups()
        {
            DBPlayerInfo me = ServerPlayer(Me), rival = ServerPlayer(Rival);
            // The rival's deck is all spears, so only the rival's castle should fall.
            Decks(Eight(DragonKnight), Spear); // dragon knights sweep spears away within the minute
            EnterBattle();
            Castle castle = game.PlayerB.MyCastle;
            // The player plays a card whenever one is affordable; the loop ends when IsStart turns
            // false or 60 seconds pass.
            Assert.True(RunUntil(() => { PlaySoldier(); return !game.IsStart; }, 60), "the battle did not end");
            Assert.Equal(0, castle.CurrentHP);
            Assert.True(game.PlayerA.MyCastle.CurrentHP > 0);
            // DropCoin is checked right after the second blow, so a second payout would show as a
            // value other than MaxHP / 10.
            castle.Hurt(castle.MaxHP); // a fallen castle ends the battle only once
            Assert.Equal(castle.MaxHP / 10, castle.DropCoin);

            Transform camera = Camera.main.transform;
            Host.Run(0.5f);
            // A position strictly between the ends means the camera is still moving at half a
            // second.
            Assert.InRange(camera.position.x, 0.1f, 12.7f); // gliding toward the demoted building
            TextMesh level = Find("PlayerB/Adornment/Building1/Level").GetComponent<TextMesh>();
            // The rival's highest building is the first: the server lowers it and the screen follows.
            Assert.True(RunUntil(() => level.text == "Lv." + (rival.Building_1_Level - 1), 3), "the building did not drop a level");
            Assert.Equal(12.8f, camera.position.x); // the building stands at 16.1, past where the camera stops
            Assert.NotNull(Host.Find("Boom(Clone)"));
            Assert.Equal(rival.Building_1_Level - 1, ServerPlayer(Rival).Building_1_Level);

            // The result panel appears only after the building and camera steps above.
            Assert.True(RunUntil(() => Host.Find("Canvas/Result/ResultGroup") != null, 4), "no result panel");
            // The win pays 1000 plus the castle's drop plus the player's first building level;
            // with a MaxHP of 3000 and that building at level 4 it is 1000 + 300 + 4 = 1304.
            int gold = 1000 + castle.DropCoin + me.Building_1_Level;
            Assert.Equal("2", TextOf("Canvas/Result/ResultGroup/CupTxt"));
            Assert.Equal(gold.ToString(), TextOf("Canvas/Result/ResultGroup/GoldTxt"));
            Assert.NotNull(Host.Find("Canvas/Result/ResultGroup/Win"));

            Tap("Canvas/Result/ResultGroup/BackButton");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Main", 5));
            // Main refreshes MyInfo after loading, so the texts are polled rather than read once.
            Assert.True(RunUntil(() => TextOf("Canvas/MyInfo/GoldCoin/GoldCoin_te") == (me.GoldCoin + gold).ToString()
                && TextOf("Canvas/MyInfo/Cup/Cup_te") == (me.Cup + 2).ToString(), 5), "MyInfo did not add the result");
            DBPlayerInfo after = ServerPlayer(Me);
            Assert.Equal(me.GoldCoin + gold, after.GoldCoin);
            Assert.Equal(me.Cup + 2, after.Cup);
            // Steal counts wins by raid, and Revenge_te shows it as a count out of ten.
            Assert.Equal(me.Steal + 1, after.Steal);
            Assert.Equal(after.Steal + "/10 FREQ", MainManager.Manager.Revenge_te.text);
        }

        [Fact]
        public void TimeOutGoesToTheSideWithMoreCastleHp()
        {
            // The energy is set before ServerPlayer is read, so the snapshot in me already holds
            // it.
            Ask("energy", "fn=UpdEnergyP&energy=20&ts=" + Now, Me); // full: the fight starts the refill clock
            DBPlayerInfo me = ServerPlayer(Me);
            Decks(Eight(Spear), Spear);
            EnterBattle();
            // Hold back until the rival's first spear reaches the castle, then answer each of its soldiers.
            Assert.True(RunUntil(() =>
            {
                // Playing only while the player's castle is below 1000 HP and the rival has at
                // least as many soldiers keeps the player behind on castle HP without letting the
                // castle fall before the clock runs out.
                if (game.PlayerA.MyCastle.CurrentHP < 1000 && Soldiers(1).Length >= Soldiers(0).Length) PlaySoldier();
                return !game.IsStart;
            }, 61), "the battle did not end");
            Assert.Equal("0:00", game.Time_Text.text);
            // Both castles stand and the player's has less HP, so the loss comes from the time
            // rule and not a castle fall.
            Assert.InRange(game.PlayerA.MyCastle.CurrentHP, 1, game.PlayerB.MyCastle.CurrentHP - 1);
            // One more frame lets the result panel be built before its texts are read.
            Host.Frame();
            Assert.Equal("-1", TextOf("Canvas/Result/ResultGroup/CupTxt"));
            Assert.Equal("500", TextOf("Canvas/Result/ResultGroup/GoldTxt"));
            Assert.NotNull(Host.Find("Canvas/Result/ResultGroup/Lose"));

            Tap("Canvas/Result/ResultGroup/BackButton");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Main", 5));
            Assert.True(RunUntil(() => TextOf("Canvas/MyInfo/GoldCoin/GoldCoin_te") == (me.GoldCoin + 500).ToString()
                && TextOf("Canvas/MyInfo/Cup/Cup_te") == (me.Cup - 1).ToString(), 5), "MyInfo did not add the result");
            DBPlayerInfo after = ServerPlayer(Me);
            Assert.Equal(me.GoldCoin + 500, after.GoldCoin);
            Assert.Equal(me.Cup - 1, after.Cup);
            // The loss demotes the player's own building, the same rule that the win test sees
            // applied to the rival.
            Assert.Equal(me.Building_1_Level - 1, after.Building_1_Level); // a loss costs the player's highest building a level
            Assert.Equal("45", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.StartsWith("2", TextOf("Canvas/MyInfo/Energy/EnergyTime")); // 2x : xx to the next refill
        }

        [Fact]
        public void SkillCardBuffsTheSidesLivingSoldiersForTenBattleSecondsThenResetsThem()
        {
            Decks(new[] { Skill }.Concat(Enumerable.Repeat(Ann, 7)).ToArray(), Spear);
            EnterBattle();
            Card skill = null;
            Assert.True(RunUntil(() =>
            {
                // The skill card is Typ 1; until it is in hand with enough energy and at least one
                // of the player's soldiers has fallen while others still live, the loop keeps
                // playing soldiers.
                skill = Hand().FirstOrDefault(c => c.Typ == 1);
                // GetSoldierListCount counts every soldier the side has sent, while Soldiers
                // counts only the living, so a larger list means one fell.
                bool oneFell = game.PlayerA.GetSoldierListCount() > Soldiers(0).Length;
                if (skill != null && oneFell && Soldiers(0).Length > 0) return game.PlayerA.Energy >= skill.EN;
                PlaySoldier();
                return false;
            }, 50), "no skill card with soldiers on the field after one fell");
            Tap("Canvas/SpeedButton"); // twice the speed: the ten seconds pass in five
            Soldier[] mine = Soldiers(0);
            // AD is read before the skill so each soldier's gain can be measured against its own
            // base.
            int[] ad = mine.Select(s => s.AD).ToArray();
            Func<Soldier, int> hit = s => s.GetComponentInChildren<AttackPos>().Value; // what the soldier's next hit takes
            float energy = game.PlayerA.Energy;
            Host.Tap(skill.gameObject);
            Assert.Equal(energy - skill.EN, game.PlayerA.Energy);
            Assert.All(mine, s => Assert.NotNull(s.GetComponent<Buff>()));
            Assert.All(mine.Select((s, i) => s.AD - ad[i]), gain => Assert.True(gain > 0));
            // Both the soldier's AD and its next hit's Value must carry the buff, so a change to
            // only one of them fails here.
            Assert.All(mine, s => Assert.Equal(s.AD, hit(s)));
            Assert.All(Soldiers(1), s => Assert.Null(s.GetComponent<Buff>()));
            Find("WarCry(Clone)"); // its particles remove it when they end

            // At double speed 4.8 s is 9.6 battle seconds, just short of ten, so the buff must
            // still be on every soldier still alive.
            Host.Run(4.8f);
            Assert.Null(Host.Find("WarCry(Clone)"));
            Assert.All(mine.Where(s => s != null && s.CurrentHP > 0), s => Assert.NotNull(s.GetComponent<Buff>()));
            // Another 0.4 s brings it to 10.4 battle seconds, past the end, so the buff is gone
            // and AD and hit are back to their bases.
            Host.Run(0.4f);
            for (int i = 0; i < mine.Length; i++)
            {
                // Soldiers that died or were destroyed during the buff are skipped, since nothing
                // can be checked on them.
                if (mine[i] == null || mine[i].CurrentHP <= 0) continue;
                Assert.Null(mine[i].GetComponent<Buff>());
                Assert.Equal((ad[i], ad[i]), (mine[i].AD, hit(mine[i])));
            }
        }

        [Fact]
        public void PauseSpeedAndCameraButtons()
        {
            EnterBattle();
            Assert.True(RunUntil(() => { PlaySoldier(); return Soldiers(0).Length > 0; }, 10));
            // The extra second gets the first soldier moving, so a frozen x during the pause means
            // something.
            Host.Run(1);
            Soldier soldier = Soldiers(0)[0];

            Tap("Canvas/PauseButton");
            Assert.Equal("Play", TextOf("Canvas/PauseButton/Text"));
            string clock = game.Time_Text.text;
            float energy = game.PlayerA.Energy, x = soldier.transform.position.x;
            Host.Run(2);
            Assert.Equal(clock, game.Time_Text.text);
            Assert.Equal(energy, game.PlayerA.Energy);
            Assert.Equal(x, soldier.transform.position.x);
            // Pausing freezes the soldier's animation by a timeScale of 0.
            Assert.Equal(0, soldier.GetComponent<SkeletonAnimation>().timeScale);
            Tap("Canvas/PauseButton");
            Assert.Equal("Pause", TextOf("Canvas/PauseButton/Text"));

            Tap("Canvas/SpeedButton");
            Assert.Equal("2倍速度", TextOf("Canvas/Speed"));
            float left = game.GetTime;
            Host.Run(1);
            // At double speed one real second takes two off the countdown; the check is to one
            // decimal place.
            Assert.Equal(left - 2, game.GetTime, 1);
            Tap("Canvas/PauseButton"); // pauses from double speed too
            left = game.GetTime;
            Host.Run(1);
            // The pause holds the clock even when entered from double speed, and the button reads
            // Play while paused.
            Assert.Equal((left, "Play"), (game.GetTime, TextOf("Canvas/PauseButton/Text")));
            Tap("Canvas/PauseButton");
            Tap("Canvas/NormalSpeedButton");
            Assert.Equal("1倍速度", TextOf("Canvas/Speed"));
            left = game.GetTime;
            Host.Run(1);
            Assert.Equal(left - 1, game.GetTime, 1);

            Transform camera = Camera.main.transform;
            Tap("Canvas/CameraRight");
            Host.Run(0.5f);
            // Half a second in, the camera must be partway to its 12.8 stop; at 1.1 s it has
            // arrived.
            Assert.InRange(camera.position.x, 0.1f, 12.7f);
            Host.Run(0.6f);
            Assert.Equal(12.8f, camera.position.x, 3);
            Tap("Canvas/CameraLeft");
            Host.Run(1.1f);
            Assert.Equal(0f, camera.position.x, 3);
        }

        [Fact]
        public void EnergyFillsOneASecondToTenAndACardPlaysOnlyWhenItAllows()
        {
            EnterBattle();
            Assert.Equal(0, game.PlayerA.Energy);
            // At zero energy the tap is refused: no soldier is placed and the hand keeps three
            // cards.
            Host.Tap(Hand()[0].gameObject);
            Assert.Empty(Soldiers(0));
            Assert.Equal(3, Hand().Length);

            // One a second, the remainder dropped at each step: 61 frames of 1/60 s each.
            Host.Run(1.05f);
            Assert.Equal(1, game.PlayerA.Energy);
            // With 1.05 s already run this reaches 5.2 s, and the dropped remainder leaves energy
            // at 5.
            Host.Run(4.15f);
            Assert.Equal(5, game.PlayerA.Energy);
            // 13.2 s in all would give 13, so the 10 seen here shows the cap.
            Host.Run(8);
            Assert.Equal(10, game.PlayerA.Energy);
            Assert.Equal(1, Find("Canvas/EnergyBar").GetComponent<Image>().fillAmount);
            Assert.NotNull(Host.Find("Canvas/EnergyBar/EnergyFlash"));

            Card card = Hand().First(c => c.Typ == 0);
            Host.Tap(card.gameObject);
            // With a card costing 3 the energy drops from 10 to 7.
            Assert.Equal(10 - card.EN, game.PlayerA.Energy);
            Soldier soldier = Assert.Single(Soldiers(0));
            Assert.Equal(card.ID, soldier.ID);
            Assert.Equal(game.PlayerA.Pos.x, soldier.transform.position.x);
            Host.Run(1);
            // The bar shows energy out of ten, so 7 would give a fill of 0.7, read a second after
            // the play.
            Assert.Equal(game.PlayerA.Energy / 10, Find("Canvas/EnergyBar").GetComponent<Image>().fillAmount);
            Assert.Null(Host.Find("Hand/" + card.name));
            Assert.Equal(3, Hand().Length);
            Assert.NotNull(Host.Find("Hand/Card3")); // the next card took the played one's place
        }

        [Fact]
        public void ASoldierHitsAtFortyFivePercentOfItsSwing()
        {
            Decks(Eight(DragonKnight), Spear);
            EnterBattle();
            Tap("Canvas/SpeedButton");
            var hp = new Dictionary<UnityEngine.Object, int>();
            // HP the rival's side lost since the last call: only the player's soldiers hit it.
            Func<int> lost = () =>
            {
                int d = 0;
                foreach (Component c in Soldiers(1).Cast<Component>().Append(game.PlayerB.MyCastle))
                {
                    int now = c is Castle k ? k.CurrentHP : ((Soldier)c).CurrentHP;
                    if (hp.TryGetValue(c, out int was)) d += was - now;
                    hp[c] = now;
                }
                return d;
            };
            int hits = 0;
            while (game.IsStart)
            {
                PlaySoldier();
                // This call only records the current HP, so the next call measures only the frame
                // below.
                lost();
                Host.Frame();
                if (lost() <= 0) continue;
                hits++;
                // A soldier of the player's is in its swing, just past 45 % of it.
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<Soldier>(), s =>
                {
                    SkeletonAnimation anim = s.GetComponent<SkeletonAnimation>();
                    Spine.TrackEntry swing = anim.state.GetCurrent(0);
                    // done is the swing's fraction played, and frame is the fraction one 1/60 s
                    // frame adds; at timeScale 2 and a 1 s swing that is about 0.033, so a hit
                    // must land between 0.45 and about 0.517.
                    float done = swing.time / swing.EndTime, frame = anim.timeScale / 60 / swing.EndTime;
                    return s.Camp == 0 && anim.AnimationName == "Atk" && done >= 0.45f && done < 0.45f + 2 * frame;
                });
                // A swing that fits its interval keeps the pace before it, swing after swing: the idle's double speed, or
                // the walk's 0.04 a frame × 60 × 2.
                foreach (SkeletonAnimation anim in Soldiers(0).Select(s => s.GetComponent<SkeletonAnimation>()).Where(a => a.AnimationName == "Atk"))
                    Assert.Contains(Math.Round(anim.timeScale, 3), new[] { 2, 4.8 });
            }
            // At least five counted hits are needed so the checks in the loop were actually
            // exercised.
            Assert.True(hits >= 5, "only " + hits + " hits");
        }

        [Fact]
        public void TheAiPlaysItsEightCardsThenStops()
        {
            Decks(Eight(Spear), Ann); // the AI plays card 1 as three soldiers
            EnterBattle();
            var errors = new List<string>();
            // Only exceptions are gathered, so logged warnings or errors do not fail the test.
            Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
            Application.logMessageReceived += log;
            // Each of card 1's three soldiers costs its energy, so the eight plays take till about 35 s.
            RunUntil(() => { PlaySoldier(); return false; }, 40);
            // The handler is removed before asserting so it does not keep collecting after this
            // test.
            Application.logMessageReceived -= log;
            Assert.True(game.IsStart);
            // Eight cards of three soldiers each give 24, and the battle still running shows that
            // reaching that count did not end it.
            Assert.Equal(24, game.PlayerB.GetSoldierListCount());
            Assert.Empty(errors);
        }
    }
}
