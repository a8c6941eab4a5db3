/*
 * Daily login reward panel. Each time it is enabled it refreshes labels if the language changed,
 * and reparses the reward amounts when MainManager.Manager.GetGift returns a different JSON
 * string. It then either hides itself, if less than a day has passed since LastTimer, or runs
 * SetGift to mark the day buttons. OnClick_Define pays the offered day's reward through
 * dbmessagecontrol and advances Date and LastTimer in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

namespace Tunny
{
    public class Login_View : MonoBehaviour
    {
        public Color Day_clor;

        public string LastTimer;

        public GameObject DayGroup;

        /// <summary>
        /// Day buttons in hierarchy order under DayGroup; Day_te[i] is the label of Dat_bu[i].
        /// </summary>
        private Button[] Dat_bu;
        private TMPro.TextMeshProUGUI[] Day_te;

        /// <summary>
        /// Index of the offered day, set by SetGift and read by OnClick_Define.
        /// </summary>
        private int Today;

        private int language;

        private TMPro.TextMeshProUGUI[] MeshPro_Te;

        private AudioClip GetCoin_Audio;

        private MyInfo _MyInfo;

        private DBMessageControl dbmessagecontrol;

        private string Gift_json = string.Empty;
		private string Login_json = string.Empty;

        private class LoginInfo
        {
            public string Date { get; set; }
            public string Type { get; set; }
            public string Reward { get; set; }
        }

        private class GiftInfo
        {
            public string Type { get; set; }
            public string Gold { get; set; }
            public string CatGold { get; set; }
        }

        private List<LoginInfo> Login_list = new List<LoginInfo>();
        private List<GiftInfo> Gift_list = new List<GiftInfo>();

        // Use this for initialization
        void Awake()
        {
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;

			GetCoin_Audio = Resources.Load<AudioClip> ("Audio/GetCoin");

            _MyInfo = MainManager.Manager.MyInfo;

            Dat_bu = DayGroup.GetComponentsInChildren<Button>();
            Day_te = new TMPro.TextMeshProUGUI[Dat_bu.Length];

            for (int i = 0; i < Day_te.Length; i++)
            {
                Day_te[i] = Dat_bu[i].GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
            }

            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);

            Initialization();
        }

        void Initialization()
        {
            foreach (TMPro.TextMeshProUGUI te in MeshPro_Te)
            {
                if (te.gameObject.tag.Equals("VariableLa"))
                {
                    te.text = MainManager.Manager.GetLanguage(te.name);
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

            // The JSON is compared as a string, so amounts are reparsed only when it changes. The
            // first five buttons show Gold and the rest show CatGold, so Gift_list needs at least
            // one entry per button.
            if (!MainManager.Manager.GetGift.Equals(Gift_json))
            {
                Gift_json = MainManager.Manager.GetGift;
                Gift_list = JsonMapper.ToObject<List<GiftInfo>>(Gift_json);
                for (int i = 0; i < Dat_bu.Length; i++)
                {
                    if (i < 5)
                    {
                        Dat_bu[i].GetComponentInChildren<Text>(true).text = Gift_list[i].Gold;
                    }
                    else
                    {
                        Dat_bu[i].GetComponentInChildren<Text>(true).text = Gift_list[i].CatGold;
                    }
                }
            }

            if (PlayerPrefs.HasKey("LastTimer"))
            {
                // LastTimer is stored as a string timestamp; 1 * 24 * 60 * 60 = 86400 seconds.
                if (Timer.timer.GetTimeStamp - int.Parse(PlayerPrefs.GetString("LastTimer")) >= 1 * 24 * 60 * 60)
                {
                    StartCoroutine(SetGift());
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                StartCoroutine(SetGift());
            }
        }

        /// <summary>
        /// Date counts claimed days. Buttons 0 to date-1 are sealed at once; after half a second
        /// the button at date % 7 is sealed, tinted and made Today. With Date 3, buttons 0–2 are
        /// sealed and index 3 is offered; with Date 7, index 0 is offered.
        /// </summary>
        IEnumerator SetGift()
        {
            int date;
            int nextDate;
            if (PlayerPrefs.HasKey("Date"))
            {
                date = PlayerPrefs.GetInt("Date");
                nextDate = date % 7;

                for (int i = 0; i < date; i++)
                {
                    Dat_bu[i].transform.FindChild("Seal").gameObject.SetActive(true);
                }

                yield return new WaitForSeconds(0.5f);

                Dat_bu[nextDate].transform.FindChild("Seal").gameObject.SetActive(true);
                Day_te[nextDate].color = Day_clor;
                Today = nextDate;
                AudioControl.AudioPlay(GetCoin_Audio);
            }
            else
            {
                // With no Date stored yet, the first button is offered.
                yield return new WaitForSeconds(0.5f);
                Dat_bu[0].transform.FindChild("Seal").gameObject.SetActive(true);
                Day_te[0].color = Day_clor;
                Today = 0;
                AudioControl.AudioPlay(GetCoin_Audio);
            }
        }

        /// <summary>
        /// A Gold value other than "0" pays gold coins; otherwise CatGold is paid as cat coins. The
        /// shown total updates in the server callback.
        /// </summary>
        public void OnClick_Define()
        {
			if (!Gift_list [Today].Gold.Equals ("0")) {
				dbmessagecontrol.DelegateIEnumerator (dbmessagecontrol.AddCoin ((value) =>
					_MyInfo.MyInfo_Delegate (_MyInfo.Move_GoldCoin (int.Parse (Gift_list [Today].Gold))),
					dbmessagecontrol.Uid, int.Parse (Gift_list [Today].Gold)));
			} else {
				dbmessagecontrol.DelegateIEnumerator (dbmessagecontrol.AddCatCoin ((value) =>
					_MyInfo.MyInfo_Delegate (_MyInfo.Move_CatCoin (int.Parse (Gift_list [Today].CatGold))),
					dbmessagecontrol.Uid, int.Parse (Gift_list [Today].CatGold)));
			}

            // Stored without waiting for the reply. After index 6 this gives 7, which SetGift
            // wraps back to index 0.
            PlayerPrefs.SetInt("Date", Today + 1);
            PlayerPrefs.SetString("LastTimer", Timer.timer.GetTimeStamp.ToString());

            gameObject.SetActive(false);
        }
    }
}
