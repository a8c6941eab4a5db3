/*
 * Presents players who attacked the local player, one at a time, and lets the player browse them,
 * dismiss the view or spend energy to retaliate. On enable it fetches the target list through
 * DBMessageControl, or reuses the cached reply, and Set_Reveng merges the rows into Reveng_list,
 * deduplicated by UserName. Choosing revenge sends the shown entry's ID. The reply becomes enemy
 * data on EnemyCardListInfo, 10 energy is charged through SetEnergyAndTs, and LessReturn plays an
 * animation before loading the "Play" scene. The cached JSON is cleared after a revenge attempt or
 * a "no enemy" reply, so the next opening fetches again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

namespace Tunny
{
    /// <summary>
    /// 遭人搶暫介面
    /// </summary>
    public class Revenge_View : MonoBehaviour
    {
        /// <summary>
        /// Shows the UserName of the currently selected entry.
        /// </summary>
        public Text Name;

        /// <summary>
        /// Shows the Cup value of the currently selected entry.
        /// </summary>
        public Text Score;

        /// <summary>
        /// The panel holding the target display, shown only once at least one entry exists.
        /// </summary>
        public GameObject Group;
        
        /// <summary>
        /// Plays the "StealLess" transition before the scene change; LessReturn waits for it to
        /// reach its "Null" state.
        /// </summary>
        public Animator animator;

        //===================================//

        private Timer.EnergyInfo _EnergyInfo;

        /// <summary>
        /// Index into Reveng_list of the entry on screen; the arrows keep it within the list
        /// bounds.
        /// </summary>
        private int CurrentCount = 0;

        /// <summary>
        /// Cached server reply; an empty string means the next enable must request the list again.
        /// </summary>
        private string Reveng_json = string.Empty;

        /// <summary>
        /// Accumulates entries across replies; no code here removes entries, and a UserName already
        /// present is not added again.
        /// </summary>
        private List<RevengListInfo> Reveng_list = new List<RevengListInfo>();

        //===================================//
        private int language;

        private TextMeshProUGUI[] MeshPro_Te;

        /// <summary>
        /// Plain UI Text labels, gathered like the TextMeshPro ones so both kinds are localized.
        /// </summary>
        private Text[] UGUI_Te;

        private RevengInfo _RevengInfo;

        private DBMessageControl dbmessagecontrol;

        private PlayerMainMessage playermainmessage;

        private Dialog_View dialog_view;

        /// <summary>
        /// 要提取指定型態的Class
        /// </summary>
        private void Awake()
        {
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            playermainmessage = MainManager.Manager.playermainmessage;
            dialog_view = MainManager.Manager.Dialog_View;
            MeshPro_Te = GetComponentsInChildren<TextMeshProUGUI>(true);
            UGUI_Te = GetComponentsInChildren<Text>(true);
            Initialization();
        }

        /// <summary>
        /// 初始化數據
        /// </summary>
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

            foreach (Text _UGUi in UGUI_Te)
            {
                if (_UGUi.tag.Equals("VariableLa"))
                {
                    _UGUi.text = MainManager.Manager.GetLanguage(_UGUi.name);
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

            // Fetches only when nothing is cached and the control reference exists; otherwise the
            // cached reply is replayed through Set_Reveng to rebuild the display.
            if (Reveng_json.Equals(string.Empty) && dbmessagecontrol != null)
            {
                StartCoroutine(dbmessagecontrol.FindRevengeTargets(s =>
                {
                    Set_Reveng(s);
                }, dbmessagecontrol.Uid));
            }
            else
            {
                Set_Reveng(Reveng_json);
            }
        }

        private void OnDisable()
        {
        }

        private void Set_Reveng(string json)
        {
            // The reply is cached before parsing; the error branch below clears it again.
            Reveng_json = json;
            _RevengInfo = JsonMapper.ToObject<RevengInfo>(json);
            // A non-null message field is taken to mean there are no targets; otherwise rows are
            // processed.
            if(_RevengInfo.message == null)
            {
                if (_RevengInfo.rows.Length > 0)
                {
                    for (int i = 0; i < _RevengInfo.rows.Length; i++)
                    {
                        // Keeps only the first row seen per UserName; for example, rows A(ID 1),
                        // A(ID 2), B produce entries A(ID 1) and B.
                        if (!Reveng_list.Any(s => { return s.UserName.Equals(_RevengInfo.rows[i].UserName); }))
                        {
                            Reveng_list.Add(new RevengListInfo {
                                                                    Rival = _RevengInfo.rows[i].Rival,
                                                                    UserName = _RevengInfo.rows[i].UserName, 
                                                                    Cup = _RevengInfo.rows[i].Cup,
                                                                    ID = _RevengInfo.rows[i].ID
                                                                });
                        }
                    }
                }

                // Every display starts again from the first entry, regardless of where the arrows
                // were before.
                if (Reveng_list.Count > 0)
                {
                    Group.SetActive(true);                    
                    CurrentCount = 0;
                    Name.text = Reveng_list[0].UserName;
                    Score.text = Reveng_list[0].Cup.ToString();
                }
            }
            else
            {
                // Clears the cache so the next opening asks the server again, tells the user there
                // is no enemy, and closes this view.
                Reveng_json = string.Empty;
                dialog_view.gameObject.SetActive(true);
                dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("NoEnemy"));
                gameObject.SetActive(false);
            }
        }

        #region  =============== Button Event =================


        public void OnClick_GiveUp()
        {
            // Hides the panel as well as the view, so it stays hidden until Set_Reveng finds
            // entries again.
            Group.SetActive(false);
            gameObject.SetActive(false);
        }

        public void OnClick_Revenge()
        {
            // The 10-energy threshold matches the 10 that RevengeTarget later charges; the request
            // sends the ID of the entry currently shown.
            if(playermainmessage.Player_Info.Energy >= 10)
            {
                StartCoroutine(dbmessagecontrol.RevengeTarget(s =>
                {
                    RevengeTarget(s);
                }, dbmessagecontrol.Uid, Reveng_list[CurrentCount].ID.ToString()));
            }
            else
            {
                dialog_view.gameObject.SetActive(true);
                dialog_view.Show_Dialog(MainManager.Manager.GetLanguage("NoEnergy"));
            }
        }

        private void RevengeTarget(string msg)
        {
            // Looks up the EnemyCardListInfo in the loaded scene and gives it the target's player
            // data for both enemy and character setup.
            EnemyCardListInfo enemy_Info = FindObjectOfType<EnemyCardListInfo>();
            DBPlayerInfo _DBPlayerInfo = JsonMapper.ToObject<DBPlayerInfo>(msg);
            enemy_Info.SetEnemyData(_DBPlayerInfo);
            enemy_Info.SetCharacterData(_DBPlayerInfo);
            // Clears the cache so the list is fetched fresh after returning.
            Reveng_json = string.Empty;
            // Restarts the energy timestamp only when this spend crosses from 50 or more down to
            // below 50; for example, 55 becomes 45 and the timestamp is reset, 45 becomes 35 and
            // it is kept, and 70 becomes 60 and it is kept.
            if (playermainmessage.Player_Info.Energy >= 50 && playermainmessage.Player_Info.Energy - 10 < 50)
            {
                playermainmessage.Energy_Time = Timer.timer.GetTimeStamp;
            }
            // Shop_View calls the same method with the bought amount in the first number, so here
            // 0 is added and 10 is taken; the reply is passed to LessReturn.
            StartCoroutine(dbmessagecontrol.SetEnergyAndTs(value => {
                StartCoroutine(LessReturn(value));
            }, dbmessagecontrol.Uid, playermainmessage.Energy_Time.ToString(), 0, 10));
        }

        /// <summary>
        /// Plays the exit animation, restarts energy regeneration if needed, and then loads the
        /// "Play" scene.
        /// </summary>
        private IEnumerator LessReturn(string json)
        {
            animator.gameObject.SetActive(true);
            animator.SetTrigger("StealLess");
            _EnergyInfo = JsonMapper.ToObject<Timer.EnergyInfo>(json);
            if (MainManager.Manager == null)
            {
                playermainmessage.Player_Info.Energy = _EnergyInfo.energy;
            }
            // The short wait lets the trigger move the animator out of "Null" before the WaitUntil
            // check, which would otherwise pass at once.
            yield return new WaitForSeconds(0.3f);
            yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Null"));
            if (_EnergyInfo.energy < 50)
            {
                // Energy still below 50 starts the timer's regeneration check from the
                // server-returned timestamp.
                Timer.timer.DelegateFunc(Timer.timer.CheckEnergy(_EnergyInfo.ts));
            }
            yield return new WaitForSeconds(0.3f);
            animator.gameObject.SetActive(false);
            
            // Loading "Play" replaces the current scene, so this view does not outlive the call.
            SceneManager.LoadScene("Play");
        }

        //===============================================//

        public void OnClick_Arrow(int index)
        {
            // Index 0 steps left and index 1 steps right; any other value does nothing.
            switch (index)
            {
                // Left
                case 0:
                    // Moving left stops at the first entry.
                    if(CurrentCount - 1 >= 0)
                    {
                        CurrentCount--;
                        Name.text = Reveng_list[CurrentCount].UserName;
                        Score.text = Reveng_list[CurrentCount].Cup.ToString();
                    }
                    break;
                // Right
                case 1:
                    // Moving right stops at the last entry.
                    if (CurrentCount + 1 < Reveng_list.Count)
                    {
                        CurrentCount++;
                        Name.text = Reveng_list[CurrentCount].UserName;
                        Score.text = Reveng_list[CurrentCount].Cup.ToString();
                    }
                    break;
            }
        }
        #endregion

        private void RevengeTargetCallback(string value)
        {
            RevengeTarget(value);
        }

        #region  ========== JsonClass ================

        /// <summary>
        /// Reply shape for the target list; a non-null message replaces rows as the "no target"
        /// signal.
        /// </summary>
        public class RevengInfo
        {
            public int total { get; set; }
            public Row[] rows { get; set; }
            public string fn { get; set; }

            public int revenger { get; set;}

            public string message { get; set;}
        }

        /// <summary>
        /// One attack record; only ID, Rival, UserName and Cup are copied into the browsing list.
        /// </summary>
        public class Row
        {
            public int ID {get; set;}
            public int UID {get; set;}
            public int Rival {get; set;}
            public bool Revenge {get; set;}
            public string UserName { get; set;}
            public int Cup { get; set;}
            public int GoldCoin { get; set;}
            public string Datetime { get; set;}
        }

        /// <summary>
        /// The subset of a row kept for browsing, where ID is what the revenge request sends.
        /// </summary>
        private class RevengListInfo
        {
            public int ID { get; set; }
            public int Rival { get; set; }
            public string UserName { get; set;}
            public int Cup { get; set;}
        }
        #endregion
    }
}
