/*
 * Base component holding the stats every card shares. It is filled either by copying another ICard
 * or by parsing a CardData whose numeric fields are strings.
 */
using UnityEngine;

public abstract class ICard : MonoBehaviour {
    public int Typ;
    public string Name;
    public int ID;
    public int LV;
    public int Rank;
    public int EN;
    public int Sold;//賣出價
    public Sprite Icon;//圖檔
    public GameObject Prefab;//預製物
    public int Card_Elememt;
    public string Explain;//卡牌說明
    protected enum CardElenemts
    {
        Water,//水0
        Fire,//火1
        Stone,//土2
        Bright,//光3
        Dark,//暗4
    };
    /// <summary>
    /// A field-by-field copy. Icon and Prefab end up referring to the same assets as the source.
    /// </summary>
    public void SetCardInfo(ICard _CardInfo)
    {
        Typ = _CardInfo.Typ;
        Sold = _CardInfo.Sold;
        Name = _CardInfo.Name;
        ID = _CardInfo.ID;
        LV = _CardInfo.LV;
        Rank = _CardInfo.Rank;
        EN = _CardInfo.EN;
        Icon = _CardInfo.Icon;
        Prefab = _CardInfo.Prefab;
        Card_Elememt = _CardInfo.Card_Elememt;
        Explain = _CardInfo.Explain;
    } 
    /// <summary>
    /// Sold is left unchanged here. Any non-numeric ID, LV, Rank, EN, Typ or Card_Element string
    /// makes int.Parse throw.
    /// </summary>
    public void SetCardInfo(CardData _CardInfo)
    {
        Name = _CardInfo.Name;
        ID = int.Parse(_CardInfo.ID);
        LV = int.Parse(_CardInfo.LV);
        Rank = int.Parse(_CardInfo.Rank);
        EN = int.Parse(_CardInfo.EN);
        Typ = int.Parse(_CardInfo.Typ);
        Icon = Resources.Load<Sprite>("ICON/Soldier/"+_CardInfo.Icon);
        // A missing icon resource falls back to a fixed default sprite, so Icon is non-null as
        // long as that default exists.
        if(Icon == null)
        {
            Icon = Resources.Load<Sprite>("ICON/Soldier/3cccat");
        }
        Prefab = Resources.Load<GameObject>("Soldier/"+_CardInfo.Prefab);
        // A missing prefab likewise falls back to a fixed default soldier prefab.
        if (Prefab == null)
        { 
            Prefab = Resources.Load<GameObject>("Soldier/Ann");
        }
        Card_Elememt = int.Parse(_CardInfo.Card_Element);
        Explain = _CardInfo.Explain;
    }
}
