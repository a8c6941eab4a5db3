/*
 * Backs one card button, either in the collection or in a fight slot. A click opens CardListView's
 * shared DragMainCard popup with info and use buttons. DataChange swaps this slot's card with the
 * dragged one and saves the deck. MainCardData is a plain snapshot that carries card data without
 * holding the live Image.
 */
using UnityEngine;
using UnityEngine.UI;
using Tunny;


public class MainCardClass : MonoBehaviour {
    
    public bool IsFightCard;

    public CardListView CardList_View;

    public int Index;

    public int CardIndex;

    public Image Icon;

    public Button btn;

    public DBCardInfo DBCard_Info;

    public int NeedNum;

    public Slider CardNumSoldier;

    AudioClip ClickCard_Audio;

    /// <summary>
    /// Copies needed to level up, indexed by CardLv - 1, so CardLv must be 1 to 10.
    /// </summary>
    int[] NeedNumArr = new int[] { 1, 2, 4, 10, 20, 50, 100, 200, 400, 800 };

    // Use this for initialization
    void Start () {

        ClickCard_Audio = Resources.Load<AudioClip>("Audio/MainButton");

        CardNumSoldier = GetComponentInChildren<Slider>();

        btn = GetComponent<Button>();

        btn.onClick.AddListener(() => {
            SetCardSelect();
        });

        // DBCard_Info must be set before Start runs, as CreateButton or SetMainCardData do.
        SetNeedValue();
    }

    public Button ChangeButton;

    /// <summary>
    /// Shows Hold against the need for the current level and fills the slider. Hold 3 at CardLv 3
    /// shows "3/4" with value 0.75, and any Hold of 4 or more sets the value to 1.
    /// </summary>
    public void SetNeedValue() {

        CardNumSoldier.GetComponentInChildren<Text>().text = string.Empty + DBCard_Info.Hold + "/" + NeedNumArr[DBCard_Info.CardLv - 1];

        if (DBCard_Info.Hold >= NeedNumArr[DBCard_Info.CardLv-1])
        {
            CardNumSoldier.value = 1;
        }
        else {
            CardNumSoldier.value = (float)DBCard_Info.Hold / NeedNumArr[DBCard_Info.CardLv - 1];
        }
    }

    public void SetCardSelect() {
        AudioControl.AudioPlay(ClickCard_Audio);
        CardList_View = FindObjectOfType<CardListView>();

        CardList_View.DragMain_Card.SetData(this);

        CardList_View.DragMain_Card.gameObject.SetActive(true);
        // The use button appears only for collection cards, since a fight card is already in the
        // deck.
        CardList_View.UseButton.gameObject.SetActive(!IsFightCard);
        CardList_View.InfoButton.gameObject.SetActive(true);

        CardList_View.DragMain_Card.transform.position = transform.position;
        // The info and use buttons sit 0.8 and 1.35 world units below the card.
        CardList_View.InfoButton.transform.position = transform.position - new Vector3(0 , 0.8f , 0);
        CardList_View.UseButton.transform.position = transform.position - new Vector3(0, 1.35f, 0);
        CardList_View.Mask.gameObject.SetActive(true);

        MainCardData tempMainCardData = new MainCardData();
        tempMainCardData.setMainCardData(this);
        CardList_View.CardInfo_View.setInfoView(tempMainCardData);
        // Fight slot buttons stay disabled while the popup is open.
        CardList_View.HideAllFightCardButton();
    }

    public void SetMainCardData(MainCardClass tempData)
    {
        Index = tempData.Index;

        CardIndex = tempData.CardIndex;

        Icon.sprite = tempData.Icon.sprite;

        DBCard_Info = tempData.DBCard_Info;
    }

    public void ShowChangeButton() {
        ChangeButton.gameObject.SetActive(true);
        // Turns off the card's own click while the change button shows, so a tap reaches the
        // change button.
        btn.enabled = false;
    }

    public void HideChangeButton()
    {
        ChangeButton.gameObject.SetActive(false);
        btn.enabled = true;
    }

    public void SetMainCardData(MainCardData tempData) {

        Index = tempData.Index;

        CardIndex = tempData.CardIndex;

        Icon.sprite = tempData.Icon;

        DBCard_Info = tempData.DBCard_Info;
    }

    public void DataChange() {

        CardList_View = FindObjectOfType<CardListView>();

        DragMainCard tempOut = FindObjectOfType<DragMainCard>();

        // The slot's data is copied before it is overwritten, so the dragged card can take it
        // afterwards.
        MainCardData tempMainCardData = new MainCardData();

        tempMainCardData.setMainCardData(this);

        SetMainCardData(tempOut);

        tempOut.SetMainCardData(tempMainCardData);


        print("this.Index:"+Index);

        // Index now refers to the card moved in, which is hidden in the collection; the card moved
        // out is shown again.
        CardList_View.AllCardList[Index].gameObject.SetActive(false);
        CardList_View.AllCardList[tempMainCardData.Index].gameObject.SetActive(true);
        CardList_View.SaveFigthCardList();

        tempOut.OverDrageMode();

        CardList_View.IsChange = true;
    }

}

/// <summary>
/// Keeps the sprite itself rather than an Image, so the snapshot keeps its picture after the source
/// Image's sprite changes.
/// </summary>
public class MainCardData {

    public int Index;

    public int CardIndex;

    public Sprite Icon;

    public DBCardInfo DBCard_Info;

    public void setMainCardData(MainCardData tempCard)
    {
        Index = tempCard.Index;
        CardIndex = tempCard.CardIndex;
        Icon = tempCard.Icon;
        DBCard_Info = tempCard.DBCard_Info;
    }

    public void setMainCardData(MainCardClass tempCard)
    {
        Index = tempCard.Index;
        CardIndex = tempCard.CardIndex;
        Icon = tempCard.Icon.sprite;
        DBCard_Info = tempCard.DBCard_Info;
    }
}
