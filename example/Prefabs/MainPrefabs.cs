// The Main scene's prefabs: the rows its lists instantiate, the building level-up effect and the log
// object. They are asset objects, handed to the views' prefab fields as the inspector would.
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using static Example.Builder;

namespace Example
{
    public static class MainPrefabs
    {
        public static GameObject Bulletin, Standing, RankRow, FriendRow, LevelUp, Log;

        public static void Register()
        {
            Host.BuildPrefab("Main/Bulletin", () => Bulletin = MailRow("Bulletin", null, false).gameObject);
            Host.BuildPrefab("Main/Standing", () => Standing = MailRow("Standing", null, true).gameObject);
            Host.BuildPrefab("Main/RankRow", () => RankRow = Rank());
            Host.BuildPrefab("Main/FriendRow", () => FriendRow = Friend("FriendRow", null).gameObject);
            Host.BuildPrefab("Main/LevelUp", () => LevelUp = Add<Animator>(Img("LevelUp", null).gameObject).gameObject);
            Host.BuildPrefab("Main/Log", () => Log = Add<Log_Tunny>(Go("Log")).gameObject);
        }

        /// <summary>A mail row: button with date and title; reward mails also have the gift mark.</summary>
        public static MailChild MailRow(string name, Transform parent, bool gift)
        {
            Button b = Btn(name, parent);
            MailChild row = Add<MailChild>(b.gameObject);
            row.Button = b;
            row.Date = Label("Date", b.transform);
            row.Nevin = Label("Title", b.transform);
            if (gift) row.Gift = Img("Gift", b.transform);
            return row;
        }

        /// <summary>A friend row: picture, name, stars, and the send button whose first child is the energy mark.</summary>
        public static FriendChild Friend(string name, Transform parent)
        {
            GameObject go = Img(name, parent).gameObject;
            FriendChild row = Add<FriendChild>(go);
            row.Head = Img("Head", go.transform);
            row.Name = Label("Name", go.transform);
            row.Rank = Label("Star", go.transform);
            row.Send = Btn("Send", go.transform);
            Img("Power", row.Send.transform).gameObject.SetActive(false);
            row.Toggle = Tgl("Toggle", go.transform, false);
            return row;
        }

        /// <summary>A ranking row: picture, medal (top three) or place number, name and score.</summary>
        static GameObject Rank()
        {
            GameObject go = Img("RankRow", null).gameObject;
            RankChild row = Add<RankChild>(go);
            row.Head = Img("Head", go.transform);
            row.No_img = Img("Medal", go.transform);
            row.No_text = Tmp("No", go.transform);
            row.Name = Label("Name", go.transform);
            row.Score = Tmp("Score", go.transform);
            row.No_Sprite = new[] { Blank("Gold"), Blank("Silver"), Blank("Copper") };
            return go;
        }
    }
}
