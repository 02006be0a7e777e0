/*
 * Shows native ads inside objMatome, but only on Japanese-language devices; Awake disables the
 * component otherwise. netInfoNativeOk stores the server settings and sets initOk to 1, and Update
 * then decides once whether native ads are allowed and builds the first ad object from one of two
 * prefabs. adStartOn reveals the panel for mihyouziTime seconds, then adStartOff hides it, and its
 * callback builds a fresh ad object. listClose is the usual trigger for showing the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD.Native;

public class NativeAdMana : MonoBehaviour
{

	public GameObject nendAdNativeObj_nend, nendAdNativeObj_appbank;
	
	GameObject instNentAdNaitiveObj;
	float instLifeTime;
	
	public MainGame mainC;
	public ADS_NENDObjMatome objMatome;
	
	bool matomeOn = true;//androidAndAdultは　false
	
	float updateTime;
	float updateTime2;
	
	float actionTime;
	
	float mihyouziTime = 59;
	
	
	int parentNA = -1;//-１で確率の高いほう,0nend, 1apple
	int aa;//現在のparentのちゅういサれてるほう

	int initOk;
	int nativeOKInGameInfo = 0;
	int netInfoNativeOkNum = 0;
	/// <summary>
	/// Server value modulo 1000: 1 forces the nend prefab, 2 forces appbank, 101 to 199 gives a
	/// nend chance in percent, and values above 199 alternate between the two.
	/// </summary>
	int netNendAndroid = 0;
	int netNendAndroidRenzokuTimes = 0;//何個以上なら続けてだすか
	int renzokuTimesNA = 0;//その時だす個数
	
	float netplusTime;
	
	int adStartOffOn;
	float adStartOnTimes0Time;
	int adStartOnTimes;

	int floorSeigen;
	
	void Awake () {
		nendAdNativeObj_nend.SetActive(false);
		nendAdNativeObj_appbank.SetActive(false);
		objMatome.gameObject.SetActive(false);
		
		//matomeOn は　false
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			matomeOn = false;
		}
		
		if (!matomeOn) {
			enabled = false;
		}
	}
	
	int loadOkTimes;//navite時のt

	void Update () {
		if (!matomeOn) {
			//android Version 
			return;
		}
		updateTime += Time.deltaTime;
		updateTime2 += Time.deltaTime;
		if (adStartOffOn == 1) {
			actionTime += Time.deltaTime;
		}
		
		// Runs once, after netInfoNativeOk and once firstVarInt is nonzero; setting initOk to 2
		// prevents repeats.
		if (initOk == 1 && mainC.mainParaMana.firstVarInt != 0) {
			if (mainC.mainParaMana.firstVarInt >= 147) {
				nativeOKInGameInfo = 1;
			}else if (mainC.mainParaMana.getKidouTimes() >= netInfoNativeOkNum) {
				nativeOKInGameInfo = 1;
			}else if( netInfoNativeOkNum == 1) {
				nativeOKInGameInfo = 1;
			}
			if (nativeOKInGameInfo == 1) {
				makeInstNentAdNaitiveObj();
			}
			initOk = 2;
		}
		
		//adStartOffOnがココに加わってるのは listClose()の updateTime2をリセットさせないため
		if (adStartOffOn == 1 && updateTime2 > mihyouziTime) {
			adStartOff();
		}
		
		//未だ表示ないなら 180 , num==1 && 50 ,1分以内にはだす
		if (adStartOnTimes == 0 && nativeOKInGameInfo == 1) {
			//nendの場合 180だから移動時にでる．その前に誤魔化し表示も必要
			adStartOnTimes0Time += Time.deltaTime;
			// Until the panel has been shown once, adStartOn is retried every 90 seconds.
			if (adStartOnTimes0Time >= 90) {//90
				if (Application.systemLanguage != SystemLanguage.Japanese) {
					adStartOnTimes++;
				}else{
					adStartOn();
				}
				adStartOnTimes0Time = 0;
			}
		}
	}
	
	void makeInstNentAdNaitiveObj () {
		if (!matomeOn) {
			return;
		}
		// The previous ad object is destroyed, so at most one instance exists.
		if (instNentAdNaitiveObj != null) {
			instNentAdNaitiveObj.SetActive(false);
			Destroy(instNentAdNaitiveObj);
		}
		int a=0;
		
		// For example, with nendAndroid 3160 the picks are 60% nend, and each pick is reused for
		// three builds before rolling again; a repeat count of 0 rolls on every build.
		if (renzokuTimesNA == 0 || renzokuTimesNA >= netNendAndroidRenzokuTimes) {
			renzokuTimesNA = 0;
			if (netNendAndroid <= 199) {
				// Values of 100 or below make setNum zero or less, so appbank is always chosen.
				int setNum = netNendAndroid - 100;
				//nend 確率最大100(個中1〜99でnend)
				if (Random.Range(0f, 100f) < setNum) {//nend[0,setNum) , appbank[setNum,100]
					a = 0;//nend
				}else{
					a = 1;//appbank
				}
			}else{
				//hantirandam
				if (parentNA == 0) {
					a = 1;
				}else{
					a = 0;
				}
			}
		}else{
			//renzoku
			a = parentNA;
		}
		
		renzokuTimesNA++;
		
		if (netNendAndroid == 1) {
			a = 0;
		}else if (netNendAndroid == 2) {
			a = 1;
		}
		
		parentNA = a;
		if (a == 0) {
			instNentAdNaitiveObj = Instantiate(nendAdNativeObj_nend);
			aa = 1;
		}else{
			instNentAdNaitiveObj = Instantiate(nendAdNativeObj_appbank);
			aa = 0;
		}
		
		instNentAdNaitiveObj.name = "NendAdNative";
		// Parents the instance under this manager.
		instNentAdNaitiveObj.transform.parent = transform;
		
		NendAdNative nendAdNativeC = instNentAdNaitiveObj.GetComponent<NendAdNative>();
		nendAdNativeC.enabled = true;
		
		instNentAdNaitiveObj.SetActive(true);
		instLifeTime = 0;
	}
	
	void tempAdOn () {//google等
		if (!matomeOn) {
			return;
		}
		// The temporary panel only comes back after at least one ad has reported loading.
		if (loadOkTimes > 0 && nativeOKInGameInfo == 1) {
			objMatome.tempOn();
		}
	}
	
	void tempAdOff () {
		if (!matomeOn) {
			return;
		}
		if (nativeOKInGameInfo == 1) {
			objMatome.tempOff();
		}
	}
	
	/// //
	
	public void netInfoNativeOk (int playTimes, int nendAndroid, float plusTime) {
		if (!matomeOn) {
			return;
		}
		netInfoNativeOkNum = playTimes;
		
		netNendAndroid = nendAndroid % 1000;
		// Values of 300 or above make the first alternation choose appbank.
		if (netNendAndroid >= 300) {
			parentNA = 0;
		}
		netNendAndroidRenzokuTimes = nendAndroid / 1000;
		
		if (netInfoNativeOkNum != 0) {
			initOk = 1;
		}
		
		netplusTime = plusTime;
		
	}
	
	/// 動作 //
	
	public void adStartOn () {
		if (!matomeOn) {
			return;
		}
		if (adStartOffOn != 1) {
			
			// The panel is held back until the larger of the saved value and bestFloor reaches 7;
			// once reached, this is not checked again.
			if (floorSeigen < 7) {
				int a = (int)mainC.save2Mana.getGEI(6);//getGEI(6) = Init_firstInit();
				//うまく反映されてないときがある
				floorSeigen = mainC.myMana.bestFloor;
				
				if (a > floorSeigen) {
					floorSeigen = a;
				}
				
				if (floorSeigen < 7) {
					return;
				}
			}
			
			objMatome.setChangeAOn();
			
			adStartOnTimes++;
			updateTime2 = 0;
			actionTime = 0;
			adStartOffOn = 1;
			
			// Visible seconds by show count: 1–2 give 19, 3–5 give 24, multiples of 9 give 29,
			// multiples of 23 give 34, the 7th gives 19, and all others 59, all plus netplusTime.
			// For example, the 46th show gets 34.
			if (adStartOnTimes <= 2) {
				mihyouziTime = 19;
			}else if (adStartOnTimes <= 5) {
				mihyouziTime = 24;
			}else if (adStartOnTimes % 9 == 0) {
				mihyouziTime = 29;
			}else if (adStartOnTimes % 23 == 0) {
				mihyouziTime = 34;
			}else if(adStartOnTimes == 7){
				mihyouziTime = 19;
			}else{
				mihyouziTime = 59;
			}
			
			mihyouziTime += netplusTime;
		}
	}
	
	void adStartOff() {
		// The hide completes through a callback that builds a new ad, so the next show has a fresh
		// one.
		objMatome.setChangeAOff( adStartOff_ActiveOffFunc );
		updateTime2 = 0;
		adStartOffOn = 0;
	}
	
	void adStartOff_ActiveOffFunc () {
		makeInstNentAdNaitiveObj();
	}
	
	///　　　/////   パブリック命令
	
	public void listClose () {
		
		if (nativeOKInGameInfo == 1) {
			if (updateTime > 300) {
				updateTime = 0;
			}
			
			// Reopens the panel if it has been hidden for more than 4 seconds.
			if (adStartOffOn == 0 && updateTime2 > 4) {
				adStartOn();
				
			}
			
			// While shown, the panel gets an action nudge at most every 6 seconds.
			if (actionTime > 6) {
				objMatome.action();
				actionTime = 0;
			}
			
		}
		
	}
	
	public void optionOpen () {
		tempAdOff();
	}
	
	public void optionClose () {
		tempAdOn();
	}
	
	public void loadTuuti() {
		loadOkTimes++;
	}
	public void loadSippaiTuuti() {
	}
	public void adshown () {
	}
	
}
