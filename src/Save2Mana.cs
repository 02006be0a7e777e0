/*
 * Writes delayed, change-only backups of three arrays through ES2 and ES2Load. The pto15 and bfo25
 * arrays come from other managers and gei is held in memory. The *StartFunc methods arm
 * countdowns, and Update ticks each one and runs the matching save when it falls below zero.
 * getGEI loads gei lazily, and saveGEI and setGEI_Save write it at most once per 0.2 s window,
 * each write arming a 10 s gei backup. dddStartFunc stores 0 under "crystal" after 14 s.
 */
using UnityEngine;

public class Save2Mana : MonoBehaviour {
	public MainParameMana mainParaMana;

	public MyManager myMana;

	bool pto15Start;
	float pto15Time;
	bool bfo25Start;
	float bfo25Time;

	//保存予約
	bool geiTimeSaveOn;

	//bacup
	bool geiBStart;
	float geiBTime;

	bool dddOn;
	float dddTime;

	//名前
	string ptoBStr = "ccpem";
	/// <summary>
	/// Last backed-up copy for comparison; a length below 2 means it has not been loaded from
	/// storage yet.
	/// </summary>
	double[] pto15B = new double[0];
	string bfo25BStr = "piua";
	int[] bfo25B = new int[0];

	string geiStr = "enmm";
	int geiMax = 32;
	double[] gei = new double[0];
	/// <summary>
	/// A value of -1 or below means no recent write. After each write it is 0.2, and Update counts
	/// it down.
	/// </summary>
	float geiSaveTime = -1;

	string geiBStr = "ccpeg";
	double[] geiB = new double[0];

	//今決められているステータス20個保存処理開始
	public void pto15StartFunc(){
		pto15Start = true;
		// Calling again restarts the 10 s countdown, so frequent calls delay the backup until 10 s
		// pass without one.
		pto15Time = 10.0f;
	}
	//今決められているステータス20個バックアップFileチェック
	public bool fileCheckPto15B(){
		if(ES2.Exists(ptoBStr) == true){
			return true;
		}
		return false;
	}
	//今決められているステータス20個バックアップ取得
	public double[] getPto15B(){
		return ES2Load.LoadDoubleArray (20, ptoBStr);
	}
	//今決められているステータス20個保存
	void setPto15BSave(){
		double[] getCheck = mainParaMana.getPto15 ();
		//データ異常チェック
		if (getCheck [0] == -1) {
			int loadshuyonum = getCheck.Length;
			bool saveOK = false;

			if (ES2.Exists (ptoBStr) == true) {
				if (pto15B.Length < 2) {
					pto15B = ES2Load.LoadDoubleArray (loadshuyonum, ptoBStr);
				}
				// The file is written only when some element differs from the last backup, so
				// unchanged data causes no write.
				for (int i=0; i<loadshuyonum; i++) {
					//比較し同じじゃない時はファイル保存
					if (getCheck [i] != pto15B [i]) {
						saveOK = true;
						break;
					}
				}
			} else {
				saveOK = true;
			}
			if (saveOK == true) {
				ES2Load.Save (getCheck, ptoBStr);
				pto15B = getCheck;
			}
		}
	}

	public void bfo25StartFunc(bool crystalCheng = false){
		bfo25Start = true;
		if (crystalCheng == true) {
			// A crystal change backs up after 0.5 s instead of the usual 10 s.
			bfo25Time = 0.5f;
		} else {
			bfo25Time = 10f;
		}
	}
	public bool fileCheckBfo25B(){
		if(ES2.Exists(bfo25BStr) == true){
			return true;
		}
		return false;
	}
	public int[] getBfo255B(){
		return ES2Load.LoadIntArray (25, bfo25BStr);
	}
	void setBfo25BSave(){
		int[] getCheck = myMana.getBfo25 ();
		//データ異常チェック
		if (getCheck [20] == -1) {
			int loadshuyonum = getCheck.Length;
			bool saveOK = false;

			if (ES2.Exists (bfo25BStr) == true) {
				if (bfo25B.Length < 2) {
					bfo25B = ES2Load.LoadIntArray (loadshuyonum, bfo25BStr);
				}
				for (int i = 0; i < loadshuyonum; i++) {
					//比較し同じじゃない時はファイル保存
					if (getCheck [i] != bfo25B [i]) {
						saveOK = true;
						break;
					}
				}
			} else {
				saveOK = true;
			}
			if (saveOK == true) {
				ES2Load.Save (getCheck, bfo25BStr);
				bfo25B = getCheck;
			}
		}
	}

