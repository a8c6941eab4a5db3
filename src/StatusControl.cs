/*
 * Turns a status ID into a mode through the soldier's DataControl and attaches a new Buff on each
 * call; CurrentBuff keeps only the latest one.
 */
using UnityEngine;

public class StatusControl : MonoBehaviour
{
    private Buff CurrentBuff;
    private DataControl Data_Control;

    public void SetStatus(int _ID,int _Value,int _Lv)
    {
        Soldier target = GetComponent<Soldier>();
        Data_Control = target.Data_Control;
        int _StatusMode = Data_Control.GetStatusMode(_ID);
        CurrentBuff = gameObject.AddComponent<Buff>();
        CurrentBuff.init(_StatusMode,_Value,_Lv);
    }
}
