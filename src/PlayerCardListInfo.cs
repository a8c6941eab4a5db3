/*
 * Keeps the local player's card collection across scene loads. Start reads the player info from
 * PlayerMainMessage, stores it, and builds the collection. For each row, a SoldierData is filled
 * from DataControl's card and character data, and an icon is loaded by that soldier's icon name.
 * CardList_View.Init then refreshes the list. Row i of CardNumDataList and entry i of
 * SoldierDataList describe the same card.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class PlayerCardListInfo : CardListInfo {
    public List<SoldierData> SoldierDataList = new List<SoldierData>();

    public CardListView CardList_View;//MinionList物件

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        PlayerMainMessage _PMM_Info = FindObjectOfType<PlayerMainMessage>();
        SetCharacterData(_PMM_Info.Player_Info);
        // SetPlayerData needs a PlayerMainMessage in the scene and an assigned CardList_View, or
        // it throws.
        SetPlayerData(_PMM_Info.Player_Info);
    }
    void TestPlayer()
    {
        CardNumDataList = JsonMapper.ToObject<List<CardNumData>>(CardLibrary);
        var _DC = FindObjectOfType<DataControl>();
        for (var i = 0; i < CardNumDataList.Count; i++)
        {
            var _CardData = _DC.GetCardData(CardNumDataList[i].CID, CardNumDataList[i].cardlv);
            var _CharaData = _DC.GetCharacterData(CardNumDataList[i].CID);
            SoldierData _SoldierData = new SoldierData();
            _SoldierData.SetCardInfo(_CardData);
            _SoldierData.SetCharacterInfo(_CharaData);
            SoldierDataList.Add(_SoldierData);
            //Icon
            CardNumDataList[i].Icon = GetIcon(i);
        }
        CardList_View.Init();//設置背景ICON和等級
    }
    public void SetPlayerData(DBPlayerInfo _DBPlayerInfo)
    {
        var _JSON = JsonMapper.ToJson(_DBPlayerInfo.rows);
        // CardNumDataList is replaced here, while SoldierDataList is only appended to. The index
        // pairing therefore holds when SoldierDataList starts empty.
        CardNumDataList = JsonMapper.ToObject<List<CardNumData>>(_JSON);
        var _DC = FindObjectOfType<DataControl>();
        for (var i = 0; i < CardNumDataList.Count; i++)
        {
            var _CardData = _DC.GetCardData(CardNumDataList[i].CID, CardNumDataList[i].cardlv);
            var _CharaData = _DC.GetCharacterData(CardNumDataList[i].CID);
            SoldierData _SoldierData = new SoldierData();
            _SoldierData.SetCardInfo(_CardData);
            _SoldierData.SetCharacterInfo(_CharaData);
            SoldierDataList.Add(_SoldierData);
            //Icon
            CardNumDataList[i].Icon = GetIcon(i);
        }
        // Init runs once, after every row has its icon.
        CardList_View.Init();//設置背景ICON和等級
    }

    public Sprite GetIcon(int Index)
    {
        // Resources.Load returns null when no sprite exists at this path. Unlike ICard, there is
        // no fallback here.
        return Resources.Load<Sprite>("ICON/Soldier/" + SoldierDataList[Index].Icon);
    }
}
