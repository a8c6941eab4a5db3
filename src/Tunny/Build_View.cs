/*
 * Building upgrade screen for the windmill, cat stone and battle flag. OnEnable copies levels and
 * gold from playermainmessage into local fields and OnDisable writes them back, so while the view
 * is shown the local fields hold the live values. A click checks the next level's price with
 * Coast, raises the level, deducts gold, refreshes button states and percentage labels, sends the
 * mode and price to the database coroutine and plays a level-up animation. The server's reply
 * supplies the tower level and star count.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;

namespace Tunny
{
    public class Build_View : MonoBehaviour
    {
        /* 建築物件 */
        public GameObject Tower, WindMill, Cat_Stone, Battle_Flag, LeveUp_Prefab;
        /* -計量建築等級--------------------------------------------  */
        public Sprite[] WindMill_img, Cat_Stone_img, Battle_Flag_img;
        public Sprite Full;
        /* -----------------------------------------------語言組件--  */
        private int language;
        private TMPro.TextMeshProUGUI[] MeshPro_Te;
        /* 建築目前等級 */
        private int Tower_Level, Wind_Level, Cat_Level, Flag_Level;
        /// <summary>
        /// Level cap; Set_Button disables a building's button at or above it, and OnClick_UpLevel
        /// itself does not check it.
        /// </summary>
        private int LevelMax = 200;
        /* 目前擁有金幣量 */
        private int GoldCoin;
        /* 動畫聲音效果 */
        public AudioClip LevelUpAudio;
        //=================================================================
        /* 世界控制物件 */
        private Dialog_View _dialog_view;
        private PlayerMainMessage playermainmessage;
        private DBMessageControl dbmessagecontrol;

        void Awake()
        {
            /*載入動畫聲音效果*/
            LevelUpAudio = Resources.Load<AudioClip>("Audio/LevelUp");
            /* ---------------------------------------------加入物件 */
            playermainmessage = MainManager.Manager.playermainmessage;
            dbmessagecontrol = MainManager.Manager.dbmessagecontrol;
            _dialog_view = MainManager.Manager.Dialog_View;

            /* 建置按鈕事件 */
            WindMill.GetComponentInChildren<Button>().onClick.AddListener(() => { OnClick_UpLevel(WindMill); });
            // Like the windmill line, each lambda passes its own building object, whose name
            // OnClick_UpLevel switches on.
            Cat_Stone.GetComponentInChildren<Button>().onClick.AddListener(() => { OnClick_UpLevel(Cat_Stone); });
            Battle_Flag.GetComponentInChildren<Button>().onClick.AddListener(() => { OnClick_UpLevel(Battle_Flag); });

            /* 版本控制 */
            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            // Localizes once at wake; OnEnable repeats it only when the current language differs
            // from the cached one.
            Initialization();
        }
        //==========================================================
        /* 版本控制 */
        void Initialization()
        {
            foreach(TMPro.TextMeshProUGUI text in MeshPro_Te)
            {
                /* 可變動時版本控制 */
                if(text.tag.Equals("VariableLa"))
                {
                    text.text = MainManager.Manager.GetLanguage(text.name);
                }
            }


        }
        //==========================================================
        void OnEnable()
        {
            /* 更新數值 */
            Tower_Level = playermainmessage.Player_Info.Tower_Level;
            Wind_Level = playermainmessage.Building_1_Level.AllLevel;
            Cat_Level = playermainmessage.Building_2_Level.AllLevel;
            Flag_Level = playermainmessage.Building_3_Level.AllLevel;
            GoldCoin = playermainmessage.Player_Info.GoldCoin;
            /* ---------------------------------------------版本觸發 */
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                // language starts at 0, so if the current language is 0 on first enable this is
                // skipped and the Awake pass stands.
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }
            Set_Button();
            Set_Title();

        }
        //==========================================================
        void OnDisable()
        {
            playermainmessage.Player_Info.Tower_Level = Tower_Level;
            playermainmessage.Building_1_Level.SetBuildingData(Wind_Level);
            playermainmessage.Player_Info.Building_1_Level = playermainmessage.Building_1_Level.AllLevel;
            playermainmessage.Building_2_Level.SetBuildingData(Cat_Level);
            playermainmessage.Player_Info.Building_2_Level = playermainmessage.Building_2_Level.AllLevel;
            playermainmessage.Building_3_Level.SetBuildingData(Flag_Level);
            playermainmessage.Player_Info.Building_3_Level = playermainmessage.Building_3_Level.AllLevel;
            playermainmessage.Player_Info.GoldCoin = GoldCoin;
        }
        //==========================================================
        /* 升級花費年資訊初始化 */
        void Set_Button()
        {
            // Walks every button in the view, inactive ones included; only buttons whose parent is
            // named after a building are handled, and the rest hit default and are skipped.
            foreach (Button bu in GetComponentsInChildren<Button>(true))
            {
                int CurrentLevel = 0;
                Image img=null;
                switch (bu.transform.parent.name)
                {
                    case "Cat_Stone":
                        img = Cat_Stone.GetComponent<Image>();
                        CurrentLevel = Cat_Level;
                        // Sprite index cycles 1 to 5 within each five-level band: level 1 gives 1,
                        // level 5 gives 5, level 6 gives 1 again; level 0 gives 0 because the C#
                        // remainder keeps the sign, so each array needs six entries.
                        img.sprite = Cat_Stone_img[(Cat_Level - 1) % 5 + 1];
                        break;
                    case "WindMill":
                        img = WindMill.GetComponent<Image>();
                        CurrentLevel = Wind_Level;
                        img.sprite = WindMill_img[(Wind_Level - 1) % 5 + 1];
                        break;
                    case "Battle_Flag":
                        img = Battle_Flag.GetComponent<Image>();
                        CurrentLevel = Flag_Level;
                        img.sprite = Battle_Flag_img[(Flag_Level - 1) % 5 + 1];
                        break;
                    default:
                        continue;
                }
                /* 設定Button的價格資訊 */
                TMPro.TextMeshProUGUI GoldCoast = bu.transform.GetChild(1).GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
                // The label under the button's second child shows the next level's cost; for
                // example, level 3 shows Coast(4) = 4 × 4 × 1000 × 1, giving X16000.
                GoldCoast.text = "X" + Coast(CurrentLevel+1);
                
                //滿了的話顯示已滿等紐
                if (CurrentLevel >= LevelMax)
                {
                    //按鈕設成不能按
                    bu.interactable = false;
                    //改按鈕圖片為灰色底
                    bu.gameObject.GetComponent<Image>().sprite = Full;
                    //關閉前兩個TMP物件
                    bu.transform.GetChild(0).gameObject.SetActive(false);
                    bu.transform.GetChild(1).gameObject.SetActive(false);
                    //開啟已滿等的TMP物件
                    bu.transform.GetChild(2).gameObject.SetActive(true);
                }
                //數量不足
                //==查看自己擁有Coin數==
                else if (GoldCoin < Coast(CurrentLevel + 1))
                {
                    // Not enough gold: the button is disabled and the price turns red; the else
                    // branch restores both, since the same button can switch states between
                    // refreshes.
                    bu.interactable = false;
                    GoldCoast.color = Color.red;
                }
                else
                {
                    bu.interactable = true;
                    GoldCoast.color = Color.white;
                }
            }
        }
        void Set_Title()
        {
            // Tower bonus is 10 percent per level above 1, so level 3 shows +20 %; each building
            // shows its level as a percent.
            Tower.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = "+" + (Tower_Level - 1) * 10 + " %";
            WindMill.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = "+" + Wind_Level * 1 + " %";
            Cat_Stone.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = "+" + Cat_Level * 1 +" %";
            Battle_Flag.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = "+" + Flag_Level * 1 + " %";
        }
        //==========================================================
        /* 觸發Button的方式 */
        public void OnClick_UpLevel(GameObject group)
        {
            /* 判斷升級 的方式 */
            int Mode = 0;
            /* GoldCoin價格 */
            int Num = 0;
            // Unknown group names match no case and leave Mode and Num at 0, so the sound, refresh
            // and animation still run but no database update is sent.
            switch (group.name)
            {
                case ("Cat_Stone"):
                    //==查看自己擁有金幣數==
                    if (GoldCoin >= Coast(Cat_Level + 1))
                    {
                        Mode = 2;
                        Cat_Level++;
                        // Price is taken after the increment, so it equals the Coast(Cat_Level +
                        // 1) used by the check above.
                        Num = Coast(Cat_Level);
                        GoldCoin -= Num;
                    }
                    else
                    {
                        return;
                    }
                    break;
                    
                case ("WindMill"):
                    //==查看自己擁有Coin數==
                    if (GoldCoin >= Coast(Wind_Level + 1))
                    {
                        // Mode codes sent to the database: 1 windmill, 2 cat stone, 3 battle flag.
                        Mode = 1;
                        Wind_Level++;
                        Num = Coast(Wind_Level);
                        GoldCoin -= Num;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case ("Battle_Flag"):
                    //==查看自己擁有Coin數==
                    if (GoldCoin >= Coast(Flag_Level + 1))
                    {
                        Mode = 3;
                        Flag_Level++;
                        Num = Coast(Flag_Level);
                        GoldCoin -= Num;
                    }
                    else
                    {
                        return;
                    }
                    break;
            }
            // Every state update runs before the animation search below, because that loop returns
            // as soon as it reuses an animator.
            AudioControl.AudioPlay(LevelUpAudio);
            Set_Button();
            // The database call follows only when a price was charged; gold is already deducted
            // locally, and UpLevelCallBack later applies the server's tower level and stars.
            Set_Title();       
            /* -------------------------------------更新資料庫 */
            if (Num > 0)
                StartCoroutine(dbmessagecontrol.ReturnUpdBuilding(UpLevelCallBack, dbmessagecontrol.Uid, Mode, Num));

            /* -------------------------------------播放升級動畫 */
            Animator[] animator = group.GetComponentsInChildren<Animator>(true);
            // Reuses the first animator, inactive ones included, whose base layer sits in the
            // state named Null, so overlapping clicks each get a free animation.
            foreach(Animator a in animator)
            {
                if (a.GetCurrentAnimatorStateInfo(0).IsName("Null"))
                {
                    a.SetTrigger("UpLevel");
                    return;
                }
            }
            // When every animator is busy, a new level-up prefab is spawned, parented without
            // keeping its world position and triggered, which adds to the pool for later clicks.
            GameObject clone = Instantiate(LeveUp_Prefab,Vector3.zero,Quaternion.identity) as GameObject;
            clone.transform.SetParent(group.transform,false);
            clone.GetComponent<Animator>().SetTrigger("UpLevel");
        }
        //==========================================================
        /* 升級價格算法 */
        int Coast(int level)
        {
            // Price is the square of the level's position within its five-level band times 1000,
            // scaled by the band number: level 1 costs 1000, level 5 costs 25000, level 6 costs
            // 2000, and level 200 costs 25000 × 40 = 1000000.
            int basepirce =((level - 1) % 5 + 1) * ((level - 1) % 5 + 1) * 1000;
            int multiple = Mathf.CeilToInt(level / 5f);
            //==每5級上升 (1,2,3,4,5遞加)
            return basepirce * multiple;
        }
        //==========================================================
        private void UpLevelCallBack(string json,int index,int coast)
        {
            // LitJson maps JSON keys onto BuildingData's public fields by name; the tower level
            // stays local until OnDisable writes it to Player_Info, while the star count goes to
            // Player_Info at once.
            BuildingData bdata = JsonMapper.ToObject<BuildingData>(json);
            Tower_Level = bdata.TowerLv;
                   
            playermainmessage.Player_Info.Star = bdata.Star;
            playermainmessage.Player_Info.Star = bdata.Star;
            Set_Title();
        }
    }
    /// <summary>
    /// Reply shape for the building update; field names must match the JSON keys.
    /// </summary>
    public class BuildingData
    {
        public string fn ;
        public int uid;
        public int TowerLv;
        public int Star;
    }
}
