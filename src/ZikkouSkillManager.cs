/*
 * Keeps two timers per skill, active seconds left and recovery seconds left, and switches
 * MyManager effects on and off as they run out. useSkill fills both timers at once. susumeru
 * drains the active time first and carries any overshoot into recovery, so recovery counts down
 * only after the effect ends. Update drives susumeru with frame time while the game runs, and
 * kidouziParentTimeSkillKaihuku drives it with time spent away. skillOn records whether an effect
 * has been sent, so skillEffectOff never sends an off twice.
 */
using UnityEngine;

/// <summary>
/// 実行スキル担当君。勇者リストのスキル欄から使い、効果はMyManagerが実行する。
/// 0:ドーピング 1:ワープ 2:勇者ラッシュ 3:ちび勇者。
/// 使うと発動時間のあいだ効果が続き、その後は回復時間（クールダウン）。時間は実時間で数え、
/// アプリを離れていた時間も回復に数える（kidouziParentTimeSkillKaihuku）。
/// </summary>
public class ZikkouSkillManager : MonoBehaviour {
	public MainGame mainC;
	public ListShopContentMane listShopContentManeC;

	const int skillSyuTimes = 4;

	//発動時間（秒）。ちび勇者はMyManagerが60秒で自分で止める
	float[] skillKatudouTimeMax = new float[]{ 30f, 30f, 20f, 60f };
	//回復時間（秒）
	float[] skillKaihukuTimeMax = new float[]{ 300f, 420f, 600f, 900f };

	//ドーピング：兵士の出現時間の進み倍率、移動速度倍率
	float skillDopingAddTimeBairitu = 2f;
	float skillDopingSpeedBairitu = 1.5f;
	//ワープ：兵士が最上階にワープして出る確率（基本＋アイテム42）
	const float skillWapuKakurituKihon = 0.3f;
	float skillWapuKakuritu = skillWapuKakurituKihon;
	//勇者ラッシュ：同時召喚数の増加、押しっぱなしの自動召喚の間隔（秒）
	int skillHeroMutekiZoukaDouzisyoukansu = 10;
	float skillHeroMutekiItibyouSyoukansu = 0.15f;
	//ちび勇者：召喚の間隔（秒）
	float skillTibiYuusyaItibyouSyoukansu = 0.25f;

	//発動の残り（秒）。0なら発動していない
	float[] skillKatudouTime = new float[skillSyuTimes];
	//回復の残り（秒）。発動が終わってから減る。0なら使える
	float[] skillKaihukuTime = new float[skillSyuTimes];
	/// <summary>
	/// True while MyManager has the effect on. For the chibi hero it is cleared without calling
	/// MyManager, which ends that effect itself.
	/// </summary>
	bool[] skillOn = new bool[skillSyuTimes];

	void Awake () {
		load ();
	}

	void load(){
		// 発動の残り4つ、回復の残り4つの順で保存している（回復の -1 は「発動中に回復された」の印）
		double[] saveArr = ES2Load.LoadDoubleArray (skillSyuTimes * 2, "zSkill");
		for (int i = 0; i < skillSyuTimes; i++) {
			skillKatudouTime [i] = (float)saveArr [i];
			skillKaihukuTime [i] = (float)saveArr [skillSyuTimes + i];
		}
	}

	/// <summary>
	/// Skills still active in the loaded timers get their effects switched back on; recovery time
	/// is left unchanged.
	/// </summary>
	public void gameStart(){
		for (int i = 0; i < skillSyuTimes; i++) {
			if (skillKatudouTime [i] > 0) {
				if (i == 3) {
					// ちび勇者は途中から再開できない（MyManagerが毎回60秒数える）ので、終わったことにする
					skillKatudouTime [i] = 0;
				} else {
					skillEffectOn (i);
				}
			}
		}
	}

	public void save(){
		double[] saveArr = new double[skillSyuTimes * 2];
		for (int i = 0; i < skillSyuTimes; i++) {
			saveArr [i] = skillKatudouTime [i];
			saveArr [skillSyuTimes + i] = skillKaihukuTime [i];
		}
		ES2Load.Save (saveArr, "zSkill");
	}

	/// <summary>
	/// 別世界へ（リセット）。発動中のスキルは止める。回復時間は実時間なのでそのまま
	/// </summary>
	public void gameReset(){
		for (int i = 0; i < skillSyuTimes; i++) {
			// Both checks are needed because the timer and the flag can differ, for example after
			// load and before gameStart.
			if (skillOn [i] || skillKatudouTime [i] > 0) {
				skillKatudouTime [i] = 0;
				skillEffectOff (i);
			}
		}
		save ();
	}

