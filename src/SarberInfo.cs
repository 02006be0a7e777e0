/*
 * Sends language, ID, platform code and version to an info endpoint and spreads the parsed
 * "key=value&" reply across other components. These include ad settings, the store check value,
 * update notices or messages, movie and native-ad modes, review settings, the startup bonus and
 * GetTIME's server URLs. startFunc is guarded by netInfoInitOk, so it stops sending after one
 * successful reply. On a network error it applies fixed silent-mode ad settings and enables
 * SarberInfoDelay to poll a fallback endpoint. A success disables that component again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SarberInfo : MonoBehaviour {
	public MainGame mainC;
	public AdsMana adsMana;
	public SarberInfoDelay sarberInfoDelay;

	/// <summary>
	/// Set true only after a reply is fully applied. SarberInfoDelay reads it through
	/// getNetInfoInitOk to stop its own polling.
	/// </summary>
	bool netInfoInitOk;
	
	//リアル
	string u = "http://game-server.example/app_game/tower/var152/Info.php";

	//GETリクエストを送信
	WWW GET( string url ){
		WWW ret = new WWW( url );
		StartCoroutine (WaitForRequest (ret));
		return ret;
	}
	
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
		
		// HTTP POSTの場合エラーがなければ
		if( www.error == null ){
			string data = www.text;
			string[] line = data.Split('&');
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			for(int i=0, im=line.Length; i<im; i++){
				string[] a = line[i].Split('=');
				data2[a[0]] = a[1];
			}
			//サイレント
			int si = int.Parse(data2["si"]);
			if(Application.platform == RuntimePlatform.Android){
				// On Android the server's si value is replaced with 0 before it reaches adsMana.
				si = 0;
			}

			//広告設定
			if(data2.ContainsKey("baGogl")){
				int baGogl = int.Parse(data2["baGogl"]);
				int baApbn = int.Parse(data2["baApbn"]);
				int baNend = int.Parse(data2["baNend"]);
				adsMana.setServerInfo(si, baGogl, baApbn, baNend);
			}

			//ストアチェック
			if(data2.ContainsKey("chKak")){
				// One parsed value is assigned to both the Android and the iOS store checker.
				mainC.zikkouSkillManeC.listShopContentManeC.storeAndroidFunc.checkServer 
					= mainC.zikkouSkillManeC.listShopContentManeC.storeIOSFunc.checkServer = int.Parse(data2["chKak"]);
			}

			//お知らせ・お知らせ
			int usedNeMe = 0;
			// The update notice takes priority: usedNeMe becomes 1 only when both values are
			// non-zero, and that suppresses the general message below.
			if(data2.ContainsKey("kupdtime") && data2.ContainsKey("kupdvar")){
				double updtime = double.Parse(data2["kupdtime"]);
				int updvar = int.Parse(data2["kupdvar"]);
				if(updtime != 0 && updvar != 0){
					mainC.windowUIMana.onMessegeWindowUpd(updtime, updvar);
					usedNeMe = 1;
				}
			}

			if(usedNeMe == 0 && data2.ContainsKey("massage")){
				string massage = data2["massage"];
				// A message of "0" or an empty string means no message. Without the optional keys,
				// the button is "0", the id is 0 and the display count is 1.
				if(massage != "0" && massage != string.Empty){
					string button = "0";
					int id = 0;
					if(data2.ContainsKey("massageButton")){
						button = data2["massageButton"];
					}
					int hyouziTimes = 1;
					if(data2.ContainsKey("messageID")){
						id = int.Parse(data2["messageID"]);
					}
					if(data2.ContainsKey("messageHyouziTImes")){
						//同じＩＤで表示した回数
						hyouziTimes = int.Parse(data2["messageHyouziTImes"]);
					}
					mainC.windowUIMana.onMessegeWindow(id, hyouziTimes, massage, button, null);
				}
			}
			
			//動画設定
			if(data2.ContainsKey("movieMode")){
				adsMana.movieADManaC.setInitMode(int.Parse(data2["movieMode"]));
			}
			
			//二次広告設定
			if(data2.ContainsKey("nativeAdOn") && data2.ContainsKey("nAdOnNA") && data2.ContainsKey("nAdNAPT")){
				adsMana.nativeAdManaC.netInfoNativeOk(int.Parse(data2["nativeAdOn"]), int.Parse(data2["nAdOnNA"]), float.Parse(data2["nAdNAPT"]));
			}

			//レビューアフィリエイト設定
			if(data2.ContainsKey("rebyuOn")){
				mainC.windowUIMana.snsFuncC.netRebyuOuenOk(int.Parse(data2["rebyuOn"]));
			}
		
			//起動種類ボーナスタイム情報受信 kBLはkidouBornusLevel
			if(data2.ContainsKey("kBUTIme") && data2.ContainsKey("kBL")){
				mainC.kidouBonusNetInf(double.Parse(data2["kBUTIme"]), int.Parse(data2["kBL"]));
			}

			//ローカルだと時刻取得出来ないので注意

			//時刻取得アドレス受信
			if(data2.ContainsKey("netK1") && data2.ContainsKey("netK2") && data2.ContainsKey("netK3")){
				mainC.mainParaMana.getTIMEC.setNetU(data2["netK1"], data2["netK2"], data2["netK3"]);
			}

			// These two lines run only if every parse above succeeded, so a malformed field leaves
			// the fallback poller in its current state.
			netInfoInitOk = true;
			sarberInfoDelay.enabled = false;
		}
		// エラーの場合
		else {
			//サイレントモード
			adsMana.setServerInfo(1, 10, 10, 10);

			//無応答対策
			sarberInfoDelay.enabled = true;
		}
		
		www.Dispose();
	}

	public bool getNetInfoInitOk(){
		return netInfoInitOk;
	}

	public void startFunc(int lan, double id, int v){
		// A second call after a successful reply does nothing.
		if(netInfoInitOk == true){
			//何度も実行防止
			return;
		}
		// Platform code sent as s_os: 1 for iPhone, 2 for Android, 0 for anything else.
		int os = 0;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			os = 1;
		}else if(Application.platform == RuntimePlatform.Android){
			os = 2;
		}
		POST(u, new string[]{ "s_key", "s_lan", "s_id", "s_os", "s_var" }, new string[]{ "YOUR_INFO_KEY", lan + string.Empty, id + string.Empty, os + string.Empty, v + string.Empty});
	}
}
