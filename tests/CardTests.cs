// The card collection, swapping cards into the fight deck, the three decks kept and sent to the server.
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tunny.Tests
{
    public class CardTests : GameTest
    {
        /// <summary>The fight row as the player sees it: the cards' icons.</summary>
        static string Row() => string.Join(" ", Enumerable.Range(1, 8).Select(i => Find("CardView/FightCards/FightCard" + i).GetComponent<Image>().sprite.name));

        /// <summary>The deck the battle will use.</summary>
        static string Chosen() => string.Join("_", UnityEngine.Object.FindObjectOfType<PlayerCardListInfo>().CurrentCardNumDataList.Select(c => c.CID));

        /// <summary>The owned card that the collection shows with this icon.</summary>
        static GameObject Owned(string icon) =>
            Host.FindAll("CardButton(Clone)").SingleOrDefault(g => g.GetComponent<Image>().sprite.name == icon);

        /// <summary>A tap, then a frame, as the next tap comes at the earliest.</summary>
        static void Touch(string path) { Tap(path); Host.Frame(); }

        static void Select(string icon) { Assert.True(Host.Tap(Owned(icon)), icon + " was not selected"); Host.Frame(); }

        /// <summary>Selects an owned card, uses it, and drags it onto a fight card.</summary>
        static void DragOnto(string icon, int fightCard)
        {
            Select(icon);
            Touch("CardView/Use");
            Host.Press(Find("CardView/DragCard"));
            Host.MoveTo(Find("CardView/FightCards/FightCard" + fightCard));
            Host.Frame();
            Host.Release();
            Host.Frame();
        }

        void OpenCards()
        {
            StartToMain();
            Tap("Explanation_View/Close");
            Tap("Login_View/Close");
            Touch("Menu/CardButton");
        }

        [Fact]
        public void CardsSwapByChangeButtonOrDragAndTheChangedDeckIsSentOnce()
        {
            OpenCards();
            Assert.Equal("已收集：10/9", TextOf("CardView/CardNum"));
            Assert.Equal("WarCry Ann Mage Spear Ninja Sword Axe Gunner", Row());
            Assert.Null(Owned("Mage"));
            Assert.Equal("2/1", Owned("Hammer").transform.Find("Copies/Num").GetComponent<Text>().text);
            Assert.Equal("0/1", TextOf("CardView/FightCards/FightCard6/Copies/Num"));
            Assert.Equal(0f, Find("CardView/FightCards/FightCard6/Copies").GetComponent<Slider>().value);

            // Selected: its info and use buttons. Cancel while dragging only leaves drag mode.
            Select("DragonKnight");
            Touch("CardView/Info");
            Assert.Equal("龍騎", TextOf("CardView/CardInfoView/Name"));
            Assert.Equal("LV.1", TextOf("CardView/CardInfoView/Level"));
            Touch("CardView/CardInfoView/Close");
            Touch("CardView/Use");
            Assert.Null(Owned("Hammer"));
            Assert.NotNull(Host.Find("CardView/FightCards/FightCard1/Change"));
            Touch("CardView/Close");
            Assert.Null(Host.Find("CardView/DragCard"));
            Assert.Null(Host.Find("CardView/FightCards/FightCard1/Change"));
            Assert.NotNull(Owned("Hammer"));

            // The change button puts the held card in that place and ends drag mode.
            Select("DragonKnight");
            Touch("CardView/Use");
            Touch("CardView/FightCards/FightCard3/Change");
            Assert.Equal("WarCry Ann DragonKnight Spear Ninja Sword Axe Gunner", Row());
            Assert.NotNull(Owned("Mage"));
            Assert.Null(Host.Find("CardView/DragCard"));
            Assert.Null(Host.Find("CardView/FightCards/FightCard1/Change"));
            Touch("CardView/Close");
            Assert.True(RunUntil(() => ServerPlayer().Fight_Card == "0_1_8_3_4_5_6_7", 2), "the changed deck was not sent");

            // Dragged onto a fight card, the held card takes its place; that swap alone is sent too.
            Touch("Menu/CardButton");
            DragOnto("Hammer", 5);
            Assert.Equal("WarCry Ann DragonKnight Spear Hammer Sword Axe Gunner", Row());
            Assert.NotNull(Owned("Ninja"));
            Assert.Equal("0_1_8_3_9_5_6_7", Chosen());
            Assert.Equal("0_1_8_3_9_5_6_7", PlayerPrefs.GetString("FigthCardListString0"));

            Touch("CardView/Close");
            Assert.Null(Host.Find("CardView"));
            Assert.True(RunUntil(() => ServerPlayer().Fight_Card == "0_1_8_3_9_5_6_7", 2), "the dragged deck was not sent");

            // Unchanged since it was sent: closing again sends nothing.
            Ask("formation", "fn=UpdFormation&format=x");
            Touch("Menu/CardButton");
            Touch("CardView/Close");
            Host.Run(1);
            Assert.Equal("x", ServerPlayer().Fight_Card);
        }

        [Fact]
        public void ThreeDecksAreKeptInPlayerPrefsAndTheChosenOneIsTheBattlesDeck()
        {
            // A player whose second deck was saved, and chosen, last time; the others were never saved.
            PlayerPrefs.SetString("FigthCardListString1", "9_8_7_6_5_4_3_2");
            PlayerPrefs.SetInt("FigthCardListIndex", 1);
            OpenCards();
            Assert.Equal("9_8_7_6_5_4_3_2", Chosen());
            Assert.Equal("Hammer DragonKnight Gunner Axe Sword Ninja Spear Mage", Row());
            Assert.Equal("DeckSelected", Find("CardView/Deck2").GetComponent<Image>().sprite.name);
            Assert.Equal("0_1_2_3_4_5_6_7", PlayerPrefs.GetString("FigthCardListString0"));
            Assert.Equal("0_1_2_3_4_5_6_7", PlayerPrefs.GetString("FigthCardListString2"));
            Assert.NotNull(Owned("WarCry"));

            Touch("CardView/Deck3");
            DragOnto("Hammer", 1);
            Assert.Equal("9_1_2_3_4_5_6_7", Chosen());
            Touch("CardView/Deck1");
            Assert.Equal("0_1_2_3_4_5_6_7", Chosen());
            Assert.Equal("Deck", Find("CardView/Deck3").GetComponent<Image>().sprite.name);
            Touch("CardView/Deck3");
            Assert.Equal("Hammer Ann Mage Spear Ninja Sword Axe Gunner", Row());
            Touch("CardView/Close");
            Assert.True(RunUntil(() => ServerPlayer().Fight_Card == "9_1_2_3_4_5_6_7", 2), "the deck was not sent");

            // The same player starts the game again: the third deck is still chosen, the second kept.
            Example.Game.Setup();
            StartToMain();
            Assert.Equal("9_1_2_3_4_5_6_7", Chosen());
            Assert.Equal("9_8_7_6_5_4_3_2", PlayerPrefs.GetString("FigthCardListString1"));
        }
    }
}
