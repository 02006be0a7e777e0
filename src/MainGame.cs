/*
 * Runs the game's main loop and lifecycle. Update waits 0.2 seconds, starts the managers once in a
 * fixed order, then each frame runs autosave, collider passes, tap-to-spawn, the timed
 * treasure-box bonus and the Android back key. The idle bonus is computed in a network-time
 * callback, which shows it at once or parks it in save slots 20 and 21 for a later button claim.
 * Every lifecycle hook funnels into allSave, which savealltime throttles: Update counts it down
 * and each save resets it.
 */
using UnityEngine;
using System;

public class MainGame : MonoBehaviour
{
	public MyManager myMana;
	public EnemyFloorManager enemyFloorMana;
	public WindowUIMana windowUIMana;
	public ParameMane parameMane;
	public HeroGraMane heroGraMane;
	public EnemyGraMane enemyGraMane;
	public MainParameMana mainParaMana;
	public KuesutoMana kuestMana;
	public Save2Mana save2Mana;
	public SarberInfo sarberInfo;

	public Camera gameCamera;
	public GameCamera gameCameraC;
	public Effect effectC;
	public ZikkouSkillManager zikkouSkillManeC;

	public RectTransform mainUIRT;
	public MainGameUI mainUIC;

	public GameObject optionWindow;
	public GameObject uiWallBackObj;

	/// <summary>
	/// Until this is set, Update does nothing but count gameStartTime toward the 0.2 s startup
	/// delay.
	/// </summary>
	public bool gameStartOn;
	float gameStartTime;

	public bool pouse;

	[HideInInspector]
	public int item26HeroDouziSyoukan;

	public KumoTakarabako kumoTakarabakoC;
	float dougaBounus;
	float dougaBounusMax;
	int localDougaTimes;

	float notTouchSaveTime;
	public bool mouseDown;

	float ManeColliderTime;

