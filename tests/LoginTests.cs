// Jobs 2 to 4: log-in through the sign-in stand-in, the loading page and the main screen.
using UnityEngine;
using Xunit;

namespace Tunny.Tests
{
    public class LoginTests : GameTest
    {
        [Fact]
        public void LogInLoadsThePlayerAndReachesTheMainScreen()
        {
            StartToMain();
            PlayerMainMessage player = Object.FindObjectOfType<PlayerMainMessage>();
            Assert.Equal("1000006", Object.FindObjectOfType<DBMessageControl>().Uid);
            Assert.Equal(player.Player_Info.UserName, MainManager.Manager.MyName.text);
            Assert.Equal(player.Player_Info.Steal + "/10 FREQ", MainManager.Manager.Revenge_te.text);
        }
    }
}
