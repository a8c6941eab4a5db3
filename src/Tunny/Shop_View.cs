/*
 * Runs the shop screen. The product list comes as JSON from MainManager, is parsed into ShopInfo
 * entries and is bound to pre-built slots under five category roots by matching each Commodity to
 * a child name. Pressing a slot's Buy button calls OnClick_Buy with that entry's index. Energy and
 * gold coin purchases are confirmed in a dialog, CatCoin is deducted on the server, and BuySuccess
 * runs the grant only after the server confirms. CatCoin packs are granted directly in the editor,
 * while on Android they go through the Google payment SDK call, whose result GooglePayCallBack
 * checks before granting. Awake must run first, because it loads the payment credentials from
 * Client_secret.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TMPro;

namespace Tunny
{
    public class Shop_View : MonoBehaviour
    {
        public GameObject Card;

        public GameObject Database;

        public GameObject Energy;

        public GameObject GoldCoin;

        public GameObject CatCoin;

        /// <summary>
        /// Price icons: index 0 is used for card slots, 1 for box, energy and gold coin slots
        /// priced in CatCoin, and 2 for CatCoin packs priced in NT.
        /// </summary>
        public Sprite[] CastType;


        /// <summary>
        /// Text asset holding a JSON array of WebInfo; only its first element is used, for the
        /// Android payment call.
        /// </summary>
        public TextAsset Client_secret;
        //=============================================//
        private List<ShopInfo> Shop = new List<ShopInfo>();

        //===================================//
        private string Shop_json = string.Empty;

        private int language;

        private TextMeshProUGUI[] MeshPro_Te;

        /// <summary>
        /// Filled once in Awake from Client_secret.
        /// </summary>
        private List<WebInfo> web = new List<WebInfo>();
        
        private AudioClip Shop_Audio;

        private MyInfo _MyInfo;

        private PlayerMainMessage playermainmessage;

        private DBMessageControl dbmessagecontrol;

        private Dialog_View _dialog_view;

        /// <summary>
        /// Last parsed payment result, overwritten on each callback.
        /// </summary>
        private GoogleResponseInfo GoogleResponse = new GoogleResponseInfo();

        private void Awake()
        {
            // Loaded from a Resources folder; AudioControl plays it on every Buy click.
            Shop_Audio = Resources.Load<AudioClip>("Audio/Shop");
            MeshPro_Te = GetComponentsInChildren<TextMeshProUGUI>(true);
            _MyInfo = MainManager.Manager.MyInfo;
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            playermainmessage = MainManager.Manager.playermainmessage;
            _dialog_view = MainManager.Manager.Dialog_View;
            web = JsonMapper.ToObject<List<WebInfo>>(Client_secret.text);
            Initialization();
        }

        private void Initialization()
        {
            //類別選擇
            foreach (TextMeshProUGUI _Tmp in MeshPro_Te)
            {
                if (_Tmp.tag.Equals("VariableLa"))
                {
                    _Tmp.text = MainManager.Manager.GetLanguage(_Tmp.name);
                }
            }
        }

        private void OnEnable()
        {
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }
            // Reparses only when the shop JSON changed since the last opening, but every opening
            // rebinds the slots.
            if (!MainManager.Manager.GetShop.Equals(Shop_json))
            {
                Shop_json = MainManager.Manager.GetShop;
                Shop = JsonMapper.ToObject<List<ShopInfo>>(Shop_json);
            }
            Set_Shop();
        }
        
        private void Set_Shop()
        {        
            Transform Trank;
            ShopChild _ShopChild;
            for(int i=0; i<Shop.Count; i++)
            {
                // A per-iteration copy for the closures, because the for loop's i is shared and
                // would equal Shop.Count by the time any button is clicked.
                int index = i;
                // Type names are compared case-sensitively, so CatCoin packs must arrive as
                // lowercase "catcoin".
                switch(Shop[i].Type)
                {
                    case "Card":                        
                        // The slot is the direct child of Card whose name equals Commodity.
                        _ShopChild = Card.transform.FindChild(Shop[i].Commodity).GetComponent<ShopChild>();
                        // Only the "Common" card is priced in GoldCoin and uses a fixed sprite;
                        // every other card is priced in CatCoin with RandTestSprite.
                        if (Shop[i].Commodity.Equals("Common"))
                        {
                            _ShopChild.Set_Item(CastType[0], MainManager.Manager.TestSprite[0], Shop[i].GoldCoin);
                        }
                        else
                        {
                            _ShopChild.Set_Item(CastType[0], MainManager.Manager.RandTestSprite, Shop[i].CatCoin);
                        }
                        _ShopChild = Card.transform.FindChild(Shop[i].Commodity).GetComponent<ShopChild>();
                        // Set_Item has just cleared the button's listeners, so each opening leaves
                        // exactly one purchase handler per slot.
                        _ShopChild.Buy.onClick.AddListener(() => OnClick_Buy(index));
                        break;
                    case "Box":
                        _ShopChild = Database.transform.FindChild(Shop[i].Commodity).GetComponent<ShopChild>();
                        _ShopChild.Set_Item(CastType[1], Shop[i].CatCoin);
                        _ShopChild.Buy.onClick.AddListener(() => OnClick_Buy(index));
                        break;
                    case "Energy":
                        Trank = Energy.transform.FindChild(Shop[i].Commodity);
                         // Energy, GoldCoin and catcoin entries without a matching child slot are
                         // skipped silently.
                         if(Trank)
                         {
                            _ShopChild = Trank.GetComponent<ShopChild>();
                            // The Commodity string doubles as the visible amount label, such as
                            // "5K".
                            _ShopChild.Set_Item(CastType[1], Shop[i].CatCoin, Shop[i].Commodity);
                            _ShopChild.Buy.onClick.AddListener(() => OnClick_Buy(index));
                        }
                        break;
                    case "GoldCoin":
                        Trank = GoldCoin.transform.FindChild(Shop[i].Commodity);
                         if(Trank)
                         {
                            _ShopChild = Trank.GetComponent<ShopChild>(); 
                            _ShopChild.Set_Item(CastType[1], Shop[i].CatCoin, Shop[i].Commodity);
                            _ShopChild.Buy.onClick.AddListener(() => OnClick_Buy(index));
                        }
                        break;
                    case "catcoin":
                         Trank = CatCoin.transform.FindChild(Shop[i].Commodity);
                         if(Trank)
                         {
                            _ShopChild = Trank.GetComponent<ShopChild>();
                            _ShopChild.Set_Item(CastType[2], Shop[i].NT, Shop[i].Commodity);
                            _ShopChild.Buy.onClick.AddListener(() => OnClick_Buy(index));   
                         }
                        break;
                }
            }
        }

        #region  =============== Button Event =================

        private void OnClick_Buy(int index)
        {
            AudioControl.AudioPlay(Shop_Audio);
            // The product id sent to Google is Type followed by NT; for example, "catcoin" and
            // "30" give "catcoin30".
            string itemId = Shop[index].Type + Shop[index].NT;
            switch (Shop[index].Type)
            {
                // Card and Box clicks only play the sound.
                case "Card":
                    break;
                case "Box":
                    break;
                case "Energy":
                    _dialog_view.gameObject.SetActive(true);
                    // The balance is checked locally first, with the price string parsed as an
                    // integer; the server then deducts the price through AddCatCoin, where the
                    // first amount is added and the second removed.
                    if (playermainmessage.Player_Info.CatCoin >= int.Parse(Shop[index].CatCoin))
                    {
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("BuyProduc"),
                                                        () =>
                        {
                            StartCoroutine(dbmessagecontrol.AddCatCoin(s =>
                            {
                                BuySuccess(s, () =>
                                {
                                    // Runs only after BuySuccess sees the deduction confirmed, and
                                    // then adds the bought energy amount.
                                    StartCoroutine(dbmessagecontrol.SetEnergyAndTs(null, dbmessagecontrol.Uid, playermainmessage.Energy_Time.ToString(), Unit_Converter(Shop[index].Commodity), 0));
                                });
                            }, dbmessagecontrol.Uid, 0, Unit_Converter(Shop[index].CatCoin), _MyInfo));
                        });
                    }
                    else
                    {
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("CatCoinTitle") + " " + MainManager.Manager.GetLanguage("NotEnough"));
                    }
                    break;
                case "GoldCoin":
                    _dialog_view.gameObject.SetActive(true);
                    if (playermainmessage.Player_Info.CatCoin >= int.Parse(Shop[index].CatCoin))
                    {
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("BuyProduc"),
                                                            () => 
                        {
                            
                            // Same flow as energy, using the loading variant of the deduction
                            // call.
                            StartCoroutine(dbmessagecontrol.AddCatCoin_Loading(s =>
                            {
                                BuySuccess(s, () =>
                                {
                                    // Adds the gold amount converted from Commodity, such as "5K"
                                    // becoming 5000.
                                    StartCoroutine(dbmessagecontrol.AddCoin(null, dbmessagecontrol.Uid, Unit_Converter(Shop[index].Commodity), 0, _MyInfo));
                                });
                            }, dbmessagecontrol.Uid, 0, Unit_Converter(Shop[index].CatCoin), _MyInfo));
                        });
                    }
                    else
                    {
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("CatCoinTitle") + " " + MainManager.Manager.GetLanguage("NotEnough"));
                    }
                    break;
                case "catcoin":                        
                    _dialog_view.gameObject.SetActive(true);                    
                    // In the Windows or macOS editor no payment is made; confirming grants the
                    // CatCoin directly.
                    if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                    {                                                
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("BuyProduc"),
                                                            () =>
                        {
                            StartCoroutine(dbmessagecontrol.AddCatCoin(null, dbmessagecontrol.Uid, Unit_Converter(Shop[index].Commodity), 0, _MyInfo));
                        });
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("BuyProduc"),
                                                            () =>
                        {

                            DajiaGame.DJBeluga.GetInstance().GooglePayment(itemId, web[0].base64, web[0].client_id, web[0].client_secret, web[0].refresh_token, GooglePayCallBack, () =>
                            {
                                StartCoroutine(dbmessagecontrol.AddCatCoin(null, dbmessagecontrol.Uid, Unit_Converter(Shop[index].Commodity), 0, _MyInfo));
                            });
                        });
                    }
                    break;
            }
        }
#endregion
        #region ============= google平台付款 ==========================
        private void GooglePayCallBack(string msg, Action action)
        {
            // Doubled single quotes are stripped from the message before LitJson parses it.
            GoogleResponse = JsonMapper.ToObject<GoogleResponseInfo>(msg.Replace("''", string.Empty));
            _dialog_view.gameObject.SetActive(true);
            // The grant runs only when response is 0, verify_result has no error and purchaseState
            // is 0; a non-zero response shows the failure dialog.
            if (GoogleResponse.response == 0)
            {                
                if (GoogleResponse.verify_result.error != null)
                {
                    Debug.Log("Purchase faile: " + msg);
                    _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("GoogleFailed"));
                }
                else if (GoogleResponse.verify_result.purchaseState == 0)//购买成功
                {
                    Debug.LogWarning("Purchase Successful: " + msg);
                    action.Invoke();
                    _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("GoogleSuccess"));
                }
            }
            else
            {
                Debug.Log("Purchase faile: " + msg);
                _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("GoogleFailed"));
            }
        }
        #endregion

        #region  ==============購買完成後方法============================
        /// <summary>
        /// Parses the server reply to a deduction; only an fn of "LesCatCoin" runs the follow-up
        /// grant and shows success, and any other fn shows failure.
        /// </summary>
        private void BuySuccess(string msg, Action action)
        {
            print("BuyCallBack  " + msg);
            BuyCallBack callBack = JsonMapper.ToObject<BuyCallBack>(msg);
            _dialog_view.gameObject.SetActive(true);
            if(callBack.fn.Equals("LesCatCoin"))
            {
                action.Invoke();
                _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("GoogleSuccess"));
            }
            else
            {
                _dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("GoogleFailed"));
            }
        }
        #endregion
#region  ====以防金額有K,W等單位轉換數值給服務器用 =============

        /// <summary>
        /// Converts amounts with a K or W suffix into plain integers for the server.
        /// </summary>
        private int Unit_Converter(string Commodity)
        {
            float Num = 0f;
            // The last character selects the multiplier; for example, "5K" gives 5000, "1.5W"
            // gives 15000, and "300" goes to the default branch and is parsed directly.
            switch (Commodity.Substring(Commodity.Length -1))
            {
                case "K":
                    Num = float.Parse(Commodity.Remove(Commodity.Length - 1)) * 1000;
                    break;
                case "W":
                    Num = float.Parse(Commodity.Remove(Commodity.Length - 1)) * 10000;
                    break;
                default:
                    return int.Parse(Commodity);
            }

            // The cast truncates toward zero, so "1.2345K" gives 1234.
            return (int)Num;
        }
#endregion

        #region  ========== JsonClass ================

        /// <summary>
        /// Every price is kept as a string and parsed only when used, through int.Parse or
        /// Unit_Converter.
        /// </summary>
        private class ShopInfo
        {
            public string Type { get; set;}
            public string Commodity { get; set;}
            public string GoldCoin { get; set;}
            public string CatCoin { get; set;}
            public string NT { get; set;}
        }

        /// <summary>
        /// One payment credential set, deserialized from Client_secret and passed unchanged to the
        /// payment call.
        /// </summary>
        public class WebInfo
        {
            public string base64 { get; set;}
            public string client_id { get; set;}
            public string client_secret { get; set;}
            public string refresh_token { get; set;}
        }

        /// <summary>
        /// Order details returned by the payment call; this view does not read them.
        /// </summary>
        public class Order
        {
            public string packageName { get; set; }
            public string productId { get; set; }
            //購買憑證發行時間
            public long purchaseTime { get; set; }
            //支付方式
            public int purchaseState { get; set; }
            //購買憑證
            public string purchaseToken { get; set; }
        }

        /// <summary>
        /// Server-side verification result; GooglePayCallBack reads only error and purchaseState.
        /// </summary>
        public class VerifyResult
        {
            //驗證結果，0代表成功
            public string kind { get; set; }
            //購買憑證發行時間毫秒
            public string purchaseTimeMillis { get; set; }
            //支付方式
            public int purchaseState { get; set; }
            //是否已消耗
            public int consumptionState { get; set; }
            //客戶端定義的購買附加內容
            public string developerPayload { get; set; }
            //如果出錯，會有錯誤代碼和錯誤資訊
            public object error { get; set; }
        }

        /// <summary>
        /// Top-level payment result; response and verify_result decide whether the grant callback
        /// is invoked.
        /// </summary>
        public class GoogleResponseInfo
        {
            //調用SDK最終結果
            public int response { get; set; }
            //文本格式的調用結果
            public string status { get; set; }
            //調用SDK返回的簽名
            public string sign { get; set; }
            //google訂單信息
            public Order order { get; set; }
            //驗證結果
            public VerifyResult verify_result { get; set; }
        }

        /// <summary>
        /// Server reply to a CatCoin change; only fn is checked.
        /// </summary>
        private class BuyCallBack
        {
            public string fn { get; set; }
            public int uid { get; set;}
            public int catcoin { get; set;}
        }
        #endregion
    }
}
