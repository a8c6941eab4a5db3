/*
 * Drives the card collection screen: one button per owned card, eight fight slots and three saved
 * decks. Init builds the collection, loads each deck from PlayerPrefs as an underscore-joined
 * string of card indices, and applies the saved selection. SetFigthCardList fills the slots from a
 * deck string and hides those cards in the collection, and SaveFigthCardList writes the slots
 * back. IsChange marks a deck switch or edit, so SendFigthCardListToDB uploads the current string
 * once per change. Awake and OnEnable fill in localized text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using UnityEngine.EventSystems;
using System;

public class CardListView : MonoBehaviour {

    PlayerCardListInfo PlayerCardList_Info;

    PlayerMainMessage PlayerMain_Message;

    public GameObject CardButtonPrefabs;

    public Text CardNum_Txt;

    public DragMainCard DragMain_Card;

    public List<string> FigthCardListStringList;

    int CurrentIndex;

    PointerEventData PointerEvent_Data;

    public CardInfoView CardInfo_View;

    public Button UseButton;

    public Button InfoButton;

    public Image Mask;


    /// <summary>
    /// This value only feeds the collected counter text; it does not limit how many buttons Init
    /// creates.
    /// </summary>
    int MaxCardNum = 9;

    public List<Button> CardButtonList = new List<Button>();

    List<CardNumData> myCardList = new List<CardNumData>();    //喚載NUM表

    List<SoldierData> myCardListData = new List<SoldierData>();    //喚載DATA表

    public List<MainCardClass> AllCardList = new List<MainCardClass>();//玩家全部的牌

    public List<MainCardClass> FigthCardList = new List<MainCardClass>();

    public List<Button> FigthCardModeButtonList = new List<Button>();

    public List<Sprite> FigthCardModeButtonImageList = new List<Sprite>();

    void Awake()
    {
        // The true flag includes inactive children, so hidden panels are localized too.
        MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
        UGUI_Te = GetComponentsInChildren<Text>(true);
        Initialization();
    }
    // Use this for initialization
    public void Start () {
        IsChange = false;
        
	}

    int language;
    TMPro.TextMeshProUGUI[] MeshPro_Te;
    Text[] UGUI_Te;
    /// <summary>
    /// Sets the text of every child tagged VariableLa to the MainManager string looked up by that
    /// child's object name.
    /// </summary>
    void Initialization()
    {
        foreach (var child in MeshPro_Te)
        {
            if (child.tag.Equals("VariableLa"))
            {
                child.text = MainManager.Manager.GetLanguage(child.name);
            }
        }
        foreach (var child in UGUI_Te)
        {
            if (child.tag.Equals("VariableLa"))
            {
                child.text = MainManager.Manager.GetLanguage(child.name);
            }
        }
    }

    void OnEnable()
    {
        // language starts at 0, so the first enable localizes again only when the current language
        // index is not 0; Awake has already done the first pass.
        if (MainManager.Manager.GetCurrLanguage != language)
        {
            Initialization();
            language = MainManager.Manager.GetCurrLanguage;
        }
    }

    /// <summary>
    /// Needs PlayerCardListInfo and PlayerMainMessage in the scene. It appends to AllCardList and
    /// FigthCardListStringList, so both lists must be empty before the call.
    /// </summary>
    public void Init()
    {
        PlayerMain_Message = FindObjectOfType<PlayerMainMessage>();
        PlayerCardList_Info = FindObjectOfType<PlayerCardListInfo>();

        myCardList = PlayerCardList_Info.CardNumDataList;//喚載NUM表
        myCardListData = PlayerCardList_Info.SoldierDataList;//喚載DATA表

        // Each fight slot's Index is its position among the slots.
        for (int i = 0; i < FigthCardList.Count; i++)
        {
            FigthCardList[i].Index = i;
            FigthCardList[i].Icon = FigthCardList[i].GetComponent<Image>();
        }

        //拿到放到List上
        for (int i = 0; i < myCardList.Count; i++)
        {
            CreateButton(i);
        }

        // The template itself stays hidden; only its clones are shown.
        CardButtonPrefabs.SetActive(false);
        DragMain_Card.gameObject.SetActive(false);

        // Three deck presets are kept, under the keys FigthCardListString0 to
        // FigthCardListString2.
        for (int i = 0; i < 3; i++) {
            FigthCardListStringList.Add(string.Empty);
            FigthCardListStringList[i] = PlayerPrefs.GetString("FigthCardListString" + i);
            List<int> tempInt = new List<int>();

            // A stored string longer than one character is kept as it is. An empty or
            // one-character value is replaced by the default deck "0_1_2_3_4_5_6_7", which is
            // saved back.
            if (FigthCardListStringList[i].Length > 1)
            {
                for (int n = 0; n < FigthCardListStringList[i].Length; n++)
                {
                    tempInt.Add(FigthCardListStringList[i][n]);
                }
            }
            else { 
                string tempString = string.Empty;

                for (int n = 0; n < 8; n++)
                {
                    tempInt.Add(n);
                    if (n < 7)
                    {
                        tempString = tempString +  n + "_";
                    }
                    else {
                        tempString = tempString + n;
                    }
                }
                FigthCardListStringList[i] = tempString;
                PlayerPrefs.SetString("FigthCardListString" + i, tempString);
            }
        }

        // GetInt returns 0 when the key was never set, so the first deck is selected by default.
        CurrentIndex = PlayerPrefs.GetInt("FigthCardListIndex");

        SetFigthCardList(CurrentIndex);

        // Shows the collected count against MaxCardNum; with 5 cards the text reads 已收集：5/9.
        CardNum_Txt.text = "已收集：" + AllCardList.Count + "/" + MaxCardNum;
    }

    // Update is called once per frame
    public void Update()
    {

    }

    public bool IsChange;

    /// <summary>
    /// Joins each slot's CardIndex with underscores, so slots holding 3, 0, 1 start the string
    /// "3_0_1". The string goes into PlayerPrefs and into memory for the current deck, and the same
    /// indices go to PlayerCardListInfo. The int array has eight entries, so at most eight slots
    /// fit.
    /// </summary>
    public void SaveFigthCardList() {
        string tempString = string.Empty;
        int[] tempInt = new int[8];
        for (int i = 0; i < FigthCardList.Count; i++)
        {
            int tempIndex = FigthCardList[i].CardIndex;
            tempInt[i] = tempIndex;
            if (i < FigthCardList.Count - 1)
            {
                tempString = tempString + tempIndex + "_";
            }
            else {
                tempString = tempString + tempIndex;
            }
        }

        PlayerPrefs.SetString("FigthCardListString" + CurrentIndex, tempString);
        FigthCardListStringList[CurrentIndex] = tempString;
        PlayerCardList_Info.SetCarrentFightCardData(tempInt);
    }

    /// <summary>
    /// Switches to deck _Value, stores the choice in PlayerPrefs and flags it for upload.
    /// </summary>
    public void SetFigthCardList(int _Value) {
        IsChange = true;

        CurrentIndex = _Value;

        PlayerPrefs.SetInt("FigthCardListIndex", CurrentIndex);

        // Every collection card is shown first, so the cards of the previous deck come back before
        // the new deck's cards are hidden.
        for (int i = 0; i < AllCardList.Count; i++) {
            AllCardList[i].gameObject.SetActive(true);
        }

        string[] tempStringArr = FigthCardListStringList[CurrentIndex].Split('_');
        // Entries past the parsed count stay 0 and so point to collection card 0. Each parsed
        // index must be below AllCardList.Count.
        int[] tempInt = new int[8];
        for (int i = 0; i < tempStringArr.Length; i++) {
            tempInt[i] = int.Parse(tempStringArr[i]);
        }

        for (int i = 0; i < tempInt.Length; i++)
        {
            FigthCardList[i].SetMainCardData(AllCardList[tempInt[i]]);
            // Hiding the card in the collection keeps it from showing both in a slot and in the
            // list.
            AllCardList[tempInt[i]].gameObject.SetActive(false);
        }

        PlayerCardList_Info.SetCarrentFightCardData(tempInt);

        for (int i = 0; i < FigthCardModeButtonList.Count; i++) {
            // Sprite 1 is the unselected look, and sprite 0 then marks the current deck's mode
            // button.
            FigthCardModeButtonList[i].image.sprite = FigthCardModeButtonImageList[1];
        }
        FigthCardModeButtonList[CurrentIndex].image.sprite = FigthCardModeButtonImageList[0];
    }

    /// <summary>
    /// Reapplies the current deck without changing the index or setting IsChange, so it starts no
    /// upload.
    /// </summary>
    public void SetFigthCardList() {
        for (int i = 0; i < AllCardList.Count; i++)
        {
            AllCardList[i].gameObject.SetActive(true);
        }

        string[] tempStringArr = FigthCardListStringList[CurrentIndex].Split('_');
        int[] tempInt = new int[8];
        for (int i = 0; i < tempStringArr.Length; i++)
        {
            tempInt[i] = int.Parse(tempStringArr[i]);
        }

        for (int i = 0; i < tempInt.Length; i++)
        {
            FigthCardList[i].SetMainCardData(AllCardList[tempInt[i]]);
            AllCardList[tempInt[i]].gameObject.SetActive(false);
        }

        PlayerCardList_Info.SetCarrentFightCardData(tempInt);

        for (int i = 0; i < FigthCardModeButtonList.Count; i++)
        {
            FigthCardModeButtonList[i].image.sprite = FigthCardModeButtonImageList[1];
        }
        FigthCardModeButtonList[CurrentIndex].image.sprite = FigthCardModeButtonImageList[0];
    }

    public void HideAllCardList()
    {
        for (int i = 0; i < AllCardList.Count; i++)
        {
            AllCardList[i].gameObject.SetActive(false);
        }
    }

    public void SendFigthCardListToDB() {
        // The upload runs only after a change. The coroutine is started on DBMessageControl, so it
        // runs under that object rather than this view.
        if (IsChange) {
            DBMessageControl tempDBMessage_Control = FindObjectOfType<DBMessageControl>();
            tempDBMessage_Control.StartCoroutine(tempDBMessage_Control.ReturnCurrentCardList(tempDBMessage_Control.Uid, FigthCardListStringList[CurrentIndex]));

            IsChange = false;
        }
    }

    public void ShowAllChageButton() {
        for (int i = 0; i < FigthCardList.Count; i++) {
            FigthCardList[i].ShowChangeButton();
        }
    }

    public void HideAllChageButton()
    {
        for (int i = 0; i < FigthCardList.Count; i++)
        {
            FigthCardList[i].HideChangeButton();
        }
    }

    public void ShowAllFightCardButton()
    {
        for (int i = 0; i < FigthCardList.Count; i++)
        {
            FigthCardList[i].btn.interactable = true;
        }
    }

    public void HideAllFightCardButton()
    {
        for (int i = 0; i < FigthCardList.Count; i++)
        {
            FigthCardList[i].btn.interactable = false;
        }
    }

    public void SetPointerEvent(PointerEventData tempEvent)
    {
        PointerEvent_Data = tempEvent;
    }

    /// <summary>
    /// Clones the hidden template under the same parent. Passing false keeps the template's local
    /// layout instead of its world position.
    /// </summary>
    void CreateButton(int i) {

        var buttonGameObject = Instantiate(CardButtonPrefabs, CardButtonPrefabs.transform.position, Quaternion.identity) as GameObject;
        buttonGameObject.transform.SetParent(CardButtonPrefabs.transform.parent,false);

        MainCardClass tempAllCard = buttonGameObject.AddComponent<MainCardClass>();

        AllCardList.Add(tempAllCard);
        
        // AllCardList[i] is the new card only because the list was empty before the loop, so the
        // index matches creation order. Index and CardIndex both start as i.
        AllCardList[i].Index = i;
        AllCardList[i].CardIndex = i;

        AllCardList[i].Icon = buttonGameObject.GetComponent<Image>();
        AllCardList[i].Icon.sprite = myCardList[i].Icon;

        // Assumes PlayerMainMessage.CardDataList is in the same order as the NUM table and has at
        // least as many entries.
        AllCardList[i].DBCard_Info = PlayerMain_Message.CardDataList[i];
        
        tempAllCard.Icon = buttonGameObject.GetComponent<Button>().image;

        CardButtonList.Add(buttonGameObject.GetComponent<Button>());
    }

}
