/*
 * Loads the game's static tables once. Five JSON text assets from Resources are parsed into lists
 * on Awake, and the lookup methods search those lists. Card lookups pick the default or English
 * table from the saved language setting and return a fresh copy carrying the requested level.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;
public class DataControl : MonoBehaviour {
    #region Public Variable
    public List<CardData> CardDataList = new List<CardData>();
    public List<CardData> EN_CardDataList = new List<CardData>();
    public List<CharacterData> CharacterDataList = new List<CharacterData>();
    public List<EffectData> EffectDataList = new List<EffectData>();
    public List<StatusEffectData> StatusEffectDataList = new List<StatusEffectData>();
    #endregion

    #region Private Variable
    private TextAsset CardDataTxt;
    private TextAsset CardDataTxt_EN;
    private TextAsset CharacterDataTxt;
    private TextAsset EffectDataTxt;
    private TextAsset StatusDataTxt;
    private int Currlanguage;
    #endregion


    void Awake()
    {
        // Loading happens in Awake so the lists are filled before any component's Start in the
        // scene can query them.
        CardDataTxt = Resources.Load("Data/AllCard") as TextAsset;
        CardDataTxt_EN = Resources.Load("Data/AllCard_EN") as TextAsset;
        CharacterDataTxt = Resources.Load("Data/Character") as TextAsset;
        EffectDataTxt = Resources.Load("Data/Effect") as TextAsset;
        StatusDataTxt = Resources.Load("Data/Status") as TextAsset;

        SetData();
        
    }


    // Use this for initialization
    void Start () {
        
	}
    // 讀取Data
    void SetData()
    {
        CharacterDataList = JsonMapper.ToObject<List<CharacterData>>(CharacterDataTxt.text);
        EffectDataList = JsonMapper.ToObject<List<EffectData>>(EffectDataTxt.text);
        StatusEffectDataList = JsonMapper.ToObject<List<StatusEffectData>>(StatusDataTxt.text);
        CardDataList = JsonMapper.ToObject<List<CardData>>(CardDataTxt.text);
        EN_CardDataList = JsonMapper.ToObject<List<CardData>>(CardDataTxt_EN.text);
    }
    //讀取Data-角色
    public CharacterData GetCharacterData(int _ID)
    {
        // This is a linear search that parses each entry's string ID on every call. An ID text
        // that is not an integer makes int.Parse throw, and no match returns null.
        for (int i = 0; i < CharacterDataList.Count; i++)
        {
            if (int.Parse(CharacterDataList[i].ID) == _ID)
            {
                return CharacterDataList[i];
            }

        }
        return null;
    }
    //讀取Data-法術 
    public EffectData GetMagicData(int _ID)
    {
        for (int i = 0; i < EffectDataList.Count; i++)
        {
            if (int.Parse(EffectDataList[i].ID) == _ID)
            {
                return EffectDataList[i];
            }
        }
        return null;
    }
    //讀取Data-卡牌
    public CardData GetCardData(int _ID, int _Lv)
    {
        CardData VO = new CardData();
        Currlanguage = PlayerPrefs.GetInt("language");
        // The English table is read at the same index i, so both card files must list the cards in
        // the same order.
        for (int i = 0; i < CardDataList.Count; i++)
        {
            if (int.Parse(CardDataList[i].ID) == _ID)
            {
                // Language values other than 0 and 1 leave the returned copy unfilled apart from
                // LV.
                if (Currlanguage == 0)
                {
                    VO.SetCardDataInfo(CardDataList[i]);
                }
                else if (Currlanguage == 1)
                {
                    VO.SetCardDataInfo(EN_CardDataList[i]);
                }
                
                VO.LV = _Lv.ToString();
                return VO;
            }
        }
        return null;
    }
    //換算狀態數值
    public float GetStatusValue(int _Value, int _Level)
    {
        // The stored value is in hundredths and grows 20% per level. For example, 150 at level 3
        // gives 1.5 + 1.5 × 0.2 × 3 = 2.4.
        float Value = (float)_Value/100;
        return Value + Value * 0.2f * _Level;
    }
    //改變數值方式
    public int GetStatusMode(int _ID)
    {
        // _ID is used as a list position, not matched against the entries' ID field, and an index
        // outside the list throws.
        return int.Parse(StatusEffectDataList[_ID].StatusMode);
    }
}
#region Data Class
/// <summary>
/// One row of the Effect table. Every field stays a string as read from JSON, and GetMagicData
/// parses ID when matching.
/// </summary>
[System.Serializable]
public class EffectData
{
    public string ID;
    public string SkillType;
    public string Value;
    public string AOE;
    public string AOERange;
    public string Buff;

}
#endregion
