using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの ID と MID をサーバーに書く（MID が分かって firstInit が終わった後、起動ごとに1回）。
/// </summary>
public class PlayerMIDWrite1 : MonoBehaviour {
	public MainParameMana mainParaMana;

	string u = "http://game-server.example/app_game/tower/var152/PlayerMIDWrite1.php";

	//POSTリクエストを送信
	WWW POST( string url, string[] key, string[] str ){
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
		
		if( www.error == null ){
			string data = www.text;
			string[] line = data.Split('&');
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			for(int i=0, im=line.Length; i<im; i++){
				string[] a = line[i].Split('=');
				if(a.Length >= 2){
					data2[a[0]] = a[1];
				}
			}
			// 返事の先頭には BOM が付いている
			if(!data2.ContainsKey("\uFEFFresult") || data2["\uFEFFresult"] != "1"){
				Debug.Log ("PlayerMIDWrite1 not written: " + data);
			}
		}
		else {
			Debug.Log ("WWW Error: " + www.error);
		}
		
		www.Dispose();
	}

	public void startFunc(){
		int os = 0;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			os = 1;
		}else if(Application.platform == RuntimePlatform.Android){
			os = 2;
		}
		POST(u, new string[]{ "s_key", "s_id", "s_mid", "s_os", "s_lan", "s_var" },
			new string[]{ "YOUR_PLAYER_KEY", mainParaMana.getID() + string.Empty, mainParaMana.getPto15(2) + string.Empty,
				os + string.Empty, L.getContry() + string.Empty, mainParaMana.getVerStr() });
	}
}
