/*
 * Holds one side of a battle: Camp 0 is the player and any other value is the enemy. At Start it
 * reads that side's deck and building data from a PlayerCardListInfo or EnemyCardListInfo carrier,
 * destroys the carrier, builds a CardData for each card and shuffles them into CardDataList. While
 * the match runs, energy rises by one per game-scaled second up to 10. Cards check energy through
 * DetectCardEN and change it through SetEnergy. Spawned soldiers are tracked so pauses and buffs
 * can reach them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMessage : MonoBehaviour
{

    public DBPlayerInfo DBPlayer_Info;

    public SoldierGenerator Soldier_Generator;

    public SkillGenerator Skill_Generator;

    public AdornmentControl Adornment_Control;

    DataControl Data_Control;

    public FightCharacterUI FightCharacter_UI;

    public bool IsTestMode;

    GameMessage Game_Message;

    public LayerMask TargetLayer;

    public int Camp;

    public Vector3 Pos;

    public Castle MyCastle;

    float Timer;

    public float Energy;

    List<Soldier> Soldier_List = new List<Soldier>();

    /// <summary>
    /// Seconds of game-scaled time per energy point.
    /// </summary>
    float EnergyTime = 1;

    public List<CardData> CardDataList = new List<CardData>();

    public List<CardNumData> tempCardNumDataList;
    public List<CardData> CardDataLibrary = new List<CardData>();

    public List<CardData> tempList = new List<CardData>();

    void Start()
    {
        Game_Message = FindObjectOfType<GameMessage>();
        Data_Control = FindObjectOfType<DataControl>();
        Soldier_Generator = FindObjectOfType<SoldierGenerator>();
        Skill_Generator = FindObjectOfType<SkillGenerator>();

        Adornment_Control = GetComponentInChildren<AdornmentControl>();
        GetPlayerCardInfo();
    }

    void GetPlayerCardInfo()
    {

        MyCastle = GetComponentInChildren<Castle>();
        // Camp must be set before Start, because it decides which carrier is read.
        if (Camp == 0)
        {

            PlayerCardListInfo tempPlayerCardList_info = FindObjectOfType<PlayerCardListInfo>();

            DBPlayer_Info = tempPlayerCardList_info.DBPlayer_Info;

            MyCastle.Init(this, DBPlayer_Info.Tower_Level);

            Adornment_Control.Init(DBPlayer_Info.Building_1_Level, DBPlayer_Info.Building_2_Level, DBPlayer_Info.Building_3_Level);

            tempCardNumDataList = tempPlayerCardList_info.CurrentCardNumDataList;

            FightCharacter_UI.SetCharacterFightUI(tempPlayerCardList_info);

            // The carrier is destroyed once read, so each carrier object feeds one PlayerMessage.
            Destroy(tempPlayerCardList_info.gameObject);


        }
        else
        {

            EnemyCardListInfo tempEnemyCardList_info = FindObjectOfType<EnemyCardListInfo>();

            DBPlayer_Info = tempEnemyCardList_info.DBPlayer_Info;

            MyCastle.Init(this, DBPlayer_Info.Tower_Level);

            Adornment_Control.Init(DBPlayer_Info.Building_1_Level, DBPlayer_Info.Building_2_Level, DBPlayer_Info.Building_3_Level);

            tempCardNumDataList = tempEnemyCardList_info.CurrentCardNumDataList;

            FightCharacter_UI.SetCharacterFightUI(tempEnemyCardList_info);

            Destroy(tempEnemyCardList_info.gameObject);

        }

        for (int i = 0; i < tempCardNumDataList.Count; i++)
        {
            CardDataLibrary.Add(Data_Control.GetCardData(tempCardNumDataList[i].CID, tempCardNumDataList[i].cardlv));
        }

        // The count is taken before the loop because the library shrinks. Each pass moves a random
        // card into CardDataList, so the library ends empty and CardDataList holds every card in
        // random order.
        int tempInt = CardDataLibrary.Count;
        for (int i = 0; i < tempInt; i++)
        {
            int randomInt = Random.Range(0, CardDataLibrary.Count);
            CardDataList.Add(CardDataLibrary[randomInt]);
            CardDataLibrary.Remove(CardDataLibrary[randomInt]);
        }

        if (Camp == 0)
        {
            // Only the player side starts CardControl, and only once its deck is ready.
            CardControl tempCardControl = FindObjectOfType<CardControl>();
            tempCardControl.Init();
        }

    }

    void Update()
    {

        if (Game_Message.IsStart)
        {
            // GameSpeed scales the clock; at speed 2 a point of energy comes about every half
            // second.
            Timer += Time.deltaTime * Game_Message.GameSpeed;

            if (Timer >= EnergyTime)
            {
                Energy++;
                Energy = Mathf.Clamp(Energy, 0, 10);

                // Timer is reset to 0 rather than reduced, so any time past EnergyTime is dropped.
                Timer = 0;
            }
        }
    }

    public int GetCastCurrentHP()
    {
        return MyCastle.CurrentHP;
    }


    public CardData GetCard(int Value)
    {
        return CardDataList[Value];
    }

    public CardData GetCardLibrary(int Value)
    {
        return CardDataLibrary[Value];
    }

    public void SetCamp(int Value)
    {
        Camp = Value;
    }

    public SoldierGenerator GetSoldierGenerator()
    {
        return Soldier_Generator;
    }

    public SkillGenerator GetSkill_Generator()
    {
        return Skill_Generator;
    }

    /// <summary>
    /// EN is a string parsed on every call, and a non-numeric value makes int.Parse throw.
    /// </summary>
    public bool DetectCardEN(CardData tempCard)
    {
        bool IsUsable = false;
        if (Energy >= int.Parse(tempCard.EN))
            IsUsable = true;
        return IsUsable;
    }

    public void SetEnergy(float Value)
    {
        // In test mode every change through here is ignored, so energy grows only from the timer.
        if (!IsTestMode)
        {
            Energy += Value;
            Energy = Mathf.Clamp(Energy, 0, 10);
        }
    }

    public void setOver()
    {
        Game_Message.GameOver(this);
       
    }

    public void setAllPause(float _Value)
    {
        for (int i = 0; i < Soldier_List.Count; i++)
            Soldier_List[i].SetPause(_Value);
    }

    public void setAllBuff(Skill _Skill)
    {
        for (int i = 0; i < Soldier_List.Count; i++)
        {
            // Buffs skip inactive soldiers, while setAllPause reaches every listed soldier.
            if(Soldier_List[i].gameObject.activeSelf)
                Soldier_List[i].setBuff(_Skill);
        }
    }

    public bool GetCastle()
    {
        return MyCastle.CurrentHP > 0;
    }

    public bool GetSoldier(int Index)
    {
        // Uses Unity's object truth test, so a destroyed soldier still in the list reads as false.
        // Index must be within the list.
        if (Soldier_List[Index])
            return true;
        else
            return false;
    }

    public int GetSoldierListCount()
    {
        return Soldier_List.Count;
    }

    public void AddSolder(Soldier tempSoldier)
    {
        Soldier_List.Add(tempSoldier);
    }

    public Text Debugtxt;
    public void setDebugText(string _Value) {
        Debugtxt.text = _Value;
    }

}
