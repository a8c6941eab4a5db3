/*
 * Serializable record holding a status mode and value, both as strings.
 */
using UnityEngine;

[System.Serializable]
public class StatusEffectData
{
    public string StatusMode;
    public string StatusValue;
}
