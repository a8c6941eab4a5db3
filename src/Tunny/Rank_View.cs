/*
 * Shows two leaderboards, cup ranking and star ranking, in two panels that the user switches
 * between with buttons. Each fetch is started through DBMessageControl as a coroutine on this
 * component, and its JSON reply is handed to Add_RankCup or Add_RankStar. Each of those parses the
 * reply into a RankInfo and fills a pool of row objects under the panel's ScrollRect, reusing
 * existing rows and instantiating Rank_Prefab only for extra ones. While filling, it looks for the
 * local player's UserName and writes that position into MyRank. The cup list is fetched on every
 * enable, but the star list is fetched only when its button is pressed.
 */
using System;
using LitJson;
using TMPro;
using UnityEngine;

namespace Tunny
{
    /// <summary>
    /// 排行榜內容 Script
    /// </summary>
    public class Rank_View : MonoBehaviour
    {        
        /// <summary>
        /// 獎盃排行
        /// </summary>
        public GameObject RankCup_Group;

        /// <summary>
        /// 獎盃挑衅排行
        /// </summary>
        public GameObject RankStar_Group;

        /// <summary>
        /// 個人排行
        /// </summary>
        public TextMeshProUGUI[] MyRank;

        /// <summary>
        /// 排行預製物件
        /// </summary>
        public GameObject Rank_Prefab;
        //==============================================//

        /// <summary>
        /// 當下所選語系
        /// </summary>
        private int language;

        /// <summary>
        /// Collected once in Awake, including inactive children, so both panels' labels are
        /// relocalized even while one panel is hidden.
        /// </summary>
        private TextMeshProUGUI[] MeshPro_Te;

        /// <summary>
        /// Holds the last parsed cup reply; Set_RankCup indexes into it, so Add_RankCup must assign
        /// it before any row is filled.
        /// </summary>
        private RankInfo _RnakCupInfo;

        /// <summary>
        /// Holds the last parsed star reply, read by Set_RankStar the same way.
        /// </summary>
        private RankInfo _RnakStarInfo;

        private DBMessageControl dbmessagecontrol;

        private PlayerMainMessage playermainmessage;

        /// <summary>
        /// 要提取指定型態的Class
        /// </summary>
        private void Awake()
        {
            // Caches references from the MainManager singleton, so MainManager must already be set
            // up when this object wakes.
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            playermainmessage = MainManager.Manager.playermainmessage;
            // The true argument includes inactive children, so labels under the hidden group are
            // gathered too.
            MeshPro_Te = GetComponentsInChildren<TextMeshProUGUI>(true);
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
                // Only labels tagged "VariableLa" are localized, and the label's own GameObject
                // name is the lookup key.
                if (_Tmp.tag.Equals("VariableLa"))
                {
                    _Tmp.text = MainManager.Manager.GetLanguage(_Tmp.name);
                }
            }

            // MyRank[0] belongs to the cup list and MyRank[1] to the star list; both start with
            // the "EnterRank" text until a fetch finds the player.
            MyRank[0].text = MainManager.Manager.GetLanguage(MyRank[0].name) + " " + MainManager.Manager.GetLanguage("EnterRank");
            MyRank[1].text = MainManager.Manager.GetLanguage(MyRank[1].name) + " " + MainManager.Manager.GetLanguage("EnterRank");
        }


        private void OnEnable()
        {
            // language starts at 0 and Awake has already localized once, so this re-runs the
            // labels only when the selected language changed while the view was closed.
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }

