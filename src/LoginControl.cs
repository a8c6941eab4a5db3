/*
 * Drives the startup sequence. After a logo, editor builds load the player by the configured Uid,
 * while Android builds log in through the login SDK, whose callback stores the user id and loads
 * the player. Both paths then fetch the server version. An exact match plays the intro and loads
 * StartPage; otherwise an update dialog is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using DajiaGame;
using LitJson;
using UnityEngine.UI;
using Tunny;
using UnityEngine.Events;

public class LoginControl : MonoBehaviour
{
    public GameObject LogoObj;
    public GameObject StartMovie;
    public LoadControl Load_Control;
    public GameObject LoadingObj;

    PlayerMainMessage PlayerMain_Message;
    DBMessageControl DBMessage_Control;
    BelugaActivity Beluga_Activity;

    public bool Success;
    public byte[] GameLogobytes;

    void Awake()
    {
        // The logo texture is encoded to PNG once so the bytes can be passed to the SDK's login
        // call.
        GameLogobytes =  LogoTexture.EncodeToPNG(); 
        PlayerMain_Message = FindObjectOfType<PlayerMainMessage>();
        DBMessage_Control = FindObjectOfType<DBMessageControl>();
        Beluga_Activity = FindObjectOfType<BelugaActivity>();

        // The SDK is initialised with the app id and key here, before any login is attempted from
        // Start.
        DJBeluga.GetInstance().Init(
            DBMessage_Control.AppID,
            DBMessage_Control.ApiKey
            );

    }

    void Start()
    {
        StartCoroutine(PlayLogoAnim(1.5f));
    }
    IEnumerator PlayLogoAnim(float WaitTimer)
    {
        yield return new WaitForSeconds(WaitTimer);
        LogoObj.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        LogoObj.SetActive(false);

        //如果是自己的開發測試功能
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            PlayerMain_Message.GetPlayer_Info(DBMessage_Control.Uid);//取得玩家資料
            GetVersion();
        }
        else if (Application.platform == RuntimePlatform.Android)//Android
        {
            LoginBeluga();
        }

    }

    // 客戶端會員登入
    public void LoginBeluga()
    {
        string bundleIDs = "com.SolraVia.KittyGO";
        bool useOriginalImage = false;
        string alertTitle = "Warnings";
        string alertMsg = "server in maintain...";
        // The login result arrives asynchronously in LoginCallBack.
        DJBeluga.GetInstance().AuthClient(DBMessage_Control.AppID, DBMessage_Control.ApiKey, GameLogobytes, bundleIDs, useOriginalImage, alertTitle, alertMsg, LoginCallBack, null);
    }
   
    // 驗證值與取得個人資料完成後返回
    public void LoginCallBack(string msg, Action action)
    {
        LoginData Login_Data = JsonMapper.ToObject<LoginData>(msg);
        // Success is set only for the three known login functions, and a Facebook login also
        // requests the friends list.
        switch (Login_Data.function)
        {
            case "MemberLogin":
                Success = true;
                Debug.Log("LoginCallBack: BelugaLogin");
                break;

            case "GoogleLogin":
                Success = true;
                Debug.Log("LoginCallBack: GoogleLogin");
              
                break;

            case "FacebookLogin":
                Success = true;
                DJBeluga.GetInstance().fbLoadFriendsList();
                Debug.Log("LoginCallBack: FacebookLogin");
                break;
        }

        if (Success)
		{
            // The uid is stored as a string on DBMessageControl so later requests use this player.
            DBMessage_Control.Uid = Login_Data.uid.ToString();
            PlayerMain_Message.GetPlayer_Info(DBMessage_Control.Uid);//取得玩家資料
            PlayerMain_Message.Logindata = Login_Data ;
            GetVersion();
        }
    }

	private void GetVersion()
	{
		// The server version arrives as JSON and is checked in CheckVersion.
		StartCoroutine(DBMessage_Control.GetVersion(
			(Value) => {
				CheckVersion(Value);
				return;
			}
		));
	}


	public void CheckVersion(string _Ver)
	{
		var verData = JsonMapper.ToObject<VerDataClass>(_Ver);
		string NowVer = Application.version;
		// This is plain string equality with Application.version, so any difference in format
		// counts as a mismatch.
		if (verData.ver == NowVer)
		{
            StartCoroutine(PlayStartMovie(0.1f));
            // The IsFirst preference is set to 1 on the first match, so the full-screen movie
            // plays only while the saved flag is still 0.
            if (PlayerPrefs.GetInt("IsFirst") == 0)
            {
                PlayerPrefs.SetInt("IsFirst", 1);
                Handheld.PlayFullScreenMovie("CatMovie.avi", Color.black, FullScreenMovieControlMode.Hidden);
            }
            
			
		}
		else
		{
            Dialog_View.gameObject.SetActive(true);
			// The dialog's button callback opens an external page in the browser.
			Dialog_View.Show_Dialog("版本不符合請更新新版本", () => {
				Application.OpenURL("http://unity3d.com/");
				return;
			}
			);
		}
		
	}
    /// <summary>
    /// 開始播放影片
    /// </summary>
    /// <param name="WaitTimer"></param>
    /// <returns></returns>
    IEnumerator PlayStartMovie(float WaitTimer)
    {
        yield return new WaitForSeconds(WaitTimer);
        StartMovie.SetActive(true);
        // The total wait before StartPage is about 2.1 s after a version match.
        StartCoroutine(LoadingData(2.0f));
    }

    IEnumerator LoadingData(float WaitTimer)
    {
        yield return new WaitForSeconds(WaitTimer);
        
        SceneManager.LoadScene("StartPage");
    }

    public Tunny.Dialog_View Dialog_View;
    public Texture2D LogoTexture;

    /// <summary>
    /// Shape of the version reply; only ver is read here.
    /// </summary>
    public class VerDataClass
    {
        public string ver;
        public string url;
        public int total;
    }
}
/// <summary>
/// Shape of the SDK's login reply as parsed by JsonMapper; uid and function are the fields read
/// here.
/// </summary>
[System.Serializable]
public class LoginData
{
    public int uid { get; set; }

    public string name { get; set; }

    public string mail { get; set; }

    public string PhotoURL { get; set; }

    public string QuickReg { get; set; }

    public string Quickpw { get; set; }

    public int code { get; set; }

    public string message { get; set; }

    public int dbstutes { get; set; }

    public string function { get; set; }

}
