/*
 * Fills one player row with a name, an avatar and a gold amount. The gold string is parsed and
 * regrouped with separators, so "1234567" becomes "1,234,567".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Tunny
{    
    public class StealChild : MonoBehaviour
    {
        /// <summary>
        /// 玩家名字
        /// </summary>
        public Text Name;

        /// <summary>
        /// 玩家頭像
        /// </summary>
        public Image Head;

        /// <summary>
        /// 玩家持有金幣
        /// </summary>
        public TextMeshProUGUI GoldCoin;

        public void Set_Steal_Info(string name, string gold, Sprite head)
        {
            Name.text = name;
            GoldCoin.text = int.Parse(gold).ToString("###,###,###");
            Head.sprite = head;
        }
    }
}
