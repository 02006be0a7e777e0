/*
 * Wraps the Google Mobile Ad plugin. Awake sets up targeting and subscribes to the interstitial
 * events. It holds at most one smart banner in banner1, and a failed banner load triggers a retry
 * through an Update countdown that grows with each failure. Interstitial display is tied to the
 * load and open callbacks through two flags, so a show request made before loading completes is
 * carried out once the load callback fires.
 */
using UnityEngine;



public class GoogleAdsScript : MonoBehaviour
{
	#region 変数
	private GoogleMobileAdBanner banner1;
	//バナー
	
	private bool IsInterstisialsAdReady = false;
	
	#endregion
	
	#region Unity
	private void Awake()
	{
		// Initialises the plugin only if it is not already set up.
		if (!GoogleMobileAd.IsInited){
			GoogleMobileAd.Init();
		}

		GoogleMobileAd.SetGender(GoogleGender.Male);
		GoogleMobileAd.AddKeyword("game");  // 複数可。   
		GoogleMobileAd.SetBirthday(1989, AndroidMonth.MARCH, 18);
		GoogleMobileAd.TagForChildDirectedTreatment(false);

	GoogleMobileAd.AddTestDevice("TEST_DEVICE_ID");
	

		GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
	}
	
	#endregion
	//-------------------------------------------------------------------------------------------------------------------------
	#region 各種バナーの作成 アドバイスは気にせず
		
	public void onBannerStart () {
		// Each call creates a new banner and overwrites banner1; onBannerRerode destroys the old
		// one first.
		banner1 = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperLeft, GADBannerSize.SMART_BANNER);
		
		banner1.OnLoadedAction += OnLoadedAction;
		banner1.OnFailedLoadingAction += OnFailedLoadingAction;
		banner1.OnOpenedAction += OnOpenedAction;
		banner1.OnClosedAction += OnClosedAction;
		banner1.OnLeftApplicationAction += OnLeftApplicationAction;
	}
	
	/// <summary>
	/// A loaded banner is refreshed only while off screen, an unloaded one is destroyed and
	/// recreated, and nothing happens when no banner exists.
	/// </summary>
	public void onBannerRerode () {
		if (banner1 != null) {
			if (banner1.IsLoaded) {
				//表示中でなければ
				if (!banner1.IsOnScreen) {
					banner1.Refresh();
				}
			}else{
				onBannerDestroy();
				onBannerStart();
			}
		}
	}
	
	public void onBannerDestroy () {
		if (banner1 != null) {
			GoogleMobileAd.DestroyBanner(banner1.id);
			banner1 = null;
		}
	}
	
	/// <summary>
	/// A value of -1 or below means no retry is pending; positive values count down to a retry.
	/// </summary>
	float reload = -1;
	
	void Update () {
		if (reload > 0) {
			reload -= Time.deltaTime;
			if (reload <= 0) {
				onBannerRerode();
			}
		}
	}
	
	float reloadTimes;
	
	public void OnLoadedAction (GoogleMobileAdBanner banner) {
		// A successful load cancels any pending retry and resets the backoff.
		reload = -1;
		reloadTimes = 0;
	}
	
	public void OnFailedLoadingAction (GoogleMobileAdBanner banner) {
		
		// The delay grows by 2 seconds per failure: 3, 5, 7 and so on, with the counter capped at
		// 30, so the maximum is 3 + 30 × 2 = 63 seconds, plus 10 when there is no network.
		reload = 3 + reloadTimes * 2;
		reloadTimes++;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			reload += 10;
		}
		if (reloadTimes > 30) {
			reloadTimes = 30;
		}
	}
	
	public void OnOpenedAction (GoogleMobileAdBanner banner) {
	}
	
	public void OnClosedAction (GoogleMobileAdBanner banner) {
	}
	
	public void OnLeftApplicationAction (GoogleMobileAdBanner banner) {
	}
	
	#endregion	
	
	
	
	//-------------------------------------------------------------------------------------------------------------------------
	#region インターステシャル（画面遷移型広告）
	
	public void onInterLoad () {
		GoogleMobileAd.StartInterstitialAd();

		GoogleMobileAd.LoadInterstitialAd();
	}
	
	bool interLoadOkShow;
	
	public void onInterShow () 
	{
		// If nothing is ready, the show request is remembered and OnInterstisialsLoaded shows the
		// ad when loading completes.
		if (IsInterstisialsAdReady) {
			GoogleMobileAd.ShowInterstitialAd();
		}else{
			interLoadOkShow = true;
			//loadでオープン時に show
			GoogleMobileAd.LoadInterstitialAd();
		}
	}

	void OnInterstisialsLoaded ()
	{
		IsInterstisialsAdReady = true;
		if (interLoadOkShow) {
			GoogleMobileAd.ShowInterstitialAd();
		}
	}
	
	void OnInterstisialsOpen ()
	{
		// Opening uses up the loaded ad, so the next show needs a fresh load.
		IsInterstisialsAdReady = false;
		interLoadOkShow = false;
	}

	void OnInAppRequest (string productId)
	{
		UnityEngine.Debug.Log ("In App Request for product Id: " + productId + " received");
		GoogleMobileAd.RecordInAppResolution (GADInAppResolution.RESOLUTION_SUCCESS);
	}

	#endregion


}