	/// <summary>
	/// アイテムの効果を読み直す。アイテム42（ワープの羽）でワープの確率が上がる（MyManager.item42Wapu）
	/// </summary>
	public void updateItem(){
		// Example: item42Wapu 0.1 gives 0.4, shown as 40% in the description; an active warp gets
		// the new value at once.
		skillWapuKakuritu = skillWapuKakurituKihon + mainC.myMana.item42Wapu;
		if (skillOn [1]) {
			mainC.myMana.skillWapuOnFunc (skillWapuKakuritu);
		}
	}

	/// <summary>
	/// 起動時・復帰時、前回の保存から経った秒数だけスキルの時間を進める（発動の残りから、その後は回復から）
	/// </summary>
	public void kidouziParentTimeSkillKaihuku(double parentTimeSa){
		if (parentTimeSa <= 0) {
			return;
		}
		for (int i = 0; i < skillSyuTimes; i++) {
			// Example: with 10 s of effect left, 300 s of recovery and 100 s away, the effect ends
			// and the remaining 90 s bring recovery down to 210 s.
			susumeru (i, (float)parentTimeSa);
		}
	}

	/// <summary>
	/// 使って回復を待っているスキルの数（発動中も含む）。ショップのスキル回復は1つにつき4クリスタル
	/// </summary>
	public int useSkillTimes(){
		int t = 0;
		for (int i = 0; i < skillSyuTimes; i++) {
			// A skill whose recovery was cleared during its effect holds −1 and is not counted.
			if (skillKaihukuTime [i] > 0) {
				t++;
			}
		}
		return t;
	}

	/// <summary>
	/// ショップのスキル回復。すべての回復時間を0にする（発動中のものは最後まで続き、その後すぐ使える）
	/// </summary>
	public void allSkillKaihuku(){
		for (int i = 0; i < skillSyuTimes; i++) {
			skillKaihukuTime [i] = 0;
			// −1 marks recovery cleared while the effect is still running; susumeru turns it into
			// 0 when the effect ends, so the skill is ready at once.
			if (skillKatudouTime [i] > 0) {
				//発動中のものは終わったらすぐ使える
				skillKaihukuTime [i] = -1;
			}
		}
		save ();
	}

	void Update () {
		// Timers stand still until the game has started.
		if (!mainC.gameStartOn) {
			return;
		}
		float dt = Time.deltaTime;
		for (int i = 0; i < skillSyuTimes; i++) {
			susumeru (i, dt);
		}
		// ちび勇者はMyManagerが自分で止める
		if (skillOn [3] && !mainC.myMana.isSkillDowahuOn ()) {
			// The chibi effect can end inside MyManager first, so the flag and any remaining
			// active time are cleared to match.
			skillOn [3] = false;
			if (skillKatudouTime [3] > 0) {
				skillKatudouTime [3] = 0;
			}
		}
	}

	void susumeru(int i, float t){
		if (skillKatudouTime [i] > 0) {
			skillKatudouTime [i] -= t;
			if (skillKatudouTime [i] > 0) {
				return;
			}
			// Time left over after the effect ended, carried into recovery in the same call.
			t = -skillKatudouTime [i];
			skillKatudouTime [i] = 0;
			if (i == 3) {
				// ちび勇者はMyManagerが60秒で自分で止める（ショップの妖精召喚で延びた分は止めない）
				skillOn [i] = false;
			} else {
				skillEffectOff (i);
			}
			// A −1 mark becomes 0 here, so the recovery step below is skipped.
			if (skillKaihukuTime [i] < 0) {
				//発動中に回復された
				skillKaihukuTime [i] = 0;
			}
		}
		if (skillKaihukuTime [i] > 0) {
			skillKaihukuTime [i] -= t;
			// Clamped so recovery never drops below 0.
			if (skillKaihukuTime [i] < 0) {
				skillKaihukuTime [i] = 0;
			}
		}
	}

	void skillEffectOn(int i){
		skillOn [i] = true;
		if (i == 0) {
			mainC.myMana.skillDopingOn (skillDopingAddTimeBairitu, skillDopingSpeedBairitu);
		} else if (i == 1) {
			mainC.myMana.skillWapuOnFunc (skillWapuKakuritu);
		} else if (i == 2) {
			mainC.myMana.skillHeroMutekiOnFunc (skillHeroMutekiZoukaDouzisyoukansu, skillHeroMutekiItibyouSyoukansu);
		} else if (i == 3) {
			mainC.myMana.skillTibiYuusyaOnFunc (skillTibiYuusyaItibyouSyoukansu);
		}
	}

