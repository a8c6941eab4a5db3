/*
 * Runs a one-minute battle. It shows a ready animation, counts down scaled by GameSpeed, and ends
 * the match either when a player calls GameOver or when time runs out. Ending reports the result
 * to the server and stores the coin and cup reward in ResultMessage for the lobby. The server
 * reply then decides whether a building is demoted with a camera move before ResultControl shows
 * the outcome. TargetCamp, DemoteIndex and tempAdornment_Control carry state from GameOver to the
 * delayed coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.UI;

public class GameMessage : MonoBehaviour {
    DBMessageControl DBMessage_Control;
    CameraMoveControl CameraMove_Control;
    ResultMessage Result_Message;
    public AdornmentControl tempAdornment_Control;

    public GameObject ReadyFightAnim;
    public Text SpeedTxt;

    /// <summary>
    /// These are delays in seconds for the ready animation, the start of the countdown, the
    /// demotion effect and the result panel.
    /// </summary>
    public float ReadyTime = 0.25f;
    public float StartTime = 3.0f;
    public float DemoteTime = 0.35f;
    public float ResultTime = 2.5f;
    float GameTime;
    public Text Time_Text;
    public bool IsStart;
    public float GameSpeed;

    public ResultControl Result;

    public int TargetCamp;
    /// <summary>
    /// PlayerA是自己 PlayerB是敵人
    /// </summary>
    public PlayerMessage PlayerA;
    public PlayerMessage PlayerB;

    public Text PauseButton_txt;
    bool IsEnergyTimeLevelUp;

    public AudioClip StartAudio;
    int DemoteIndex;

    public int TempCoin;
	// Use this for initialization
	void Start () {
        DBMessage_Control = GameObject.FindObjectOfType<DBMessageControl>();
        CameraMove_Control = GameObject.FindObjectOfType<CameraMoveControl>();
        Result_Message = GameObject.FindObjectOfType<ResultMessage>();

        StartAudio = Resources.Load<AudioClip>("Audio/Start");
        Time_Text.text = "01:00";
        GameTime = 60f;
        StartCoroutine(DelayShowReadyAnim(ReadyTime));
        // Both coroutines start together, so the ready animation appears after 0.25 s and is
        // hidden when play begins at 3 s.
        StartCoroutine(GameStart(StartTime));
        TempCoin = 0;
	}
	
    /// <summary>
    /// The getter returns GameTime, while the setter only formats the clock text from the value it
    /// receives and never stores it. For example, 59.6 shows as "0:59".
    /// </summary>
    public float GetTime
    {
        get{return GameTime;}
        set
        {
            Time_Text.text = "" + (int)(value / 60) + ":" + ((int)(value % 60)).ToString("00");
        }
    }
	// Update is called once per frame
	void Update () {
        if (IsStart)
        {
            // Subtracts scaled time from GameTime and pushes the new value through the setter; a
            // GameSpeed of 0 freezes the clock.
            GetTime = GameTime -= Time.deltaTime * GameSpeed;
            if (GetTime <= 0.0f)
            {
                IsStart = false;
                // On time-out, the player with the lower cast HP (or PlayerA on a tie) is passed
                // on, and that player's Camp decides the outcome.
                PlayerMessage Player =  PlayerA.GetCastCurrentHP() > PlayerB.GetCastCurrentHP() ? PlayerB : PlayerA;
                GameOver(Player,"timeOver");
            }
        }
        else
        {
            // After the match ends, this waits for the camera controller to be disabled, then
            // schedules demotion and the result once; disabling this component stops Update from
            // repeating it.
            if(!CameraMove_Control.enabled)
            {
                StartCoroutine(DelayDemote(DemoteTime));
                StartCoroutine(DelayResult(ResultTime));
                enabled = false;
            }
        }
	}

    IEnumerator DelayShowReadyAnim(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ReadyFightAnim.SetActive(true);
        AudioControl.AudioPlay(StartAudio);
    }
    IEnumerator DelayDemote(float waitTime)
    {
        
        yield return new WaitForSeconds(waitTime);
        tempAdornment_Control.Demote(DemoteIndex);
    }
    IEnumerator DelayResult(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Result.SetResult(TargetCamp);
    }
    public void SetSpeed(float Value)
    {
        GameSpeed = Value;
    }

    IEnumerator GameStart(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        ReadyFightAnim.SetActive(false);
        IsStart = true;
    }
    public void GameOver(PlayerMessage _Player)
    {
        IsStart = false;
        TargetCamp = _Player.Camp;
        tempAdornment_Control = _Player.Adornment_Control;
        // Camp 1 counts as a win; any other camp is a loss.
        string Winner = TargetCamp == 0 ? "Lose" : "WinY";
        StartCoroutine(DBMessage_Control.FightResult((_TXT) =>
        {
            LevelDown(_TXT);
        }, PlayerA.DBPlayer_Info.UID.ToString(), PlayerB.DBPlayer_Info.Rival.ToString(), Winner));

        if( TargetCamp == 1 )//如果勝利
        {
            // The win bonus is the enemy castle's DropCoin plus the player's own Building_1_Level.
            // For example, 30 + 5 = 35, so the stored reward is 1035 coins.
            StartCoroutine(DBMessage_Control.AddCoin(null,
                                                     PlayerA.DBPlayer_Info.UID.ToString(),
                                                     (PlayerB.MyCastle.DropCoin + PlayerA.DBPlayer_Info.Building_1_Level), 
                                                     0, null));
            TempCoin =(PlayerB.MyCastle.DropCoin + PlayerA.DBPlayer_Info.Building_1_Level);
        }
    
        if (Winner == "WinY")
        {
        
            Result_Message.SetResultMessage(1000 + TempCoin, 2);
        }
        else if (Winner == "Lose")
        {
            Result_Message.SetResultMessage(500, -1);
        }
        GameSpeed = 0.0f;
    }

    public void GameOver(PlayerMessage _Player,string tempStr)
    {
        IsStart = false;
        TargetCamp = _Player.Camp;
        GameSpeed = 0.0f;
        // Time-out uses the separate outcome code WinN, pays no castle bonus and schedules the
        // result at once instead of waiting for a demotion.
        string Winner = TargetCamp == 0 ? "Lose" : "WinN";
        StartCoroutine(DBMessage_Control.FightResult((_TXT) =>
        {
            TimerOverResult(_TXT);
        }, PlayerA.DBPlayer_Info.UID.ToString(), PlayerB.DBPlayer_Info.Rival.ToString(), Winner));
        StartCoroutine(DelayResult(0.0f));

        if (Winner == "WinN")
        {

            Result_Message.SetResultMessage(1000, 2);
        }
        else if (Winner == "Lose")
        {
            Result_Message.SetResultMessage(500, -1);
        }
    }

    void TimerOverResult(string _Txt)
    {
        FightResultData Data = JsonMapper.ToObject<FightResultData>(_Txt);
        PlayerMainMessage PlayingINfo = FindObjectOfType<PlayerMainMessage>();
        PlayingINfo.Player_Info.Steal = Data.steal;
    }
    void LevelDown(string _Txt)
    {
        FightResultData Data = JsonMapper.ToObject<FightResultData>(_Txt);
        PlayerMainMessage PlayingINfo = FindObjectOfType<PlayerMainMessage>();
        PlayingINfo.Player_Info.Steal = Data.steal;
       

        // Maps the building name from the server reply to an adornment index; any other value
        // means no demotion.
        switch (Data.BD)
        {
            case "Building_1_Level":
                DemoteIndex = 0;
                break;
            case "Building_2_Level":
                DemoteIndex = 1;
                break;
            case "Building_3_Level":
                DemoteIndex = 2;
                break;
            default:
                DemoteIndex = 3;
                break;
        }
        if (DemoteIndex < 3)
        {
            // Indices 0 to 2 move the camera to that adornment, and the result then comes from the
            // Update branch once the camera control is disabled.
            CameraMove_Control.OverMove(tempAdornment_Control.GetAdornmentPos(DemoteIndex));
        }
        else
        {
            StartCoroutine(DelayResult(0.0f));
        }
    }
    public void GamePause()
    {
        // Toggles between 0 and 1, so a game running at speed 2 resumes at 1 after a pause.
        GameSpeed = GameSpeed == 0 ? 1 : 0;
        PauseButton_txt.text = GameSpeed == 1.0f ? "Pause": "Play";
        PauseSoldier(GameSpeed);
    }
    public void PauseSoldier(float _Value)
    {
        PlayerA.setAllPause(_Value);
        PlayerB.setAllPause(_Value);
    }
    public void GameSpeedControl(int _Value)
    {
        GameSpeed = _Value;
        SpeedTxt.text = "" + GameSpeed + "倍速度";
    }
    public void BackToMain()
    {
        Application.LoadLevel("Main");
    }
}
public class FightResultData
{
    public string fn;
    public int uid;
    public int rival;
    public int steal;
    public string BD;
}
