/*
 * Timed stat change placed on a Soldier: init takes the soldier's game and data objects, turns
 * value and level into an amount and applies it, then Update counts game-speed-scaled time and,
 * after ten units, reverts that same mode and amount and removes the component.
 */
using UnityEngine;

public class Buff : IStatus
{
    private GameMessage Game_Message;
    private DataControl Data_Control;
    private int Level;
    //目前狀態的時間
    private float CurrentTimer;
    //狀態持續的時間
    private float StatusTime;
    //目前屬性
    private Soldier Target;

    void Update ()
    {
        CurrentTimer += Time.deltaTime * Game_Message.GameSpeed;
        if (CurrentTimer >= StatusTime)
        {
            RemoveBuff();
            Destroy(this);
        }
    }

    public void init(int _Mode, int _Value,int _Level)
    {
        Target = GetComponent<Soldier>();
        Game_Message = Target.Game_Message;
        Data_Control = Target.Data_Control;
        StatusMode = _Mode;
        StatusTime = 10;
        StatusValue = Data_Control.GetStatusValue(_Value, _Level);
        Target.SetBuffEffect(StatusMode, StatusValue);
    }

    public void RemoveBuff()
    {
        Target.ResetBuffect(StatusMode, StatusValue);
    }
}
