/*
 * Abstract component base giving status effects a mode code and a numeric value.
 */
using UnityEngine;

public abstract class IStatus : MonoBehaviour
{
    //效果種類
    public int StatusMode;
    //效果數值
    public float StatusValue;
}
