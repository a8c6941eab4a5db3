/*
 * Copies the user name, star level and cup count from a CardListInfo's player data into three Text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightCharacterUI : MonoBehaviour
{
    public Text CharacterNameTxt;
    public Text StarLvTxt;
    public Text CupTxt;

    public void SetCharacterFightUI(CardListInfo _CardListInfo)
    {
        CharacterNameTxt.text = _CardListInfo.DBPlayer_Info.UserName;
        StarLvTxt.text = _CardListInfo.DBPlayer_Info.Star.ToString();
        CupTxt.text = _CardListInfo.DBPlayer_Info.Cup.ToString();
    }
}
