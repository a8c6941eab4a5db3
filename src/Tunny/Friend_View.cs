/*
 * Shows the player's friend list and lets them receive or send one energy point per friend. Each
 * time the panel is enabled, it refreshes the labels tagged VariableLa if the language has
 * changed. It then starts DBMessage_Control.GetFirends, and Add_Friend parses the JSON reply into
 * Friend_Info and spreads it over pooled FriendChild rows. The sprite on each row's Send button
 * doubles as its state: Send_img[0] means a gift can be received, Send_img[1] means sending is
 * allowed, and Send_img[2] means waiting. The bulk handlers pick their rows by comparing that
 * sprite, and energy replies end in UpdataEnergy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using DajiaGame;

namespace Tunny
{
    public class Friend_View : MonoBehaviour
    {
        public GameObject LoginFB_Group;

        public GameObject FriendList_Prefab;
        public GameObject FriendList_Group;

        public GameObject Inivte_Prefab;
        public GameObject Inivte_Group;

        /// <summary>
        /// Indexed by row state (0 receive, 1 send, 2 waiting). The bulk handlers compare button
        /// sprites against these entries by reference, so at least three entries must be assigned.
        /// </summary>
        public Sprite[] Send_img;
        /// <summary>
        /// Only index 1 is used, as the overlay icon shown on a Send button in its waiting state.
        /// </summary>
        public Sprite[] Power_img;

        /// <summary>
        /// Language index the labels were last filled for. It starts at 0, so the first OnEnable
        /// refills them only when the current language is not 0; Awake has already filled them
        /// once.
        /// </summary>
        private int language;

        private TMPro.TextMeshProUGUI[] MeshPro_Te;
        private Text[] UGUI_Te;
        /// <summary>
        /// Set by OnClick_ShareFB and consumed in OnApplicationFocus when the app regains focus.
        /// </summary>
        private bool IsToFB;

        #region 好友資訊
        /// <summary>
        /// LitJson target for the GetFirends reply. A non-null message makes Add_Friend leave the
        /// list untouched.
        /// </summary>
        private class FriendInfo
        {
            public int total { get; set; }
            public Row[] rows { get; set; }
            public string fn { get; set; }
            public string message { get; set; }
        }

        public class Row
        {
            public int UID { get; set; }
            public string Friend_Name { get; set; }
            /// <summary>
            /// Typed as object and only ever used through ToString() when passed to the energy
            /// requests.
            /// </summary>
            public object Friend_FBID { get; set; }
            public string PictureURL { get; set; }
            /// <summary>
            /// Compared with Timer.timer.GetTimeStamp; a difference of at least 86400 (one day in
            /// seconds) makes sending possible again.
            /// </summary>
            public int SendHP_ts { get; set; }
            /// <summary>
            /// When true, the row offers to receive energy, and this takes precedence over the send
            /// timer.
            /// </summary>
            public bool SendHP { get; set; }
            public int Star { get; set; }
            public int GoldCoin { get; set; }
            public int Cup { get; set; }
        }
        #endregion

        #region 訊息
        /// <summary>
        /// LitJson target for the ReceiveOneHP and ReceiveBatHP replies. Energy is the new total; a
        /// non-null message makes UpdataEnergy do nothing.
        /// </summary>
        private class Message
        {
            public string fn { get; set; }
            public int uid { get; set; }
            public int Energy { get; set; }
            public bool hp { get; set; }
            public string message { get; set; }
        }
        #endregion

        private PlayerMainMessage playermainmessage;
        private DBMessageControl DBMessage_Control;

        private string Frined_json = string.Empty;
        private FriendInfo Friend_Info = new FriendInfo();

        private MyInfo myinfo;

        /// <summary>
        /// Resolves shared services from MainManager.Manager, which must exist before this Awake
        /// runs. It caches every TextMeshPro and UGUI Text below this object, inactive ones
        /// included, so language refreshes need no further searches.
        /// </summary>
        void Awake()
        {
            DBMessage_Control = MainManager.Manager.dbmessagecontrol;
            playermainmessage = MainManager.Manager.playermainmessage;
            myinfo = MainManager.Manager.MyInfo;

            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            UGUI_Te = GetComponentsInChildren<Text>(true);

            Initialization();
        }

        void Initialization()
        {
            foreach (TMPro.TextMeshProUGUI te in MeshPro_Te)
            {
                if (te.tag.Equals("VariableLa"))
                {
                    te.text = MainManager.Manager.GetLanguage(te.name);
                }
            }
            foreach (Text ut in UGUI_Te)
            {
                if (ut.tag.Equals("VariableLa"))
                {
                    ut.text = MainManager.Manager.GetLanguage(ut.name);
                }
            }
        }

        void OnEnable()
        {
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }

            // With login data present, only the FacebookLogin function shows and fetches the list;
            // any other function toggles nothing and fetches nothing. With no login data at all,
            // the list is shown and fetched. This runs on every opening, so the list is fetched
            // again each time.
            if (playermainmessage.Logindata != null)
            {
                if (playermainmessage.Logindata.function.Equals("FacebookLogin"))
                {
                    LoginFB_Group.SetActive(false);
                    FriendList_Group.SetActive(true);

                    StartCoroutine(DBMessage_Control.GetFirends((v) => Add_Friend(v), DBMessage_Control.Uid));
                }
            }
            else
            {
                LoginFB_Group.SetActive(false);
                FriendList_Group.SetActive(true);

                StartCoroutine(DBMessage_Control.GetFirends((v) => Add_Friend(v), DBMessage_Control.Uid));
            }
        }

        /// <summary>
        /// Reuses the rows already under the ScrollRect's first child before instantiating new
        /// ones. With 3 pooled rows and 5 friends, rows 0–2 are refilled and two prefabs are
        /// created for indexes 3 and 4. With 5 rows and 3 friends, rows 3 and 4 stay hidden.
        /// </summary>
        void Add_Friend(string json)
        {
            Friend_Info = JsonMapper.ToObject<FriendInfo>(json);

            if (Friend_Info.message == null)
            {
                // All rows are hidden first so that leftovers from a longer earlier list
                // disappear; Set_Friend reactivates only the rows it fills.
                Transform fl_g = FriendList_Group.GetComponentInChildren<ScrollRect>().transform.GetChild(0).transform;
                int fl_count = fl_g.childCount;
                for (int i = 0; i < fl_count; i++)
                {
                    fl_g.GetChild(i).gameObject.SetActive(false);
                }

                for (int i = 0; i < Friend_Info.rows.Length; i++)
                {
                    if (i < fl_count)
                    {
                        FriendChild child = fl_g.GetChild(i).gameObject.GetComponent<FriendChild>();
                        Set_Friend(child, i);
                    }
                    else
                    {
                        GameObject FriendList = Instantiate(FriendList_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                        // Passing false keeps the prefab's local layout instead of preserving its
                        // world position.
                        FriendList.transform.SetParent(fl_g, false);

                        FriendChild child = FriendList.GetComponent<FriendChild>();
                        Set_Friend(child, i);
                    }
                }
            }
        }

        /// <summary>
        /// Fills one row from Friend_Info.rows[index] and chooses its state. With now = 1000000 and
        /// SendHP_ts = 913600, the difference is exactly 86400, so the row becomes sendable; any
        /// smaller difference leaves it disabled with the overlay icon.
        /// </summary>
        void Set_Friend(FriendChild child, int index)
        {
            StartCoroutine(GetHead(child.Head, Friend_Info.rows[index].PictureURL));
            child.FriendIndex = index;
            child.Name.text = Friend_Info.rows[index].Friend_Name;
            child.Rank.text = Friend_Info.rows[index].Star.ToString();
            // Pooled rows keep the listeners from an earlier fill, so they are cleared before new
            // ones are added.
            child.Send.onClick.RemoveAllListeners();
            child.Send.interactable = true;
            child.Send.transform.GetChild(0).gameObject.SetActive(false);

            if (Friend_Info.rows[index].SendHP)
            {
                child.Send.GetComponent<Image>().sprite = Send_img[0];
                child.Send.onClick.AddListener(()=>print("Get Gift"));
                // A tap first switches the row to the send or waiting state locally, then asks the
                // server to receive one point from this friend; the reply goes to UpdataEnergy.
                child.Send.onClick.AddListener(() => OnClick_Get_Gift(child));
                child.Send.onClick.AddListener(() => StartCoroutine(DBMessage_Control.ReceiveOneHP((v) => UpdataEnergy(v), DBMessage_Control.Uid, Friend_Info.rows[index].Friend_FBID.ToString())));
            }
            else if (Timer.timer.GetTimeStamp - Friend_Info.rows[index].SendHP_ts >= 86400)
            {
                child.Send.GetComponent<Image>().sprite = Send_img[1];
                child.Send.onClick.AddListener(() => OnClicK_Send_Gift(child));
                child.Send.onClick.AddListener(() => StartCoroutine(DBMessage_Control.SendOneHP((v) => print("Send:" + v), DBMessage_Control.Uid, Friend_Info.rows[child.FriendIndex].Friend_FBID.ToString())));
            }
            else
            {
                child.Send.GetComponent<Image>().sprite = Send_img[2];
                child.Send.transform.GetChild(0).gameObject.SetActive(true);
                child.Send.transform.GetChild(0).GetComponent<Image>().sprite = Power_img[1];
                child.Send.interactable = false;
            }

            child.gameObject.SetActive(true);
        }

        /// <summary>
        /// Downloads the friend's picture and replaces the head sprite once the request completes.
        /// Doubled single quotes are stripped from the URL first, and the sprite pivot is its
        /// bottom-left corner.
        /// </summary>
        IEnumerator GetHead(Image Head, string url)
        {
            string newUrl = url.Replace("''", string.Empty);
            WWW www = new WWW(newUrl);
            yield return www;
            Head.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        }

        /// <summary>
        /// Performs the same display switch and fetch as OnEnable, for the link button.
        /// </summary>
        public void OnClicK_LinkFB()
        {
            LoginFB_Group.SetActive(false);
            FriendList_Group.SetActive(true);
            StartCoroutine(DBMessage_Control.GetFirends((v) => Add_Friend(v), DBMessage_Control.Uid));
        }

        /// <summary>
        /// Acts only on Android. A FacebookLogin session sends a game invite; any other login
        /// function sends an app invite with a link and a picture URL. Both invites report to
        /// FB_Inivte_CallBack, which only logs the reply.
        /// </summary>
        public void OnClicK_Invite()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                switch (playermainmessage.Logindata.function)
                {
                    case "FacebookLogin":
                        string message_0 = "Send Invite！";
                        string linkName_0 = "一起來喵喵喵喵吧！！";
                        DJBeluga.GetInstance().fbGameInvite(message_0, linkName_0, FB_Inivte_CallBack);
                        break;
                    default:
                        string appUrl_1 = "https://fb.me/APP_LINK_ID";
                        string picUrl_1 = "http://i.imgur.com/02xiZnq.png";
                        DJBeluga.GetInstance().fbAppInvite(appUrl_1, picUrl_1, FB_Inivte_CallBack);
                        break;
                }
            }
        }

        void FB_Inivte_CallBack(string json, System.Action action)
        {
            print(json);
        }

        /// <summary>
        /// Opens the page outside the app and sets IsToFB so that the next return of focus can
        /// record it.
        /// </summary>
        public void OnClick_ShareFB()
        {
            IsToFB = true;
            Application.OpenURL("https://www.facebook.com/KittyGoSaga/");
        }

        void ShareFB_CallBack(string json, System.Action action)
        {
            print(json);
        }

        /// <summary>
        /// Runs after a receive. It makes the row sendable if the one-day window since SendHP_ts
        /// has passed, and otherwise shows the waiting state; it makes no server request itself.
        /// </summary>
        public void OnClick_Get_Gift(FriendChild child)
        {
            if (Timer.timer.GetTimeStamp - Friend_Info.rows[child.FriendIndex].SendHP_ts >= 86400)
            {
                child.Send.GetComponent<Image>().sprite = Send_img[1];
                child.Send.onClick.RemoveAllListeners();
                child.Send.onClick.AddListener(() => OnClicK_Send_Gift(child));
                child.Send.onClick.AddListener(() => StartCoroutine(DBMessage_Control.SendOneHP((value) => print("Send:" + value), DBMessage_Control.Uid, Friend_Info.rows[child.FriendIndex].Friend_FBID.ToString())));
            }
            else
            {
                child.Send.GetComponent<Image>().sprite = Send_img[2];
                child.Send.transform.GetChild(0).gameObject.SetActive(true);
                child.Send.transform.GetChild(0).GetComponent<Image>().sprite = Power_img[1];
                child.Send.interactable = false;
            }
        }

        /// <summary>
        /// Counts the rows in receive state by their sprite. If there are any, each active one is
        /// switched locally and a single ReceiveBatHP request receives them all.
        /// </summary>
        public void OnClicK_GetAll_Gift()
        {
            Transform fl_g = FriendList_Group.GetComponentInChildren<ScrollRect>().transform.GetChild(0).transform;
            int count_0 = fl_g.GetComponentsInChildren<FriendChild>().Where(s => s.Send.GetComponent<Image>().sprite == Send_img[0]).ToArray().Length;

            if (count_0 > 0)
            {
                int fl_count = fl_g.childCount;
                for (int i = 0; i < fl_count; i++)
                {
                    // The activeSelf check skips hidden pooled rows whose sprite may still show
                    // the receive state from an earlier list.
                    if (fl_g.GetChild(i).gameObject.activeSelf && fl_g.GetChild(i).GetComponent<FriendChild>().Send.GetComponent<Image>().sprite == Send_img[0])
                    {
                        // Dropping the listeners stops a later tap from repeating the single-row
                        // receive; OnClick_Get_Gift may then add send listeners back.
                        fl_g.GetChild(i).GetComponent<FriendChild>().Send.onClick.RemoveAllListeners();
                        OnClick_Get_Gift(fl_g.GetChild(i).GetComponent<FriendChild>());
                    }
                }

                StartCoroutine(DBMessage_Control.ReceiveBatHP((v) => UpdataEnergy(v), DBMessage_Control.Uid));
            }
        }

        /// <summary>
        /// Turns the server's new total into a delta. With Player_Info.Energy at 3 and a reply
        /// Energy of 5, Change_Energy receives "+" and 2.
        /// </summary>
        void UpdataEnergy(string json)
        {
            Message m = JsonMapper.ToObject<Message>(json);
            if (m.message == null)
            {
                int add_energy = m.Energy - playermainmessage.Player_Info.Energy;
                myinfo.MyInfo_Delegate(myinfo.Change_Energy("+", add_energy));
            }
        }

        /// <summary>
        /// Only puts the row into the disabled waiting state; the server request is a separate
        /// listener added by the caller.
        /// </summary>
        public void OnClicK_Send_Gift(FriendChild child)
        {
            child.Send.GetComponent<Image>().sprite = Send_img[2];
            child.Send.transform.GetChild(0).gameObject.SetActive(true);
            child.Send.transform.GetChild(0).GetComponent<Image>().sprite = Power_img[1];
            child.Send.interactable = false;
        }

        /// <summary>
        /// Bulk version of sending: every row in send state is set to waiting locally, then a
        /// single SendBatHP request is made.
        /// </summary>
        public void OnClicK_SendAll_Gift()
        {
            Transform fl_g = FriendList_Group.GetComponentInChildren<ScrollRect>().transform.GetChild(0).transform;
            int count_1 = fl_g.GetComponentsInChildren<FriendChild>().Where(s => s.Send.GetComponent<Image>().sprite == Send_img[1]).ToArray().Length;

            if (count_1 > 0)
            {
                int fl_count = fl_g.childCount;
                for (int i = 0; i < fl_count; i++)
                {
                    if (fl_g.GetChild(i).GetComponent<FriendChild>().Send.GetComponent<Image>().sprite == Send_img[1])
                    {
                        fl_g.GetChild(i).GetComponent<FriendChild>().Send.onClick.RemoveAllListeners();
                        OnClicK_Send_Gift(fl_g.GetChild(i).GetComponent<FriendChild>());
                    }
                }
                StartCoroutine(DBMessage_Control.SendBatHP((value) => print(value), DBMessage_Control.Uid));
            }
        }

        /// <summary>
        /// When focus returns after OnClick_ShareFB and IsLike reads 0 (GetInt also returns 0 when
        /// the key is absent), it stores 1 and clears the flag.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
			if (hasFocus && IsToFB && PlayerPrefs.GetInt("IsLike") == 0) {
				IsToFB = false;
				PlayerPrefs.SetInt ("IsLike", 1);
			}
        }
    }
}
