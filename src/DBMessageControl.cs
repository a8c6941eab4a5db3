/*
 * Sends the game's server requests as coroutines doing HTTP GET, and passes each raw response text
 * to a caller's callback. Nearly every method runs the same path: set IsLoading, usually show the
 * LoadingViwe overlay, MD5-sign ApiKey, AppID, the request's ids and a timestamp, format the URL,
 * and yield on a WWW download. It then either opens Dialog_View with a failure message or invokes
 * the callback, and finally clears IsLoading and hides the overlay. Nothing is sent until the
 * returned IEnumerator is started, for example through DelegateIEnumerator. IsLoading is one
 * shared flag, so with overlapping requests it turns false when any one of them finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Security.Cryptography;
using Tunny;

public class DBMessageControl : MonoBehaviour {

	/// <summary>
	/// True from the start of a request until its response has been handled. Other objects can poll
	/// this flag to avoid starting actions while a request is running.
	/// </summary>
	public bool IsLoading = false;
	/// <summary>
	/// Dialog shown on any network error. It must be assigned, because every error branch activates
	/// it without a null check.
	/// </summary>
	public Dialog_View Dialog_View;

	public string AppID = "kittygo";
	/// <summary>
	/// Concatenated at both ends of each signed string and hashed into sign. It is never written
	/// into a URL itself.
	/// </summary>
	public string ApiKey = "YOUR_API_KEY";
	public string Uid = "1000006";

	void Start() {
		// Keeps this object, and any coroutines it is running, alive across scene loads, so a
		// request that starts before a scene change still completes.
		DontDestroyOnLoad(gameObject);
	}

	void tempFun(string temp) {}

	/// <summary>
	/// Starts a request coroutine on this persistent object. A request started this way outlives
	/// the caller being disabled or destroyed.
	/// </summary>
	public void DelegateIEnumerator(IEnumerator func) {
		StartCoroutine(func);
	}

	#region 玩家資料
	/// <summary>
	/// Fetches member info for _Uid. Unlike most requests it does not show the loading overlay. The
	/// signed string is ApiKey + AppID + _Uid + timestamp + ApiKey: with AppID "kittygo", uid
	/// "1000006" and timestamp T, it is the key, then "kittygo1000006T", then the key again.
	/// </summary>
	public IEnumerator DataLoad(Action<string> callback, string _Uid) {

		IsLoading = true;

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		// {0} becomes the path segment and {1} the fn query value. The same timestamp property
		// that went into sign is formatted again as ts.
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"userinfo", "MemberInfo", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		// The callback runs only on success. On error the caller is never called back, so it must
		// not wait for a reply.
		if ( !string.IsNullOrEmpty(www.error) ) {

			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:接收玩家資料");

		} else {
			// Invoked with no null check, so callback must be non-null here and in the other
			// methods that call it directly.
			callback(www.text);
		}

		IsLoading = false;

	} 
	#endregion

	#region 搜尋戰鬥對象
	/// <summary>
	/// Requests an opponent for _Uid, with the loading overlay shown for the whole request.
	/// </summary>
	public IEnumerator FindEnemyData(Action<string> callback, string _Uid) {

		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"rival", "GetRival", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:尋找敵人資料");
		} else {
			callback(www.text);
		}


		IsLoading = false;
		LoadingViwe.HideLoading();

	}
	#endregion

	#region 戰鬥獎勵計算
	/// <summary>
	/// _Result is sent as the fn value, so the caller picks the server function that reports the
	/// outcome. The signed string places _Uid before _EnemyUid, matching the order of the uid and
	/// rival query values. A null callback is allowed here.
	/// </summary>
	public IEnumerator FightResult(Action<string> callback, string _Uid, string _EnemyUid, string _Result) {
		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + _EnemyUid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&rival={4}&ts={5}&sign={6}",
			"challenge", _Result, AppID, _Uid, _EnemyUid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:戰鬥勝敗處理");
		} else {
			if ( callback != null )
				callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();

	}
	#endregion

	#region 搜尋偷竊目標
	/// <summary>
	/// Requests the list of players _Uid may steal from.
	/// </summary>
	public IEnumerator FindStealTargets(Action<string> callback, string _Uid) {

		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"selsteal", "GetSteal", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得偷竊對象");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 從目標裡偷竊
	/// <summary>
	/// Sends the steal action against _TargetUid in the rival query value. The signed string
	/// includes both uids, player first.
	/// </summary>
	public IEnumerator StealTarget(Action<string> callback, string _Uid, string _TargetUid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + _TargetUid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&rival={4}&ts={5}&sign={6}",
			"steal", "StealResult", AppID, _Uid, _TargetUid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:執行偷竊行為");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 搜尋復仇目標
	/// <summary>
	/// Requests the revenge list for _Uid.
	/// </summary>
	public IEnumerator FindRevengeTargets(Action<string> callback, string _Uid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"revenge", "Revenge", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得仇人名單");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 
	/// <summary>
	/// Here the uid query value is _TargetUid and the extra rid value is _Rid. The signed string
	/// includes _TargetUid but not _Rid.
	/// </summary>
	public IEnumerator RevengeTarget(Action<string> callback, string _TargetUid, string _Rid) {
		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _TargetUid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&rid={3}&uid={4}&ts={5}&sign={6}",
			"rival", "GetRevenge", AppID, _Rid, _TargetUid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:執行復仇");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 訊息列表
	/// <summary>
	/// Requests the mailbox message list for _Uid.
	/// </summary>
	public IEnumerator GetMailMessage(Action<string> callback, string _Uid) {
		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"message", "MessageList", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得信箱資訊表列");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 公告列表
	/// <summary>
	/// Requests the notice list. It is signed the same way as the mailbox request and differs only
	/// in fn.
	/// </summary>
	public IEnumerator GetNoticeMessage(Action<string> callback, string _Uid) {
		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"message", "NoticeList", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得公告表列並回傳");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 訊息讀取
	/// <summary>
	/// Requests one message by Mid. Only _Uid and the timestamp enter the signed string, and Mid is
	/// sent as the mid query value.
	/// </summary>
	public IEnumerator GetNoticeInfo(Action<string> callback, string _Uid, string Mid) {

		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&mid={4}&ts={5}&sign={6}",
			"message", "GetMessage", AppID, _Uid, Mid, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:訊息");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();

	}
	#endregion

	#region 更新當前卡牌組
	/// <summary>
	/// Sends the current card formation. It takes no callback and ignores the response body, so
	/// only a connection error is reported. _FightCardList is placed into the query unchanged and
	/// must already be URL-safe.
	/// </summary>
	public IEnumerator ReturnCurrentCardList(string _Uid, string _FightCardList) {

		IsLoading = true;
		LoadingViwe.ShowLoading();

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&format={4}&ts={5}&sign={6}",
			"formation", "UpdFormation", AppID, _Uid, _FightCardList, Tunny.Timer.timer.GetTimeStamp, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:回傳當前牌組資訊");
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 更新附屬建築物

	/// <summary>
	/// fn is "UpdBuilding" followed by _index, so _index 2 sends fn=UpdBuilding2. gold is in both
	/// the signed string and the URL. On success the callback gets the response together with
	/// _index and gold, so the caller can apply the upgrade locally.
	/// </summary>
	public IEnumerator ReturnUpdBuilding(Action<string, int, int> callback, string _Uid, int _index, int gold) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + gold + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&gold={4}&ts={5}&sign={6}",
			"UpdBuilding", "UpdBuilding"+_index.ToString(), AppID, _Uid, gold, Tunny.Timer.timer.GetTimeStamp, sign
		);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:回傳建築物升級請求");
		} else {
			callback( www.text, _index, gold );
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region 

	/// <summary>
	/// Coin is AddCoin + |LessCoin|, and fn picks add when AddCoin &gt; 0, else subtract when
	/// LessCoin != 0, else "Null". With AddCoin 0 and LessCoin -30: Coin is 30, fn is LesGoldCoin,
	/// and the local update is Change_GoldCoin("-", 30). With AddCoin 10 and LessCoin 5: Coin is 15
	/// and fn is AddGoldCoin.
	/// </summary>
	public IEnumerator AddCoin(Action<string> callback, string _Uid, int AddCoin, int LessCoin = 0, MyInfo myinfo = null) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();

		int Coin = AddCoin + Math.Abs( LessCoin );

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Coin + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string fn   = AddCoin > 0 ? "AddGoldCoin" : Math.Abs(LessCoin)>0 ? "LesGoldCoin" : "Null";
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&coin={4}&ts={5}&sign={6}",
			"coin", fn, AppID, _Uid, Coin, Tunny.Timer.timer.GetTimeStamp, sign
		);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:金幣增加");
		} else {

			if ( callback != null )
				callback(www.text);

			// The local balance changes only after the server call succeeds. The result of
			// Change_GoldCoin is passed to MyInfo_Delegate, and this step is skipped when myinfo
			// is null.
			if ( myinfo != null ) {
				myinfo.MyInfo_Delegate( myinfo.Change_GoldCoin( AddCoin>0 ? "+" : Math.Abs(LessCoin)>0 ? "-" : "", AddCoin>0 ? AddCoin : Math.Abs(LessCoin)>0 ? -LessCoin : 0 ) );
			}
		}
		
		
		IsLoading = false;

		LoadingViwe.HideLoading();
	}

	/// <summary>
	/// Same flow as AddCoin, but for cat coins. fn is AddCatCoin or LesCatCoin, and the local
	/// update goes through Change_CatCoin.
	/// </summary>
	public IEnumerator AddCatCoin(Action<string> callback, string _Uid, int AddCatCoin, int LessCatCoin = 0, MyInfo myinfo = null) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		int Coin = AddCatCoin + Math.Abs( LessCatCoin );
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Coin + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string fn   = AddCatCoin > 0 ? "AddCatCoin" : Math.Abs(LessCatCoin)>0 ? "LesCatCoin" : "Null";
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&coin={4}&ts={5}&sign={6}",
			"coin", fn, AppID, _Uid, Coin, Tunny.Timer.timer.GetTimeStamp, sign
		);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:貓幣增加");
		} else {
			
			if ( callback != null )
				callback(www.text);
			
			if ( myinfo != null ) {
				myinfo.MyInfo_Delegate
				(
					myinfo.Change_CatCoin(
						AddCatCoin>0 ? "+" : Math.Abs(LessCatCoin)>0 ? "-" : "", 
						AddCatCoin>0 ? AddCatCoin : Math.Abs(LessCatCoin)>0 ? -LessCatCoin : 0 
						)
					);


			}
		}
		
		IsLoading = false;

		LoadingViwe.HideLoading();
	}

	/// <summary>
	/// Identical to AddCatCoin, except that every parameter is required and the overlay shown at
	/// the start is not hidden at the end. The overlay stays up until some other code hides it.
	/// </summary>
	public IEnumerator AddCatCoin_Loading(Action<string> callback, string _Uid, int AddCatCoin, int LessCatCoin, MyInfo myinfo) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		int Coin = AddCatCoin + Math.Abs( LessCatCoin );
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Coin + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string fn   = AddCatCoin > 0 ? "AddCatCoin" : Math.Abs(LessCatCoin)>0 ? "LesCatCoin" : "Null";
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&coin={4}&ts={5}&sign={6}",
			"coin", fn, AppID, _Uid, Coin, Tunny.Timer.timer.GetTimeStamp, sign
			);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:貓幣增加");
		} else {
			
			if ( callback != null )
				callback(www.text);
			
			if ( myinfo != null ) {
				myinfo.MyInfo_Delegate
				(
					myinfo.Change_CatCoin(
						AddCatCoin>0 ? "+" : Math.Abs(LessCatCoin)>0 ? "-" : "", 
						AddCatCoin>0 ? AddCatCoin : Math.Abs(LessCatCoin)>0 ? -LessCatCoin : 0 
						)
					);
			}
		}
		
		IsLoading = false;
	}
	#endregion

	#region 精力溢出的時間戳

	/// <summary>
	/// Uses the caller's _Ts in both the signed string and the ts query value instead of the shared
	/// timer, and shows no overlay. EnergyValue is AddEnergy + |LessEnergy|. For example, AddEnergy
	/// 5 sends fn=UpdEnergyP with energy=5 and then applies Change_Energy("+", 5).
	/// </summary>
	public IEnumerator SetEnergyAndTs(Action<string> callback, string _Uid, string _Ts, int AddEnergy, int LessEnergy = 0) {

		IsLoading = true;

		string fn   = AddEnergy > 0 ? "UpdEnergyP" : Math.Abs(LessEnergy)>0 ? "UpdEnergyM" : "Null";
		int EnergyValue = AddEnergy + Math.Abs(LessEnergy);

		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + EnergyValue + _Ts + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&energy={4}&ts={5}&sign={6}",
			"energy", fn, AppID, _Uid, EnergyValue, _Ts, sign
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:回傳精力與時間戳");
		} else {

			if ( callback != null )
				callback(www.text);

			// The local energy update goes to MainManager.Manager.MyInfo and is skipped when no
			// MainManager.Manager exists.
			if ( MainManager.Manager != null ) {
				MainManager.Manager.MyInfo.MyInfo_Delegate
				(
					MainManager.Manager.MyInfo.Change_Energy( 
						AddEnergy>0 ? "+" : Math.Abs(LessEnergy)>0 ? "-" : "", 
						AddEnergy>0 ? AddEnergy : Math.Abs(LessEnergy)>0 ? -LessEnergy : 0 
						)
					);
			}

		}
	
		IsLoading = false;
	}
	#endregion

	#region 排行榜數值
	/// <summary>
	/// Fetches the trophy ranking for _Uid.
	/// </summary>
	public IEnumerator GetRankCup(Action<string> callback, string _Uid) {

		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"ranking", "RankCup", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
		);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得獎杯總排行榜");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}

	/// <summary>
	/// Fetches the star ranking. It is signed like GetRankCup and differs only in fn.
	/// </summary>
	public IEnumerator GetRankStar(Action<string> callback, string _Uid){
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid={2}&uid={3}&ts={4}&sign={5}",
			"ranking", "RankStar", AppID, _Uid, Tunny.Timer.timer.GetTimeStamp, sign
			);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:取得星數總排行榜");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region

	/// <summary>
	/// Sends only appid and uid, with no fn, ts or sign.
	/// </summary>
	public IEnumerator GetFirends(Action<string> callback, string _Uid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?appid={1}&uid={2}",
			"FBFriends", AppID, _Uid
			);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:好友名單");
		} else {
			
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region one HP
	
	/// <summary>
	/// The appid value is written into the URL text rather than taken from AppID, while the signed
	/// string still uses AppID. _Fbid is sent but is not signed.
	/// </summary>
	public IEnumerator SendOneHP(Action<string> callback, string _Uid, string _Fbid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid=kittygo&uid={2}&fbid={3}&ts={4}&sign={5}",
			"sendHP", "OneHP", _Uid, _Fbid, Tunny.Timer.timer.GetTimeStamp, sign
			);
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:版本確認");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}

	/// <summary>
	/// Batch version of SendOneHP with no fbid. Only _Uid and the timestamp are signed.
	/// </summary>
	public IEnumerator SendBatHP(Action<string> callback, string _Uid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid=kittygo&uid={2}&ts={3}&sign={4}",
			"sendHP", "BatHP", _Uid, Tunny.Timer.timer.GetTimeStamp, sign
			);
		
		WWW www = new WWW(Url);
		
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:版本確認");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion

	#region reci HP
	
	/// <summary>
	/// Mirrors SendOneHP under the receiveHP path. _Fbid is sent unsigned and the appid value is
	/// fixed text.
	/// </summary>
	public IEnumerator ReceiveOneHP(Action<string> callback, string _Uid, string _Fbid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid=kittygo&uid={2}&fbid={3}&ts={4}&sign={5}",
			"receiveHP", "OneHP", _Uid, _Fbid, Tunny.Timer.timer.GetTimeStamp, sign
			); 
		
		
		
		WWW www = new WWW(Url);
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:版本確認");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	
	/// <summary>
	/// Batch receive, with the same signing as SendBatHP.
	/// </summary>
	public IEnumerator ReceiveBatHP(Action<string> callback, string _Uid) {
		
		IsLoading = true;
		LoadingViwe.ShowLoading();
		
		string sign = LoginMD5.Md5Sum(ApiKey + AppID + _Uid + Tunny.Timer.timer.GetTimeStamp + ApiKey);
		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/?fn={1}&appid=kittygo&uid={2}&ts={3}&sign={4}",
			"receiveHP", "BatHP", _Uid, Tunny.Timer.timer.GetTimeStamp, sign
			);
		
		WWW www = new WWW(Url);
		
		yield return www;
		
		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:版本確認");
		} else {
			callback(www.text);
		}
		
		IsLoading = false;
		LoadingViwe.HideLoading();
	}
	#endregion



	#region 版本更新
	/// <summary>
	/// Plain GET with no appid, uid or signature.
	/// </summary>
	public IEnumerator GetVersion(Action<string> callback) {

		IsLoading = true;
		LoadingViwe.ShowLoading();

		string Url = string.Format(
			"http://games.kittygo.example/api/kittygo/{0}/",
			"ver"
		);

		WWW www = new WWW(Url);
		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Dialog_View.gameObject.SetActive(true);
			Dialog_View.Show_Dialog("連線失敗:版本確認");
		} else {
			callback(www.text);
		}

		IsLoading = false;
		LoadingViwe.HideLoading();
	}

	#endregion
}
