using UnityEngine;
using System;

/// <summary>
/// 勇者と兵士のレベル担当。
/// レベル（lvHero, lvMy）、そのレベルの能力（dataMyPrame）、コインでのレベルアップ（x1 x10 x100）。
/// 能力が変わったら MyManager に送る（setParame / setHeroOkTimes / setBerserkerKakuritu）。
/// 元の値は dataMy（Resources/DataMy）: hero が勇者、param[myID] が兵士の種類。
/// </summary>
public class ParameMane : MonoBehaviour {

	public MainParameMana mainParaMana;
	public MyManager myMana;
	public KakeraParameMane kakeraParaMana;

	/// <summary> 仲間のマスターデータ </summary>
	public DataMy dataMy;

	/// <summary> 兵士の種類ごとのレベル（0 = まだ雇っていない） </summary>
	[HideInInspector]
	public int[] lvMy;
	/// <summary> 勇者のレベル（1から） </summary>
	[HideInInspector]
	public int lvHero = 1;

	/// <summary> MyManager に渡している兵士の能力（MyManager は同じ配列を持ち続ける） </summary>
	dataMyPrame[] lvMyParame;

	// アイテムの効果（updateItem で読み直す）。29〜32（敵の攻撃力・体力ダウン）は EnemyFloorManager、
	// 7, 33, 40〜45 は MyManager、24, 26 は MainGame、19 はショップ、36 は MainParameMana、44 は GameCamera が使う
	double itemHP = 1;		// 1, 21, 34, 37 勇者と兵士の体力 %
	double itemATK = 1;		// 2, 22, 35, 38 勇者と兵士の攻撃力 %
	double itemHeroHP = 1;	// 10, 23 勇者の体力 %
	double itemHeroATK = 1;	// 12, 23 勇者の攻撃力 %
	double itemMyHP = 1;	// 14, 25 兵士の体力 %
	double itemMyATK = 1;	// 16, 25 兵士の攻撃力 %
	double[] itemMySyu;		// 9, 11, 13, 15, 17, 18, 20, 47 兵士の種類ごとの体力と攻撃力 %
	double item46ATK = 0;	// 46 ファイアソード 攻撃力 +
	double itemHeroCost = 1;	// 3 勇者のレベルアップのコスト -%
	double itemMyCost = 1;	// 5 兵士のレベルアップのコスト -%
	float itemAddTime = 1;	// 6, 39 兵士の出現スピード %
	float itemHeroSpeed = 1;	// 4 勇者の歩く速さ %
	float itemMySpeed = 1;	// 8 兵士の歩く速さ %
	float itemBerserker = 0;	// 0 バーサーカーになる確率 %

	/// <summary> 兵士の種類ごとのアイテム（種類の番号の順） </summary>
	static readonly int[] itemIDMySyu = new int[]{ 9, 11, 13, 15, 17, 18, 20, 47 };

	void Awake () {
		// セーブデータより初期化（MainParameMana.firstInit のコメント：初期化されたらparameManの初期化も始める）
		mainParaMana.firstInit();

		if (dataMy == null) {
			dataMy = Resources.Load<DataMy>("DataMy");
		}

		lvHero = ES2Load.LoadInt(1, "lvHero");
		int syu = getMySyuTimes();
		int[] lv = ES2Load.LoadIntArray(syu, "lvMy");
		lvMy = new int[syu];
		for (int i = 0; i < syu; i++) {
			lvMy[i] = lv[i];
		}

		// 中身は Start の allPush で入れる
		lvMyParame = new dataMyPrame[syu];
	}

	/// <summary>
	/// MyManager.setParame は MyManager.Awake で作る配列を使うので、全部の Awake の後に送る。
	/// </summary>
	void Start () {
		updateItemPara();
		allPush();
	}

	#region 能力

	/// <summary>
	/// 勇者の今のレベル + plusLv の能力。
	/// </summary>
	public dataMyPrame getHeroLvUpStat(int plusLv = 0){
		DataMy.Param h = dataMy.hero;
		int lv = lvHero + plusLv;

		dataMyPrame d = new dataMyPrame();
		d.id = -1;
		d.graID = 0;
		d.name = h.name;
		d.lv = lv;
		d.hp = Math.Floor(h.hp * Math.Pow(h.hpUp, lv - 1) * itemHP * itemHeroHP);
		d.atk = Math.Floor(h.atk * Math.Pow(h.atkUp, lv - 1) * itemATK * itemHeroATK + item46ATK);
		d.speed = h.speed * itemHeroSpeed;
		d.addTime = 0;
		return d;
	}