	public double getGEI(int setnum){
		// A setnum of 1 or less is only logged; the value is still returned.
		if(setnum <= 1){
			print("エラーgetGEI データチェック用 setnum: " + setnum);
		}
		// Reloads when gei is not loaded or element 0 is not -1. A stored element 0 of 0 is
		// treated as no data, and the backup is tried next. If that also gives 0, all 32 slots
		// become -1 and slot 1 gets the save-check ID, so later calls skip the reload.
		if(gei.Length < 2 || gei[0] != -1){
			gei = ES2Load.LoadDoubleArray (geiMax, geiStr);
			if(gei[0] == 0){
				if(fileCheckGeiB() == true){
					gei = getGeiB();
				}
				if(gei[0] == 0){
					for(int i=0;i<geiMax;i++){
						gei[i] = -1;
					}
					gei[1] = mainParaMana.getSaveCheckID();
				}
			}
		}
		return gei[setnum];
	}
	public void saveGEI(){
		// The first call saves at once. Calls within the 0.2 s window only set geiTimeSaveOn and
		// restart the window. Example: calls at 0, 0.05 and 0.1 give a save at 0 and one deferred
		// save at about 0.3.
		if(geiSaveTime < 0){
			ES2Load.Save(gei,geiStr);
			geiBStartFunc();
		}else{
			geiTimeSaveOn = true;
		}
		geiSaveTime = 0.2f;
	}
	public void setGEI_Save(int set, double num){
		gei[set] = num;
		if(geiSaveTime < 0){
			ES2Load.Save(gei,geiStr);
			geiBStartFunc();
		}else{
			geiTimeSaveOn = true;
		}
		geiSaveTime = 0.2f;
	}
	public void setGEI_NotSave(int set, double num){
		// Changes memory only; the value is persisted by the next saveGEI or setGEI_Save.
		gei[set] = num;
	}

	public void geiBStartFunc(){
		geiBStart = true;
		geiBTime = 10.0f;
	}
	public bool fileCheckGeiB(){
		if(ES2.Exists(geiBStr) == true){
			return true;
		}
		return false;
	}
	public double[] getGeiB(){
		return ES2Load.LoadDoubleArray (geiMax, geiBStr);
	}
	void setGeiBSave(){
		//データ異常チェック
		if (gei [0] == -1) {
			int loadshuyonum = gei.Length;
			bool saveOK = false;

			if (ES2.Exists (geiBStr) == true) {
				if (geiB.Length < 2) {
					geiB = ES2Load.LoadDoubleArray (loadshuyonum, geiBStr);
				}
				for (int i = 0; i < loadshuyonum; i++) {
					//比較し同じじゃない時はファイル保存
					if (gei [i] != geiB [i]) {
						saveOK = true;
						break;
					}
				}
			} else {
				saveOK = true;
			}
			if (saveOK == true) {
				ES2Load.Save (gei, geiBStr);
				// gei is changed in place by setGEI_*, so geiB needs its own copy, or the
				// comparison above would always find the arrays equal and skip later backups.
				geiB = (double[])gei.Clone();
			}
		}
	}

	public void dddStartFunc(){
		dddOn = true;
		dddTime = 14.0f;
	}
	void dddSave(){
		// Stores the integer 0 under the key "crystal" when the 14 s countdown armed by
		// dddStartFunc expires.
		ES2Load.Save(0, "crystal");
	}

	// Update is called once per frame
	void Update () {
		if(pto15Start == true){
			pto15Time -= Time.deltaTime;
			if(pto15Time < 0){
				pto15Start = false;
				pto15Time = 0.0f;
				setPto15BSave();
			}
		}
		if(bfo25Start == true){
			bfo25Time -= Time.deltaTime;
			if(bfo25Time < 0){
				bfo25Start = false;
				bfo25Time = 0.0f;
				setBfo25BSave();
			}
		}

		if(geiSaveTime >= 0){
			geiSaveTime -= Time.deltaTime;
			// A deferred save runs only once the window has fully expired and a write was
			// requested during it.
			if(geiTimeSaveOn == true && geiSaveTime < 0){
				geiTimeSaveOn = false;
				saveGEI();
			}
		}

		if(geiBStart == true){
			geiBTime -= Time.deltaTime;
			if(geiBTime < 0){
				geiBStart = false;
				geiBTime = 0.0f;
				setGeiBSave();
			}
		}

		if(dddOn == true){
			dddTime -= Time.deltaTime;
			if(dddTime < 0){
				dddOn = false;
				dddTime = 0.0f;
				dddSave();
			}
		}
	}
}
