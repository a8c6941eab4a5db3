// The battle's UI: both sides' names, stars and cups, the clock, the ready sign, pause, speed and
// camera buttons, the energy bar, the hand and the result panel.
using UnityEngine;
using UnityEngine.UI;
using static Example.Builder;

namespace Example
{
    public static partial class PlayScene
    {
        /// <summary>The hand holds one slot per deck card (a deck is eight).</summary>
        const int HandSlots = 8;

        static void BuildUI(GameMessage game, CameraMoveControl cameraMove, PlayerMessage player, PlayerMessage enemy)
        {
            Transform canvas = Go("Canvas").transform;
            player.FightCharacter_UI = FightUI("PlayerInfo", canvas);
            enemy.FightCharacter_UI = FightUI("EnemyInfo", canvas);

            game.Time_Text = Label("Time", canvas, "01:00");
            game.ReadyFightAnim = Go("ReadyFight", canvas, false);
            Label("Text", game.ReadyFightAnim.transform, "Ready... Fight!");

            game.PauseButton_txt = Btn("PauseButton", canvas, game.GamePause, "Pause").GetComponentInChildren<Text>();
            game.SpeedTxt = Label("Speed", canvas, "1倍速度");
            Btn("SpeedButton", canvas, () => game.GameSpeedControl(2), "x2");
            Btn("NormalSpeedButton", canvas, () => game.GameSpeedControl(1), "x1");
            Btn("CameraLeft", canvas, () => cameraMove.CameraMove(-1), "<");
            Btn("CameraRight", canvas, () => cameraMove.CameraMove(1), ">");

            // Child 0 is the flash that sweeps over a full bar.
            Image bar = Img("EnergyBar", canvas);
            bar.fillAmount = 0;
            Add<EnergyFlash>(Img("EnergyFlash", bar.transform).gameObject);
            EnergyDisplay energy = Add<EnergyDisplay>(bar.gameObject);
            energy.EnergyBar = bar;
            energy.Player_Message = player;

            // Every slot sits at the first slot's place: CardMove spreads them 115 apart.
            GameObject hand = Go("Hand", canvas);
            Add<RectTransform>(hand).anchoredPosition = new Vector2(0, -290);
            Button[] slots = new Button[HandSlots];
            for (int i = 0; i < HandSlots; i++)
            {
                slots[i] = Btn("Card" + i, hand.transform);
                Add<RectTransform>(slots[i].gameObject).anchoredPosition = new Vector2(-115, 0);
                Add<Card>(slots[i].gameObject);
                Add<CardMove>(slots[i].gameObject).Index = i;
            }
            Add<CardControl>(hand);
            Add<PlayerControl>(player.gameObject).Card_Button = slots;

            game.Result = Result(canvas, game);
        }

        /// <summary>A side's name, stars and cups.</summary>
        static FightCharacterUI FightUI(string name, Transform parent)
        {
            GameObject go = Go(name, parent);
            FightCharacterUI ui = Add<FightCharacterUI>(go);
            ui.CharacterNameTxt = Label("Name", go.transform);
            ui.StarLvTxt = Label("Star", go.transform);
            ui.CupTxt = Label("Cup", go.transform);
            return ui;
        }

        /// <summary>
        /// The result panel: the mask, then the group with the win or lose title (a picture per
        /// language), its background, the cat, the win star, cups, gold and the button back to Main.
        /// Index 0 of each pair is the lose one, index 1 the win one.
        /// </summary>
        static ResultControl Result(Transform canvas, GameMessage game)
        {
            GameObject go = Go("Result", canvas);
            ResultControl result = Add<ResultControl>(go);
            result.Mask = Img("Mask", go.transform);
            result.Mask.gameObject.SetActive(false);

            GameObject group = Go("ResultGroup", go.transform, false);
            result.ResultGroup = group;
            Add<ScaleFadeIn>(group);
            result.BgArr = new[] { Hidden(Img("LoseBg", group.transform)), Hidden(Img("WinBg", group.transform)) };
            result.WinStar = Hidden(Img("WinStar", group.transform));
            Add<Rotation_t>(result.WinStar);
            result.CatImage = Img("Cat", group.transform);
            result.ImageArr = new[] { Blank("CatLose"), Blank("CatWin") };
            result.Lose_Image = Img("Lose", group.transform);
            Label("Text", result.Lose_Image.transform, "Lose");
            result.Win_Image = Img("Win", group.transform);
            Label("Text", result.Win_Image.transform, "Win");
            result.ResultTxtArr = new[] { Hidden(result.Lose_Image), Hidden(result.Win_Image) };
            result.Lose_ImageArr = new[] { Blank("Lose_zh"), Blank("Lose_en") };
            result.Win_ImageArr = new[] { Blank("Win_zh"), Blank("Win_en") };
            result.CupTxt = Label("CupTxt", group.transform);
            result.GoldTxt = Label("GoldTxt", group.transform);
            Btn("BackButton", group.transform, game.BackToMain, "OK");
            return result;
        }

        static GameObject Hidden(Component c)
        {
            c.gameObject.SetActive(false);
            return c.gameObject;
        }
    }
}
