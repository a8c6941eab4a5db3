/*
 * Holds a mail row's reply button, date, text and reward icon, and fills them through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    /// <summary>
    /// 回信組件
    /// 儲存 Popup 需求數據
    /// </summary>
    public class MailChild : MonoBehaviour
    {
        // 回信按鈕
        public Button Button; 
        // 發信日期
        public Text Date;
        // 內文
        public Text Nevin;
        // 獎勵圖案
        public Image Gift;

        public void SetText(string date, string nevin, bool gift)
        {
            Date.text = date;
            Nevin.text = nevin;
            // Gift may be left unassigned, in which case the gift flag is ignored.
            if (Gift != null)
            {
                Gift.enabled = gift;
            }
        }
    }
}
