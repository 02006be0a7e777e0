/*
 * Runs the rewarded video flow through one of two providers: mode 0 uses unityAdsScriptC and mode
 * 1 uses adfManagerC. Initialisation waits until initTime passes 60, which setInitMode and
 * showField bring forward. Providers report back through movieSaiseiOk, movieSaiseiEndOk and
 * showField. Update retries failed shows with growing delays, polls adsMana.dougaHousyu at
 * doubling intervals until a reward is granted, and forces portrait orientation once per second.
 */
using UnityEngine;

public class MovieADManager : MonoBehaviour
{
	public UnityAdsScript unityAdsScriptC;
	public ADFManager adfManagerC;
	public AdsMana adsMana;
	
	/// <summary>
	/// A value of -1 means no provider has been chosen yet.
	/// </summary>
	int mode = -1;
	//0unityanso, 1jubang
	
	#region 準備
	
	bool initOk;
	float getReadyTime;
	
	float initTime;
	
	public void setInitMode (int autoMode) {
		// Only the first call picks a mode: an autoMode of 1 selects Unity Ads and any other value
		// selects mode 1. Adding 50 makes init happen about 10 seconds later.
		if (mode == -1) {
			if (autoMode == 0) {
				mode = 1;
			}else if (autoMode == 1) {
				mode = 0;
			}else if (autoMode == 2) {//jubang
				mode = 1;
			}else{
				mode = 1;
			}
			initTime += 50;
		}
	}
	
	void init () {
		if (!initOk) {
			initOk = true;
			
			if (mode == 0) {
				unityAdsScriptC.initIDFunc();
			}else if (mode == 1) {
				adfManagerC.firstload();		
			}
		}
	}
	
	#endregion
	
	bool showFieldOn;
	int showFieldTimes;
	float showFieldRetryTime;
	float showFieldRetryTimeMax;
	public WindowUIMana windowUIManaC;
	float dougaGetWindowCheckTime;
	float dougaGetWindowCheckTimeMax = 3;
	bool movieOneKakutoku;
	
	void Update () {
		//ready
		getReadyTime += Time.deltaTime;
		
		if (showFieldOn) {
			showFieldRetryTime += Time.deltaTime;
			if (showFieldRetryTime > showFieldRetryTimeMax) {
				showField2();
			}
		}
		
		//出力確認
		if (!movieOneKakutoku) {
			dougaGetWindowCheckTime += Time.deltaTime;
			if (dougaGetWindowCheckTime > dougaGetWindowCheckTimeMax) {
				dougaGetWindowCheckTime = 0;
				// The poll interval doubles (3, 6, 12 seconds and so on) until dougaHousyu reports
				// success.
				dougaGetWindowCheckTimeMax += dougaGetWindowCheckTimeMax;//2倍ずつ
				bool housyuOk = adsMana.dougaHousyu(false);
				if (housyuOk) {
					movieOneKakutoku = true;
				}
			}
		}
		
		if (!initOk) {
			
			initTime += Time.deltaTime;
			
			
			if (initTime > 60) {
				
				// When offline with no mode chosen, initTime is pulled back to 55, so the check
				// repeats about 5 seconds later.
				if (Application.internetReachability == NetworkReachability.NotReachable && mode == -1) {
					initTime = 55f;
				}
				
				if (initTime > 60) {
					if (mode == -1) {
						// Falls back to mode 1 if setInitMode was never called.
						mode = 1;
					}
					init();
				}
				
				
			}
		}
		
		checkkaitentimes += Time.deltaTime;
		if (checkkaitentimes > 1) {
			
			if (Screen.orientation != ScreenOrientation.Portrait) {
				kaitenHosei();
			}
			
			checkkaitentimes = 0;
		}
	}
	
	float checkkaitentimes;
	
	//////////////
	
	public void showField () {
		if (adsMana.mainC.windowUIMana.notNetWarning()) {
			return;
		}
		
		// Pushing initTime past 60 forces init on the next Update.
		initTime = 100;//get time
		if (showFieldTimes < 22) {
		
			showFieldOn = true;
			showFieldRetryTime = 0;
			// Retry delay for attempt n is 0.5n² + 4n seconds: 0 for n=0, 4.5 for n=1 and 10 for
			// n=2; after 22 attempts no more retries are scheduled.
			showFieldRetryTimeMax = showFieldTimes * showFieldTimes * 0.5f + showFieldTimes * 4f ;
			
		}
	}
	
	void showField2 () {
		showFieldOn = false;
		showFieldRetryTime = 0;
		showFunc();
		showFieldTimes++;
	}
	
	public void initAndLoad () {
		init();
	}
	
	public bool getIsReady () {
		
		// Throttled: this returns false within 15 seconds of the previous check, and each check
		// that gets through restarts that window.
		if (getReadyTime < 15) {
			return false;
		}
		getReadyTime = 0;
		
		if (mode == 0) {
			return unityAdsScriptC.getIsReady();
		}else if (mode == 1) {
			return adfManagerC.getIsReady();
		}
		return false;
	}
	
	public void showFunc () {
		adsMana.mainC.windowUIMana.notNetWarning_syousai(showFunc_netKakunin);
	}
	
	public void showFunc_netKakunin (int netmode) {
		// Callback from the network check; a netmode of 0 stops the show.
		if (netmode == 0) {
			return;
		}
		
		if (mode == 0) {
			unityAdsScriptC.showFunc();
		}else if (mode == 1) {
			adfManagerC.showFunc();
		}
	}
	
	
	public void movieSaiseiOk (bool save) {
		// The negative start adds 5 seconds before the next reward poll and resets its interval to
		// 3.
		dougaGetWindowCheckTime = -5;
		dougaGetWindowCheckTimeMax = 3;
		windowUIManaC.yoyakuDougaGetWindowStart(save);
	}
	
	public void movieSaiseiSippai () {
		windowUIManaC.yoyakuDougaSippai(true);
	}
	
	public void movieSaiseiEndOk () {
		movieSaiseiOk(false);
		bool housyuOk = adsMana.dougaHousyu(true);
		
		showFieldOn = false;
		// Clears the failure counter so later failures start from short retry delays again.
		showFieldTimes = 0;
		kaitenHosei();
		
		if (housyuOk) {
			movieOneKakutoku = true;
		}
	}
	
	public void kaitenHosei () {
		if (Screen.orientation != ScreenOrientation.Portrait) {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.orientation = ScreenOrientation.Portrait;
		}
	}
	
}
