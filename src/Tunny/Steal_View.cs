/*
 * Fetches a list of players to steal from and fills the StealChild buttons with their names and
 * gold. A click plays the steal animation and sound, then sends the steal request. The reply takes
 * one from the steal count and may add gold. Steal_json holds the state between openings: empty
 * means the next OnEnable fetches again, and a finished steal or an empty reply clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

namespace Tunny
{
    /// <summary>
    /// Panel that lists steal targets. It caches the last target list as JSON, so reopening the
    /// panel reuses that list until a steal finishes. A reply without targets is not kept.
    /// </summary>
    public class Steal_View : MonoBehaviour
    {
        AudioClip StealSuccess_Audio;
        public GameObject Steal_anima;
        public Sprite NO_Slect;

        /// <summary>
        /// Starts at 0, so the label is refreshed on the first enable if the current language
        /// differs.
        /// </summary>
        int language;
        public TextMeshProUGUI MeshPro_Te;
        public class StealInfo
        {
            public int total { get; set; }
            public Row[] rows { get; set; }
            public string fn { get; set; }
            public int stealer { get; set; }
            public string message { get; set; }
        }
        public class Row
        {
            public int UID { get; set; }
            public string UserName { get; set; }
            public int GoldCoin { get; set; }
        }
        public class StealTarget
        {
            public string fn { get; set; }
            public int uid { get; set; }
            public int rival { get; set; }
            public int YourGoldCoin { get; set; }
            public int StealGoldCoin { get; set; }
            public string message { get; set; }
        }

        //Json解析引用
        StealInfo _StealInfo;
        /// <summary>
        /// The cached server reply; empty tells OnEnable to request a new list.
        /// </summary>
        string Steal_json = string.Empty;

        //子物件
        StealChild[] child;
        //DBmessage
        DBMessageControl dbmessagecontrol;
        Dialog_View dialog_view;
        MyInfo myinfo;

        private void Awake()
        {
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            dialog_view = MainManager.Manager.Dialog_View;
            myinfo = MainManager.Manager.MyInfo;
            // Passing true also collects inactive children, which the panel keeps hidden until
            // rows arrive.
            child = GetComponentsInChildren<StealChild>(true);
            StealSuccess_Audio = Resources.Load<AudioClip>("Audio/StealSuccess");
        }

        void Initialization()
        {
            if (MeshPro_Te.tag.Equals("VariableLa"))
            {
                // The text comes from a lookup keyed by the object's name, and only when it is
                // tagged VariableLa.
                MeshPro_Te.text = MainManager.Manager.GetLanguage(MeshPro_Te.name);
            }
        }


        private void OnEnable()
        {
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }

            // The fetch needs dbmessagecontrol from Awake; without it, the code falls back to
            // parsing the cached string, even if it is empty.
            if (Steal_json.Equals(string.Empty) && dbmessagecontrol != null)
            {
                StartCoroutine(dbmessagecontrol.FindStealTargets(value =>
                {
                    Set_Setal(value);
                }, dbmessagecontrol.Uid));
            }
            else
            {
                Set_Setal(Steal_json);
            }
        }

        void Set_Setal(string json)
        {
            Steal_json = json;
            _StealInfo = JsonMapper.ToObject<StealInfo>(json);
            // The list is used only when there is no error message and there are more than two
            // rows; with two or fewer, the no-data dialog shows instead.
            if (_StealInfo.message == null && _StealInfo.rows.Length > 2)
            {
                // Rows beyond the number of children are dropped, and children beyond the rows
                // keep their earlier state.
                for (int i = 0; i < child.Length; i++)
                {
                    if (i < _StealInfo.rows.Length)
                    {
                        child[i].Set_Steal_Info(_StealInfo.rows[i].UserName, _StealInfo.rows[i].GoldCoin.ToString(), MainManager.Manager.RandTestSprite);
                        // Listeners are removed first so that reopening the panel does not stack
                        // several steal handlers on one button.
                        child[i].GetComponent<Button>().onClick.RemoveAllListeners();
                        // The copy gives each delegate its own index; capturing i would make every
                        // button use the loop's final value.
                        int temp = i;
                        child[i].GetComponent<Button>().onClick.AddListener(delegate
                        { StartCoroutine(OnClicK_Steal(temp)); });
                        child[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // Clears the cache so the next opening asks the server again, shows the dialog and
                // closes the panel.
                print("Steal No data");
                Steal_json = string.Empty;
                BGMControl.ResetBGM();
                dialog_view.gameObject.SetActive(true);
                dialog_view.Show_Dialog("抱歉，\n找不到比你更有錢的金主!");
                gameObject.SetActive(false);
            }
        }

        IEnumerator OnClicK_Steal(int index)
        {
            for (int i = 0; i < child.Length; i++)
            {
                // Every button is disabled, so only one steal can start until the reset below.
                child[i].GetComponent<Button>().interactable = false;
            }
            print("Steal " + _StealInfo.rows[index].UserName + "  Get Gold " + _StealInfo.rows[index].GoldCoin);
            yield return new WaitForSeconds(0.5f);
            Steal_anima.SetActive(true);
            AudioControl.AudioPlay(StealSuccess_Audio);
            yield return new WaitForSeconds(3);
            // Waits for the request to finish, so the reset runs only after StealCallBack.
            yield return StartCoroutine(dbmessagecontrol.StealTarget(value => { StealCallBack(value); },
                dbmessagecontrol.Uid, _StealInfo.rows[index].UID.ToString()));


            for (int i = 0; i < child.Length; i++)
            {
                child[i].GoldCoin.gameObject.SetActive(false);
                child[i].GetComponent<Image>().sprite = NO_Slect;
                child[i].GetComponent<Button>().interactable = true;
                child[i].gameObject.SetActive(false);
            }
            BGMControl.ResetBGM();
            Steal_anima.SetActive(false);
            gameObject.SetActive(false);
            // Clearing the cache makes the next opening fetch a fresh list.
            Steal_json = string.Empty;
        }



        void StealCallBack(string json)
        {
            print("StealCallBack ");
            // The counter drops on every reply, even when the reply carries an error message and
            // no gold is added.
            MainManager.Manager.StealCount--;
            MainManager.Manager.Revenge_te.text = MainManager.Manager.StealCount + "/10 FREQ";
            StealTarget _StealTarget = JsonMapper.ToObject<StealTarget>(json);
            if (_StealTarget.message == null)
            {
                myinfo.MyInfo_Delegate(myinfo.Change_GoldCoin("+",
                    _StealTarget.StealGoldCoin));
            }
        }
    }
}