            // The request runs as a coroutine on this component, so disabling the view stops it
            // and the callback never fires.
            StartCoroutine(dbmessagecontrol.GetRankCup(s => 
            {
                Add_RankCup(s);
            }, dbmessagecontrol.Uid));
        }

        private void Add_RankCup(string json)
        {
            // Resets the player's cup position first, so a stale number from an earlier fetch does
            // not stay if the player is no longer in the returned rows.
            MyRank[0].text = MainManager.Manager.GetLanguage(MyRank[0].name) + " " + MainManager.Manager.GetLanguage("EnterRank");
            _RnakCupInfo = JsonMapper.ToObject<RankInfo>(json);
            
            // The rows live under the first child of the ScrollRect object, which is its content
            // container.
            Transform _Trans = RankCup_Group.GetComponentInChildren<UnityEngine.UI.ScrollRect>().transform.GetChild(0).transform;
            RankChild _RankChild;
            int Count = _Trans.childCount;
            // Hides every pooled row first, so rows past the new count stay hidden instead of
            // showing old data.
            for (int i = 0; i < Count; i++)
            {
                _Trans.GetChild(i).gameObject.SetActive(false);
            }

            // Reuses pooled rows before creating new ones; for example, with 3 pooled rows and 5
            // returned rows, rows 0–2 are refilled and rows 3 and 4 are instantiated and kept for
            // the next fetch.
            for (int i = 0; i < _RnakCupInfo.rows.Length; i++)
            {
                if(i < Count)
                {
                    _RankChild = _Trans.GetChild(i).gameObject.GetComponent<RankChild>();
                    Set_RankCup(_RankChild, i);
                }
                else
                {
                    GameObject _rank = Instantiate(Rank_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                    // Passing false keeps the prefab's local layout values instead of converting
                    // its world position under the new parent.
                    _rank.transform.SetParent(_Trans, false);
                    _RankChild = _rank.GetComponent<RankChild>();
                    Set_RankCup(_RankChild, i);
                }                
            }
        }

        private void Set_RankCup(RankChild child, int index)
        {
            // The match is by exact UserName string; the displayed position is index + 1, so the
            // first row shows 1.
            if (_RnakCupInfo.rows[index].UserName.Equals(playermainmessage.Player_Info.UserName))
            {
                MyRank[0].text = MainManager.Manager.GetLanguage(MyRank[0].name) + " " + (index + 1);
            }
            // The row receives the zero-based index together with the cup count as text.
            child.SetScore(index, _RnakCupInfo.rows[index].UserName, _RnakCupInfo.rows[index].Cup.ToString());
            child.gameObject.SetActive(true);
        }

        private void Add_RankStar(string json)
        {
            // Resets the player's star position, mirroring the cup path.
            MyRank[1].text = MainManager.Manager.GetLanguage(MyRank[1].name) + " " + MainManager.Manager.GetLanguage("EnterRank");
            _RnakStarInfo = JsonMapper.ToObject<RankInfo>(json);
            Transform _Trans = RankStar_Group.GetComponentInChildren<UnityEngine.UI.ScrollRect>().transform.GetChild(0).transform;

            RankChild _RankChild;
            // Star rows reuse the same pool-then-instantiate scheme as the cup list, under the
            // star panel's own content container.
            int Count = _Trans.childCount;
            for (int i = 0; i < Count; i++)
            {
                _Trans.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < _RnakStarInfo.rows.Length; i++)
            {
                if (i < Count)
                {
                    _RankChild =_Trans.GetChild(i).gameObject.GetComponent<RankChild>();
                    Set_RankStar(_RankChild, i);
                }
                else
                {
                    GameObject _rank = Instantiate(Rank_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                    _rank.transform.SetParent(_Trans, false);
                    _RankChild = _rank.GetComponent<RankChild>();
                    Set_RankStar(_RankChild, i);
                }    
            }
        }


        /// <summary>
        /// The same as Set_RankCup, but it writes MyRank[1] and shows the row's Star value.
        /// </summary>
        private void Set_RankStar(RankChild child, int index)
        {
            if (_RnakStarInfo.rows[index].UserName.Equals(playermainmessage.Player_Info.UserName))
            {
                MyRank[1].text = MainManager.Manager.GetLanguage(MyRank[1].name) + " " + (index + 1);
            }
            child.SetScore(index, _RnakStarInfo.rows[index].UserName, _RnakStarInfo.rows[index].Star.ToString());
            child.gameObject.SetActive(true);
        }
        #region  =============== Button Event =================

        public void OnClick_RankCup()
        {
            RankCup_Group.SetActive(true);
            RankStar_Group.SetActive(false);
            // Scrolls the list back to the top, since a vertical normalized position of 1 is the
            // top, and then refetches the cup ranking.
            RankCup_Group.GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
            StartCoroutine(dbmessagecontrol.GetRankCup(s =>
            {
                Add_RankCup(s);                
            }, dbmessagecontrol.Uid));
        }

        public void OnClick_RankStar()
        {
            RankCup_Group.SetActive(false);
            RankStar_Group.SetActive(true);
            // Switching to stars scrolls to the top and requests the star ranking, which happens
            // only here.
            RankStar_Group.GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
            StartCoroutine(dbmessagecontrol.GetRankStar(s =>
            {
                Add_RankStar(s);
            }, dbmessagecontrol.Uid));
        }        
        #endregion


        #region  ========== JsonClass ================
        /// <summary>
        /// LitJson maps reply fields onto these property names; only UserName, Cup and Star are
        /// read in this view.
        /// </summary>
        public class Row
        {
            public int Rank { get; set;}
            public int UID { get; set;}
            public string UserName { get; set;}
            public int Cup { get; set;}
            public int Star { get; set;}
        }

        /// <summary>
        /// Only rows is used to build the list; total, fn and gamer are parsed but not read here.
        /// </summary>
        public class RankInfo
        {
            public int total { get; set; }
            public Row[] rows { get; set; }
            public string fn { get; set; }
            public int gamer { get; set; }
        }
        #endregion
    }
}
