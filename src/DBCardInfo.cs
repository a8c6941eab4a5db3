/*
 * A serializable record of one card: its CID, level and Hold count.
 */
using UnityEngine;

[System.Serializable]
public class DBCardInfo {
    public int CID;
    public int CardLv;
    public int Hold;
}
