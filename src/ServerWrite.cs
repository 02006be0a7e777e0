/*
 * Base for the server writers. POST builds a form from paired key and value arrays, sends it to
 * the script given by name, and waits in a coroutine run on mainParaMana. It then parses the
 * key=value&key=value reply and tells end whether result equals 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サーバーへの書き込み（GetMIDと同じPOST、"key=value&amp;key=value"の返事）。
/// PlayerMIDWrite1・RankS1Write・ShopWrite・HuguaiHoukokuNetが使う。
/// </summary>
public class ServerWrite : MonoBehaviour {
	public MainParameMana mainParaMana;

	const string u = "http://game-server.example/app_game/tower/var152/";

	//POSTリクエストを送信。届いたか（result=1）をendに渡す
	protected void POST( string name, string[] key, string[] str, Action<bool> end = null ){
		WWWForm form = new WWWForm ();
		for (int i = 0, im = key.Length; i < im; i++) {
			// key and str are paired by index, so str needs at least as many entries as key.
			form.AddField (key[i], str[i]);
		}
		// ウィンドウを閉じても返事を待てるように、いつも動いている mainParaMana で待つ
		mainParaMana.StartCoroutine( WaitForRequest( new WWW( u + name + ".php", form ), end ) );
	}

	//リクエスト終了を待つ
	IEnumerator WaitForRequest( WWW www, Action<bool> end ){
		yield return www;

		bool ok = false;
		if( www.error == null ){
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			string[] line = www.text.Split('&');
			for(int i=0, im=line.Length; i<im; i++){
				string[] a = line[i].Split('=');
				if(a.Length >= 2){
					// A repeated key keeps its last value, and anything after a second '=' is
					// dropped.
					data2[a[0]] = a[1];
				}
			}
			// 返事の先頭には BOM が付いている
			ok = data2.ContainsKey("\uFEFFresult") && data2["\uFEFFresult"] == "1";
		}
		else {
			Debug.Log ("WWW Error: " + www.error);
		}
		// end is also called, with false, on a network error, after the request has been disposed.
		www.Dispose();
		if (end != null) {
			end (ok);
		}
	}

	protected static string osNum(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			return "1";
		}else if(Application.platform == RuntimePlatform.Android){
			return "2";
		}
		return "0";
	}
}