	bool endOn;
	float endTime;

	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// allSave returns while savealltime is positive, so no save runs in roughly the first 5
		// seconds, even if OnDisable or a focus change fires early.
		savealltime = 5;
	}
		
	void gameStart ()
	{
		myMana.kakeraParaMana.gameStart ();

		enemyFloorMana.gameStart ();
		// Order matters: myMana.gameStart must come after enemyFloorMana.gameStart, as it is
		// used by the wind mana.
		myMana.gameStart ();//これより先にこれない、風のマナで使っている

		zikkouSkillManeC.gameStart ();
		windowUIMana.gameStart ();

		gameStartOn = true;

		mainUIC.gameStart2 ();


		//動画の処理	
		getDougaAdStartTime ();

		//放置ボーナスの起動
		kidouBounus_skillTimeCheck ();
		sarberInfo.startFunc (L.getContry (), mainParaMana.getID (), mainParaMana.getCurrentVarInt ());

		savealltime = 5;
	}

	public void updateItem ()
	{
		// Kakera parameter 26, cut to an int, is the number of extra heroes spawned per tap.
		// Update uses at most three.
		item26HeroDouziSyoukan = (int)parameMane.kakeraParaMana.getPara (26, 0);
	}

	public void OnApplicationQuit ()
	{
		pouse = true;
		allSave ();
	}

	void OnApplicationPause (bool pauseStatus)
	{ 
		// Pausing saves and then clears pouse. Resuming asks for network time again so that the
		// idle bonus and skill timers are recomputed.
		if (pauseStatus) {
			pouse = true;
			allSave ();
			pouse = false;
		} else {
			pouse = false;
			kidouBounus_skillTimeCheck ();
		}
	}

	void OnApplicationFocus (bool focusStatus)
	{
		if (focusStatus) {
			pouse = false;
		} else {
			pouse = true;
			allSave ();
			pouse = false;
		}
	}

	void OnDestroy ()
	{
		pouse = true;
		allSave ();
		pouse = false;
	}

	void OnDisable ()
	{
		pouse = true;
		allSave ();
		pouse = false;
	}

	void onPause ()
	{
		pouse = true;
		allSave ();
		pouse = false;
	}


	/// <summary>
	/// The -1 defaults mean no server info has arrived yet, which sends the time check into its
	/// tkidouBonusL &lt; 0 branch.
	/// </summary>
	double tkidouBonusUTIme = -1;
	int tkidouBonusL = -1;

	public void kidouBonusNetInf (double kidouBonusUTIme, int kidouBonusL)
	{
		tkidouBonusUTIme = kidouBonusUTIme;
		tkidouBonusL = kidouBonusL;
	}

	//放置ボーナスの起動
	void kidouBounus_skillTimeCheck ()
	{
		mainUIC.houtiBounasButtonOffEneable ();
		// The bonus button stays hidden until the time source calls back.
		mainParaMana.getTIMEC.startFunc (kidouBounus_skillTimeCheck_OnNetTime);
	}

	void kidouBounus_skillTimeCheck_OnNetTime (int mode, double time)
	{
		double parentTimeSa = mainParaMana.getParentTimeSa (time);


		//スキルの発動制限時間の回復
		zikkouSkillManeC.kidouziParentTimeSkillKaihuku (parentTimeSa);

		//放置ボーナスを起動する
		double hinTime = parentTimeSa / 3600.0;
		// hinTime is elapsed hours, and 0.033 h is about two minutes. Past 10 h the growth halves,
		// so 14 h gives 14*0.5+5 = 12. The result is capped at 16, which is reached at 22 raw
		// hours.
		if (hinTime > 0.033) {

			float bounasBai = 1 + parameMane.kakeraParaMana.getPara (24, 0) * 0.01f;
			if (hinTime > 10) {
				hinTime = hinTime * 0.5 + 5;
			}

			if (hinTime > 16) {
				hinTime = 16;
			}

			// Example: getCoin 100, level sum 0, hinTime 2, parameter 24 = 50 gives (100*0.99+1)*6
			// = 600, then *2.08 = 1248, then *1.5 = 1872, then bestFloor*10 is added.
			double money = enemyFloorMana.getCoin (myMana.bestFloor, 0, false, false, false);
			money *= 0.99f;
			money += 1;

			money += parameMane.omomitukiSumLV ();

			money *= 6;//3時間

			money *= 0.08 + hinTime;	//トータル、X時間分

			money *= bounasBai;

			money += myMana.bestFloor * 10;	//座標の制限とか考えたらできないし、計算が速いからここでやっていい気がする

			double timeNow = mainParaMana.getNowTime ();
			bool save = false;
			//放置ボーナスが起動してして、報酬が残っている
			if (save2Mana.getGEI (21) <= 0) {
				if (tkidouBonusL == 0) {
				} else if (tkidouBonusL < 0) {
					if (timeNow > 1469977200) {
						save2Mana.setGEI_NotSave (21, 1);
						save = true;
					}
				} else if (tkidouBonusL >= 1) {
					if ((tkidouBonusL == 1 && Application.systemLanguage == SystemLanguage.Japanese) || tkidouBonusL >= 2) {
						if (timeNow > tkidouBonusUTIme) {
							save2Mana.setGEI_NotSave (21, 1);
							save = true;
						}
					}
				}
			}

			//ウィンドウで放置ボーナスを取得
			if (save2Mana.getGEI (21) >= 1) {
				// In mode 1 the reward window opens at once. Otherwise the amount is parked in
				// slot 20, with the time in slot 21, but only when it beats the amount already
				// pending.
				if (mode == 1) {
					windowUIMana.kakutokuWindowStart (0, money, string.Empty, true);
				} else {
					double saveNum = save2Mana.getGEI (20);
					if (saveNum < money) {
						save2Mana.setGEI_NotSave (20, money);
						save2Mana.setGEI_NotSave (21, timeNow);
						save = true;
					}
				}
			} else {
				windowUIMana.kakutokuWindowStart (0, money, string.Empty, true);
			}
			if (save) {
				save2Mana.saveGEI ();
			}
		}

		//ボタンの表示
		double jiken = save2Mana.getGEI (20);
		// The claim button is shown exactly when a pending amount remains in slot 20.
		if (jiken > 0) {
			mainUIC.houtiBounasButtonOnEneable ();
		} else {
			mainUIC.houtiBounasButtonOffEneable ();
		}
	}

	public void KidouBounsFromButton ()
	{
		mainParaMana.getTIMEC.startFunc (kidouBonusFromButton_OnNetTime);
	}

	void kidouBonusFromButton_OnNetTime (int mode, double time)
	{

		//放置ボーナスを取得する、0
		if (mode == 1) {
			double money = save2Mana.getGEI (20);
			
			//scoreが処理に入る時間より誤差せってるからここｄ
			double saveUTime = save2Mana.getGEI (21);
			// The stored time may be at most 90 seconds ahead of the current network time. A later
			// stored time grants 0 and shows a message instead.
			if (saveUTime < (time + 90)) {
				windowUIMana.kakutokuWindowStart (0, money, string.Empty, true);
			} else {
				windowUIMana.kakutokuWindowStart (0, 0, "\n\n" + L.g ("正しい時間"), true);
			}
			// Slot 20 is cleared and slot 21 reset to 1 whatever the check decided, so a pending
			// bonus can be claimed only once.
			save2Mana.setGEI_NotSave (20, 0);
			
			//受け取ったら1になってほしいから
			save2Mana.setGEI_Save (21, 1);
			mainUIC.houtiBounasButtonOffEneable ();
		} else {
			windowUIMana.notNetWarning (true, false);
		}
	}

	public void gameReset ()
	{
		save2Mana.setGEI_NotSave (20, 0);
		
		//受け取ったら1になってほしいから
		save2Mana.setGEI_NotSave (21, 1);
		mainUIC.houtiBounasButtonOffEneable ();

		// A negative savealltime lets allSave run even right after a recent save.
		savealltime = -1;
		allSave ();
	}

	//以下保存

	public void allSaveFromMenuCloseFunc ()
	{
		// A save resets savealltime to 1.8, so this saves only when no save has happened for about
		// 11.8 seconds.
		if (savealltime < -10f) {
			allSave ();
		}
	}

	float savealltime = 4;

	public void allSave ()
	{
		if (savealltime > 0)
			return;
		
		mainParaMana.save ();
		
		enemyFloorMana.save ();
		myMana.save ();
		
		zikkouSkillManeC.save ();
		
		gameCameraC.save ();
		mainParaMana.save2 ();
		kuestMana.save ();

		save2Mana.saveGEI ();

		// Any allSave call within the next 1.8 seconds is skipped, including those from lifecycle
		// hooks.
		savealltime = 1.8f;
	}
	
		
	//以下、動画秘密道具のやつ

	void getDougaAdStartTime ()
	{
		// The first interval is 540–660 s on the first launch and 120–168 s after it, plus bonuses
		// for higher floor sums.
		if (localDougaTimes == 0) {
			if (mainParaMana.getKidouTimes () <= 1) {
				dougaBounusMax = UnityEngine.Random.Range (540f, 660f);
			} else {
				dougaBounusMax = UnityEngine.Random.Range (120f, 168f);
			}

			if (myMana.bestFloorSum > 200) {
				dougaBounusMax += 36;
			}
			if (myMana.bestFloorSum > 500) {
				dougaBounusMax += 18;
			}
		} else {
			// For localDougaTimes = 1 this draws from 312 to 414.6, scales the result by 0.58,
			// then by 1.1, and adds 10–20 seconds.
			dougaBounusMax = UnityEngine.Random.Range ((4.2f + localDougaTimes * 1f) * 60, (5.4f + localDougaTimes * 1.5f) * 60 + localDougaTimes * localDougaTimes * 0.6f);
			if (myMana.bestFloorSum > 180) {
				dougaBounusMax += UnityEngine.Random.Range (0, 0.5f) * 60;
			}
			if (myMana.bestFloorSum > 300) {
				dougaBounusMax += UnityEngine.Random.Range (0f, 1f) * 60;
			}
			
			if (localDougaTimes == 1) {
				dougaBounusMax *= 0.58f;
			} else if (localDougaTimes == 2) {
				dougaBounusMax *= 0.7f;
			} else if (localDougaTimes == 3) {
				dougaBounusMax *= 0.68f;
			} else if (localDougaTimes == 4) {
				dougaBounusMax *= 0.78f;
			} else if (localDougaTimes == 5) {
				dougaBounusMax *= 0.88f;
			} else if (localDougaTimes == 6) {
				dougaBounusMax *= 0.94f;
			}
		}
		dougaBounusMax *= 1.1f;
	
		dougaBounusMax += 10 + UnityEngine.Random.Range (0f, 1f) * 10;
	}


	// Update is called once per frame
	void Update ()
	{
		// This runs before the start check, so the save throttle expires during the startup delay
		// too.
		savealltime -= Time.deltaTime;

		if (!gameStartOn) {
			gameStartTime += Time.deltaTime;
			if (gameStartTime > 0.2f) {
				gameStart ();
			}		
			return;
		}

		notTouchSaveTime += Time.deltaTime;
		// A tap resets notTouchSaveTime, so autosave fires after 60 seconds without a tap.
		if (notTouchSaveTime >= 60) {
			allSave ();
			notTouchSaveTime = 0;
		}

		ManeColliderTime += Time.deltaTime;
		// The three collider passes run every 0.11 s in this order, each taking the previous
		// manager's output.
		if (ManeColliderTime > 0.110f) {
			ManeColliderTime = 0;
			enemyFloorMana.ManaCollider1 ();
			myMana.ManaCollider2 (enemyFloorMana.floorOnEnemy);
			enemyFloorMana.ManaCollider3 (myMana.myFloorTiems);
		}
	
		Vector3 mPos = Input.mousePosition;
	
		// Taps count only inside the field band, and only while the option window, the wall
		// backdrop and quest start-waiting are all inactive.
		if (bottomUIKyoukai (mPos) && !optionWindow.activeInHierarchy && !uiWallBackObj.activeInHierarchy && !kuestMana.kuestuStartMati) {
			if (Input.GetMouseButtonDown (0)) {
				notTouchSaveTime = 0;
				mouseDown = true;
									
				mPos.z = 10.0f;
				mPos = gameCamera.ScreenToWorldPoint (mPos);
						
				// Heroes spawn only within ±170 world x above y = 0. item26HeroDouziSyoukan adds
				// up to three extra at the same spot.
				if (mPos.x > -170 && mPos.x < 170 && mPos.y > 0) {
					myMana.makeMy (mPos, 0, 0, true);

					if (item26HeroDouziSyoukan >= 1) {
						myMana.makeMy (mPos, 0, 0, true);
					}
					if (item26HeroDouziSyoukan >= 2) {
						myMana.makeMy (mPos, 0, 0, true);
					}
					if (item26HeroDouziSyoukan >= 3) {
						myMana.makeMy (mPos, 0, 0, true);
					}
				}
					
					
				if (kumoTakarabakoC.on) {
					kumoTakarabakoC.setMpos (mPos);
				}

			} else if (Input.GetMouseButtonUp (0)) {
				mouseDown = false;
			}
		} else {
			if (Input.GetMouseButtonUp (0)) {
				mouseDown = false;
			}	
		}
			
		// The bonus timer pauses while a box is active. On expiry it raises the count, draws a new
		// interval and spawns the box.
		if (!kumoTakarabakoC.on) {
			dougaBounus += Time.deltaTime;
			if (dougaBounus > dougaBounusMax) {
				dougaBounus = 0;
				localDougaTimes++;
				getDougaAdStartTime ();
				
				kumoTakarabakoC.setAoTkarabako ();
			}
		}

		//アプリケーション終了
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Escape on Android saves once and arms the quit, which follows after 0.3 s of frames
			// without another Escape release.
			if (Application.platform == RuntimePlatform.Android) {
				if (!endOn) {
					allSave ();
				}
				endOn = true;
			}
		} else {
			if (endOn) {
				endTime += Time.deltaTime;
				if (endTime > 0.3f) {
					Application.Quit ();		
				}
			}
		}
	}

	bool bottomUIKyoukai (Vector3 mPos)
	{
		mPos.z = 1.0f;
		mPos = gameCamera.ScreenToWorldPoint (mPos);
	
		// baiInt is 1260 divided by the UI height. At a height of 1260 it is 1, which puts
		// fieldYmax at 21 and the border at 361 world units above the screen bottom.
		float baiInt = (1260.0f / mainUIRT.sizeDelta.y);

		float fieldYmin = gameCamera.ViewportToWorldPoint (Vector3.zero).y;
		float fieldYmax = 21 * (baiInt * 3.524f - 2.524f) + fieldYmin;
		if (fieldYmax > mPos.y) {
			return false;
		}
		float border = 361 * (baiInt * 1.14f - 0.14f) + fieldYmin;
		// A tap passes when it is above the border, or anywhere above fieldYmax while the main
		// list is hidden.
		if (border < mPos.y || !mainUIC.mainList.activeInHierarchy) {
			return true;
		}

		return false;
	}

	public bool bottomUIKyoukai_List (Vector3 mPos)
	{
		mPos.z = 1.0f;
		mPos = gameCamera.ScreenToWorldPoint (mPos);
	
		float baiInt = (1260.0f / mainUIRT.sizeDelta.y);
		
		float fieldYmin = gameCamera.ViewportToWorldPoint (Vector3.zero).y;
		float fieldYmax = 21 * (baiInt * 3.524f - 2.524f) + fieldYmin;
		if (fieldYmax > mPos.y) {
			return false;
		}
		float border = 361 * (baiInt * 1.14f - 0.14f) + fieldYmin;
		// This is the complement of bottomUIKyoukai's list case: true in the band between
		// fieldYmax and the border.
		if (border >= mPos.y) {
			return true;
		}
		
		return false;
	}

}
