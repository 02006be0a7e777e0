using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ランキングに最上階を書く。最上階が変わるたびに呼ばれるので、送るのは sendTimeMax 秒に1回まで、
/// その間に上がった階はまとめて次に送る。前に届いた階より高い時だけ送る。MID が分かるまでは待つ。
/// </summary>
public class RankS1Write : MonoBehaviour {
	public MainParameMana mainParaMana;

	string u = "http://game-server.example/app_game/tower/var152/RankS1Write.php";

	const float sendTimeMax = 30f;
	float sendTime = sendTimeMax;//最初の1回はすぐ
	int sendFloor = -1;//送る階（-1 なし）
	int sentFloor = 0;//届いた階
	bool syorityu;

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
		int floor = postFloor;
		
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
			if(data2.ContainsKey("\uFEFFresult") && data2["\uFEFFresult"] == "1"){
				if(floor > sentFloor){
					sentFloor = floor;
				}
			}
		}
		else {
			Debug.Log ("WWW Error: " + www.error);
			// 届かなかったら次にもう一度
			if(floor > sendFloor){
				sendFloor = floor;
			}
		}
		syorityu = false;
		
		www.Dispose();
	}

	int postFloor;

	public void startFunc(int bestFloor){
		if(bestFloor > sentFloor && bestFloor > sendFloor){
			sendFloor = bestFloor;
		}
	}

	void Update(){
		sendTime += Time.deltaTime;
		if(sendFloor < 0 || syorityu || sendTime < sendTimeMax){
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return;
		}
		double mid = mainParaMana.getPto15(2);
		if(mid < 0){
			return;//MID 取得待ち
		}
		sendTime = 0;
		if(sendFloor <= sentFloor){
			sendFloor = -1;
			return;
		}
		postFloor = sendFloor;
		sendFloor = -1;
		syorityu = true;
		POST(u, new string[]{ "s_key", "s_id", "s_mid", "s_floor", "s_sum" },
			new string[]{ "YOUR_RANK_KEY", mainParaMana.getID() + string.Empty, mid + string.Empty,
				postFloor + string.Empty, mainParaMana.mainC.myMana.bestFloorSum + string.Empty });
	}
}
