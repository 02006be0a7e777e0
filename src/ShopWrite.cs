using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 使ったクリスタルと買ったクリスタルの数をサーバーに書く（MainParameMana が 起動25秒後・MID取得3秒後・使って5秒後に呼ぶ）。
/// </summary>
public class ShopWrite : MonoBehaviour {
	public MainParameMana mainParaMana;

	string u = "http://game-server.example/app_game/tower/var152/ShopWrite.php";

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
				Debug.Log ("ShopWrite not written: " + data);
			}
		}
		else {
			Debug.Log ("WWW Error: " + www.error);
		}
		
		www.Dispose();
	}

	public void useCrystalInf(int useCrystal, int crystalBuyTimes){
		POST(u, new string[]{ "s_key", "s_id", "s_mid", "s_use", "s_buy" },
			new string[]{ "YOUR_SHOP_KEY", mainParaMana.getID() + string.Empty, mainParaMana.getPto15(2) + string.Empty,
				useCrystal + string.Empty, crystalBuyTimes + string.Empty });
	}
}
