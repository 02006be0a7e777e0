/*
 * Gets a server Unix time and hands it to up to four registered callbacks, as mode 1 with the time
 * or mode 0 with 0 on failure. startFunc registers a callback through funcStart. It then either
 * answers at once from the last server time plus elapsed local time, or sets postOn. Update counts
 * postOnTime down while no request is in flight and then POSTs to a randomly chosen u1–u3, falling
 * back to u. WaitForRequest stores the local/server time pair and calls funcEnd; on error, reStart
 * schedules a quicker retry. funcEnd calls the callbacks and then clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetTIME : MonoBehaviour {
	string u = "http://time-server.example/app_game/common/GetTIME.php";
	//春
	string u1 = "";
	//夏
	string u2 = "";
	//秋
	string u3 = "";

	/// <summary>
	/// Starting at 0.1 makes the first post fire about 0.1 s after postOn is set.
	/// </summary>
	float postOnTime = 0.1f;
	bool postOn;
	bool startOn;
	/// <summary>
	/// -1 means no server time has been received yet; startFunc uses the cached path only when
	/// parentNetTime is above 0.
	/// </summary>
	double parentLocalTime = -1;
	double parentNetTime = -1;
	public delegate void Func1( int mode, double a );
	Func1 func1;
	Func1 func2;
	Func1 func3;
	Func1 func4;
	
	System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	/// <summary>
	/// Once set to 1 it is never reset. Any later call that cannot be answered from the cache then
	/// fails with mode 0 and sends no request.
	/// </summary>
	int makimodosiCheatUse;

	/// <summary>
	/// Reset to 0 by startFunc. Errors at counts 0–3 retry, and an error at count 4 reports
	/// failure, giving up to 5 requests.
	/// </summary>
	int reStartTimes;

	public void setNetU(string u1, string u2, string  u3){
		this.u1 = u1;
		this.u2 = u2;
		this.u3 = u3;
	}

	//POSTリクエストを送信
	WWW POST( string url, string[] key, string[] str ){
		// While startOn is true, Update stops counting down, so only one request is in flight at a
		// time.
		startOn = true;
		WWWForm form = new WWWForm ();
		for (int i = 0, im = key.Length; i < im; i++) {
			form.AddField (key[i], str[i]);
		}
		
		WWW ret = new WWW( url, form );
		StartCoroutine( WaitForRequest( ret ) );
		return ret;
	}

	//リクエスト終了を待つ
	IEnumerator WaitForRequest( WWW www ){
		yield return www;
		startOn = false;
		// HTTP POSTの場合エラーがなければ
		if( www.error == null ){
			string data = www.text;
			string[] line = data.Split('&');
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			for(int i=0, im=line.Length; i<im; i++){
				string[] a = line[i].Split('=');
				data2[a[0]] = a[1];
			}
			//ゆにっくたいむ
			if (data2.ContainsKey ("\uFEFFtime")) {
				//端末時間と取得した時間を保存しておく
				parentLocalTime = getNowTime();
				parentNetTime = double.Parse(data2["\uFEFFtime"]);
				funcEnd(1, parentNetTime);
			}else{
				funcEnd(0, 0);
			}
		}
		// エラーの場合
		else {
			//再試行は4回まで
			if(reStartTimes <= 3){
				reStart();
			}else{
				funcEnd(0, 0);
			}
		}
		www.Dispose();
	}

	void Update(){
		if(startOn == false){
			postOnTime -= Time.deltaTime;
			if(postOnTime <= 0 && postOn == true){
				postOn = false;
				// The timer is reset to 2 s on each send. After a failure, reStart subtracts 1.5
				// (1.7 when offline), so the retry fires after about 0.5 s (0.3 s).
				postOnTime = 2.0f;
				string url = u;
				// Each of u1, u2 and u3 gets roughly a third of the draws.
				float rndfloat = Random.Range(0f,1f);
				if(rndfloat < 0.333){
					url = u1;
				}else if(rndfloat < 0.667){
					url = u2;
				}else{
					url = u3;
				}
				if(url == string.Empty || url.IndexOf("/GetTIME") == -1 || url.IndexOf(".php") == -1){
					url = u;
				}
				POST(url, new string[]{ "s_key" }, new string[]{ "YOUR_TIME_KEY" });
			}
		}
	}

	void funcStart(Func1 func){
		// Registering the same delegate again reuses its slot. A fifth distinct callback finds no
		// free slot and is dropped.
		if(func1 == null || func1 == func){
			func1 = func;
		}else if(func2 == null || func2 == func){
			func2 = func;
		}else if(func3 == null || func3 == func){
			func3 = func;
		}else if(func4 == null || func4 == func){
			func4 = func;
		}
	}

	void funcEnd(int mode, double num){
		if(func1 != null){
			func1(mode, num);
		}
		if(func2 != null){
			func2(mode, num);
		}
		if(func3 != null){
			func3(mode, num);
		}
		if(func4 != null){
			func4(mode, num);
		}
		// Clearing the slots after the calls means each registered callback receives exactly one
		// answer.
		func4 = func3 = func2 = func1 = null;
	}

	void reStart(){
		reStartTimes++;
		postOnTime -= 1.5f;
		if(Application.internetReachability == NetworkReachability.NotReachable){
			postOnTime -= 0.2f;
		}
		// When called from WaitForRequest, startOn has already been set to false, so the retry is
		// always armed there.
		if(startOn == false){
			postOn = true;
		}
	}

	public void startFunc(Func1 func){

		//funcStart前に設定
		reStartTimes = 0;

		funcStart(func);

		//前回取得したネット時間があれば端末時計で経過時間を計算
		if(parentNetTime > 0){
			//端末時計取得
			double nowLocalTime = getNowTime();
			//前回のネット時間からの経過時間
			double nowNetTime = nowLocalTime - parentLocalTime;
			//端末時計が過去に戻されていない時
			if(nowLocalTime > parentLocalTime - 45){
				//経過時間が短くネットに繋がる時は端末時計を使用
				if(nowNetTime < 90 && Application.internetReachability != NetworkReachability.NotReachable){
					// Example: saved local 1000 and net 5000, now 1030. The elapsed 30 s is under
					// 90 and the device is online, so 5030 is reported without a request.
					funcEnd(1, parentNetTime + nowNetTime);
					return;
				}
			}else{
				//巻き戻しチート
				makimodosiCheatUse = 1;
				// The clock may go back up to 45 s before it counts as rewound. Example: saved
				// local 1000 with now 950 is below 955, so the flag is set.
				funcEnd(0, 0);
				return;
			}

			if(makimodosiCheatUse == 1){
				funcEnd(0, 0);
				return;
			}
		}
		// Reached when there is no cached time, when the cache is 90 s or older, or when the
		// device is offline. Sets postOn only if no request is already running.
		if(startOn == false){
			postOn = true;
		}
	}
	//UnixTimeに変換（世界標準時で）
	double toUnixTime(System.DateTime dateTime)
	{
		// Convert to UTC.
		dateTime = dateTime.ToUniversalTime ();
		// Seconds from 1970/01/01 00:00:00.
		return System.Math.Floor ((dateTime - UnixEpoch).TotalSeconds);
	}
	//UnixTimeに変換して現在時間を取得
	double getNowTime(){
		// The local clock is converted to UTC and floored to whole seconds, so the cache
		// comparisons above work in seconds.
		return toUnixTime (System.DateTime.Now);
	}
}
