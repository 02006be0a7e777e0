using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 不具合報告のウィンドウ（WindowUIMana.windowHoukoku の上）。プレイヤーの書いた文（houkokuText）を
/// ID（getOutID）とバージョン（getVerStr）と一緒にサーバーに送る。届いたらお礼、届かなかったらネットの警告。
/// </summary>
public class HuguaiHoukokuNet : MonoBehaviour {

	public MainParameMana mainParaMana;
	/// <summary> 説明（ID とバージョンも出す） </summary>
	public Text houkokuSetumei;
	/// <summary> プレイヤーが書いた不具合の内容（入力欄の文字） </summary>
	public Text houkokuText;
	/// <summary> 送信ボタン </summary>
	public Button houkokuSendButton;

	bool syorityu;//送信中

	string u = "http://game-server.example/app_game/tower/var152/HuguaiHoukoku.php";

	void Awake () {
		if (houkokuSendButton != null) {
			houkokuSendButton.onClick.AddListener (houkokuSend);
		}
	}

	//POSTリクエストを送信
	WWW POST( string url, string[] key, string[] str ){
		WWWForm form = new WWWForm ();
		for (int i = 0, im = key.Length; i < im; i++) {
			form.AddField (key[i], str[i]);
		}
		
		WWW ret = new WWW( url, form );
		// ウィンドウを閉じても返事を待てるように、いつも動いている mainParaMana で待つ
		mainParaMana.StartCoroutine( WaitForRequest( ret ) );
		return ret;
	}
	
	//リクエスト終了を待つ
	IEnumerator WaitForRequest( WWW www ){
		yield return www;

		bool ok = false;
		if( www.error == null ){
			Dictionary<string, string> data2 = kaiseki(www.text);
			if(data2.ContainsKey("result") && data2["result"] == "1"){
				ok = true;
			}
		}else{
			Debug.Log ("WWW Error: " + www.error);
		}
		syorityu = false;
		www.Dispose();

		if (ok) {
			houkokuText.text = string.Empty;
			mainParaMana.windowUIMana.yesWindowStart(L.g("不具合報告"), L.g("送信しました。ありがとうございました！"), L.g("閉じる"));
		} else {
			mainParaMana.windowUIMana.notNetWarning(true, false);
		}
	}

	/// <summary> "key=value&key=value"。先頭の BOM は取る </summary>
	static Dictionary<string, string> kaiseki(string data){
		Dictionary<string, string> data2 = new Dictionary<string, string>();
		string[] line = data.TrimStart('\uFEFF').Split('&');
		for(int i=0, im=line.Length; i<im; i++){
			string[] a = line[i].Split('=');
			if(a.Length >= 2){
				data2[a[0]] = a[1];
			}
		}
		return data2;
	}

	/// <summary>
	/// オプションから不具合報告を開いた時
	/// </summary>
	public void houkokuOpen () {
		houkokuSetumei.text = L.g("不具合の内容を書いて送信してください") + "\n" + mainParaMana.getOutID() + "  Ver " + MainParameMana.currentVar;
	}

	/// <summary>
	/// 送信ボタン
	/// </summary>
	public void houkokuSend () {
		if (syorityu) {
			return;
		}
		SE.ok();
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mainParaMana.windowUIMana.notNetWarning(true, false);
			return;
		}
		int os = 0;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			os = 1;
		}else if(Application.platform == RuntimePlatform.Android){
			os = 2;
		}
		syorityu = true;
		POST(u, new string[]{ "s_key", "s_id", "s_var", "s_os", "s_model", "s_lan", "s_text" },
			new string[]{ "YOUR_HOUKOKU_KEY", mainParaMana.getOutID(), mainParaMana.getVerStr(), os + string.Empty,
				SystemInfo.deviceModel, L.getContry() + string.Empty, houkokuText.text });
	}
}
