/*
 * Help screen with tabbed pages and a paged game guide. Awake wires each tab button to show its
 * page and reset the others. OnEnable resets the guide to its first page, selects the first tab
 * and relocalizes if needed, and OnClick_Page steps through guide pages. On the first close, a
 * PlayerPrefs flag is stored and the login view is opened.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    /* 抓的物件 */
    public class Explanation_View : MonoBehaviour
    {
        /* 按下分頁按鈕 轉換不同的按鍵 */
        public GameObject[] View;
        public Button[] View_btn_Arr;
        /// <summary>
        /// Index 0 is the normal tab sprite and index 1 the selected one.
        /// </summary>
        public Sprite[] Button_spr;
        /* 遊戲幫助分頁 */
        public Text GameHelp_txt;
        public Image GameHelp_img;
        public Sprite[] GameHelp_spr;
        /* 世界語言控制 */
        private int language;
        private TMPro.TextMeshProUGUI[] MeshPro_Te;
        private Text[] Text_Te;
        /* 類似索引功能 */
        private int Current_HelpIndex;
        //========================================

        void Awake()
        {
            //列出抓取的物件文字
            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            Text_Te = GetComponentsInChildren<Text>(true);
            //遊戲分頁初始化
            GameHelp_txt.text = MainManager.Manager.GetLanguage("GameHelp0" + Current_HelpIndex);
            
            for(int i = 0;i<View_btn_Arr.Length;i++)
            {
                // Copies the loop variable so each listener keeps its own tab index rather than
                // the final value of i.
                int index = i;
                View_btn_Arr[i].onClick.AddListener(() =>
                    {
                        View[index].SetActive(true);
                        View_btn_Arr[index].interactable = false;
                        View_btn_Arr[index].GetComponent<Image>().sprite =  Button_spr[1];
                        for (int j = 0;j<View_btn_Arr.Length;j++)
                        {
                            // Every other tab, compared by button reference, is hidden, re-enabled
                            // and given the normal sprite; View must have an entry for each
                            // button.
                            if(!View_btn_Arr[index].Equals(View_btn_Arr[j]))
                            {
                                View[j].SetActive(false);
                                View_btn_Arr[j].interactable = true;
                                View_btn_Arr[j].GetComponent<Image>().sprite = Button_spr[0];
                            }
                        }
                    }
                );
            }
            Initialization();
        }
        //決定分開後 直接更改文字 不影響版本改變
        void Initialization()
        {
            foreach (TMPro.TextMeshProUGUI text in MeshPro_Te)
            {
                /* 可變動時版本控制 */
                if (text.gameObject.tag.Equals("VariableLa"))
                {
                    text.text = MainManager.Manager.GetLanguage(text.name);
                }
            }
            // Legacy UI Text gets the same tag-based relocalization as the TMP texts.
            foreach (Text text in Text_Te)
            {
                /* 可變動時版本控制 */
                if (text.gameObject.tag.Equals("VariableLa"))
                {
                    text.text = MainManager.Manager.GetLanguage(text.name);
                }
            }
        }
        void OnEnable()
        {
            /* 初始化遊戲說明 */
            Current_HelpIndex = 0;
            // Resets the guide to page 0; the first tab's onClick invoked just after reuses the
            // listeners wired in Awake to select tab 0.
            GameHelp_img.sprite = GameHelp_spr[Current_HelpIndex];
            // Keys are GameHelp0 plus the index, so page 0 reads GameHelp00 and page 12 would read
            // GameHelp012.
            GameHelp_txt.text = MainManager.Manager.GetLanguage("GameHelp0" + Current_HelpIndex);
            /* 初始化遊戲說明按鈕 */
            View_btn_Arr[0].onClick.Invoke();
            /* ---------------------------------------------版本觸發 */
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }
        }
        void OnDisable()
        {
            /* 當關閉畫面時  如果時第一次進遊戲 則開啟帳號登入 */
            if(!PlayerPrefs.HasKey("Explanation"))
            {
                /* 開啟新功能 */ 
                PlayerPrefs.SetString("Explanation", "1");
                // The flag is set just above, so only a close with no stored flag opens the login
                // view; later closes skip it.
                MainManager.Manager.Login_View.gameObject.SetActive(true);
            }
        }
        //========================================
        /* 觸發遊戲說明按鈕 切換頁面 */
        public void OnClick_Page(int index)
        {
            // 0 steps back and 1 steps forward, clamped to the range of GameHelp_spr, and other
            // values do nothing; the text key follows the same index, so each sprite needs a
            // matching language entry.
            switch (index)
            {
                case 0:
                    if (Current_HelpIndex - 1 >= 0)
                    {
                        Current_HelpIndex--;
                        GameHelp_img.sprite = GameHelp_spr[Current_HelpIndex];
                        GameHelp_txt.text = MainManager.Manager.GetLanguage("GameHelp0" + Current_HelpIndex);
                    }
                    break;
                case 1:
                    if (Current_HelpIndex + 1 < GameHelp_spr.Length)
                    {
                        Current_HelpIndex++;
                        GameHelp_img.sprite = GameHelp_spr[Current_HelpIndex];
                        GameHelp_txt.text = MainManager.Manager.GetLanguage("GameHelp0" + Current_HelpIndex);
                    }
                    break;
            }
        }
        //========================================

    }
}
