/*
 * Runs a timed climbing quest that spans a world reset. At reset, kuesutoStartHantei decides from
 * the previous world's best floor whether a quest exists, then sets the target floor, the time and
 * the rewards and enters mode 1. kuesutoWindowStart shows the start window after the fog
 * animation, and startKuesut switches to mode 2 when that window closes. In mode 2, Update counts
 * the time down, shows or hides the quest window, and calls kuesutoEnd on success or timeout.
 * Every state change goes through save to "kuesuto" so a restart resumes, and a quest loaded in
 * mode 1 has its start window shown again once the game has started.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエスト。新しい世界（リセット）の時に発生するか決めて、霧とギルド坊主のアニメの後に開始ウィンドウ(mode 2)、
/// 閉じたら開始。制限時間内に目標の階まで登ったら報酬（クリスタル・アイテム）、終了ウィンドウ(mode 3)。
/// 時間切れは報酬なしで終了ウィンドウ。状態は "kuesuto" に保存して、再起動しても続く。
/// </summary>
public class KuesutoMana : MonoBehaviour {

	/// <summary>
	/// Supplies bestFloor, the pause flag, the UI windows and the reward calls that this class
	/// reads and drives.
	/// </summary>
	public MainGame mainC;

	/// <summary> クエストの開始待ち（霧アニメと開始ウィンドウの間）。タップ・カメラ・MyManager.Update を止める </summary>
	public bool kuestuStartMati;

	/// <summary> クエスト中に出す窓（目標の階・残り時間・報酬） </summary>
	public KuestWindow kuestWindowC;

	/// <summary> この階まで登った世界の次でクエストが発生する </summary>
	const int kuestHasseiFloor = 10;
	/// <summary> 制限時間（分） </summary>
	const int kuestTimeMin = 10;

	/// <summary> 0 なし, 1 開始待ち, 2 クエスト中 </summary>
	int kuestMode;
	/// <summary> 目標の階 </summary>
	int kuestFloor;
	/// <summary> 残り時間（秒） </summary>
	float kuestTime;
	/// <summary> 報酬 [0]クリスタル [1]アイテム </summary>
	int[] kuestHousyu = new int[2];

	/// <summary>
	/// Set only by load and consumed by the first Update after gameStartOn, so the start window
	/// reopens once the game is running.
	/// </summary>
	bool loadMati;//読み込んだ時に開始待ちだった
	/// <summary>
	/// Seconds since the quest text was last refreshed; Update sets it to 1 when visibility
	/// changes, so the next check (1 &gt;= 0.2) refreshes at once.
	/// </summary>
	float hyouziTime;

	void Awake () {
		load ();
		// The quest window starts hidden; Update shows it only while in mode 2.
		kuestWindowC.gameObject.SetActive (false);
	}

	void load () {
		// Five ints whose order must match the d[0]..d[4] layout written by save.
		int[] d = ES2Load.LoadIntArray (5, "kuesuto");
		kuestMode = d [0];
		kuestFloor = d [1];
		// Time is stored as whole seconds, so a loaded quest resumes on an integer second count.
		kuestTime = d [2];
		kuestHousyu [0] = d [3];
		kuestHousyu [1] = d [4];
		if (kuestMode == 1) {
			// 開始ウィンドウを閉じる前に終わった。ゲーム開始後にもう一度出す
			loadMati = true;
			kuestuStartMati = true;
		}
	}

	public void save () {
		int[] d = new int[5];
		d [0] = kuestMode;
		d [1] = kuestFloor;
		// Rounds remaining time up, e.g. 12.3 s is saved as 13, so a restart never shortens the
		// quest.
		d [2] = Mathf.CeilToInt (kuestTime);
		d [3] = kuestHousyu [0];
		d [4] = kuestHousyu [1];
		ES2Load.Save (d, "kuesuto");
	}

	/// <summary>
	/// リセットの時（霧アニメの最初、まだ前の世界の bestFloor の時）に呼ばれる。
	/// 前の世界で kuestHasseiFloor 階以上に登っていたらクエストが発生する。クエスト中のリセットはそのクエストを終わりにする（報酬なし）。
	/// 目標は前の世界の最上階の4割（5階単位、最低5階）。
	/// </summary>
	public bool kuesutoStartHantei () {
		int maeBestFloor = mainC.myMana.bestFloor;
		kuestWindowC.gameObject.SetActive (false);
		// A world below 10 floors gives no quest, and this also ends any running mode 2 quest
		// without a reward.
		if (maeBestFloor < kuestHasseiFloor) {
			kuestMode = 0;
			kuestuStartMati = false;
			save ();
			return false;
		}

		// Multiplying before dividing keeps the integer math exact, e.g. best floor 87 gives 174/5
		// = 34, then 34 - 4 = 30; best floor 10 gives 4, which is raised to 5.
		int floor = maeBestFloor * 2 / 5;
		floor -= floor % 5;
		if (floor < 5) {
			floor = 5;
		}
		kuestFloor = floor;
		// 10 minutes becomes 600 seconds.
		kuestTime = kuestTimeMin * 60;
		kuestHousyu [0] = getHousyuCrystal (floor);
		kuestHousyu [1] = getHousyuItem (floor);
		kuestMode = 1;
		kuestuStartMati = true;
		save ();
		return true;
	}

	/// <summary> 報酬クリスタル 1 + 目標/20 （最大10） </summary>
	static int getHousyuCrystal (int floor) {
		// For example, target 30 gives 1 + 1 = 2 crystals; the cap of 10 is first reached at
		// target 180.
		int c = 1 + floor / 20;
		if (c > 10) {
			c = 10;
		}
		return c;
	}

	/// <summary> 報酬アイテム 目標/50 （最大5） </summary>
	static int getHousyuItem (int floor) {
		// Target 30 gives 0 items, which hides the item reward in the window; target 120 gives 2,
		// and targets of 250 or more hit the cap of 5.
		int i = floor / 50;
		if (i > 5) {
			i = 5;
		}
		return i;
	}

	/// <summary>
	/// 霧アニメが終わった時（GameCamera）。クエストの開始ウィンドウを出す
	/// </summary>
	public void kuesutoWindowStart () {
		// With no pending quest, clear the wait flag so taps and the camera resume.
		if (kuestMode != 1) {
			kuestuStartMati = false;
			return;
		}
		kuestuStartMati = true;
		// Mode 2 of the shared window is the quest start layout, passed the time limit in minutes.
		mainC.windowUIMana.kuesutoStartWindowStart (2, kuestTimeMin);
	}

	/// <summary>
	/// 開始ウィンドウを閉じた時（WindowUIMana.kuesutoStartWindowClose）。クエスト開始
	/// </summary>
	public void startKuesut () {
		// Cleared even when no quest is pending, so input is never left blocked.
		kuestuStartMati = false;
		if (kuestMode != 1) {
			return;
		}
		// 残り時間は kuesutoStartHantei が入れた（開始待ちの間は減らない）
		kuestMode = 2;
		save ();
		windowUpd ();
	}

	void Update () {
		// Nothing runs before the game starts, including the deferred start window.
		if (!mainC.gameStartOn) {
			return;
		}
		if (loadMati) {
			loadMati = false;
			kuesutoWindowStart ();
			// Returns here so the countdown cannot begin until startKuesut sets mode 2.
			return;
		}
		if (kuestMode != 2) {
			if (kuestWindowC.gameObject.activeSelf) {
				kuestWindowC.gameObject.SetActive (false);
			}
			return;
		}

		// Paused frames do not use up quest time.
		if (!mainC.pouse) {
			kuestTime -= Time.deltaTime;
		}

		// Success is checked before timeout, so reaching the target on the frame the time runs out
		// still counts.
		if (mainC.myMana.bestFloor >= kuestFloor) {
			kuesutoEnd (true);
			return;
		}
		if (kuestTime <= 0) {
			kuesutoEnd (false);
			return;
		}

		// リストや他のウィンドウ、オプションが出ていない時だけ表示（開く側が隠す）
		bool hyouzi = !mainC.mainUIC.mainList.activeInHierarchy
			&& !mainC.optionWindow.activeInHierarchy
			&& !mainC.windowUIMana.wallBackObj.activeInHierarchy;
		// Toggles the window only when its wanted state changes.
		if (kuestWindowC.gameObject.activeSelf != hyouzi) {
			kuestWindowC.gameObject.SetActive (hyouzi);
			hyouziTime = 1;
		}
		hyouziTime += Time.deltaTime;
		// While shown, the text is rewritten at most every 0.2 s.
		if (hyouzi && hyouziTime >= 0.2f) {
			hyouziTime = 0;
			windowUpd ();
		}
	}

	/// <summary> クエスト窓の文字 </summary>
	void windowUpd () {
		kuestWindowC.setumei.text = L.g ("[0]階まで登ろう").Replace ("[0]", kuestFloor + string.Empty);
		kuestWindowC.numFloorText.text = mainC.myMana.bestFloor + "/" + kuestFloor;
		// Rounded up and clamped, so 0.4 s shows 0:01 and negative time shows 0:00; 125 s shows
		// "2:05".
		int t = Mathf.CeilToInt (kuestTime);
		if (t < 0) {
			t = 0;
		}
		kuestWindowC.numTimeText.text = (t / 60) + ":" + (t % 60).ToString ("00");
		for (int i = 0; i < kuestHousyu.Length; i++) {
			// A zero reward hides both its count and its icon.
			bool on = kuestHousyu [i] != 0;
			kuestWindowC.getNum [i].text = "x" + kuestHousyu [i];
			kuestWindowC.getNum [i].gameObject.SetActive (on);
			kuestWindowC.getIco [i].gameObject.SetActive (on);
		}
	}

	/// <summary>
	/// クエスト終了。成功なら報酬を渡して、終了ウィンドウ（mode 3）にその報酬を書く。時間切れは報酬 0
	/// </summary>
	void kuesutoEnd (bool seikou) {
		// On failure both stay 0, so nothing is granted and the end window shows zeros.
		int[] housyu = new int[2];
		if (seikou) {
			housyu [0] = kuestHousyu [0];
			housyu [1] = kuestHousyu [1];
		}
		// The quest state is cleared and saved before any reward is granted.
		kuestMode = 0;
		kuestuStartMati = false;
		kuestWindowC.gameObject.SetActive (false);
		save ();

		if (housyu [0] != 0) {
			mainC.mainParaMana.setCrystalP (housyu [0]);
		}
		if (housyu [1] != 0) {
			// アイテムは目標の階より下のドロップ階（10の倍数-1）から
			int f = kuestFloor - kuestFloor % 10 - 1;
			int[] floors = new int[housyu [1]];
			for (int i = 0; i < floors.Length; i++) {
				floors [i] = f;
			}
			mainC.mainParaMana.setNotGetItem (floors, true, true);
		}
		// Mode 3 is the end layout, passed the amounts actually granted.
		mainC.windowUIMana.kuesutoStartWindowStart (3, 0, housyu);
	}
}
