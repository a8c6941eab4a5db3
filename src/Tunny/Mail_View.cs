/*
 * Drives the mail window's two tabs, bulletins and standings, each a scrolling list of rows built
 * from JSON fetched through DBMessageControl. On enable it retranslates tagged labels if the
 * language changed. It then fetches each list the first time, playing the new-mail sound, or
 * rebuilds it from the cached JSON string. The Add_ methods parse the JSON, hide all existing row
 * objects and reuse them in order, creating prefabs only for extra rows. The Set_ methods wire
 * each row's button to open the detail dialog and request notice info, and the tab handlers switch
 * groups and scroll both lists to the top.
 */
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    public class Mail_View : MonoBehaviour
    {
        public GameObject Bulletin_Prefab;
        public GameObject Bulletin_Group;
        public Mail_Dialog Bulletin_Inside;
        /// <summary>
        /// Cached reply; empty means it has not been fetched yet, which OnEnable uses to choose
        /// between a server request and a local rebuild.
        /// </summary>
        string Bulletin_json = string.Empty;
        MailInfo _MailInfo_Bulletin;

        public GameObject Standings_Prefab;
        public GameObject Standings_Group;
        public Mail_Dialog Standings_Inside;
        string Standing_json = string.Empty;
        MailInfo _MailInfo_Standing;
        public Animator animator;

        /// <summary>
        /// Language index the labels were last translated into. It starts at 0, so when the current
        /// language is 0 on first enable nothing is reapplied, which is why Awake translates
        /// unconditionally.
        /// </summary>
        int language;
        TextMeshProUGUI[] MeshPro_Te;
        Text[] UGUI_Te;

        DBMessageControl dbmessagecontrol;

        AudioClip NewMailAudio;
        private void Awake()
        {
            NewMailAudio = Resources.Load<AudioClip>("Audio/NewMail");
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            MeshPro_Te = GetComponentsInChildren<TextMeshProUGUI>(true);
            UGUI_Te = GetComponentsInChildren<Text>(true);
            Initialization();
        }

        /// <summary>
        /// Sets every TextMeshPro and legacy Text child tagged VariableLa from MainManager's
        /// language table, using the object's name as the key.
        /// </summary>
        void Initialization()
        {
            foreach (var item in MeshPro_Te)
            {
                if (item.tag.Equals("VariableLa"))
                {
                    item.text = MainManager.Manager.GetLanguage(item.name);
                }
            }
            foreach (var item in UGUI_Te)
            {
                if (item.tag.Equals("VariableLa"))
                {
                    item.text = MainManager.Manager.GetLanguage(item.name);
                }
            }
        }

        private void OnEnable()
        {
            // Turns off the animator object that MainManager.Start switches on, each time this
            // view opens.
            animator.gameObject.SetActive(false);
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }
            if (Standing_json.Equals(string.Empty))
            {
                AudioControl.AudioPlay(NewMailAudio);
                // The callback builds the list when the request completes, so the list stays empty
                // until the reply arrives.
                StartCoroutine(dbmessagecontrol.GetMailMessage(value =>
                {
                    Add_Standing(value);
                }, dbmessagecontrol.Uid));
            }
            else
            {
                Add_Standing(Standing_json);
            }
            if (Bulletin_json.Equals(string.Empty))
            {
                AudioControl.AudioPlay(NewMailAudio);
                StartCoroutine(dbmessagecontrol.GetNoticeMessage(value =>
                {
                    Add_Bulletin(value);
                }, dbmessagecontrol.Uid));
            }
            else
            {
                Add_Bulletin(Bulletin_json);
            }
        }

        void Add_Bulletin(string json)
        {
            Bulletin_json = json;
            _MailInfo_Bulletin = JsonMapper.ToObject<MailInfo>(json);
            // Rows live under the first child of the ScrollRect found in the group.
            Transform Messagepool = Bulletin_Group.GetComponentInChildren<ScrollRect>().transform.GetChild(0).transform;
            MailChild child;
            int ChildCount = Messagepool.childCount;
            // All existing rows are hidden first so leftovers from a longer earlier list stay
            // hidden; e.g. with 5 pooled rows and 3 results, rows 0 to 2 are reused and shown,
            // rows 3 and 4 stay hidden, and nothing is instantiated.
            for (int i = 0; i < ChildCount; i++)
            {
                Messagepool.GetChild(i).gameObject.SetActive(false);
            }
            // Any non-null message leaves every row hidden; otherwise rows must be present.
            if (_MailInfo_Bulletin.message == null)
            {
                for (int i = 0; i < _MailInfo_Bulletin.rows.Length; i++)
                {
                    if (i < ChildCount)
                    {
                        child = Messagepool.GetChild(i).gameObject.GetComponent<MailChild>();
                        Set_Bulletin(child, i);
                    }
                    else
                    {
                        GameObject MessageChild = Instantiate(Bulletin_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                        // Passing false drops the prefab's world position, so the new row takes
                        // the layout's placement.
                        MessageChild.transform.SetParent(Messagepool, false);
                        child = MessageChild.GetComponent<MailChild>();
                        Set_Bulletin(child, i);
                    }
                }
            }
        }

        void Set_Bulletin(MailChild child, int index)
        {
            child.SetText(_MailInfo_Bulletin.rows[index].Create_Date, _MailInfo_Bulletin.rows[index].Title, false);
            // Pooled rows keep listeners from the previous build, so they must be cleared or one
            // click would run several sets.
            child.Button.onClick.RemoveAllListeners();
            // The listeners run in the order added: hide the list, show the dialog, fill it, then
            // request the notice info.
            child.Button.onClick.AddListener(() =>
            {
                Bulletin_Group.SetActive(false);

            });

            child.Button.onClick.AddListener(() =>
            {
                Bulletin_Inside.gameObject.SetActive(true);
            });

            child.Button.onClick.AddListener(() =>
            {
                // index is captured per row, and the parsed info is read at click time, so a click
                // always uses the list that was parsed last.
                Bulletin_Inside.SetText(_MailInfo_Bulletin.rows[index].Title, _MailInfo_Bulletin.rows[index].Content);
            });

            child.Button.onClick.AddListener(() =>
            {
                StartCoroutine(dbmessagecontrol.GetNoticeInfo(value =>
                {
                    GetNoticeInfo(value);
                }, dbmessagecontrol.Uid, _MailInfo_Bulletin.rows[index].ID.ToString()));
            });
            child.gameObject.SetActive(true);
        }

        void Add_Standing(string json)
        {
            Standing_json = json;
            _MailInfo_Standing = JsonMapper.ToObject<MailInfo>(json);
            Transform Messagepool = Standings_Group.GetComponentInChildren<ScrollRect>().transform.GetChild(0).transform;
            MailChild child;
            int ChildCount = Messagepool.childCount;
            for (int i = 0; i < ChildCount; i++)
            {
                Messagepool.GetChild(i).gameObject.SetActive(false);
            }
            if (_MailInfo_Standing.message == null)
            {
                for (int i = 0; i < _MailInfo_Standing.rows.Length; i++)
                {
                    if (i < ChildCount)
                    {
                        child = Messagepool.GetChild(i).gameObject.GetComponent<MailChild>();
                        Set_Standing(child, i);
                    }
                    else
                    {
                        GameObject MessageChild = Instantiate(Standings_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                        MessageChild.transform.SetParent(Messagepool, false);
                        child = MessageChild.GetComponent<MailChild>();
                        Set_Standing(child, i);
                    }
                }
            }
        }

        void Set_Standing(MailChild child, int index)
        {
            // A row counts as carrying a gift when either coin amount is non-zero; e.g. GoldCoin 0
            // and CatCoin 25 gives true.
            bool gift = (!_MailInfo_Standing.rows[index].GoldCoin.ToString().Equals("0")) || (!_MailInfo_Standing.rows[index].CatCoin.ToString().Equals("0"));

            child.SetText(_MailInfo_Standing.rows[index].Create_Date, _MailInfo_Standing.rows[index].Title, gift);
            child.Button.onClick.RemoveAllListeners();
            child.Button.onClick.AddListener(() =>
            {
                Standings_Group.SetActive(false);
            });

            child.Button.onClick.AddListener(() =>
            {
                Standings_Inside.gameObject.SetActive(true);
            });

            child.Button.onClick.AddListener(() =>
            {
                Standings_Inside.SetText(_MailInfo_Standing.rows[index].Title, _MailInfo_Standing.rows[index].Content);
            });

            child.Button.onClick.AddListener(() =>
            {
                // Both coin amounts are passed to the dialog as strings.
                Standings_Inside.SetGift(_MailInfo_Standing.rows[index].GoldCoin.ToString(), _MailInfo_Standing.rows[index].CatCoin.ToString());
            });

            child.Button.onClick.AddListener(() =>
            {
                StartCoroutine(dbmessagecontrol.GetNoticeInfo(value =>
                {
                    GetNoticeInfo(value);
                }, dbmessagecontrol.Uid, _MailInfo_Standing.rows[index].ID.ToString()));
            });

            child.gameObject.SetActive(true);
        }

        void GetNoticeInfo(string msg)
        {
            // The notice-info reply is only printed to the log.
            print("GetNoticeInfo " + msg);
        }

        public void OnClick_Bulletin()
        {
            Bulletin_Group.SetActive(true);
            Standings_Group.SetActive(false);
            RectAllScrollView();
        }

        public void OnClick_Standing()
        {
            Bulletin_Group.SetActive(false);
            Standings_Group.SetActive(true);
            RectAllScrollView();
        }

        /// <summary>
        /// Scrolls every ScrollRect under the view, including inactive ones, to the top, since a
        /// normalized vertical position of 1 is the top.
        /// </summary>
        void RectAllScrollView()
        {
            foreach (ScrollRect item in GetComponentsInChildren<ScrollRect>(true))
            {
                item.verticalNormalizedPosition = 1;
            }
        }

        /// <summary>
        /// Shape of the JSON reply that LitJson maps by property name; this view reads only rows
        /// and message.
        /// </summary>
        public class MailInfo
        {
            public int total { get; set; }
            public Row[] rows { get; set; }
            public string fn { get; set; }
            public int gamer { get; set; }
            public string message { get; set; }
        }

        /// <summary>
        /// For a row, the views read ID, Title, Content and Create_Date, and the standings tab also
        /// reads the two coin amounts.
        /// </summary>
        public class Row
        {
            public int ID { get; set; }
            public string Title { get; set; }
            public int Type { get; set; }
            public int UID { get; set; }
            public string Content { get; set; }
            public int CatCoin { get; set; }
            public int GoldCoin { get; set; }
            public bool Read { get; set; }
            public string Create_Date { get; set; }
        }
    }
}
