// Jobs 2 to 4: log-in through the sign-in stand-in, the version check, the loading page and the main screen, and the
// rules they rest on (building and crate strings, the request sign).
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tunny.Tests
{
    public class LoginTests : GameTest
    {
        [Fact]
        public void LogInPassesTheLoadingPageAndShowsTheSeededPlayerOnTheMainScreen()
        {
            float progress = 0;
            string tip = null;
            string printed = Printed(() =>
            {
                Example.Game.Start();
                Assert.True(RunUntil(() => Application.loadedLevelName == "StartPage", 10), "StartPage was not reached");
                Assert.Equal(0, Find("Canvas/LoadingSlider").GetComponent<Slider>().value);
                Host.Frame();
                tip = TextOf("Canvas/Tutorial");
                while (Application.loadedLevelName == "StartPage" && Time.time < 30)
                {
                    progress = Find("Canvas/LoadingSlider").GetComponent<Slider>().value;
                    Host.Frame();
                }
                Host.Run(1);
            });
            Assert.Contains("LoginCallBack: BelugaLogin", printed);
            Assert.Contains("[Movie] CatMovie.avi", printed);
            Assert.True(progress >= 1, "the progress bar stopped at " + progress);
            Assert.False(string.IsNullOrEmpty(tip));

            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal("1000006", UnityEngine.Object.FindObjectOfType<DBMessageControl>().Uid);
            Assert.Equal("Tunny", TextOf("Canvas/MyName"));
            Assert.Equal("6", TextOf("Canvas/MyInfo/Star/Star_te"));
            Assert.Equal("30", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Assert.Equal("60", TextOf("Canvas/MyInfo/CatCoin/CatCoin_te"));
            Assert.Equal("15000", TextOf("Canvas/MyInfo/GoldCoin/GoldCoin_te"));
            Assert.Equal("120", TextOf("Canvas/MyInfo/Cup/Cup_te"));
            Assert.Equal("3/10 FREQ", TextOf("Canvas/Menu/StealButton/StealCount"));
        }

        [Fact]
        public void FirstRunShowsTheExplanationAndALaterRunTheDailyCalendar()
        {
            StartToMain();
            Assert.NotNull(Find("Canvas/Explanation_View"));
            Assert.Null(Host.Find("Canvas/Login_View"));
            Tap("Canvas/Explanation_View/Close");

            // Same PLAYERPREFS_FILE, a fresh engine: no movie, the calendar instead of the explanation.
            Example.Game.Setup();
            string printed = Printed(StartToMain);
            Assert.DoesNotContain("[Movie]", printed);
            Assert.Null(Host.Find("Canvas/Explanation_View"));
            Assert.NotNull(Find("Canvas/Login_View/DayGroup/Day1/Seal"));
        }

        [Fact]
        public void LanguageChangeRefreshesMyInfo()
        {
            StartToMain();
            Assert.Equal("星數", TextOf("Canvas/MyInfo/Star/StarTitle"));
            Tap("Canvas/Menu/SettingButton");
            Tap("Canvas/GameSetting_View/EN");
            Host.Frame();
            Assert.Equal("Stars", TextOf("Canvas/MyInfo/Star/StarTitle"));
            Assert.Equal("Energy", TextOf("Canvas/MyInfo/Energy/EnergyTitle"));
            Assert.Equal("30", TextOf("Canvas/MyInfo/Energy/Energy_te"));
            Tap("Canvas/GameSetting_View/CT");
            Host.Frame();
            Assert.Equal("星數", TextOf("Canvas/MyInfo/Star/StarTitle"));
        }

        [Fact]
        public void AnotherServerVersionStopsAtTheUpdateDialog()
        {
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
                Assert.Contains("[OpenURL] http://unity3d.com/", printed);
                Assert.DoesNotContain("[Movie]", printed);
                Assert.Null(Host.Find("GameControl/Canvas/Dialog"));
                Assert.Equal("Login", Application.loadedLevelName);
            }
            finally { Environment.SetEnvironmentVariable("GAME_VERSION", null); }
        }

        [Fact]
        public void BuildingAndCrateStringsAndTheRequestSignFollowTheirRules()
        {
            BuildingClass building = new BuildingClass();
            building.SetBuildingData(12);
            Assert.Equal((12, 2, 3), (building.AllLevel, building.Rank, building.Level));
            building.SetBuildingData(5);
            Assert.Equal((1, 1), (building.Rank, building.Level));

            BoxClass box = new BoxClass();
            box.SetBoxData("2_1700000000_N");
            Assert.Equal((2, 1700000000, 0), (box.Quality, box.Time, box.IsGet));
            box.SetBoxData("0_0_Y");
            Assert.Equal(1, box.IsGet);
            Assert.Throws<IndexOutOfRangeException>(() => box.SetBoxData("1_5"));

            // DBMessageControl signs ApiKey + AppID + uid + timestamp + ApiKey (the timestamp a whole double).
            DBMessageControl db = new GameObject("db").AddComponent<DBMessageControl>();
            Assert.Equal("82760fc7234e951be19bdb19028f88bc", LoginMD5.Md5Sum(db.ApiKey + db.AppID + db.Uid + 1700000000d + db.ApiKey));
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", LoginMD5.Md5Sum(""));
            Assert.Equal("f984737f35c3c87ed54cb25f9c19ea19", LoginMD5.Md5Sum("貓"));
        }
    }
}
