using System.Collections.Generic;

/// <summary>
/// A player as the server sends it (userinfo, rival). Box1..Box3 are crates as
/// "quality_time_flag", Fight_Card the deck's card indices joined by '_', rows the owned cards.
/// </summary>
[System.Serializable]
public class DBPlayerInfo
{
    public int UID;
    /// <summary>
    /// The rival's UID when this is an enemy from GetRival.
    /// </summary>
    public int Rival;
    public string UserName;
    public int Star;
    public int Cup;
    public int Energy;
    public int GoldCoin;
    public int CatCoin;
    public int Steal;
    public int Tower_Level;
    public int Building_1_Level;
    public int Building_2_Level;
    public int Building_3_Level;
    public string Box1;
    public string Box2;
    public string Box3;
    public string Fight_Card;
    public double Energy_Time;
    public List<DBCardInfo> rows;
}
