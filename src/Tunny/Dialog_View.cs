/*
 * Reusable modal message box. OnEnable clears the text, removes every listener from the three
 * buttons, hides them, and relocalizes when the language has changed. Each Show_Dialog overload
 * then shows the buttons it needs and wires them to close the dialog, optionally after running
 * callbacks. Because clearing happens only in OnEnable, a caller must activate the dialog before
 * calling Show_Dialog, and a second call on an open dialog adds its listeners to the first call's.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Tunny {
    public class Dialog_View : MonoBehaviour {

        /* Text區塊 */ 
        public Text Nevin;
        /* Button區塊 */
        public Button Confirm1_bu, Confirm2_bu, Cancle_bu;
        /* -----------------------------------------------語言組建--  */
        private int language;
        private TMPro.TextMeshProUGUI[] MeshPro_Te;
        //==========================================================
        void Awake()
        {
            /* ------------------------------------------語言 */
            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            Initialization();
        }
        //==========================================================
        /* 版本控制 */
        void Initialization()
        {
            foreach (TMPro.TextMeshProUGUI text in MeshPro_Te)
            {
                // MainManager.Manager is tested with Unity's object truthiness; without it the
                // loop stops and texts keep their scene values.
                if (MainManager.Manager)
                {
                    /* 可變動時版本控制 */
                    if (text.tag.Equals("VariableLa"))
                    {
                        text.text = MainManager.Manager.GetLanguage(text.name);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        //==========================================================
        void OnEnable()
        {
            /* 顯示訊息初始化 */
            Nevin.text = string.Empty;
            /* 按鈕初始化 */
            Confirm1_bu.onClick.RemoveAllListeners();
            Confirm2_bu.onClick.RemoveAllListeners();
            Cancle_bu.onClick.RemoveAllListeners();
            Confirm1_bu.gameObject.SetActive(false);
            Confirm2_bu.gameObject.SetActive(false);
            Cancle_bu.gameObject.SetActive(false);
            if (MainManager.Manager)
            {
                // language starts at 0, so relocalization runs only when the current language
                // differs from the last one applied.
                if (MainManager.Manager.GetCurrLanguage != language)
                {
                    Initialization();
                    language = MainManager.Manager.GetCurrLanguage;
                }
            }
            else
            {
                return;
            }
   
        }
        //==========================================================
        /* 告知讀取中  */
        public void Show_Dialog()
        {
            // Shows a loading message with no buttons, so the dialog stays open until something
            // else deactivates it.
            Nevin.text = "讀取中";
        }
        /* 單按鈕,函式型態為Void */
        public void Show_Dialog(string nevin)
        {
            Confirm1_bu.gameObject.SetActive(true);
            Confirm1_bu.onClick.AddListener(() => {
                this.gameObject.SetActive(false);
            }
            );
            Nevin.text = nevin;
        }
        /* 雙按鈕 */
        public void Show_Dialog(string nevin, UnityAction action1)
        {
            Confirm2_bu.gameObject.SetActive(true);
            Cancle_bu.gameObject.SetActive(true);
            // UnityEvent runs listeners in the order added: action1 first, then the close
            // listener.
            Confirm2_bu.onClick.AddListener(()=>
                {
                    action1();
                }
            );
            Confirm2_bu.onClick.AddListener(() =>
                {
                    this.gameObject.SetActive(false);
                }
            );
            Cancle_bu.onClick.AddListener(()=>{
                this.gameObject.SetActive(false);
            });
            Nevin.text = nevin;
        }
        /* 雙按鈕,函式型態為Void */
        public void Show_Dialog(string nevin, UnityAction action1, UnityAction action2)
        {
            Confirm2_bu.gameObject.SetActive(true);
            Cancle_bu.gameObject.SetActive(true);
            Confirm2_bu.onClick.AddListener(() => 
                {
                    action1();
                }
            );
            // action2 runs after action1 and before the dialog closes.
            Confirm2_bu.onClick.AddListener(()=>{
                action2();
            });
            Confirm2_bu.onClick.AddListener(()=>{
                this.gameObject.SetActive(false);
            });
            // Cancel only closes; neither action runs.
            Cancle_bu.onClick.AddListener(()=>{
                this.gameObject.SetActive(false);
            });
            Nevin.text = nevin;
        }
    }
}
