using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card info panel of the collection screen, filled when a card is selected.
/// </summary>
public class CardInfoView : MonoBehaviour
{
    public Image Icon;

    public Text Name_Txt;

    public Text LV_Txt;

    public Text Explain_Txt;

    /// <summary>
    /// Name and explanation come from the card's row in PlayerCardListInfo, the level from its
    /// database entry.
    /// </summary>
    public void setInfoView(MainCardData _MainCardData)
    {
        PlayerCardListInfo PlayerCardList_Info = FindObjectOfType<PlayerCardListInfo>();
        SoldierData tempSoldierData = PlayerCardList_Info.SoldierDataList[_MainCardData.CardIndex];

        Icon.sprite = _MainCardData.Icon;
        Name_Txt.text = tempSoldierData.Name;
        LV_Txt.text = "LV." + _MainCardData.DBCard_Info.CardLv;
        Explain_Txt.text = tempSoldierData.Explain;
    }
}