	/// <summary>
	/// 兵士 myID の今のレベル + plusLv の能力。LV0（まだ雇っていない）はLV1の能力。
	/// </summary>
	public dataMyPrame getMyLvUpStat(int myID, int plusLv = 0){
		DataMy.Param p = dataMy.param[myID];
		int lv = lvMy[myID] + plusLv;
		int lvS = (lv < 1) ? 1 : lv;

		dataMyPrame d = new dataMyPrame();
		d.id = myID;
		d.graID = myID;
		d.name = p.name;
		d.lv = lv;
		double syu = itemMySyu[myID];
		d.hp = Math.Floor(p.hp * Math.Pow(p.hpUp, lvS - 1) * itemHP * itemMyHP * syu);
		d.atk = Math.Floor(p.atk * Math.Pow(p.atkUp, lvS - 1) * itemATK * itemMyATK * syu + item46ATK);
		d.speed = p.speed * itemMySpeed;
		// 出現間隔はLVごとに1%ずつ短く、下限は addTimeMin。アイテム6で さらに短く
		float addTime = p.addTime * Mathf.Pow(0.99f, lvS - 1);
		if (addTime < p.addTimeMin) addTime = p.addTimeMin;
		d.addTime = addTime / itemAddTime;
		return d;
	}

	/// <summary>
	/// 勇者の同時召喚数：LV5までは1LVごとに1人、その後は4LVごとに1人（アイテム33とスキルの分は MyManager が足す）
	/// </summary>
	int getHeroOkTimes(int lv){
		return (lv <= 5) ? lv : 5 + (lv - 5) / 4;
	}

	/// <summary>
	/// バーサーカーになる確率：勇者LV10から5%、1LVごとに0.1%、最大25%。アイテム0の分はLVに関係なく足す
	/// </summary>
	float getBerserkerKakuritu(int lv){
		float k = 0f;
		if (lv >= 10) {
			k = 0.05f + (lv - 10) * 0.001f;
			if (k > 0.25f) k = 0.25f;
		}
		return k + itemBerserker;
	}

	#endregion

	#region コスト

	/// <summary> 勇者 LV lv → lv+1 のコスト </summary>
	double heroStepCost(int lv){
		DataMy.Param h = dataMy.hero;
		return Math.Floor(h.cost * Math.Pow(h.costUp, lv - 1) * itemHeroCost);
	}

	/// <summary> 兵士 LV lv → lv+1 のコスト（LV0 → 1 が雇うコスト） </summary>
	double myStepCost(int myID, int lv){
		DataMy.Param p = dataMy.param[myID];
		return Math.Floor(p.cost * Math.Pow(p.costUp, lv) * itemMyCost);
	}

	public double getHeroLvUpCost(int times){
		double sum = 0;
		for (int i = 0; i < times; i++) {
			sum += heroStepCost(lvHero + i);
		}
		return sum;
	}

	public double getMyLvUpCost(int myID, int times){
		double sum = 0;
		for (int i = 0; i < times; i++) {
			sum += myStepCost(myID, lvMy[myID] + i);
		}
		return sum;
	}

	#endregion

	#region レベルアップ

	/// <summary>
	/// 勇者を times LV上げる。コインが足りなければ何もしないで false。
	/// </summary>
	public bool heroLvUp(int times){
		double cost = getHeroLvUpCost(times);
		if (!mainParaMana.coinIsUP(cost)) return false;

		mainParaMana.setCoinP(-cost);
		lvHero += times;
		save();
		heroPush();
		return true;
	}

	/// <summary>
	/// 兵士 myID を times LV上げる（LV0 → 1 は雇う）。前の種類を雇っていなければ雇えない。
	/// コインが足りなければ何もしないで false。
	/// </summary>
	public bool myLvUp(int myID, int times){
		if (!myLvUpOk(myID)) return false;
		double cost = getMyLvUpCost(myID, times);
		if (!mainParaMana.coinIsUP(cost)) return false;

		mainParaMana.setCoinP(-cost);
		lvMy[myID] += times;
		save();
		myPush(myID);
		return true;
	}

	/// <summary> 雇える種類か（最初の種類か、一つ前の種類を雇っている） </summary>
	bool myLvUpOk(int myID){
		return myID == 0 || lvMy[myID] >= 1 || lvMy[myID - 1] >= 1;
	}

	public int getMySyuTimes(){
		return dataMy.param.Count;
	}

	#endregion

	#region MyManagerへ

