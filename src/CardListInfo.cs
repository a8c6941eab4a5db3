/*
 * Holds a card collection as CardNumData rows, plus the subset chosen for battle.
 * SetCarrentFightCardData takes indices into CardNumDataList, records them in FightCardData, and
 * copies the matching rows into CurrentCardNumDataList in the same order. CardNumDataList must
 * therefore be filled before that call. The subclasses fill it from JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

[System.Serializable]
public class CardNumData {
    public int UID;//ID
    public int CID;//CID
    public int cardlv;//level
    public int CardLv { set { cardlv = value; } }// the server rows' name for the level
    public int hold;
    public Sprite Icon;
}
public class CardListInfo : MonoBehaviour
{
    //外部
    public DBPlayerInfo DBPlayer_Info;
    public string CardLibrary;
    public List<CardNumData> CardNumDataList = new List<CardNumData>();
    public List<int> FightCardData = new List<int>();
    /// <summary>
    ///內建
    /// </summary>
    public List<CardNumData> CurrentCardNumDataList = new List<CardNumData>();
    public void SetCarrentFightCardData(int[] _Value)
    {
        // Both lists are cleared first, so each call replaces the fight set instead of adding to
        // it.
        FightCardData.Clear();
        CurrentCardNumDataList.Clear();
        for (var i = 0; i < _Value.Length; i++)
        {
            var _IValue = _Value[i];
            FightCardData.Add(_IValue);
            // An index outside CardNumDataList throws ArgumentOutOfRangeException. A repeated
            // index adds the same CardNumData instance twice.
            CurrentCardNumDataList.Add(CardNumDataList[_IValue]);
        }
    }
    public void SetCharacterData(DBPlayerInfo _DBPlayerInfo)
    {
        DBPlayer_Info = _DBPlayerInfo;
    }
}
