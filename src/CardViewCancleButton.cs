/*
 * Handles the card view's cancel button in two steps. While the main card is being dragged, the
 * first press only leaves drag mode. A later press sends the fight card list to the database,
 * clears the selection and hides the view. Start must run before Cancle, because it finds the
 * CardListView.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardViewCancleButton : MonoBehaviour {
    public GameObject CradView;
    CardListView CardList_View;
    void Start () {
        CardList_View = FindObjectOfType<CardListView> ();
    }
    public void Cancle()
    {
        if (CardList_View.DragMain_Card.IsDrage)
        {
            CardList_View.DragMain_Card.OverDrageMode();
        }
        else
        {
            CardList_View.SendFigthCardListToDB();
            CardList_View.DragMain_Card.RemoveCardSelect();
            CradView.SetActive(false);
        }
    }
}