	void skillEffectOff(int i){
		// Skips skills whose effect is not on, so repeated off calls do nothing.
		if (!skillOn [i]) {
			return;
		}
		skillOn [i] = false;
		if (i == 0) {
			mainC.myMana.skillDopingOff ();
		} else if (i == 1) {
			mainC.myMana.skillWapuOffFunc ();
		} else if (i == 2) {
			mainC.myMana.skillHeroMutekiOffFunc ();
		} else if (i == 3) {
			mainC.myMana.skillTibiYuusyaOffFunc ();
		}
	}

	#region 勇者リストのスキル欄（ListHeroContentMane）

	public int getSkillTimes(){
		return skillSyuTimes;
	}

	/// <summary>
	/// 使える（発動中でも回復中でもない。ちび勇者はショップの妖精召喚中も使えない）
	/// </summary>
	public bool isSkillOk(int i){
		if (skillKatudouTime [i] > 0 || skillKaihukuTime [i] > 0) {
			return false;
		}
		// The chibi hero also stays unusable while MyManager reports its effect on from another
		// source.
		if (i == 3 && mainC.myMana.isSkillDowahuOn ()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// スキルを使う。使えなければfalse
	/// </summary>
	public bool useSkill(int i){
		if (!mainC.gameStartOn || !isSkillOk (i)) {
			return false;
		}
		// Example: doping runs for 30 s, then recovers for 300 s, so it can be used again 330 s
		// after use.
		skillKatudouTime [i] = skillKatudouTimeMax [i];
		skillKaihukuTime [i] = skillKaihukuTimeMax [i];
		skillEffectOn (i);
		save ();
		return true;
	}

	public string getSkillName(int i){
		if (i == 0) {
			return L.g ("ドーピング");
		} else if (i == 1) {
			return L.g ("ワープ");
		} else if (i == 2) {
			return L.g ("勇者ラッシュ");
		}
		return L.g ("ちび勇者");
	}

	public string getSkillSetumei(int i){
		string s;
		if (i == 0) {
			s = L.g ("[0]秒間、兵士の出現と移動が速くなる");
		} else if (i == 1) {
			s = L.g ("[0]秒間、兵士が[1]%の確率で最上階にワープして出る");
			// Shown as a truncated whole percent: 0.35 becomes 35.
			s = s.Replace ("[1]", (int)(skillWapuKakuritu * 100) + string.Empty);
		} else if (i == 2) {
			s = L.g ("[0]秒間、勇者の召喚数が[1]増え、押し続けると連続で召喚する");
			s = s.Replace ("[1]", skillHeroMutekiZoukaDouzisyoukansu + string.Empty);
		} else {
			s = L.g ("[0]秒間、ちび勇者を最上階に召喚し続ける");
		}
		s = s.Replace ("[0]", (int)skillKatudouTimeMax [i] + string.Empty);
		s += "\n" + L.g ("回復時間") + " : " + jikanStr (skillKaihukuTimeMax [i]);
		return s;
	}

	/// <summary>
	/// 使用可能 / 発動中 あと○秒 / 回復中 あと○秒
	/// </summary>
	public string getSkillZyoutai(int i){
		if (skillKatudouTime [i] > 0) {
			return L.g ("発動中") + " " + L.g ("あと[0]").Replace ("[0]", jikanStr (skillKatudouTime [i]));
		}
		if (skillKaihukuTime [i] > 0) {
			return L.g ("回復中") + " " + L.g ("あと[0]").Replace ("[0]", jikanStr (skillKaihukuTime [i]));
		}
		if (i == 3 && mainC.myMana.isSkillDowahuOn ()) {
			return L.g ("発動中");
		}
		return L.g ("使用可能");
	}

	string jikanStr(float t){
		// Rounded up to whole seconds: 59.2 becomes 60 and shows as 1 minute 0 seconds; 125 shows
		// as 2 minutes 5 seconds.
		int s = Mathf.CeilToInt (t);
		if (s >= 60) {
			return (s / 60) + L.g ("分") + (s % 60) + L.g ("秒");
		}
		return s + L.g ("秒");
	}

	#endregion
}
