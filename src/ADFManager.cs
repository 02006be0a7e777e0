using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 二つ目の動画広告ネットワーク（MovieADManager の mode 1）。UnityAdsScript と同じ形で、
/// 自分の配置ID で動画を読み込み・再生して、MovieADManager に結果を返す（movieSaiseiOk / movieSaiseiEndOk / showField）。
/// </summary>
public class ADFManager : MonoBehaviour
{
	public MovieADManager movieADManaC;
	
	string ID;
	bool show;
	
	string zoneID = "adfRewardedVideo";
	string appID_iOS = "ADF_APP_ID_IOS";
	string appID_Android = "ADF_APP_ID_ANDROID";
	
	/// <summary>
	/// 最初の読み込み（MovieADManager.init で一度）
	/// </summary>
	public void firstload () {
		initIDFunc();
	}
	
	void initIDFunc () {
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Debug.Log("ADF initIDFunc");
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				ID = appID_iOS;
			}else{
				ID = appID_Android;
			}
			Advertisement.Initialize(ID);
		}
	}
	
	public bool getIsReady () {
		bool aaa = Advertisement.IsReady(zoneID);
		if (!aaa) {
			initIDFunc();
		}
		return aaa;
	}
	
	public void showFunc () {
		initIDFunc();
		show = true;
		Debug.Log("ADF showFunc " + zoneID);
	}
	
	void Update () {
		if (show && Advertisement.IsReady(zoneID)) {
			show = false;
			
			var options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			// 再生開始を先に予約（アプリを落としても報酬が残るようにセーブ）
			movieADManaC.movieSaiseiOk(true);
			Advertisement.Show(zoneID, options);
			Debug.Log("ADF Start");
		}
	}
	
	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("ADF: the ad was shown to the end.");
			movieADManaC.movieSaiseiEndOk();
			break;
		case ShowResult.Skipped:
			Debug.Log("ADF: the ad was skipped.");
			break;
		case ShowResult.Failed:
			movieADManaC.showField();
			Debug.LogError("ADF: the ad failed to be shown.");
			break;
		}
	}
}
