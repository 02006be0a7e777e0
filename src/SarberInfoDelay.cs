/*
 * Polls a fallback info endpoint after SarberInfo's request has failed. The component disables
 * itself in Awake and runs Update only after SarberInfo enables it. About every 3 s, when no
 * request is in flight and the network is reachable, Update calls startFunc. startFunc posts the
 * same fields as SarberInfo, and WaitForRequest applies only the update notice, native ad, startup
 * bonus and time-server settings. Polling ends once this component or SarberInfo has a successful
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SarberInfoDelay : MonoBehaviour {
	public MainGame mainC;
	public AdsMana adsMana;
	public SarberInfo sarberInfo;
	/// <summary>
	/// True from POST until the reply arrives, so Update does not start a second request meanwhile.
	/// </summary>
	bool syorityu;
	bool netInfoInitOk;
	/// <summary>
	/// Accumulates frame time and returns to 0 each time it passes 3 s, whether or not a request is
	/// sent.
	/// </summary>
	float time;
	//リアル
	string u = "http://game-server.example/app_game/tower/var152/Info_delay.php";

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

			//お知らせ・お知らせ
			if(data2.ContainsKey("kupdtime") && data2.ContainsKey("kupdvar")){
				double updtime = double.Parse(data2["kupdtime"]);
				int updvar = int.Parse(data2["kupdvar"]);
				if(updtime != 0 && updvar != 0){
					mainC.windowUIMana.onMessegeWindowUpd(updtime, updvar);
				}
			}

			//二次広告設定
			if(data2.ContainsKey("nativeAdOn") && data2.ContainsKey("nAdOnNA") && data2.ContainsKey("nAdNAPT")){
				adsMana.nativeAdManaC.netInfoNativeOk(int.Parse(data2["nativeAdOn"]), int.Parse(data2["nAdOnNA"]), float.Parse(data2["nAdNAPT"]));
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
			
			netInfoInitOk = true;
		}
		// Cleared on both success and error, so a failed reply allows another attempt in the next
		// 3 s window.
		syorityu = false;
		
		www.Dispose();
	}

	public void startFunc(){
		// Either success stops polling by disabling this component, which stops its Update.
		if(netInfoInitOk == true || sarberInfo.getNetInfoInitOk() == true){
			//何度も実行防止
			enabled = false;
			return;
		}

		int lan = L.getContry();
		double id = mainC.mainParaMana.getID();
		// The version sent here is fixed at 153, while SarberInfo sends the value passed by its
		// caller.
		int v = 153;
		int os = 0;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			os = 1;
		}else if(Application.platform == RuntimePlatform.Android){
			os = 2;
		}

		syorityu = true;
		POST(u, new string[]{ "s_key", "s_lan", "s_id", "s_os", "s_var" }, new string[]{ "YOUR_INFO_DELAY_KEY", lan + string.Empty, id + string.Empty, os + string.Empty, v + string.Empty});
	}

	void Awake(){
		// Disabled at load so polling starts only when SarberInfo enables the component after an
		// error.
		enabled = false;
	}

	void Update(){
		time += Time.deltaTime;
		// Example: at 3.01 s time returns to 0. If a request is in flight or the device is
		// offline, nothing is sent and the next check comes about 3 s later.
		if(time > 3.0f){
			time = 0.0f;
			if(syorityu == false && Application.internetReachability != NetworkReachability.NotReachable){
				//３秒くらいたったら再通信
				startFunc();
			}
		}
	}
}