	void heroPush(){
		myMana.setParame(getHeroLvUpStat());
		myMana.setHeroOkTimes(getHeroOkTimes(lvHero));
		myMana.setBerserkerKakuritu(getBerserkerKakuritu(lvHero));
	}

	void myPush(int myID){
		lvMyParame[myID] = getMyLvUpStat(myID);
		myMana.setParame(lvMyParame, myID);
	}

	void allPush(){
		heroPush();
		for (int i = 0, l = getMySyuTimes(); i < l; i++) {
			myPush(i);
		}
	}

	#endregion

	#region アイテム

	float para(int itemID){
		return kakeraParaMana.getPara(itemID, 0);
	}

	void updateItemPara(){
		itemHP = 1 + (para(1) + para(21) + para(34) + para(37)) * 0.01;
		itemATK = 1 + (para(2) + para(22) + para(35) + para(38)) * 0.01;
		itemHeroHP = 1 + (para(10) + para(23)) * 0.01;
		itemHeroATK = 1 + (para(12) + para(23)) * 0.01;
		itemMyHP = 1 + (para(14) + para(25)) * 0.01;
		itemMyATK = 1 + (para(16) + para(25)) * 0.01;
		itemMySyu = new double[getMySyuTimes()];
		for (int i = 0; i < itemMySyu.Length; i++) {
			itemMySyu[i] = (i < itemIDMySyu.Length) ? 1 + para(itemIDMySyu[i]) * 0.01 : 1;
		}
		item46ATK = para(46);
		itemHeroCost = 1 - para(3) * 0.01;
		itemMyCost = 1 - para(5) * 0.01;
		itemAddTime = 1 + (para(6) + para(39)) * 0.01f;
		itemHeroSpeed = 1 + para(4) * 0.01f;
		itemMySpeed = 1 + para(8) * 0.01f;
		itemBerserker = para(0) * 0.01f;
	}

	/// <summary>
	/// アイテムのレベルが変わった時（KakeraParameMane.allItemUpdate）、能力を計算し直して送る。
	/// MyManager.setParame は LV1 の種類の出現タイマーをやり直すので、LV1 で出現間隔が変わらない種類は
	/// 送らずに同じ配列の中身だけ入れ替える（MyManager は同じ配列を持っている）。
	/// </summary>
	public void updateItem(){
		updateItemPara();
		heroPush();
		for (int i = 0, l = getMySyuTimes(); i < l; i++) {
			dataMyPrame d = getMyLvUpStat(i);
			if (d.lv == 1 && lvMyParame[i] != null && lvMyParame[i].addTime == d.addTime) {
				lvMyParame[i] = d;
			} else {
				myPush(i);
			}
		}
	}

	#endregion

	#region UI

	/// <summary> 勇者ボタンの「！」：勇者のレベルアップができる </summary>
	public bool heroBikkuriyouKakunin(){
		return mainParaMana.coinIsUP(getHeroLvUpCost(1));
	}

	/// <summary> 兵士ボタンの「！」：リストに出ている種類のどれかのレベルアップ（雇う）ができる </summary>
	public bool soldierBikkuriyouKakunin(){
		for (int i = 0, l = getMySyuTimes(); i < l; i++) {
			if (!myLvUpOk(i)) break;
			if (mainParaMana.coinIsUP(getMyLvUpCost(i, 1))) return true;
		}
		return false;
	}

	/// <summary>
	/// 重み付きのレベルの合計（放置ボーナスのコインに足す）。勇者のLV + 兵士のLV x 種類の番号+1 の合計。
	/// </summary>
	public double omomitukiSumLV(){
		double sum = lvHero;
		for (int i = 0, l = getMySyuTimes(); i < l; i++) {
			sum += lvMy[i] * (i + 1.0);
		}
		return sum;
	}

	#endregion

	#region 保存・リセット

	/// <summary> レベルと、使った後のコインを保存する（コインだけ戻らないように） </summary>
	void save(){
		ES2Load.Save(lvHero, "lvHero");
		ES2Load.Save(lvMy, "lvMy");
		mainParaMana.saveCoin();
	}

	/// <summary>
	/// 別世界へ（スキルリセット）：勇者LV1、兵士は全部LV0に戻す（アイテム27, 28 の分は上がった状態）。
	/// </summary>
	public void gameReset(){
		// アイテム27, 28：勇者と見習い兵士のレベルが上がった状態で始まる
		lvHero = 1 + (int)para(27);
		for (int i = 0, l = getMySyuTimes(); i < l; i++) {
			lvMy[i] = 0;
		}
		if (getMySyuTimes() > 0) lvMy[0] = (int)para(28);
		save();
		allPush();
	}

	#endregion
}
