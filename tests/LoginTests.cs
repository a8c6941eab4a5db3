// Log-in through the sign-in stand-in, the version check, the loading page and the main screen, and the
// rules they rest on (building and crate strings).
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tunny.Tests
{
    /// <summary>
    /// Starts the whole game with Example.Game.Start, lets simulated time pass with Host.Run and
    /// RunUntil, and checks the scene reached, the texts on screen and the output captured by
    /// Printed. The last test calls the building and crate parsers directly, with no scene at all.
    /// GAME_VERSION is cleared in finally, so no later test starts with it set.
    /// </summary>
    public class LoginTests : GameTest
    {
        [Fact]
        public void LogInPassesTheLoadingPageAndShowsTheSeededPlayerOnTheMainScreen()
        {
            // Filled inside the Printed callback and asserted only after it returns, so the checks
            // on the printed text and on these values run together.
            float progress = 0;
            string tip = null;
            string printed = Printed(() =>
            {
                Example.Game.Start();
                // RunUntil returns whether the condition came true within the given seconds; the
                // message names the step that failed.
                Assert.True(RunUntil(() => Application.loadedLevelName == "StartPage", 10), "StartPage was not reached");
                Slider slider = Find("Canvas/LoadingSlider").GetComponent<Slider>();
                // The bar reads 0 before any frame has run on StartPage.
                Assert.Equal(0, slider.value);
                Host.Frame();
                tip = TextOf("Canvas/Tutorial");
                // The result is not asserted: the scene check at the end catches a page that never
                // leaves, and the bar is read at the moment it does leave.
                RunUntil(() => Application.loadedLevelName != "StartPage", 30);
                progress = slider.value; // as the page was left
                Host.Run(1);
            });
            Assert.Contains("LoginCallBack: BelugaLogin", printed);
            Assert.Contains("[Movie] CatMovie.avi", printed);
            // At least 1 means the loading bar had filled by the time the scene changed; a lower
            // value is put in the failure message.
            Assert.True(progress >= 1, "the progress bar stopped at " + progress);
            Assert.False(string.IsNullOrEmpty(tip));

            Assert.Equal("Main", Application.loadedLevelName);
            // 1000006 is the player's own uid, the one the panel tests name as rival when others
            // act against the player.
            Assert.Equal("1000006", UnityEngine.Object.FindObjectOfType<DBMessageControl>().Uid);
            Assert.Equal("Tunny", TextOf("Canvas/MyName"));
            Assert.Equal("6", TextOf("Canvas/MyInfo/Star/Star_te"));
            Assert.Equal("30", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.Equal("60", TextOf("Canvas/MyInfo/CatCoin/CatCoin_te"));
            Assert.Equal("15000", TextOf("Canvas/MyInfo/GoldCoin/GoldCoin_te"));
            Assert.Equal("120", TextOf("Canvas/MyInfo/Cup/Cup_te"));
            // Steals left over the maximum: 3 of 10 for the seeded player.
            Assert.Equal("3/10 FREQ", TextOf("Canvas/Menu/StealButton/StealCount"));
        }

        [Fact]
        public void FirstRunShowsTheExplanationAndALaterRunTheDailyCalendar()
        {
            StartToMain();
            // A first run opens the help view and not the daily calendar.
            Assert.NotNull(Find("Canvas/Explanation_View"));
            Assert.Null(Host.Find("Canvas/Login_View"));
            Tap("Canvas/Explanation_View/Close");

            // Same PLAYERPREFS_FILE, a fresh engine: no movie, the calendar instead of the explanation.
            Example.Game.Setup();
            string printed = Printed(StartToMain);
            // The intro movie does not play again on the second run.
            Assert.DoesNotContain("[Movie]", printed);
            Assert.Null(Host.Find("Canvas/Explanation_View"));
            Assert.NotNull(Find("Canvas/Login_View/DayGroup/Day1/Seal"));
        }

        [Fact]
        public void AnotherServerVersionStopsAtTheUpdateDialog()
        {
            // Setting this to 1.0.1 makes the versions differ; finally restores it to unset even
            // when an assertion fails.
            Environment.SetEnvironmentVariable("GAME_VERSION", "1.0.1");
            try
            {
                string printed = Printed(() =>
                {
                    Example.Game.Start();
                    Host.Run(6);
                    Assert.Equal("版本不符合請更新新版本", TextOf("GameControl/Canvas/Dialog/Nevin"));
                    Tap("GameControl/Canvas/Dialog/Confirm2");
                    Host.Run(4);
                });
                // The confirm button opens the update page, and the game neither plays the movie
                // nor leaves Login.
                Assert.Contains("[OpenURL] http://unity3d.com/", printed);
                Assert.DoesNotContain("[Movie]", printed);
                Assert.Null(Host.Find("GameControl/Canvas/Dialog"));
                Assert.Equal("Login", Application.loadedLevelName);
            }
            finally { Environment.SetEnvironmentVariable("GAME_VERSION", null); }
        }

        [Fact]
        public void BuildingAndCrateStringsFollowTheirRules()
        {
            BuildingClass building = new BuildingClass();
            building.SetBuildingData(12);
            // Rank and Level both come from the one total passed in: 12 gives rank 2 level 3, and
            // 5 gives rank 1 level 1.
            Assert.Equal((12, 2, 3), (building.AllLevel, building.Rank, building.Level));
            building.SetBuildingData(5);
            Assert.Equal((1, 1), (building.Rank, building.Level));

            BoxClass box = new BoxClass();
            // The crate string is quality, timestamp and a taken flag joined by underscores; N
            // reads as IsGet 0 and Y as 1.
            box.SetBoxData("2_1700000000_N");
            Assert.Equal((2, 1700000000, 0), (box.Quality, box.Time, box.IsGet));
            box.SetBoxData("0_0_Y");
            Assert.Equal(1, box.IsGet);
            // A string with only two parts throws, so the parser needs all three fields.
            Assert.Throws<IndexOutOfRangeException>(() => box.SetBoxData("1_5"));
        }
    }
}
