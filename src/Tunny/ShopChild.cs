/*
 * Binds one shop slot: the price icon and price text, plus either an item image or an item label
 * depending on the overload. Every overload removes all listeners from Buy, so the caller adds
 * exactly one fresh click handler afterwards and repeated binding never stacks purchases.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Tunny
{
    public class ShopChild : MonoBehaviour
    {
        /// <summary>
        /// 購買按鍵
        /// </summary>
        public Button Buy;
        
        /// <summary>
        /// 購買幣的圖片
        /// </summary>
        public Image Buy_img;

        /// <summary>
        /// 購買幣的文字
        /// </summary>
        public TextMeshProUGUI Buy_te;

        /// <summary>
        /// 物品的文字
        /// </summary>
        public TextMeshProUGUI Item_te;

        /// <summary>
        /// 物品的圖片
        /// </summary>
        public Image Item_img;

        /// <summary>
        /// Sets only the price icon and text, leaving the item visuals as they are.
        /// </summary>
        public void Set_Item(Sprite buy_spr, string buy_str)
        {
            Buy_img.sprite = buy_spr;
            Buy_te.text = buy_str;
            Buy.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Also replaces the item image.
        /// </summary>
        public void Set_Item(Sprite buy_spr, Sprite item_spr, string buy_str)
        {
            Buy_img.sprite = buy_spr;
            Item_img.sprite = item_spr;
            Buy_te.text = buy_str;
            Buy.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Also writes an item label, such as an amount.
        /// </summary>
        public void Set_Item(Sprite buy_spr, string buy_str, string item_str)
        {
             Buy_img.sprite = buy_spr;
             Buy_te.text = buy_str;
             Item_te.text = item_str;
             Buy.onClick.RemoveAllListeners();
        }
    }
}
