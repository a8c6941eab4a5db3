/*
 * Sets up a spawned card skill. Init copies the card fields, loads effect data by ID from
 * DataControl, configures the child AttackPos (which applies buff skills at once) and faces the
 * object by camp.
 */
using UnityEngine;

public class Skill : IEffect {
    private GameMessage Game_Message;
    private PlayerMessage Player_Message;
    private DataControl Data_Control;

    private AttackPos Attack_Pos;

    public LayerMask TargetLayer;

    private int Camp;
    private int Index;

    private int CurrentHP;

    private Soldier CurrentAtkTarget;

    private float CurrentDurationTimer;

    private float SpawnPos;
    private float AtkTimer;

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(PlayerMessage _PlayerMessage, Card _Card) {
        Player_Message = _PlayerMessage;
        SetComponent();
        SetCardInfo(_Card);
        SetData();

        Attack_Pos = GetComponentInChildren<AttackPos>();
        Attack_Pos.SetAttackPosInfo(this);

        SetDir();


        TargetLayer = _PlayerMessage.TargetLayer;

        // Index takes the player's GetSoldierListCount at the moment this skill is created.
        Index = _PlayerMessage.GetSoldierListCount();

    }

    public void DestroySkillObject(){
        Destroy(gameObject);
    }

    public void SetData(){
        Data_Control = FindObjectOfType<DataControl>();
        EffectData tempEffectData = Data_Control.GetMagicData(ID);
        SetCharacterInfo(tempEffectData);
    }

    public void SetComponent(){
        
    }

    public void SetDir(){
        // Camp 0 faces +x with scale 1; any other camp is mirrored with scale −1.
        int Dir = Player_Message.Camp == 0 ? 1 : -1;
        transform.localScale = new Vector3(Dir, 1, 1);
    }

    public PlayerMessage GetPlayer_Message(){
        return Player_Message;
    }

}
