/*
 * Holds one globally reachable instance that other views use for shared state: the player and
 * database components, stored settings, JSON text assets and a language table. Awake registers the
 * first instance, loads settings from PlayerPrefs and parses the language asset. Components that
 * call GetLanguage or read playermainmessage therefore depend on this Awake having run first.
 * Start shows either the login view or the explanation view and begins a coroutine that refreshes
 * MyInfo whenever the language index changes.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Tunny
{
    public class MainManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake and read by other components in their own Awake, so this script
        /// must initialize before them.
        /// </summary>
        public static MainManager Manager = null;

        public Login_View Login_View;
        public Mail_View Mail_View;
        public Rank_View Rank_View;
        public Steal_View Steal_View;
        public Revenge_View Revenge_View;
        public Friend_View Friend_View;
        public Build_View Build_View;
        public Shop_View Shop_View;
        public FreeDatabase FreeDatabase;
        public GameSetting_View GameSetting_View;
        public Explanation_View Explanation_View;
        public MyInfo MyInfo;
        public Dialog_View Dialog_View;

        public DBMessageControl dbmessagecontrol;
        public PlayerMainMessage playermainmessage;

        public Text MyName;
        public TMPro.TextMeshProUGUI Revenge_te;

        public TextAsset Gift_Asset;
        public TextAsset Login_Asset;
        public TextAsset ShopAsset;

        public TextAsset LanguageAsset;
        public int StealCount { get; set; } = 0;

        public int GetCurrLanguage { get; set; }
        int Currlanguage = 0;
        public bool GetMusicOn { get; set; } = false;
        int music;
        public bool GetSoundschoolOn { get; set; } = false;
        int soundschool;

        public string GetGift
        {
            get;
            private set;
        }
        public string GetLogin
        {
            get;
            private set;
        }
        public string GetFriend
        {
            get;
            private set;
        }

        public string GetShop
        {
            get;
            private set;
        }

        public Sprite[] TestSprite;
        public Sprite RandTestSprite
        {
            get
            {
                // Random.Range with int arguments excludes the maximum, so any index from 0 to
                // Length-1 can be picked.
                return TestSprite[Random.Range(0, TestSprite.Length)];
            }
        }


        JsonData JsonDataLanguage;
        public string GetLanguage(string key)
        {
            // Each key maps to an array indexed by language number; e.g. language 1 reads the
            // key's second element. A non-string entry yields an empty string.
            if (JsonDataLanguage[key][GetCurrLanguage].IsString)
            {
                return JsonDataLanguage[key][GetCurrLanguage].ToString();
            }
            return string.Empty;
        }

        private void Awake()
        {
            if (Manager == null)
            {
                Manager = this;
            }
            else if (Manager != this)
            {
                Destroy(gameObject);
            }
            Set_GameSetting();
            dbmessagecontrol = FindObjectOfType<DBMessageControl>();
            playermainmessage = FindObjectOfType<PlayerMainMessage>();
            MyName.text = playermainmessage.Player_Info.UserName;
            JsonDataLanguage = JsonMapper.ToObject(LanguageAsset.text);
        }
        private void Start()
        {
            GetGift = Gift_Asset.text;
            GetLogin = Login_Asset.text;
            GetShop = ShopAsset.text;
            // Only the key's presence is checked, so the explanation view keeps appearing until
            // some code stores that key.
            if (PlayerPrefs.HasKey("Explanation"))
                Login_View.gameObject.SetActive(true);
            else
                Explanation_View.gameObject.SetActive(true);

            Mail_View.animator.gameObject.SetActive(true);
            StealCount = playermainmessage.Player_Info.Steal;
            // E.g. a StealCount of 3 shows "3/10 FREQ".
            Revenge_te.text = StealCount + "/10 FREQ";
            StartCoroutine(ListenCurrlanguage());
        }
        /// <summary>
        /// Reads each setting from PlayerPrefs, or writes the default 0 when it is absent so later
        /// runs find the key. Any nonzero stored value turns music or sound on.
        /// </summary>
        void Set_GameSetting()
        {
            if (PlayerPrefs.HasKey("language"))
                Currlanguage = PlayerPrefs.GetInt("language");
            else
                PlayerPrefs.SetInt("language", Currlanguage);

            if (PlayerPrefs.HasKey("music"))
                music = PlayerPrefs.GetInt("music");
            else
                PlayerPrefs.SetInt("music", music);

            if (PlayerPrefs.HasKey("soundschool"))
                soundschool = PlayerPrefs.GetInt("soundschool");
            else
                PlayerPrefs.SetInt("soundschool", soundschool);

            GetCurrLanguage = Currlanguage;
            GetMusicOn = music == 0 ? false : true;
            GetSoundschoolOn = soundschool == 0 ? false : true;
        }

        public void OnClick_Steal()
        {
            // The steal view opens only while steals remain; at zero a localized message is shown
            // instead.
            if (StealCount > 0)
            {
                Steal_View.gameObject.SetActive(true);
            }
            else
            {
                Dialog_View.gameObject.SetActive(true);
                Dialog_View.Show_Dialog(GetLanguage("NoStealTimes"));
            }
        }

        /// <summary>
        /// Polls every frame until GetCurrLanguage differs from its value when the coroutine
        /// started, refreshes MyInfo, then restarts with the new value as the baseline; e.g. a
        /// change from 0 to 1 triggers once, then waits for a change away from 1.
        /// </summary>
        IEnumerator ListenCurrlanguage()
        {
            int tempCurrlanguage = GetCurrLanguage;
            yield return new WaitUntil(() => CheckCurrlanguage(tempCurrlanguage) == true);
            // This calls MyInfo's public OnEnable directly so it retranslates its labels, because
            // its stored language no longer matches.
            MyInfo.OnEnable();
            StartCoroutine(ListenCurrlanguage());
        }

        bool CheckCurrlanguage(int tempIndex)
        {
            if (tempIndex != GetCurrLanguage)
            {
                return true;
            }
            return false;
        }
    }
}
