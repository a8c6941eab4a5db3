/*
 * Starts a match from the lobby. It asks the server for an opponent, hands the returned player
 * data to the enemy card holder, charges energy on the server, plays a short animation and then
 * loads the Play scene. Control passes through callbacks in a fixed order: ChageSceneToPlay,
 * SetEnemyDataAndPlay, the energy request, then the LessReturn coroutine.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using static Tunny.Timer;
using UnityEngine.SceneManagement;

public class ChageScene : MonoBehaviour {

    DBMessageControl DBMessage_Control;
    PlayerMainMessage PlayerMain_Message;
    EnergyInfo _EnergyInfo;

    public Animator animator;
    public GameObject LoadingObj;

    public MeshRenderer rend;
    public GameObject Log;
    Tunny.Dialog_View Dialog;
	// Use this for initialization
	void Start () {
        Dialog = Tunny.MainManager.Manager.Dialog_View;
        DBMessage_Control = FindObjectOfType<DBMessageControl>();
        PlayerMain_Message = FindObjectOfType<PlayerMainMessage>();
        // Creates the log object only when none exists yet, so entering this scene again does not
        // stack copies.
        if (FindObjectOfType<Log_Tunny>() == null)
        {
            Instantiate(Log,Vector3.zero,Quaternion.identity);
        }
	}
    void Update()
    {
    }
    public void ChageSceneToPlay()
    {
        LoadingObj.SetActive(true);
        LoadingObj.GetComponentInChildren<UnityEngine.UI.Text>().text = Tunny.MainManager.Manager.GetLanguage("FindEnemy");
        // The enemy lookup runs as a coroutine on the shared DBMessageControl, and its reply
        // string is handed on as JSON.
        StartCoroutine(DBMessage_Control.FindEnemyData((value) =>
        {
            SetEnemyDataAndPlay(value);
            return;
        }, DBMessage_Control.Uid));
    }
    void SetEnemyDataAndPlay(string msg)
    {
        // The check uses the locally cached energy and needs at least 5; below that a message
        // dialog is shown and the loading panel is hidden again.
        if (PlayerMain_Message.Player_Info.Energy >= 5)
        {
            EnemyCardListInfo EnemyCard = FindObjectOfType<EnemyCardListInfo>();
            var tempData = JsonMapper.ToObject<DBPlayerInfo>(msg);
            EnemyCard.SetEnemyData(tempData);
            EnemyCard.SetCharacterData(tempData);

            // The regeneration timestamp is reset only when this charge takes energy from 50 or
            // more to below 50. For example, 52 becomes 47 and stamps the current time, while 60
            // becoming 55 keeps the old stamp.
            if (PlayerMain_Message.Player_Info.Energy >= 50 && (PlayerMain_Message.Player_Info.Energy-5) < 50)
            {
                PlayerMain_Message.Energy_Time = timer.GetTimeStamp;
            }
            StartCoroutine(DBMessage_Control.SetEnergyAndTs((value) =>
            {
                StartCoroutine(LessReturn(value));
                return;
            }, DBMessage_Control.Uid, PlayerMain_Message.Energy_Time.ToString(), 0, 5));
        }
        else
        {
            print("Energy is < 5");
            Dialog.gameObject.SetActive(true);
            Dialog.Show_Dialog(Tunny.MainManager.Manager.GetLanguage("NoEnergy"));
            LoadingObj.SetActive(false);
        }
    }
    IEnumerator LessReturn(string json)
    {
        animator.gameObject.SetActive(true);
        animator.SetTrigger("FightLess");
        _EnergyInfo = JsonMapper.ToObject<EnergyInfo>(json);
        // Local energy is overwritten from the server reply only when no MainManager exists.
        if (Tunny.MainManager.Manager == null)
        {
            PlayerMain_Message.Player_Info.Energy = _EnergyInfo.energy;
        }
        yield return new WaitForSeconds(0.3f);
        // After a short delay the coroutine waits until the animator's base layer reaches the
        // state named Null, so the scene change follows the animation.
        yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Null"));
        // Below 50, the server's timestamp is handed to the timer so the energy check restarts
        // from it.
        if (_EnergyInfo.energy < 50)
        {
            timer.DelegateFunc(timer.CheckEnergy(_EnergyInfo.ts));
        }
		yield return new WaitForSeconds(0.3f);
        animator.gameObject.SetActive(false);
        SceneManager.LoadScene("Play");
        
    }
}
