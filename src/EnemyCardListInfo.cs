/*
 * Keeps an opponent's card collection that survives scene loads. TestEnemy parses the CardLibrary
 * JSON and uses the first eight rows as the fight set. SetEnemyData converts a DBPlayerInfo's rows
 * into CardNumData and reads the fight set from Fight_Card.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class EnemyCardListInfo : CardListInfo
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    public void TestEnemy()
    {
        CardNumDataList = JsonMapper.ToObject<List<CardNumData>>(CardLibrary);
        var _DC = FindObjectOfType<DataControl>();
        for (var i = 0; i < CardNumDataList.Count; i++)
        {
            var _CardData = _DC.GetCardData(CardNumDataList[i].CID, CardNumDataList[i].cardlv);
            var _CharaData = _DC.GetCharacterData(CardNumDataList[i].CID);
        }
        // The indices are 0 to 7, so CardLibrary must hold at least eight rows or
        // SetCarrentFightCardData throws.
        var _index = new int[8];
        for (int i = 0; i < 8; i++)
        {
            _index[i] = i;
        }
        SetCarrentFightCardData(_index);
    }
    public void SetEnemyData(DBPlayerInfo _DBPlayerInfo)
    {
        // The rows are serialized to JSON and parsed back, which converts them into CardNumData
        // objects.
        var _JSON = JsonMapper.ToJson(_DBPlayerInfo.rows);
        CardNumDataList = JsonMapper.ToObject<List<CardNumData>>(_JSON);
        var _DC = FindObjectOfType<DataControl>();
        for (var i = 0; i < CardNumDataList.Count; i++)
        {
            var _CardData = _DC.GetCardData(CardNumDataList[i].CID, CardNumDataList[i].cardlv);
            var _CharaData = _DC.GetCharacterData(CardNumDataList[i].CID);
        }
        // Fight_Card holds indices joined by underscores. For example, "0_3_5" becomes [0, 3, 5].
        // An empty or non-numeric part makes int.Parse throw.
        var _Value = _DBPlayerInfo.Fight_Card.Split(new char[] { '_' });
        var _intIndex = new int[_Value.Length];
        for (var i = 0; i < _Value.Length; i++)
        {
            _intIndex[i] = int.Parse(_Value[i]);
        }
        SetCarrentFightCardData(_intIndex);
    }
}   
