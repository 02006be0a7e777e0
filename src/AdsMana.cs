/*
 * Picks and drives the banner, icon and interstitial ads for the game. Update waits until both
 * setServerInfo and setTablet have run, or until 10 seconds of clamped frame time have passed, and
 * then calls startFunc to set up the icons. Five seconds after that, oneBanaerActive_AdShow makes
 * a single weighted random pick of one banner network and destroys the other two. Interstitials
 * are skipped after any crystal purchase, during the first 120 seconds, and for 25 seconds after
 * each one is shown. Japanese-language devices use the Nend interstitial, while other languages go
 * to googleAdsC.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using NendUnityPlugin.AD;

public class AdsMana : MonoBehaviour
{
	public MainParameMana mainParaMana;
	
	public MainGame mainC;
	public ScreenTTK screenTTK;
	public NativeAdMana nativeAdManaC;
	
	public Text debug;
	
	public GoogleAdsScript googleAdsC;
	
	//0 googleb, 1 apbn, 2nend
	public GameObject appbankaner;
	public NendAdBanner appbankanerC;
	public GameObject nendBaner;
	public NendAdBanner nendBanerC;
	
	public MovieADManager movieADManaC;
	
	/// <summary>
	/// Set only by setServerInfo; together with setTabletOn it lets Update start before the
	/// 10-second fallback.
	/// </summary>
	bool serverInfoOn;
	/// <summary>
	/// Relative weights for the banner roll in oneBanaerActive_AdShow; with the defaults of 10
	/// each, every network has a one-in-three chance.
	/// </summary>
	int baGogl = 10;
	int baApbn = 10;
	int baNend = 10;
	
	bool setTabletOn;
	/// <summary>
	/// When true, the Google banner wins however the roll comes out.
	/// </summary>
	bool banaerGoogleKyousei;
	
	int si = 1;//0inapple, 1android
	
	bool notAi;
	
	bool startOn;
	
	bool oneAiShow;
	
	public GameObject nendAi1_appbank;
	public GameObject nendAi2_nend;
	NendAdIcon nendAi1;
	NendAdIcon nendAi2;
	
	double backTime;
	
	bool onInterFromHomeBack;
	
	float startTime;
	float oneStartTime;
	float loadTime;
	/// <summary>
	/// Starts below zero so the first interstitial is not blocked; Update lowers it every frame and
	/// onInterShow sets it to 25 as a cooldown.
	/// </summary>
	float notInterTime = -1;
	
	/// <summary>
	/// Counts up from 0 and is set to -1 after the 72-second load, so that load happens once per
	/// run.
	/// </summary>
	float kaigaiGoogleInterLoadTime;
	
	/// <summary>
	/// On a non-Japanese device the other two weights are zeroed before storing, so with a positive
	/// baGogl the banner roll always picks Google.
	/// </summary>
	public void setServerInfo (int si=1, int baGogl=10, int baApbn=10, int baNend=10) {
		this.si = si;
		this.baGogl = baGogl;
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			baApbn = 0;
			baNend = 0;
		}
		this.baApbn = baApbn;
		this.baNend = baNend;
		
		serverInfoOn = true;
	}
	
	public void setTablet (string s) {
		if (s == "tb") {
			banaerGoogleKyousei = true;
		}
		setTabletOn = true;
	}
	
	//出力用
	public void dougaStart () {
		movieADManaC.showFunc();
	}
	
	public bool dougaHousyu (bool directSaiseiComp) {
		return mainC.windowUIMana.dougaGetWindowStart(directSaiseiComp);
	}
	
	void startFunc () {
		// Icons are kept only when si is not 1 and the language is Japanese; otherwise they are
		// destroyed and notAi makes aiShow and aiHide return early.
		if ( si == 1 || Application.systemLanguage != SystemLanguage.Japanese) {
			Destroy(nendAi1_appbank);
			Destroy(nendAi2_nend);
			notAi = true;
		}else{
			
			nendAi1 = nendAi1_appbank.GetComponent<NendAdIcon>();
			nendAi2 = nendAi2_nend.GetComponent<NendAdIcon>();
			nendAi1.setLeft(screenTTK.marginW);
			nendAi2.setLeft(screenTTK.marginW);
			nendAi1.gameObject.SetActive(true);
			nendAi2.gameObject.SetActive(true);
		}
		
		startOn = true;
	}
	
	public void oneBanaerActive_AdShow() {
		
		if (!mainC.mainUIC.mainList.activeInHierarchy) {
			aiShow();
		}
		
		int baSum = baGogl + baApbn + baNend;
		// Random.Range on ints excludes the maximum; with weights 10, 10 and 10, t is 0 to 29,
		// where 0 to 9 gives Google, 10 to 19 gives appbankaner and 20 to 29 gives nendBaner.
		int t = Random.Range(0, baSum);
		if (t < baGogl || banaerGoogleKyousei) {
			googleAdsC.onBannerStart();
			// Destroyed banners compare equal to null under Unity's equality, and adRerode relies
			// on this to find the one that survived.
			Destroy(appbankaner);
			Destroy(nendBaner);
		}else if(t < baGogl + baApbn) {
			appbankaner.SetActive(true);
			Destroy(nendBaner);
		}else{
			nendBaner.SetActive(true);
			Destroy(appbankaner);
		}
		
		// Marks the pick as done so Update does not repeat it.
		oneAiShow = true;
	}
	
	public void aiShow() {
		if ( si == 1 || notAi) {
			return;
		}else{
			if (mainC.mainUIC.mainList.activeInHierarchy || mainC.kuestMana.kuestWindowC.gameObject.activeInHierarchy) {
				return;
			}
			// Icons stay hidden until activeFloorMax reaches 5.
			if (mainC.enemyFloorMana.activeFloorMax < 5) {
				return;//mainなど
			}
			
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				nendAi1.Show();
				nendAi2.Show();
			}
		}
	}
	
	public void aiHide() {
		if ( si == 1 || notAi) {
			return;
		}else{
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				nendAi1.Hide();
				nendAi2.Hide();
			}
		}
	}
	
	
	/// <summary>
	/// Resumes whichever banner object survived the pick, and falls back to the Google banner
	/// reload when neither Nend banner is left or the language is not Japanese.
	/// </summary>
	public void adRerode () {
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			if (appbankaner != null) {
				appbankanerC.Resume();
			}else if (nendBanerC != null) {
				nendBanerC.Resume();
			}else{
				googleAdsC.onBannerRerode();
			}
		}else{
			googleAdsC.onBannerRerode();
		}
		
	}
	
	
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			backTime = mainParaMana.getNowTime();
			onInterFromHomeBack = false;
			
			// A 17% roll preloads an interstitial; non-Japanese devices also need a further 65%
			// roll, which gives about 11% overall.
			if (Random.Range(0f,1f) < 0.17f) {
				if (Application.systemLanguage == SystemLanguage.Japanese || Random.Range(0f,1f) < 0.65f) {
					onInterFromHomeBack = true;
					loadInter();
				}
			}
			
		}else{
			
			adRerode();
			
			double nowTime = mainParaMana.getNowTime();
			double bTime = nowTime - backTime;
			// The time away is measured with getNowTime; the preloaded ad is only tried when it
			// exceeds 10 and the preload flag was set.
			if (bTime > 10 &&  onInterFromHomeBack) {	
				onInterShowFunc(0.75f);
			}
			
		}
	}
	
	void Update()
	{
		if (!startOn) {
			//wait
			float deltaTime = Time.deltaTime;
			// A long stall counts as at most 0.2 seconds, so a 3-second hitch cannot jump the
			// 10-second wait.
			if (deltaTime > 0.2f) {
				deltaTime = 0.2f;
			}
			loadTime += deltaTime;
			if (loadTime > 10.0f || (serverInfoOn && setTabletOn) ) {
				startFunc();
			}
		}
		
		if (startOn) {
			oneStartTime += Time.deltaTime;
			
			if (!oneAiShow) {
				if (oneStartTime > 5) {
					oneBanaerActive_AdShow();
				}
			}
		}
		
		
		
		
		if (kaigaiGoogleInterLoadTime >= 0) {
			kaigaiGoogleInterLoadTime += Time.deltaTime;
			
			if (kaigaiGoogleInterLoadTime >= 72) {
				// The timer also runs on Japanese devices, but only other languages load the
				// Google interstitial.
				if (Application.systemLanguage != SystemLanguage.Japanese) {
					googleAdsC.onInterLoad();
				}
				kaigaiGoogleInterLoadTime = -1;
			}
		}
		
		startTime += Time.deltaTime;
		// Keeps falling below zero; only its sign is checked.
		notInterTime -= Time.deltaTime;
	}
	
	public void setNotInterTime (float time) {
		notInterTime = time;
	}

	void onInterShow (bool googleOn=false) {
		if (notInterTime > 0) {
			return;
		}
		// Starts the 25-second cooldown before the ad is shown, whichever network serves it.
		setNotInterTime(25);
		if (Application.systemLanguage == SystemLanguage.Japanese && !googleOn) {
			if (Application.platform == RuntimePlatform.Android) {
				NendAdInterstitial.Instance.Show("NEND_SPOT_ID_ANDROID");
			}else{
				NendAdInterstitial.Instance.Show("NEND_SPOT_ID_IOS");
			}
			
		}else {
			googleAdsC.onInterShow();
		}
	}

	/// <summary>
	/// Limits loadInter to one preload per run.
	/// </summary>
	bool loadOneInter;

	public void loadInter () {
		if (mainParaMana.crystalBuyTimes != 0 || loadOneInter) {
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			NendAdInterstitial.Instance.Load("NEND_API_KEY_ANDROID", "NEND_SPOT_ID_ANDROID");
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			NendAdInterstitial.Instance.Load("NEND_API_KEY_IOS", "NEND_SPOT_ID_IOS");
		}
		
		
		
		loadOneInter = true;
		
	}
	
	public void onInterShowFunc (float r) {
		
		if (mainParaMana == null || mainParaMana.crystalBuyTimes != 0 || startTime < 120) {
			return;
		}
		
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// On Japanese devices r shrinks; for example, 0.75 becomes (0.75 - 0.08) × 0.92 ≈
			// 0.62.
			r -= 0.08f;
			r *= 0.92f;
		}
		
		if (Random.Range(0f, 1f) < r) {
			onInterShow();
		}
	}
	
	public void onInterShowFuncGoogle (float r) {
		
		if (mainParaMana == null || mainParaMana.crystalBuyTimes != 0 || startTime < 120) {
			return;
		}
		
		// Unlike onInterShowFunc, this checks the cooldown before rolling.
		if (notInterTime > 0) {
			return;
		}
		
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			r -= 0.06f;
			r *= 0.94f;
		}
		
		if (Random.Range(0f, 1f) < r) {
			// On non-Japanese devices both branches end at Google, because onInterShow ignores
			// googleOn there; on Japanese devices Nend is used 90% of the time, and always before
			// 570 seconds.
			if ( (Application.systemLanguage == SystemLanguage.Japanese && Random.Range(0f, 1f) < 0.9f) || startTime < 570) {
				onInterShow();
			}else{
				onInterShow(true);
			}
			
		}
	}
	
}
