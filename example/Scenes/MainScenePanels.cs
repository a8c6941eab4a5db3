// Scene 2 "Main": daily gift, help, settings, mail, rankings, steal, revenge and friends panels.
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using static Example.Builder;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>Seven day buttons under DayGroup: each with its day label, gift amount and hidden "Seal".</summary>
        static Login_View BuildLoginView(Transform canvas)
        {
            GameObject go = Panel("Login_View", canvas, "LoginTitle");
            // Expects Panel to have made a Board child; otherwise Find gives null and .gameObject
            // throws.
            Add<ScaleFadeIn>(go.transform.Find("Board").gameObject);
            Login_View view = Add<Login_View>(go);
            // The same values as Unity's Color.yellow.
            view.Day_clor = new Color(1f, 0.92f, 0.016f, 1f);
            view.DayGroup = Go("DayGroup", go.transform);
            // Each day button DayN holds a label of the same name, an empty Gift text and a Seal
            // image that starts hidden.
            for (int i = 1; i <= 7; i++)
            {
                Button day = Btn("Day" + i, view.DayGroup.transform);
                Tmp("Day" + i, day.transform, "Day" + i, "VariableLa");
                Label("Gift", day.transform);
                Img("Seal", day.transform).gameObject.SetActive(false);
            }
            Tmp("Receive", Btn("Claim", go.transform, view.OnClick_Define).transform, "Receive", "VariableLa");
            return view;
        }

        /// <summary>Three tabs: the help pages (image, text, back and next), soldiers and buildings.</summary>
        static Explanation_View BuildExplanationView(Transform canvas)
        {
            GameObject go = Panel("Explanation_View", canvas, "HelpTitle");
            Explanation_View view = Add<Explanation_View>(go);
            // Index 0 is the plain tab sprite and index 1 the selected one, the reverse of the
            // deck sprites in MainSceneCards.
            view.Button_spr = new[] { Blank("Tab"), Blank("TabSelected") };
            // Tabs and pages share an index: HelpTab goes with HelpPage, CardTab with CardPage,
            // BuildTab with BuildPage.
            string[] tabs = { "HelpTab", "CardTab", "BuildTab" }, pages = { "HelpPage", "CardPage", "BuildPage" };
            view.View_btn_Arr = new Button[tabs.Length];
            view.View = new GameObject[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                view.View_btn_Arr[i] = Btn(tabs[i], go.transform);
                Tmp(tabs[i], view.View_btn_Arr[i].transform, tabs[i], "VariableLa");
                // Only the first page starts active, since i == 0 holds just for HelpPage.
                view.View[i] = Go(pages[i], go.transform, i == 0);
            }
            Transform help = view.View[0].transform;
            view.GameHelp_img = Img("HelpImage", help);
            view.GameHelp_txt = Label("HelpText", help);
            view.GameHelp_spr = new Sprite[5];
            // Five sprites named GameHelp00 to GameHelp04.
            for (int i = 0; i < view.GameHelp_spr.Length; i++) view.GameHelp_spr[i] = Blank("GameHelp0" + i);
            // Back passes 0 and Next passes 1 to OnClick_Page.
            Btn("Back", help, () => view.OnClick_Page(0));
            Btn("Next", help, () => view.OnClick_Page(1));
            Label("CardIntro", view.View[1].transform, "CardIntro", "VariableLa");
            Label("BuildIntro", view.View[2].transform, "BuildIntro", "VariableLa");
            return view;
        }

        /// <summary>Language buttons (the chosen one greyed out), music and sound toggles.</summary>
        static GameSetting_View BuildSettingView(Transform canvas)
        {
            GameObject go = Panel("GameSetting_View", canvas, "SettingTitle");
            GameSetting_View view = Add<GameSetting_View>(go);
            Tmp("LanguageLabel", go.transform, "LanguageLabel", "VariableLa");
            // Both language buttons are built without an onClick; the two listeners below are
            // their only wiring here.
            Button ct = Btn("CT", go.transform, null, "中文");
            Button en = Btn("EN", go.transform, null, "English");
            // Each button greys itself and frees the other, so after any tap exactly one is
            // non-interactable; both start interactable.
            ct.onClick.AddPersistentListener(() => { ct.interactable = false; en.interactable = true; });
            en.onClick.AddPersistentListener(() => { en.interactable = false; ct.interactable = true; });
            view.CT_Bu = ct;
            view.EN_Bu = en;
            // Both toggles start on and get no change listener here.
            view.Music_Tgl = Tgl("Music", go.transform, true);
            Tmp("MusicLabel", view.Music_Tgl.transform, "MusicLabel", "VariableLa");
            view.Soundschool_Tgl = Tgl("Sound", go.transform, true);
            Tmp("SoundLabel", view.Soundschool_Tgl.transform, "SoundLabel", "VariableLa");
            return view;
        }

        /// <summary>Notice and reward-mail tabs, each a list and the dialog a row opens. Both lists are
        /// shown while the view opens, because Mail_View fills them only while they are active.</summary>
        static Mail_View BuildMailView(Transform canvas, Animator mailSign)
        {
            GameObject go = Panel("Mail_View", canvas, "MailTitle");
            Mail_View view = Add<Mail_View>(go);
            // The mail sign animator is handed in by the caller, not built here.
            view.animator = mailSign;
            view.Bulletin_Prefab = MainPrefabs.Bulletin;
            view.Standings_Prefab = MainPrefabs.Standing;
            Tmp("BulletinTab", Btn("BulletinTab", go.transform, view.OnClick_Bulletin).transform, "BulletinTab", "VariableLa");
            Tmp("StandingsTab", Btn("StandingsTab", go.transform, view.OnClick_Standing).transform, "StandingsTab", "VariableLa");
            view.Bulletin_Group = Go("Notices", go.transform);
            // Rows go under the transform Scroll returns, not under the group itself.
            Transform notices = Scroll(view.Bulletin_Group.transform);
            // Three notice rows and three reward rows are premade and hidden. MailRow's third
            // argument is false for notices and true for rewards, matching the dialogs below.
            for (int i = 1; i <= 3; i++) MainPrefabs.MailRow("Notice" + i, notices, false).gameObject.SetActive(false);
            view.Standings_Group = Go("Rewards", go.transform);
            Transform rewards = Scroll(view.Standings_Group.transform);
            for (int i = 1; i <= 3; i++) MainPrefabs.MailRow("Reward" + i, rewards, true).gameObject.SetActive(false);
            // Each dialog is given the list its Back must show again.
            view.Bulletin_Inside = MailDialog("NoticeDialog", go.transform, view.Bulletin_Group, false);
            view.Standings_Inside = MailDialog("RewardDialog", go.transform, view.Standings_Group, true);
            // Relies on Panel having made a Close child with a Button; otherwise Find gives null
            // and this throws.
            Button close = go.transform.Find("Close").GetComponent<Button>();
            // Closing shows both lists again, whichever had been hidden.
            close.onClick.AddPersistentListener(() => { view.Bulletin_Group.SetActive(true); view.Standings_Group.SetActive(true); });
            return view;
        }

        static Mail_Dialog MailDialog(string name, Transform parent, GameObject list, bool gifts)
        {
            // The dialog starts inactive, and its board fades in through ScaleFadeIn.
            GameObject go = Go(name, parent, false);
            Add<ScaleFadeIn>(Img("Board", go.transform).gameObject);
            Mail_Dialog dialog = Add<Mail_Dialog>(go);
            dialog.Title = Label("Title", go.transform);
            dialog.Nevin = Label("Nevin", go.transform);
            // A notice dialog gets an empty array rather than null, so loops over Gift do nothing.
            // A reward dialog gets Gift1 and Gift2, each with an Icon.
            dialog.Gift = new GameObject[gifts ? 2 : 0];
            for (int i = 0; i < dialog.Gift.Length; i++)
            {
                dialog.Gift[i] = Img("Gift" + (i + 1), go.transform).gameObject;
                Img("Icon", dialog.Gift[i].transform);
            }
            // Shared by Back and ReceiveGift: hide this dialog and show its list again.
            UnityEngine.Events.UnityAction back = () => { go.SetActive(false); list.SetActive(true); };
            if (gifts)
            {
                // Only reward dialogs have a ReceiveGift button, and here it carries just the back
                // action.
                dialog.ReceiveGift = Btn("ReceiveGift", go.transform, back);
                Tmp("ReceiveGift", dialog.ReceiveGift.transform, "ReceiveGift", "VariableLa");
            }
            Tmp("Back", Btn("Back", go.transform, back).transform, "Back", "VariableLa");
            return dialog;
        }

        /// <summary>Cup and star rankings, the player's own place under each. Closing goes back to the cup list,
        /// which Rank_View fills as it opens.</summary>
        static Rank_View BuildRankView(Transform canvas)
        {
            GameObject go = Panel("Rank_View", canvas, "RankTitle");
            Rank_View view = Add<Rank_View>(go);
            view.Rank_Prefab = MainPrefabs.RankRow;
            Tmp("RankCupTab", Btn("RankCupTab", go.transform, view.OnClick_RankCup).transform, "RankCupTab", "VariableLa");
            Tmp("RankStarTab", Btn("RankStarTab", go.transform, view.OnClick_RankStar).transform, "RankStarTab", "VariableLa");
            view.RankCup_Group = Go("Cups", go.transform);
            Scroll(view.RankCup_Group.transform);
            // Stars starts hidden, so the cup list shows first.
            view.RankStar_Group = Go("Stars", go.transform, false);
            Scroll(view.RankStar_Group.transform);
            // MyRank index 0 is the cup line and 1 the star line. Each lives in its own group and
            // is visible only with it.
            view.MyRank = new[] { Tmp("MyCupRank", view.RankCup_Group.transform), Tmp("MyStarRank", view.RankStar_Group.transform) };
            Button close = go.transform.Find("Close").GetComponent<Button>();
            // Closing restores the starting state: cups shown, stars hidden.
            close.onClick.AddPersistentListener(() => { view.RankCup_Group.SetActive(true); view.RankStar_Group.SetActive(false); });
            return view;
        }

        /// <summary>Three hidden targets; a tap shows the target's gold, then the steal plays.</summary>
        static Steal_View BuildStealView(Transform canvas)
        {
            // No title key is passed; the title text is StealTitle, built below.
            GameObject go = Panel("Steal_View", canvas, null);
            Steal_View view = Add<Steal_View>(go);
            view.MeshPro_Te = Tmp("StealTitle", go.transform, "選擇偷竊對象", "VariableLa");
            view.NO_Slect = Blank("NoSelect");
            // Three targets, Target1 to Target3, all start hidden, and so does each one's GoldCoin
            // text.
            for (int i = 1; i <= 3; i++)
            {
                Button target = Btn("Target" + i, go.transform);
                StealChild child = Add<StealChild>(target.gameObject);
                child.Head = Img("Head", target.transform);
                child.Name = Label("Name", target.transform);
                child.GoldCoin = Tmp("GoldCoin", target.transform);
                child.GoldCoin.gameObject.SetActive(false);
                // child is declared inside the loop body, so each lambda shows its own target's
                // gold.
                target.onClick.AddPersistentListener(() => child.GoldCoin.gameObject.SetActive(true));
                target.gameObject.SetActive(false);
            }
            // The steal animation image starts hidden.
            view.Steal_anima = Img("StealAnimation", go.transform).gameObject;
            view.Steal_anima.SetActive(false);
            return view;
        }

        /// <summary>One enemy at a time with arrows, revenge and give up.</summary>
        static Revenge_View BuildRevengeView(Transform canvas, Animator energyLess)
        {
            GameObject go = Panel("Revenge_View", canvas, "RevengeTitle");
            Revenge_View view = Add<Revenge_View>(go);
            view.animator = energyLess;
            // The whole enemy group starts hidden, with its arrows and buttons.
            view.Group = Go("Group", go.transform, false);
            view.Name = Label("Name", view.Group.transform);
            view.Score = Label("Score", view.Group.transform);
            Tmp("RevengeCost", view.Group.transform, "RevengeCost", "VariableLa");
            // Left passes 0 and Right passes 1 to OnClick_Arrow.
            Btn("Left", view.Group.transform, () => view.OnClick_Arrow(0));
            Btn("Right", view.Group.transform, () => view.OnClick_Arrow(1));
            Tmp("Revenge", Btn("Revenge", view.Group.transform, view.OnClick_Revenge).transform, "Revenge", "VariableLa");
            Tmp("GiveUp", Btn("GiveUp", view.Group.transform, view.OnClick_GiveUp).transform, "GiveUp", "VariableLa");
            return view;
        }

        /// <summary>Facebook link prompt, then the friend list with collect/send all, invite and share.</summary>
        static Friend_View BuildFriendView(Transform canvas)
        {
            GameObject go = Panel("Friend_View", canvas, "FriendTitle");
            Friend_View view = Add<Friend_View>(go);
            view.FriendList_Prefab = MainPrefabs.FriendRow;
            // Sprite order is GetGift, SendGift, Waiting, then Power, PowerSent.
            view.Send_img = new[] { Blank("GetGift"), Blank("SendGift"), Blank("Waiting") };
            view.Power_img = new[] { Blank("Power"), Blank("PowerSent") };
            // The link prompt starts shown and the friend list hidden.
            view.LoginFB_Group = Go("LoginFB", go.transform);
            Tmp("LinkFB", Btn("LinkFB", view.LoginFB_Group.transform, view.OnClicK_LinkFB).transform, "LinkFB", "VariableLa");
            view.FriendList_Group = Go("FriendList", go.transform, false);
            Transform rows = Scroll(view.FriendList_Group.transform);
            // Five premade friend rows, all hidden.
            for (int i = 1; i <= 5; i++) MainPrefabs.Friend("Friend" + i, rows).gameObject.SetActive(false);
            // The bulk buttons hang on the list group beside the scroll, so they hide and show
            // with the list.
            Transform list = view.FriendList_Group.transform;
            Tmp("GetAll", Btn("GetAll", list, view.OnClicK_GetAll_Gift).transform, "GetAll", "VariableLa");
            Tmp("SendAll", Btn("SendAll", list, view.OnClicK_SendAll_Gift).transform, "SendAll", "VariableLa");
            Tmp("Invite", Btn("Invite", list, view.OnClicK_Invite).transform, "Invite", "VariableLa");
            Tmp("ShareFB", Btn("ShareFB", list, view.OnClick_ShareFB).transform, "ShareFB", "VariableLa");
            return view;
        }
    }
}
