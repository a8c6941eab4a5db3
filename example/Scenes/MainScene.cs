// Scene 2 "Main": the main menu. MainManager first (as the script execution order puts it), then the
// stat bar, the menu buttons and the panels, which start hidden until their button opens them.
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using static Example.Builder;

namespace Example
{
    public static partial class MainScene
    {
        public static void Build()
        {
            // MainManager's Awake must run before every view's Awake, so it is made first.
            MainManager manager = Add<MainManager>(Go("MainManager"));
            manager.Gift_Asset = Text("Text/Gift");
            manager.Login_Asset = Text("Text/Login");
            manager.ShopAsset = Text("Text/Shop");
            manager.LanguageAsset = Text("Text/Language");
            manager.TestSprite = new Sprite[5];
            for (int i = 0; i < manager.TestSprite.Length; i++) manager.TestSprite[i] = Blank("Card" + i);

            Add<DataControl>(Go("DataControl"));
            Add<EnemyCardListInfo>(Go("EnemyCardListInfo"));
            PlayerCardListInfo cards = Add<PlayerCardListInfo>(Go("PlayerCardListInfo"));

            GameObject camera = Go("Main Camera");
            camera.tag = "MainCamera";
            Add<Camera>(camera);
            Add<UnityEngine.EventSystems.EventSystem>(Go("EventSystem"));

            Transform canvas = Go("Canvas").transform;
            Img("Background", canvas);
            manager.MyName = Label("MyName", canvas);
            manager.MyInfo = BuildMyInfo(canvas);
            Transform menu = Go("Menu", canvas).transform;
            Add<MoveWithSpring>(Img("Cat", menu).gameObject);
            // Shown by MainManager.Start as the new-mail sign, hidden when the mail opens.
            Animator mailSign = Add<Animator>(Img("MailSign", menu).gameObject);
            mailSign.gameObject.SetActive(false);
            // Energy spent on a fight or a revenge plays on this one.
            Animator energyLess = Add<Animator>(Go("EnergyLess", canvas, false));
            manager.FreeDatabase = BuildFreeDatabase(canvas);

            manager.Login_View = BuildLoginView(canvas);
            manager.Explanation_View = BuildExplanationView(canvas);
            manager.GameSetting_View = BuildSettingView(canvas);
            manager.Mail_View = BuildMailView(canvas, mailSign);
            manager.Rank_View = BuildRankView(canvas);
            manager.Steal_View = BuildStealView(canvas);
            manager.Revenge_View = BuildRevengeView(canvas, energyLess);
            manager.Friend_View = BuildFriendView(canvas);
            manager.Build_View = BuildBuildView(canvas);
            manager.Shop_View = BuildShopView(canvas);
            GameObject cardView = BuildCardView(canvas, cards);
            ChageScene fight = BuildFight(canvas, energyLess);
            // The scene's own dialog: the inspector can only point at objects of this scene.
            manager.Dialog_View = PersistentRoot.Dialog(canvas);

            Open("GiftButton", menu, manager.Login_View.gameObject);
            Open("HelpButton", menu, manager.Explanation_View.gameObject);
            Open("SettingButton", menu, manager.GameSetting_View.gameObject);
            Open("MailButton", menu, manager.Mail_View.gameObject);
            Open("RankButton", menu, manager.Rank_View.gameObject);
            Button steal = Btn("StealButton", menu, manager.OnClick_Steal);
            manager.Revenge_te = Tmp("StealCount", steal.transform);
            Open("RevengeButton", menu, manager.Revenge_View.gameObject);
            Open("FriendButton", menu, manager.Friend_View.gameObject);
            Open("BuildButton", menu, manager.Build_View.gameObject);
            Open("ShopButton", menu, manager.Shop_View.gameObject);
            Open("CardButton", menu, cardView);
            Btn("FightButton", menu, fight.ChageSceneToPlay);
        }

        static void Open(string name, Transform parent, GameObject panel)
        {
            Btn(name, parent, () => panel.SetActive(true));
        }

        /// <summary>Inactive panel with its close button "Close".</summary>
        static GameObject Panel(string name, Transform parent, string titleKey)
        {
            GameObject go = Go(name, parent, false);
            Img("Board", go.transform);
            if (titleKey != null) Tmp(titleKey, go.transform, titleKey, "VariableLa");
            Btn("Close", go.transform, () => go.SetActive(false));
            return go;
        }

        /// <summary>A group holding a ScrollRect whose first child is the row pool, as the views look it up.</summary>
        static Transform Scroll(Transform group)
        {
            GameObject scroll = Go("Scroll", group);
            Add<ScrollRect>(scroll);
            return Go("Content", scroll.transform).transform;
        }

        /// <summary>Stat bar. Its TextMeshPro texts are in the order MyInfo indexes them: 0 star, 1 energy,
        /// 2 energy countdown, 3 cat coin, 4 gold coin, 5 cup.</summary>
        static MyInfo BuildMyInfo(Transform canvas)
        {
            GameObject go = Go("MyInfo", canvas);
            MyInfo info = Add<MyInfo>(go);
            Stat(go.transform, "Star", out info.Star_te);
            Transform energy = Stat(go.transform, "Energy", out info.Energy_te);
            info.EnergyTime_te = Tmp("EnergyTime", energy);
            Add<EnergyFlash>(Img("Flash", energy).gameObject);
            Stat(go.transform, "CatCoin", out info.CatCoin_te);
            Stat(go.transform, "GoldCoin", out info.GoldCoin_te);
            Stat(go.transform, "Cup", out info.Rank_te);
            info.CatCoin_move = Add<Animator>(Img("CatCoinMove", go.transform).gameObject);
            info.CatCoin_move.gameObject.SetActive(false);
            info.GoldCoin_move = Add<Animator>(Img("GoldCoinMove", go.transform).gameObject);
            info.GoldCoin_move.gameObject.SetActive(false);
            return info;
        }

        /// <summary>One stat: icon with its title and value, the "+n" text that floats up, and the explanation
        /// shown on hover.</summary>
        static Transform Stat(Transform parent, string name, out Text value)
        {
            GameObject go = Img(name, parent).gameObject;
            Label(name + "Title", go.transform, name + "Title", "VariableLa");
            value = Label(name + "_te", go.transform);
            Add<Animator>(Tmp("Add" + name, go.transform).gameObject);
            GameObject explanation = Img("Explanation", go.transform).gameObject;
            Label(name + "Explain", explanation.transform, name + "Explain", "VariableLa");
            explanation.SetActive(false);
            Add<OnPointer>(go);
            return go.transform;
        }

        /// <summary>Fight button's loader: finds an enemy, spends energy, loads Play.</summary>
        static ChageScene BuildFight(Transform canvas, Animator energyLess)
        {
            ChageScene fight = Add<ChageScene>(Go("ChageScene", canvas));
            fight.animator = energyLess;
            fight.Log = MainPrefabs.Log;
            GameObject loading = Go("FindEnemy", canvas, false);
            Img("Board", loading.transform);
            Label("FindEnemyText", loading.transform);
            Add<Rotation_t>(Img("Spinner", loading.transform).gameObject);
            fight.LoadingObj = loading;
            return fight;
        }
    }
}
