/*
 * Runs one combat unit spawned from a card. Init builds its helper components and child objects,
 * loads its stats, applies building bonuses and starts it walking. Each frame, AttackDetection
 * picks the state in BehaviorStatus (0 idle, 1 walking, 2 attacking, 3 dying), and
 * BehaviorStatusControl acts on it. Damage lands when IsAnimationEnd(0.45) turns true, and the die
 * state destroys the unit on IsAnimationEnd(0.97). Other units reach it through Hurt, and skills
 * through setBuff.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Soldier : ICharacter
{
    public GameMessage Game_Message;
    public PlayerMessage Player_Message;
    public DataControl Data_Control;

    private AnimationControl Animation_Control;
    private ColorControl Color_Control;
    private MoveControl Move_Control;
    private StatusControl Status_Control;

    private AttackPos Attack_Pos;
    public HPDisplay HP_Display;

    public int Camp;

    private int Index;

    public int CurrentHP;

    private int Status;

    public int BehaviorStatus;

    private float SpawnTime;
    private float SpawnPos;

    public float AtkTimer;

    private float Heigth;

    private CircleCollider2D Col2D;
    public LayerMask TargetLayer;

    private int Dir;

    private int BaseAD;
    private float BaseAS;
    private float BaseMS;

    private bool IsAtking;

    

    public AudioClip Atk_Audio;
    public AudioClip Die_Audio;

    /// <summary>
    /// The order matters here. Components must exist before use, and SetCardInfo supplies the ID
    /// that SetData looks up. SetHeigth must run before the collider, attack point and HP bar are
    /// placed. SetDir must precede SetPos, because SetDir overwrites the localScale that SetPos
    /// then multiplies.
    /// </summary>
    public void Init(PlayerMessage _PlayerMessage, Card _Card){
        
        Game_Message = FindObjectOfType<GameMessage>();
        
        Player_Message = _PlayerMessage;
        gameObject.layer = Player_Message.gameObject.layer;
        SetComponent();
        SetCardInfo(_Card);
        SetData();
        SetBulidBuff();
        GameObject InputShadow = Resources.Load<GameObject>("Shadow/Shadow");
        GameObject NewShadow = Instantiate(InputShadow, transform.position + new Vector3(0 , 0 , 0.1f), Quaternion.identity) as GameObject;
        NewShadow.transform.SetParent(transform);
        SetHeigth();
        SetDir();
        SetPos(_PlayerMessage.Pos);
        SetCollider();
        
        GameObject InputAtkPos = Resources.Load<GameObject>("AttackPos/AtkPos");
        // The attack point is parented with its world position kept; SetAttackPosInfo below then
        // overwrites its local position from Dist.
        GameObject NewAtkPos = Instantiate(InputAtkPos, transform.position + new Vector3(0 , Heigth / 2 , 0), Quaternion.identity) as GameObject;
        NewAtkPos.transform.SetParent(transform);
        Attack_Pos = NewAtkPos.GetComponent<AttackPos>();

        GameObject InputHPBar = Resources.Load<GameObject>("HPBar/HPBar");
        GameObject NewHPBar = Instantiate(InputHPBar, transform.position + new Vector3(0, Heigth, 0), Quaternion.identity) as GameObject;
        NewHPBar.transform.SetParent(transform);
        HP_Display = NewHPBar.GetComponent<HPDisplay>();

        // Set after SetBulidBuff, so the building bonus is part of both current and maximum HP.
        CurrentHP = HP;
        HP_Display.HPDisplayValueChage(CurrentHP , HP);

        TargetLayer = _PlayerMessage.TargetLayer;
        Attack_Pos.SetAttackPosInfo(this);

        Index = _PlayerMessage.GetSoldierListCount();

        // Data values are scaled down. AS 1000 becomes an interval of 1.0, compared against
        // AtkTimer, which grows by seconds × GameSpeed. MS 20 becomes 0.02 units per frame in
        // MoveControl at GameSpeed 1.
        AS *= 0.001f;
        MS *= 0.001f;

        // Base values are taken after the building bonus and scaling, so ResetBuffect returns to
        // these rather than to the raw data.
        BaseAD = AD;
        BaseAS = AS;
        BaseMS = MS;

        // Starting at 95 % of the interval makes the first swing come soon after a target enters
        // range: with AS 1.0, only 0.05 more is needed.
        AtkTimer = AS* 0.95f;

        Move_Control.SetMove(MS , Dir);

        Camp = _PlayerMessage.Camp;
        name = Camp + "_" + Index;
        Atk_Audio = Resources.Load<AudioClip>("Audio/" + AtkAudio);
        if(Atk_Audio == null){
            Atk_Audio = Resources.Load<AudioClip>("Audio/CatAtkTest");
        }
        Die_Audio = Resources.Load<AudioClip>("Audio/CatDie");

    }

    private void Update(){
        // Detection pauses during an attack and after death, while BehaviorStatusControl keeps
        // running so the attack or die clip can finish.
        if(CurrentHP > 0 && BehaviorStatus != 2)
            AttackDetection();
        BehaviorStatusControl();
    }

    private void AttackDetection(){
        // Cast distance 0 makes this an overlap test with a circle of radius Dist, 0.5 above the
        // feet. Only the single collider that CircleCast returns is considered.
        RaycastHit2D AtkTarget = Physics2D.CircleCast(transform.position + new Vector3(0 , 0.5f , 0), Dist, Vector2.up, 0f, TargetLayer);

        if (AtkTarget.collider != null)
        {
            if (AtkTarget.collider.gameObject.GetComponent<Soldier>() != null)
            {
                if(AtkTarget.collider.gameObject.GetComponent<Soldier>().CurrentHP < 1){
                    SetMove();
                }
                else{
                    if (BehaviorStatus != 2)
                        AtkTimer += Time.deltaTime * Game_Message.GameSpeed;
                    if (AtkTimer >= AS) {
                        AtkTimer = 0;
                        SetAttack();
                    }else if(BehaviorStatus == 1){
                        SetIdle();
                    }
                }
            }
            else if (AtkTarget.collider.gameObject.GetComponent<Castle>() != null)
            {
                if (AtkTarget.collider.gameObject.GetComponent<Castle>().CurrentHP < 1)
                {
                    SetIdle();
                    // With the castle down, the soldier idles and disables itself, so Update and
                    // all further detection stop.
                    enabled = false;
                }
                else
                {
                    if (BehaviorStatus != 2)
                        AtkTimer += Time.deltaTime * Game_Message.GameSpeed;
                    if (AtkTimer >= AS)
                    {
                        AtkTimer = 0;
                        SetAttack();
                    }
                    else if (BehaviorStatus == 1)
                    {
                        SetIdle();
                    }
                }
            }
        }
        else
        {
            SetMove();
        }
    }

    private void BehaviorStatusControl(){

        switch(BehaviorStatus){
            case 0:
                Idle();
                break;
            case 1:
                Move();
                break;
            case 2:
                // IsAtking makes the damage land once per swing, even though this check repeats
                // every frame.
                if(Animation_Control.IsAnimationEnd(0.45f) && IsAtking)
                {
                    IsAtking = false;
                    Attack();
                }
                if (Animation_Control.IsAnimationEnd(0.97f) && IsAtking == false)
                {
                    SetIdle();
                }
                break;
            case 3 :
                if(Animation_Control.IsAnimationEnd(0.97f)){
                    Die();
                }
                break;           
        }
    }

    public void SetBulidBuff() {
        // Level n adds n percent, so HP 200 with level 5 gains 10 and becomes 210.
        HP += (HP * Player_Message.DBPlayer_Info.Building_1_Level / 100);
        AD += (AD * Player_Message.DBPlayer_Info.Building_2_Level / 100);
    }

    public void SetData(){
        Data_Control = FindObjectOfType<DataControl>();
        CharacterData tempCharacterData = Data_Control.GetCharacterData(ID);
        SetCharacterInfo(tempCharacterData);
    }

    private void SetCollider(){
        Col2D = gameObject.AddComponent<CircleCollider2D>();
        // The radius is half the height, floored to two decimals: a height of 1.237 gives 0.61.
        float tempRadius = Mathf.Floor(Heigth / 2 * 100) / 100;
        Col2D.offset = new Vector2(0 , 0.5f);
        Col2D.radius = tempRadius;
        Col2D.isTrigger = true;
    }

    private void SetHeigth(){
        Heigth = gameObject.GetComponent<MeshRenderer>().bounds.size.y;
    }

    public float GetHeigth(){
        return Heigth;
    }

    public void SetIdle(){
        BehaviorStatus = 0;
        Move_Control.enabled = false;
    }

    public void Idle(){
        Animation_Control.setAnim("Idle");
        Move_Control.enabled = false;
    }

    public void SetMove(){
        BehaviorStatus = 1;
    }

    public void Move(){
        // Called every frame while walking. setAnim returns early once Walk plays, and SetMove
        // re-enables MoveControl with the current MS, so speed buffs apply at once.
        Animation_Control.setAnim("Walk" , MS);
        Move_Control.SetMove(MS , Dir);
    }

    public void SetAttack(){
        AudioControl.AudioPlay(Atk_Audio, 0.5f);
        Animation_Control.setAnim("Atk" , AS);
        IsAtking = true;
        if(BehaviorStatus != 2)
            BehaviorStatus = 2;
    }

    public void Attack(){
        Attack_Pos.Damge();
    }

    public void SetDie(){
        BehaviorStatus = 3;
        Animation_Control.setAnim("Die");
        Move_Control.enabled = false;
        // With the collider off, enemy detection casts and AttackPos casts no longer find this
        // soldier.
        GetComponent<Collider2D>().enabled = false;
        AudioControl.AudioPlay(Die_Audio);
    }

    public void Hurt(int Value){
        CurrentHP -= Value;
        if(CurrentHP <= 0){
            CurrentHP = 0;
            SetDie();
        }
        HP_Display.HPDisplayValueChage(CurrentHP, HP);
        Color_Control.HurtColor();
    }

    public void Die(){
        RemoveComponent();
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    public void SetPause(float _Value) {
        Animation_Control.SetTimeScale(_Value);
    }

    public void SetComponent(){
        Animation_Control = gameObject.AddComponent<AnimationControl>();
        Color_Control = gameObject.AddComponent<ColorControl>();
        Move_Control = gameObject.AddComponent<MoveControl>();
        Status_Control = gameObject.AddComponent<StatusControl>();
    }

    public void RemoveComponent(){
        Destroy(Animation_Control);
        Destroy(Color_Control);
        Destroy(Move_Control);
        Destroy(Status_Control);
    }

    public void SetPos(Vector3 _Pos){
        float NewYPos = Random.Range(-1.8f , -2.2f);
        // Picks a random depth lane with y between −2.2 and −1.8 and z = y + 2, so y −2.2 gives z
        // −0.2.
        transform.position = _Pos + new Vector3(0 , NewYPos, NewYPos + 2);

        // Scale follows the lane, and the sign set by SetDir is kept. y −2.15 keeps size 1, −2.2
        // grows to about 1.02 and −1.8 shrinks to about 0.84.
        float tempSize = Mathf.Abs(NewYPos / 2.15f);
        transform.localScale = transform.localScale * tempSize;
    }

    public void SetDir(){
        Dir = Player_Message.Camp == 0 ? 1 : -1;
        transform.localScale = new Vector3(Dir , 1 , 1);
    }

    public int GetDir(){
        return transform.localScale.x > 0 ? 1 : -1;
    }

    public void setBuff(Skill _skill)
    {
        Status_Control.SetStatus(_skill.ID , _skill.Value, _skill.LV);
    }

    /// <summary>
    /// Each call compounds on the current value. Mode 1 shortens the interval: AS 1 s with 0.2
    /// becomes 0.8 s. Mode 0 hands the new AD to AttackPos and mode 2 calls Move for a walking
    /// soldier, so the new damage or speed applies right away.
    /// </summary>
    public void SetBuffEffect(int _Mode , float _Value){
        switch (_Mode)
        {
            case 0:
                // AD is truncated: 15 with 0.1 gives 16.5, which is stored as 16.
                AD = (int)(AD + AD * _Value);
                Attack_Pos.SetAttackPosInfo(this);
                break;
            case 1:
                AS = AS - (AS * _Value);
                break;
            case 2:
                MS = (MS + (MS * _Value));
                if (BehaviorStatus == 1) Move();
                break;
        }
    }

    /// <summary>
    /// Restores the Base value for the mode whatever _Value is, which undoes every stacked buff of
    /// that kind at once.
    /// </summary>
    public void ResetBuffect(int _Mode , float _Value){
        switch (_Mode)
        {
            case 0:
                AD = BaseAD;
                // AttackPos holds its own copy of the damage, so it is refreshed whenever AD
                // changes.
                Attack_Pos.SetAttackPosInfo(this);
                break;
            case 1:
                AS = BaseAS;
                break;
            case 2:
                MS = BaseMS;
                break;
        }
    }

    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            if (t.gameObject.name == withName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 0.5f, 0.25f, 0.5f);
        Gizmos.DrawSphere(transform.position + new Vector3(0, 0.5f, 0), Dist * Dir);
    }
}
