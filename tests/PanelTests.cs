// The Main scene's panels, each opened by its menu button, against the game server stand-in.
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tunny.Tests
{
    /// <summary>
    /// Each test reaches Main with StartToMain or ToMainMenu, taps controls by their hierarchy
    /// paths, lets simulated time pass, then checks the screen and the server's stored values, read
    /// through ServerPlayer and Ask. Every test expects the same starting data: 15000 gold, 60 cat
    /// coin, 30 energy and 3 of 10 steals for the player, uid 1000006, with Mimi, Leo and Luna as
    /// 1000007, 1000008 and 1000009. Ask with a uid as its third argument acts as that player,
    /// which is how rivals and friends are made to act. Screen values that follow a server reply
    /// are polled with Shows or RunUntil rather than read once.
    /// </summary>
    public class PanelTests : GameTest
    {
        /// <summary>
        /// Absent or hidden paths give false here, since Host.Find is compared with null rather
        /// than required to succeed.
        /// </summary>
        static bool Shown(string path) => Host.Find(path) != null;

        /// <summary>
        /// Tells a greyed-out button from a working one; the object itself must exist.
        /// </summary>
        static bool Usable(string path) => Find(path).GetComponent<Button>().interactable;

        /// <summary>A value of the stat bar (MyInfo): "GoldCoin", "CatCoin", "Energy", ...</summary>
        static string Stat(string name) => TextOf("MyInfo/" + name + "/" + name + "_te");

        /// <summary>
        /// Polls for up to 5 seconds for the bar to show the value, so a late update still passes
        /// and a value that never appears gives false.
        /// </summary>
        static bool Shows(string stat, string value) => RunUntil(() => Stat(stat) == value, 5);

        /// <summary>
        /// The message in MainManager's shared dialog, read straight from its Text component.
        /// </summary>
        static string Dialog => MainManager.Manager.Dialog_View.Nevin.text;

        /// <summary>
        /// Expected texts come from the game's own language table, so they follow whichever
        /// language is active.
        /// </summary>
        static string L(string key) => MainManager.Manager.GetLanguage(key);

        /// <summary>Main with the first run's help and daily gift closed.</summary>
        void ToMainMenu()
        {
            // Help is closed before the calendar because, on a first run, closing help is what
            // opens the calendar.
            StartToMain();
            Tap("Explanation_View/Close");
            Tap("Login_View/Close");
        }

        [Fact]
        public void DailyGiftSealsClaimedDaysAndPaysTodayOnce()
        {
            // A returning player who claimed five days, the last two days ago: day 6 gives 5 cat coin.
            PlayerPrefs.SetString("Explanation", "1");
            PlayerPrefs.SetInt("Date", 5);
            // LastTimer two days back, 172800 seconds before Now, makes today a new claim day.
            PlayerPrefs.SetString("LastTimer", (Now - 2 * 86400).ToString());
            StartToMain();
            for (int i = 1; i <= 5; i++) Assert.True(Shown("Login_View/DayGroup/Day" + i + "/Seal"), "day " + i);
            // Day 6 is polled for up to a second rather than checked at once like days 1 to 5.
            Assert.True(RunUntil(() => Shown("Login_View/DayGroup/Day6/Seal"), 1));
            Tap("Login_View/Claim");
            // 60 seeded cat coin plus the day-6 gift of 5 gives 65, and the claim count in
            // PlayerPrefs moves from 5 to 6.
            Assert.True(Shows("CatCoin", "65"), "cat coin shown: " + Stat("CatCoin"));
            Assert.Equal(65, ServerPlayer().CatCoin);
            Assert.Equal(6, PlayerPrefs.GetInt("Date"));

            // Claimed today: the calendar closes as soon as it opens and pays nothing.
            Tap("Menu/GiftButton");
            Host.Run(1);
            Assert.False(Shown("Login_View"));
            Assert.Equal(65, ServerPlayer().CatCoin);
        }

        [Fact]
        public void HelpPagesStopAtTheEndsAndTheFirstCloseOpensTheDailyGift()
        {
            StartToMain();
            const string text = "Explanation_View/HelpPage/HelpText";
            // Back on the first page stays there.
            Tap("Explanation_View/HelpPage/Back");
            Assert.Equal(L("GameHelp00"), TextOf(text));
            Tap("Explanation_View/HelpPage/Next");
            Assert.Equal(L("GameHelp01"), TextOf(text));
            // Five Next taps from page 01 would reach 06, but the pages stop at 04, the last.
            for (int i = 0; i < 5; i++) Tap("Explanation_View/HelpPage/Next");
            Assert.Equal(L("GameHelp04"), TextOf(text));
            Tap("Explanation_View/CardTab");
            Assert.True(Shown("Explanation_View/CardPage") && !Shown("Explanation_View/HelpPage"));

            // The first close opens the daily gift, whose first day pays gold.
            Tap("Explanation_View/Close");
            Assert.True(RunUntil(() => Shown("Login_View/DayGroup/Day1/Seal"), 1));
            Tap("Login_View/Claim");
            // Day 1 pays 1000 gold: 15000 seeded plus 1000 gives 16000.
            Assert.True(Shows("GoldCoin", "16000"));
            Assert.Equal(16000, ServerPlayer().GoldCoin);

            // Reopened, help starts at its first page; closed again, it opens nothing.
            Tap("Menu/HelpButton");
            Assert.Equal(L("GameHelp00"), TextOf(text));
            Tap("Explanation_View/Close");
            Assert.False(Shown("Login_View"));
        }

        [Fact]
        public void SettingsRelabelTheGameAndMuteMusicAndSoundAcrossARestart()
        {
            ToMainMenu();
            Tap("Menu/SettingButton");
            Assert.True(BGMControl.Audio_Source.mute, "music is off until chosen");
            Tap("GameSetting_View/EN");
            Assert.Equal("Settings", TextOf("GameSetting_View/SettingTitle"));
            // Host.Tap returns false when the button cannot be pressed, which is how a greyed-out
            // choice is checked.
            Assert.False(Host.Tap(Find("GameSetting_View/EN")), "the chosen language is greyed out");
            // One tap each unmutes both, so sound starts muted as well; the second Music tap mutes
            // music alone again.
            Tap("GameSetting_View/Music");
            Tap("GameSetting_View/Sound");
            Assert.False(BGMControl.Audio_Source.mute || AudioControl.Audio_Source.mute);
            Tap("GameSetting_View/Music");
            Assert.True(BGMControl.Audio_Source.mute);
            Host.Frame();
            // The relabel also reaches the stat bar outside the settings view.
            Assert.Equal("Gold", TextOf("MyInfo/GoldCoin/GoldCoinTitle"));

            // The same player starts the game again: English, music off, sound on.
            Example.Game.Setup();
            StartToMain();
            Assert.Equal("Gold", TextOf("MyInfo/GoldCoin/GoldCoinTitle"));
            Assert.True(BGMControl.Audio_Source.mute && !AudioControl.Audio_Source.mute);
        }

        [Fact]
        public void MailListsNoticesAndRewardMailsAndOpensThemWithTheirGifts()
        {
            ToMainMenu();
            // MailSign marks waiting mail and is gone once the mail view has opened.
            Assert.True(Shown("Menu/MailSign"));
            Tap("Menu/MailButton");
            Host.Run(0.5f);
            Assert.False(Shown("Menu/MailSign"));
            const string notices = "Mail_View/Notices/Scroll/Content/", rewards = "Mail_View/Rewards/Scroll/Content/";
            Assert.Equal("Welcome to Kitty GO!", TextOf(notices + "Notice1/Title"));
            Assert.Equal("Maintenance", TextOf(notices + "Notice2/Title"));
            // Only two notices exist, so no third row is built.
            Assert.False(Shown(notices + "Notice3"));
            Assert.Equal("Sorry for the wait", TextOf(rewards + "Reward2/Title"));

            Tap(notices + "Notice2");
            // Opening a notice swaps the list for its dialog, and Back brings the list back.
            Assert.False(Shown("Mail_View/Notices"));
            Assert.Equal("The server rests on Monday 02:00-04:00.", TextOf("Mail_View/NoticeDialog/Nevin"));
            Tap("Mail_View/NoticeDialog/Back");
            Assert.True(Shown("Mail_View/Notices"));

            // Gold only: one gift; gold and cat coin: two.
            Tap(rewards + "Reward1");
            Assert.True(Shown("Mail_View/RewardDialog/Gift1") && Shown("Mail_View/RewardDialog/ReceiveGift"));
            Assert.False(Shown("Mail_View/RewardDialog/Gift2"));
            Tap("Mail_View/RewardDialog/Back");
            Tap(rewards + "Reward2");
            Assert.True(Shown("Mail_View/RewardDialog/Gift2"));
            // The wait lets the read marks reach the server before MessageList is asked for the
            // rows directly.
            Host.Run(0.5f);
            JsonData mails = Ask("message", "fn=MessageList")["rows"];
            Assert.True((bool)mails[0]["Read"] && (bool)mails[1]["Read"], "opened mails are marked read");
        }

        [Fact]
        public void RankingsShowCupsAndStarsWithMedalsAndTheOwnPlace()
        {
            ToMainMenu();
            Tap("Menu/RankButton");
            Host.Run(0.5f);
            Transform cups = Find("Rank_View/Cups/Scroll/Content").transform;
            Assert.Equal("Leo", cups.GetChild(0).Find("Name").GetComponent<Text>().text);
            // The top row wears the Gold medal sprite; the fourth row hides its medal and shows
            // its place, 4, as text.
            Assert.Equal("Gold", cups.GetChild(0).Find("Medal").GetComponent<Image>().sprite.name);
            Assert.False(cups.GetChild(3).Find("Medal").gameObject.activeSelf);
            Assert.Equal("4", cups.GetChild(3).Find("No").GetComponent<TMPro.TextMeshProUGUI>().text);
            // The own place is the label text, a space, then the place: 2 for cups here, 3 for
            // stars below.
            Assert.Equal(L("MyCupRank") + " 2", TextOf("Rank_View/Cups/MyCupRank"));

            // Switching tabs loads the star ranking, given half a second before its rows are read.
            Tap("Rank_View/RankStarTab");
            Host.Run(0.5f);
            Transform stars = Find("Rank_View/Stars/Scroll/Content").transform;
            Assert.Equal("Mimi", stars.GetChild(1).Find("Name").GetComponent<Text>().text);
            Assert.Equal(L("MyStarRank") + " 3", TextOf("Rank_View/Stars/MyStarRank"));
        }

        [Fact]
        public void StealTakesATenthOfTheTargetsGoldUntilNoStealIsLeft()
        {
            ToMainMenu();
            Assert.Equal("3/10 FREQ", TextOf("Menu/StealButton/StealCount"));
            // While the player is among the richest there is no target; once poorer again, the targets are asked afresh.
            Ask("coin", "fn=AddGoldCoin&coin=30000");
            Tap("Menu/StealButton");
            Host.Run(0.5f);
            // The failure shows only the dialog, with no steal view.
            Assert.Equal((false, "抱歉，\n找不到比你更有錢的金主!"), (Shown("Steal_View"), Dialog));
            Ask("coin", "fn=LesGoldCoin&coin=30000");
            int gold = 15000;
            // Three passes use up the 3 steals, so the counter reads 2, then 1, then 0 of 10.
            for (int left = 2; left >= 0; left--)
            {
                Tap("Menu/StealButton");
                Host.Run(0.5f);
                Assert.Equal("Leo", TextOf("Steal_View/Target2/Name"));
                // Leo's gold is read from the server before each steal, since every pass leaves
                // him with less.
                int leo = ServerPlayer(1000008).GoldCoin;
                Tap("Steal_View/Target2");
                // The format groups thousands with commas, so 25005 shows as 25,005.
                Assert.Equal(leo.ToString("###,###,###"), TextOf("Steal_View/Target2/GoldCoin"));
                Assert.False(Usable("Steal_View/Target1"), "one steal at a time");
                // The view closes on its own when the steal ends.
                Assert.True(RunUntil(() => !Shown("Steal_View"), 5), "the steal did not finish");
                // The thief gains, and Leo loses, a tenth rounded down by integer division: from
                // 25005 gold, 2500 each way.
                gold += leo / 10;
                Assert.Equal(left + "/10 FREQ", TextOf("Menu/StealButton/StealCount"));
                Assert.True(Shows("GoldCoin", gold.ToString()), "gold shown: " + Stat("GoldCoin"));
                Assert.Equal(new[] { gold, leo - leo / 10 }, new[] { ServerPlayer().GoldCoin, ServerPlayer(1000008).GoldCoin });
            }
            // With 0 steals left the button opens no view, only the NoStealTimes message.
            Tap("Menu/StealButton");
            Assert.False(Shown("Steal_View"));
            Assert.Equal(L("NoStealTimes"), Dialog);
        }

        [Fact]
        public void RevengeSpendsTenEnergyAndStartsTheBattleAgainstTheRivalShown()
        {
            // The third argument sends the request as Mimi, so the revenge list holds Leo's entry
            // and then Mimi's.
            Ask("challenge", "fn=WinN&rival=1000006", 1000007); // Mimi beat the player too
            ToMainMenu();
            Tap("Menu/RevengeButton");
            Host.Run(0.5f);
            Assert.Equal("Leo 180", TextOf("Revenge_View/Group/Name") + " " + TextOf("Revenge_View/Group/Score"));
            // Right then Left returns to the first entry, Leo; Right again shows Mimi.
            Tap("Revenge_View/Group/Right");
            Tap("Revenge_View/Group/Left");
            Assert.Equal("Leo", TextOf("Revenge_View/Group/Name"));
            Tap("Revenge_View/Group/Right");
            Assert.Equal("Mimi", TextOf("Revenge_View/Group/Name"));
            // GiveUp removes nothing: reopened, the list starts at Leo again, and Mimi is still
            // listed after him.
            Tap("Revenge_View/Group/GiveUp");
            Tap("Menu/RevengeButton");
            Assert.Equal("Leo", TextOf("Revenge_View/Group/Name"));
            Tap("Revenge_View/Group/Revenge");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Play", 10), "Play was not loaded");
            // Revenge costs 10 energy: 30 seeded minus 10 leaves 20.
            Assert.Equal(20, ServerPlayer().Energy);
            Assert.Equal("Mimi", (string)Ask("revenge", "fn=Revenge")["rows"][0]["UserName"]); // Leo's entry is closed
        }

        [Fact]
        public void RevengeWithLessThanTenEnergyOnlyShowsTheDialog()
        {
            // UpdEnergyM with 25 brings the seeded 30 down to 5, below the 10 that a revenge
            // costs.
            Ask("energy", "fn=UpdEnergyM&energy=25&ts=" + Now);
            Ask("rival", "fn=GetRevenge&rid=1"); // Leo's entry is closed: nobody to revenge
            ToMainMenu();
            Tap("Menu/RevengeButton");
            Host.Run(0.5f);
            // With no open entry the view stays shut and only NoEnemy shows.
            Assert.Equal((false, L("NoEnemy")), (Shown("Revenge_View"), Dialog));
            Ask("challenge", "fn=WinN&rival=1000006", 1000008); // Leo beats the player again
            Tap("Menu/RevengeButton");
            Host.Run(0.5f);
            Assert.Equal("Leo", TextOf("Revenge_View/Group/Name"));
            Tap("Revenge_View/Group/Revenge");
            Host.Run(1);
            // Short of energy, the game shows NoEnergy, stays on Main, keeps the 5 energy and
            // leaves the new Leo entry open, one in total.
            Assert.Equal(L("NoEnergy"), Dialog);
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal(5, ServerPlayer().Energy);
            Assert.Equal(1, (int)Ask("revenge", "fn=Revenge")["total"]);
        }

        [Fact]
        public void FriendsGiftsAreCollectedAndSentOneByOneOrAll()
        {
            // Luna sends a gift too, so Mimi's and Luna's wait. Leo was sent one an hour ago.
            Ask("sendHP", "fn=OneHP&fbid=1000006", 1000009);
            ToMainMenu();
            Tap("Menu/FriendButton");
            // Linking loads the friend rows, which are given a second before they are read.
            Tap("Friend_View/LoginFB/LinkFB");
            Host.Run(1);
            const string rows = "Friend_View/FriendList/Scroll/Content/";
            Assert.Equal("Mimi 12", TextOf(rows + "Friend1/Name") + " " + TextOf(rows + "Friend1/Star"));
            Assert.Equal(1, Find(rows + "Friend1/Head").GetComponent<Image>().sprite.texture.width);
            Assert.False(Host.Tap(Find(rows + "Friend2/Send")), "Leo waits a day");

            // Send on a row with a gift waiting collects it first: Mimi's gift lifts energy from
            // 30 to 31.
            Tap(rows + "Friend1/Send");
            Assert.True(Shows("Energy", "31"), "energy shown: " + Stat("Energy"));
            // GetAll then collects Luna's remaining gift, reaching 32.
            Tap("Friend_View/FriendList/GetAll");
            Assert.True(Shows("Energy", "32"), "energy shown: " + Stat("Energy"));
            Assert.Equal(32, ServerPlayer().Energy);

            // Tapped again, the row sends to Mimi and its button greys out.
            Tap(rows + "Friend1/Send");
            Assert.False(Usable(rows + "Friend1/Send"));
            Tap("Friend_View/FriendList/SendAll");
            // SendAll greys out the third row's button too.
            Assert.False(Usable(rows + "Friend3/Send"));
            Host.Run(0.5f);
            // After the sends, every friend's SendHP_ts falls within the last 86400 seconds,
            // including Leo's from an hour ago.
            foreach (JsonData f in Ask("FBFriends", "fn=FBFriends")["rows"])
                Assert.True(Now - (int)f["SendHP_ts"] < 86400, (string)f["Friend_Name"] + " was sent a gift today");

            // Nothing waits any more: collect all asks nothing.
            Tap("Friend_View/FriendList/GetAll");
            Host.Run(1);
            // With no gift left, GetAll changes neither the server's energy nor the shown 32.
            Assert.Equal(32, ServerPlayer().Energy);
            Assert.Equal("32", Stat("Energy"));

            // Leo sends a gift: refilled, his row (on cooldown before) collects it.
            Ask("sendHP", "fn=OneHP&fbid=1000006", 1000008);
            // The list is refreshed by calling the link handler directly.
            Find("Friend_View").GetComponent<Friend_View>().OnClicK_LinkFB();
            Host.Run(1);
            // Leo's Send, disabled before, now collects his gift: 32 plus 1 gives 33.
            Tap(rows + "Friend2/Send");
            Assert.True(Shows("Energy", "33"), "energy shown: " + Stat("Energy"));
        }

        [Fact]
        public void BuildingsUpgradeWithGoldAndTheServerSetsStarsAndTowerLevel()
        {
            // Mimi (buildings 7, 3, 2; 60000 gold) reaches 15 stars, tower level 2, with three upgrades.
            Environment.SetEnvironmentVariable("BELUGA_UID", "1000007");
            ToMainMenu();
            Tap("Menu/BuildButton");
            Assert.Equal("+0 %", TextOf("Build_View/Tower/Bonus"));
            // X18000 is the WindMill's next upgrade price, the first of the three paid below.
            Assert.Equal("X18000", TextOf("Build_View/WindMill/UpLevel/Price/Cost"));
            Tap("Build_View/WindMill/UpLevel");
            Tap("Build_View/Cat_Stone/UpLevel");
            Tap("Build_View/Battle_Flag/UpLevel");
            Host.Run(1);
            // The bonuses are read after a second of simulated time, once the three upgrades have
            // gone through.
            Assert.Equal("+10 %", TextOf("Build_View/Tower/Bonus"));
            Assert.Equal("+8 %", TextOf("Build_View/WindMill/Bonus"));
            DBPlayerInfo mimi = ServerPlayer(1000007);
            // Stars equal the three levels summed, 8 + 4 + 3 = 15, and gold falls 60000 - 18000 -
            // 16000 - 9000 = 17000.
            Assert.Equal(new[] { 8, 4, 3, 15, 2, 60000 - 18000 - 16000 - 9000 },
                new[] { mimi.Building_1_Level, mimi.Building_2_Level, mimi.Building_3_Level, mimi.Star, mimi.Tower_Level, mimi.GoldCoin });

            // 17000 gold left: the next 32000 and 25000 are out of reach, 16000 is not.
            Assert.False(Host.Tap(Find("Build_View/WindMill/UpLevel")));
            Assert.False(Usable("Build_View/Cat_Stone/UpLevel"));
            Assert.True(Usable("Build_View/Battle_Flag/UpLevel"));
            // The wait gives any request time to arrive; gold stays at 17000, so no upgrade was
            // paid.
            Host.Run(0.5f);
            Assert.Equal(17000, ServerPlayer(1000007).GoldCoin);
        }

        [Fact]
        public void ShopSellsEnergyAndGoldForCatCoinAndRefusesUnpaidOrShortPurchases()
        {
            ToMainMenu();
            Tap("Menu/ShopButton");
            // Energy 10 costs 10 cat coin: energy goes from 30 to 40 and cat coin from 60 to 50.
            Tap("Shop_View/EnergyShop/10");
            // A priced item first asks BuyProduc; Confirm2 agrees, and Confirm1 closes the result.
            Assert.Equal(L("BuyProduc"), Dialog);
            Tap("Dialog/Confirm2");
            Assert.True(RunUntil(() => Dialog == L("GoogleSuccess"), 3));
            Assert.True(Shows("Energy", "40") && Shows("CatCoin", "50"));
            Assert.Equal(new[] { 40, 50 }, new[] { ServerPlayer().Energy, ServerPlayer().CatCoin });
            Tap("Dialog/Confirm1");

            // 5K adds 5000 gold, from 15000 to 20000, for another 10 cat coin, from 50 to 40.
            Tap("Shop_View/GoldShop/5K");
            Tap("Dialog/Confirm2");
            Assert.True(Shows("GoldCoin", "20000") && Shows("CatCoin", "40"));
            Assert.Equal(new[] { 20000, 40 }, new[] { ServerPlayer().GoldCoin, ServerPlayer().CatCoin });
            Tap("Dialog/Confirm1");

            // Google payment answers unpaid: the failure, and no cat coin.
            Tap("Shop_View/CatCoinShop/60");
            Tap("Dialog/Confirm2");
            Assert.True(RunUntil(() => Dialog == L("GoogleFailed") && Shown("Dialog/Confirm1"), 2));
            Tap("Dialog/Confirm1");
            // A second passes so that a late credit would show; cat coin stays at 40.
            Host.Run(1);
            Assert.Equal(40, ServerPlayer().CatCoin);

            // 5W costs 80 cat coin: not enough, nothing to confirm.
            Tap("Shop_View/GoldShop/5W");
            // With 40 cat coin against a price of 80, the dialog names the currency and NotEnough
            // and offers no Confirm2.
            Assert.Equal(L("CatCoinTitle") + " " + L("NotEnough"), Dialog);
            Assert.False(Shown("Dialog/Confirm2"));
        }

        [Fact]
        public void PaidGooglePaymentCreditsTheCatCoin()
        {
            DajiaGame.DJBeluga.Paid = true; // this test's own call: no setting or start reaches it
            try
            {
                ToMainMenu();
                Tap("Menu/ShopButton");
                Tap("Shop_View/CatCoinShop/60");
                Tap("Dialog/Confirm2");
                Assert.True(RunUntil(() => Dialog == L("GoogleSuccess"), 2));
                // 60 seeded plus 60 bought gives 120.
                Assert.True(Shows("CatCoin", "120"));
                Assert.Equal(120, ServerPlayer().CatCoin);
            }
            finally { DajiaGame.DJBeluga.Paid = false; }
        }

        [Fact]
        public void CratesAreRestoredWithCountdownsOpenWhenReadyAndNewOnesArrive()
        {
            ToMainMenu();
            // Box1: a copper crate (2 h) started 2.5 h ago; Box2: a silver one (3 h) half an hour ago; Box3 taken.
            const string crates = "FreeDatabase/Crates/";
            // A crate past its time reads 00:00:00; Crate2's 3 h less the half hour gone leaves
            // 2.5 h, shown as 02:29: once seconds have passed.
            Assert.Equal("00:00:00", TextOf(crates + "Crate1/Time"));
            Assert.StartsWith("02:29:", TextOf(crates + "Crate2/Time"));
            Assert.False(Shown(crates + "Crate3"));
            Assert.False(Host.Tap(Find(crates + "Crate2")), "not ready yet");
            Tap(crates + "Crate1");
            // Opening a ready crate shows the card Card0 and frees its slot; tapping the card
            // closes it.
            Assert.Equal("Card0", Find("FreeDatabase/CrateCard/Card").GetComponent<Image>().sprite.name);
            Assert.False(Shown(crates + "Crate1"));
            Tap("FreeDatabase/CrateCard");

            // A new broken crate (1 h) arrives in the freed slot once its animation has played.
            FreeDatabase db = MainManager.Manager.FreeDatabase;
            // GetDatabase is started directly as a coroutine with the current timestamp to bring
            // in the new crate.
            db.StartCoroutine(db.GetDatabase(0, 3, Tunny.Timer.timer.GetTimeStamp));
            // After 2.5 seconds the slot is still empty while the animation plays; the crate
            // appears within 3 more.
            Host.Run(2.5f);
            Assert.False(Shown(crates + "Crate1"));
            Assert.True(RunUntil(() => Shown(crates + "Crate1"), 3));
            Host.Frame();
            // A fresh 1 h crate reads 00:59: after a frame and cannot be opened yet.
            Assert.StartsWith("00:59:", TextOf(crates + "Crate1/Time"));
            Assert.False(Host.Tap(Find(crates + "Crate1")), "the new crate is not ready yet");
        }
    }
}
