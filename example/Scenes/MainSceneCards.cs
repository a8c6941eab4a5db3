// Scene 2 "Main": the card collection and its three fight decks.
using UnityEngine;
using UnityEngine.UI;
using static Example.Builder;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>"CardView": the owned cards (clones of the "CardButton" template), the eight fight cards with
        /// their change buttons, deck buttons, the selected card ("DragCard") with its use and info buttons,
        /// the info panel and the close button that sends the deck.</summary>
        static GameObject BuildCardView(Transform canvas, PlayerCardListInfo cards)
        {
            // The view is built inactive; its children keep their own flags and appear only once
            // CardView is activated.
            GameObject go = Go("CardView", canvas, false);
            Img("Board", go.transform);
            CardListView view = Add<CardListView>(go);
            // The card list info is pointed at this view, so code holding the list reaches the
            // view through CardList_View.
            cards.CardList_View = view;
            Label("CardTitle", go.transform, "CardTitle", "VariableLa");
            view.CardNum_Txt = Label("CardNum", go.transform);

            Transform grid = Go("Cards", go.transform).transform;
            // The template stays in the grid as a real child. Its copies bar is built onto it, so
            // copies made from it carry one.
            view.CardButtonPrefabs = Btn("CardButton", grid).gameObject;
            Copies(view.CardButtonPrefabs.transform);

            Tmp("FightDeck", go.transform, "FightDeck", "VariableLa");
            Transform row = Go("FightCards", go.transform).transform;
            // Eight fight cards, FightCard1 to FightCard8. Each has its own copies bar and a
            // hidden Change button that calls that card's DataChange.
            for (int i = 1; i <= 8; i++)
            {
                Button b = Btn("FightCard" + i, row);
                MainCardClass card = Add<MainCardClass>(b.gameObject);
                card.IsFightCard = true;
                card.btn = b;
                card.CardNumSoldier = Copies(b.transform);
                card.ChangeButton = Btn("Change", b.transform, card.DataChange);
                card.ChangeButton.gameObject.SetActive(false);
                view.FigthCardList.Add(card);
            }
            // The selected sprite comes first and the plain one second; the help tabs in
            // MainScenePanels use the reverse order.
            view.FigthCardModeButtonImageList.Add(Blank("DeckSelected"));
            view.FigthCardModeButtonImageList.Add(Blank("Deck"));
            for (int i = 0; i < 3; i++)
            {
                // A fresh local per pass is needed. A lambda capturing i itself would see 3 after
                // the loop, and every deck button would pass 3.
                int deck = i;
                Button b = Btn("Deck" + (i + 1), go.transform, () => view.SetFigthCardList(deck));
                // The label shares the button's name, so its path is Deck1/Deck1.
                Tmp("Deck" + (i + 1), b.transform, "Deck" + (i + 1), "VariableLa");
                view.FigthCardModeButtonList.Add(b);
            }

            view.Mask = Img("Mask", go.transform);
            view.Mask.gameObject.SetActive(false);
            Button dragButton = Btn("DragCard", go.transform);
            DragMainCard drag = Add<DragMainCard>(dragButton.gameObject);
            view.DragMain_Card = drag;
            // Use starts hidden, and a tap calls StartDragMode on the DragCard component.
            view.UseButton = Btn("Use", go.transform, drag.StartDragMode);
            Tmp("UseCard", view.UseButton.transform, "UseCard", "VariableLa");
            view.UseButton.gameObject.SetActive(false);

            GameObject info = Go("CardInfoView", go.transform, false);
            Img("Board", info.transform);
            view.CardInfo_View = Add<CardInfoView>(info);
            view.CardInfo_View.Icon = Img("Icon", info.transform);
            view.CardInfo_View.Name_Txt = Label("Name", info.transform);
            view.CardInfo_View.LV_Txt = Label("Level", info.transform);
            view.CardInfo_View.Explain_Txt = Label("Explain", info.transform);
            // This Close only hides the info panel. CardView's own Close is built below, so two
            // objects under CardView share the name, and commands need a path or NAME#N to pick
            // one.
            Btn("Close", info.transform, () => info.SetActive(false));
            view.InfoButton = Btn("Info", go.transform, () => info.SetActive(true));
            Tmp("CardInfo", view.InfoButton.transform, "CardInfo", "VariableLa");
            view.InfoButton.gameObject.SetActive(false);

            Button close = Btn("Close", go.transform);
            CardViewCancleButton cancel = Add<CardViewCancleButton>(close.gameObject);
            cancel.CradView = go;
            // The button was built without a listener because Cancle lives on a component that
            // only exists from the line above.
            close.onClick.AddPersistentListener(cancel.Cancle);
            drag.CancleButton = close.gameObject;
            return go;
        }

        /// <summary>The copies bar of a card: a Slider with its "Hold/Need" text.</summary>
        static Slider Copies(Transform card)
        {
            // The slider sits on a child named Copies with an empty Num label; it is returned so
            // fight cards can keep it as CardNumSoldier.
            Slider slider = Add<Slider>(Go("Copies", card));
            Label("Num", slider.transform);
            return slider;
        }
    }
}
