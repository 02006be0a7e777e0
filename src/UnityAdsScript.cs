/*
 * Plays Unity Ads rewarded video when MovieADManager is in mode 0. showFunc initialises if needed
 * and sets a flag, Update shows the ad once the zone is ready, and the result callback passes
 * success or failure back to movieADManaC.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsScript : MonoBehaviour
{
	public MovieADManager movieADManaC;
	
	string ID;
	bool show;
	
	string zoneID = "rewardedVideo";
	string gameID_iOS = "UNITY_ADS_GAME_ID_IOS";

	string gameID_Android = "UNITY_ADS_GAME_ID_ANDROID";
	
	public void initIDFunc () {
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Debug.Log("Unity Ads initIDFunc " );
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				ID = gameID_iOS;
			}else{
				ID = gameID_Android;
			}
			Advertisement.Initialize(ID);
		}
	}
	
	public bool getIsReady () {
		bool isReady = Advertisement.IsReady(zoneID);
		// A zone that is not ready triggers another initialisation attempt.
		if (!isReady) {
			initIDFunc();
		}
		return isReady;
	}
	
	public void showFunc () {
		initIDFunc();
		show = true;
		Debug.Log("Unity Ads showFunc " + ID);
	}
	
	void Update () {
		if (show && Advertisement.IsReady(zoneID)) {
			show = false;
			
			var options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			// Success is reported before playback so the reward window is queued with saving on.
			movieADManaC.movieSaiseiOk(true);//UnityAnsoのため直接セーブ
			Advertisement.Show(zoneID, options);
			Debug.Log("Unity Ads Start");
		}
	}
	
	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			movieADManaC.movieSaiseiEndOk();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			// A failed show schedules a retry through showField's growing delay; a skipped show
			// reports nothing.
			movieADManaC.showField();
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
