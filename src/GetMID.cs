/*
 * Posts an ID to a server endpoint and passes a number parsed from the reply to a caller-supplied
 * callback. startFunc throttles calls by the caller's time value, stores the callback in the
 * shared field func, and calls POST. POST starts the WaitForRequest coroutine, which splits the
 * "key=value&key=value" body and invokes func.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetMID : MonoBehaviour {
	public DebugInfo debugInfoC;

	/// <summary>
	/// Last time value passed to startFunc. It starts at 0, so the first call sends only if
	/// setStartTime is at least 5.
	/// </summary>
	double startTime;
	string u = "http://game-server.example/app_game/tower/var152/GetMID.php";
	public delegate void Func1( double a );
	/// <summary>
	/// This is overwritten on each accepted startFunc, so a reply arriving after a newer call goes
	/// to the newer callback.
	/// </summary>
	public Func1 func;

	//GETリクエストを送信
	WWW GET( string url ){
		WWW ret = new WWW( url );
		StartCoroutine (WaitForRequest (ret));
		return ret;
	}
	
	//POSTリクエストを送信
	WWW POST( string url, string[] key, string[] str ){
		WWWForm form = new WWWForm ();
		// Keys and values are paired by index, so str needs at least as many entries as key.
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
		
		// HTTP POSTの場合エラーがなければ
		if( www.error == null ){
			string data = www.text;
			string[] line = data.Split('&');
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			for(int i=0, im=line.Length; i<im; i++){
				// Each '&'-separated segment must contain '='; a repeated key keeps its last
				// value.
				string[] a = line[i].Split('=');
				data2[a[0]] = a[1];
			}
			// The lookup includes a leading U+FEFF byte-order mark, so it matches only when MID is
			// the first pair of a body that begins with that mark.
			if(data2.ContainsKey("\uFEFFMID")){
				if(func != null){
					func(double.Parse(data2["\uFEFFMID"]));
				}
			}
		}
		// エラーの場合
		else {
			Debug.Log ("WWW Error: " + www.error);
		}
		
		www.Dispose();
	}

	public void startFunc(Func1 func, double id, double setStartTime){
		if(debugInfoC.NetOff == true){
			return;
		}
		// Example: startTime 100 and setStartTime 103 gives 105 > 103, so no request is sent.
		// startTime still moves to 103, so repeated calls less than 5 apart keep pushing the
		// window forward.
		if(startTime + 5 > setStartTime){
			startTime = setStartTime;
			return;
		}
		startTime = setStartTime;
		this.func = func;
		POST(u, new string[]{ "s_key", "s_id" }, new string[]{ "YOUR_MID_KEY", id + string.Empty });
	}
}
