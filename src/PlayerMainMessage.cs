/*
 * Loads the main-screen player record. GetPlayer_Info starts a DBMessageControl coroutine whose
 * callback parses the returned JSON with LitJson into a DBPlayerInfo. That record is then spread
 * into buildings, boxes, fight card indices, card rows and energy time, and the energy time goes
 * to the Tunny timer.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;


public class PlayerMainMessage : MonoBehaviour {
    public DBPlayerInfo Player_Info;

    public BoxClass Box_1;

    public BoxClass Box_2;

    public BoxClass Box_3;

    protected DBMessageControl DBMessage_Control;

    public BuildingClass Building_1_Level;

    public BuildingClass Building_2_Level;

    public BuildingClass Building_3_Level;

    public double Energy_Time;

    public List<int> Fight_Card = new List<int>();

    public List<DBCardInfo> CardDataList = new List<DBCardInfo>();

    public void GetPlayer_Info(string _Uid) {
        DBMessage_Control = FindObjectOfType<DBMessageControl>();
        DBMessage_Control.StartCoroutine(DBMessage_Control.DataLoad( (Value) => { SetPlayer_Info(Value); }  , _Uid));
    }

    public LoginData Logindata { get; set; }

    public void SetPlayer_Info(string _Json) {

        Player_Info = JsonMapper.ToObject<DBPlayerInfo>(_Json);

        SetPlayerMainMessage(Player_Info);
    }

    void SetPlayerMainMessage(DBPlayerInfo Player_Info) {

        Building_1_Level.SetBuildingData(Player_Info.Building_1_Level);
        Building_2_Level.SetBuildingData(Player_Info.Building_2_Level);
        Building_3_Level.SetBuildingData(Player_Info.Building_3_Level);

        Box_1.SetBoxData(Player_Info.Box1);
        Box_2.SetBoxData(Player_Info.Box2);
        Box_3.SetBoxData(Player_Info.Box3);

        //IMPORTANT
        string[] tempList = Player_Info.Fight_Card.Split('_');
        // Fight_Card is appended to and never cleared, so each load adds to what an earlier load
        // left.
        for (int i = 0; i < tempList.Length; i++) {
            Fight_Card.Add(int.Parse(tempList[i]));
        }

        CardDataList = Player_Info.rows;

        Energy_Time = Player_Info.Energy_Time;

        Tunny.Timer.timer.DelegateFunc( Tunny.Timer.timer.CheckEnergy(Energy_Time) );

    }
}


[Serializable]
public class BoxClass {
    public int Quality;

    public int Time;

    public int IsGet;

    /// <summary>
    /// Parses "quality_time_flag". "2_3600_N" gives Quality 2, Time 3600 and IsGet 0, and any flag
    /// other than N gives IsGet 1.
    /// </summary>
    public void SetBoxData(string _Data) {
        string[] tempList = _Data.Split('_');
        Quality = int.Parse(tempList[0]);
        Time = int.Parse(tempList[1]);

        IsGet = tempList[2].Equals("N") ? 0 : 1;
    }

}

[Serializable]
public class BuildingClass {

    public int AllLevel;
    public int Rank;
    public int Level;

    /// <summary>
    /// Splits a combined level into a rank and a level from 1 to 5 within that rank; 12 gives Rank
    /// 2 and Level 3.
    /// </summary>
    public void SetBuildingData(int _Data) {
        AllLevel = _Data;
        Rank = _Data/5;
        Level = _Data%5+1;
    }

}
