/*
 * Fills the rows of the hero list through the inherited uiScrollC. Row 0 is the hero, rows 1 to
 * getSkillTimes are skills (skill index = row - 1), and row getOptionNum is the reset option.
 * setContentList wires the buttons once, and itemUpdate picks the row layout and sets button ids
 * to the content number. Button handlers call ParameMane, ZikkouSkillManager or a yes/no window
 * and then redraw every visible row, which also happens on enable and every 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 勇者のリスト。0行目は勇者（レベルアップ x1/x10/x100）、次にスキル1つにつき1行、
/// 最後の行はオプション（別世界へ：リセット）。
/// </summary>
public class ListHeroContentMane : ExtendsListContentMane {

	float updateTime;

	void OnEnable () {
		contentAllUpdate ();
	}

	void Update () {
		// スキルの残り時間とコインが変わるので時々書き直す
		updateTime += Time.deltaTime;
		if (updateTime >= 0.25f) {
			updateTime = 0;
			contentAllUpdate ();
		}
	}

	int getSkillTimes () {
		return mainC.zikkouSkillManeC.getSkillTimes ();
	}

	/// <summary>
	/// オプション行の番号（スキルの次）
	/// </summary>
	int getOptionNum () {
		// For example, 3 skills put the hero at 0, the skills at 1–3 and the option at 4.
		return getSkillTimes () + 1;
	}

	public override void setContentList (GameObject[] contentList) {
		this.contentList = contentList;
		for (int i = 0; i < contentList.Length; i++) {
			HeroListContent hlc = contentList [i].GetComponent<HeroListContent> ();
			// Handlers get the buttonId set in itemUpdate, which is the content number; pooled
			// rows get new ids on each update.
			hlc.buttonCLVUP.click = onButtonLVUP;
			hlc.buttonCLVUP10.click = onButtonLVUP10;
			hlc.buttonCLVUP100.click = onButtonLVUP100;
		}
		// 行の番号は0から数えて最後の番号を渡す
		uiScrollC.setItemTimes (getOptionNum ());
	}

	public override void itemUpdate (GameObject content, int listID, int num) {
		HeroListContent hlc = content.GetComponent<HeroListContent> ();
		hlc.buttonCLVUP.buttonId = num;
		hlc.buttonCLVUP10.buttonId = num;
		hlc.buttonCLVUP100.buttonId = num;

		bool heroOn = (num == 0);
		bool optionOn = (num == getOptionNum ());
		bool skillOn = !heroOn && !optionOn;
		hlc.hero.SetActive (heroOn);
		hlc.skill.SetActive (skillOn);
		hlc.option.SetActive (optionOn);
		// The x10 and x100 buttons appear only on the hero row.
		hlc.buttonLVUP10.gameObject.SetActive (heroOn);
		hlc.buttonLVUP100.gameObject.SetActive (heroOn);

		if (heroOn) {
			heroUpdate (hlc);
		} else if (skillOn) {
			skillUpdate (hlc, num - 1);
		} else {
			optionUpdate (hlc);
		}
	}

	void heroUpdate (HeroListContent hlc) {
		ParameMane pm = mainC.parameMane;
		MainParameMana mpm = mainC.mainParaMana;
		dataMyPrame now = pm.getHeroLvUpStat ();
		dataMyPrame next = pm.getHeroLvUpStat (1);

		hlc.textName.text = (now.name != null && now.name != string.Empty) ? now.name : L.g ("勇者");
		hlc.textLV.text = "LV " + now.lv;
		hlc.textHP.text = L.Tani (now.hp);
		hlc.textATK.text = L.Tani (now.atk);
		hlc.textSPEED.text = now.speed + string.Empty;
		// Gains are the stats at the next level minus the current stats.
		hlc.textPHP.text = "+" + L.Tani (next.hp - now.hp);
		hlc.textPATK.text = "+" + L.Tani (next.atk - now.atk);
		hlc.textPSPEED.text = "+" + (next.speed - now.speed);

		double cost1 = pm.getHeroLvUpCost (1);
		double cost10 = pm.getHeroLvUpCost (10);
		double cost100 = pm.getHeroLvUpCost (100);
		hlc.textLvUpTitle.text = L.g ("レベルアップ");
		hlc.textCost.text = L.Tani (cost1);
		hlc.textLVUP10.text = "x10\n" + L.Tani (cost10);
		hlc.textLVUP100.text = "x100\n" + L.Tani (cost100);

		// Each button can be pressed only when coinIsUP allows its own cost.
		hlc.buttonLVUP.interactable = mpm.coinIsUP (cost1);
		hlc.buttonLVUP10.interactable = mpm.coinIsUP (cost10);
		hlc.buttonLVUP100.interactable = mpm.coinIsUP (cost100);

		hlc.bikkuriIcon.enabled = pm.heroBikkuriyouKakunin ();
	}

	void skillUpdate (HeroListContent hlc, int skillID) {
		ZikkouSkillManager zsm = mainC.zikkouSkillManeC;
		hlc.textName.text = zsm.getSkillName (skillID);
		hlc.textSetumei.text = zsm.getSkillSetumei (skillID);
		hlc.textZyouken.text = zsm.getSkillZyoutai (skillID);
		hlc.textLvUpTitle.text = L.g ("使う");
		hlc.textCost.text = string.Empty;
		bool ok = zsm.isSkillOk (skillID);
		hlc.buttonLVUP.interactable = ok;
		hlc.bikkuriIcon.enabled = false;
	}

	void optionUpdate (HeroListContent hlc) {
		MainParameMana mpm = mainC.mainParaMana;
		hlc.textName.text = L.g ("別世界");
		hlc.textSetumei.text = L.g ("1階からやり直す。アイテムは引き継ぐ");
		hlc.textZyouken.text = string.Empty;
		// 別世界へ行った回数と、行った後のコイン（アイテム36）
		hlc.textGenzai.text = L.g ("別世界") + " : " + mpm.resetTimes + "\n" + L.g ("コイン");
		// Item parameter 36 is floored before Tani formats it.
		hlc.textAtai.text = L.Tani (System.Math.Floor (mpm.kakeraParaMana.getPara (36, 0)));
		hlc.textLvUpTitle.text = L.g ("別世界へ");
		hlc.textCost.text = string.Empty;
		// Always pressable, because the yes/no window asks for confirmation.
		hlc.buttonLVUP.interactable = true;
		hlc.bikkuriIcon.enabled = false;
	}

	/// <summary>
	/// 表示中の行をすべて書き直す
	/// </summary>
	void contentAllUpdate () {
		if (contentList == null) {
			return;
		}
		for (int i = 0; i < contentList.Length; i++) {
			// Null and inactive pooled rows are skipped.
			if (contentList [i] != null && contentList [i].activeSelf) {
				itemUpdate (contentList [i], i, uiScrollC.getContentIDFromListID (i));
			}
		}
	}

	void onButtonLVUP (int num) {
		if (num == 0) {
			heroLvUp (1);
		} else if (num == getOptionNum ()) {
			SE.ok ();
			// The reset happens only if the player answers yes, through onResetYes.
			mainC.windowUIMana.onYesNoWindow (L.g ("別世界"), L.g ("別世界へ行きますか？\n階は1階に戻り、勇者と兵士のレベルは最初からになります。アイテムは引き継ぎます。"),
				L.g ("はい"), L.g ("いいえ"), onResetYes, null, true);
		} else {
			// Plays the sound only when useSkill reports success.
			if (mainC.zikkouSkillManeC.useSkill (num - 1)) {
				SE.ok ();
			}
		}
		contentAllUpdate ();
	}

	void onButtonLVUP10 (int num) {
		if (num == 0) {
			// Rows other than the hero ignore x10 and x100.
			heroLvUp (10);
		}
	}

	void onButtonLVUP100 (int num) {
		if (num == 0) {
			heroLvUp (100);
		}
	}

	void heroLvUp (int times) {
		// When heroLvUp returns false, a "not enough coins" warning is shown instead of the
		// purchase sound.
		if (mainC.parameMane.heroLvUp (times)) {
			SE.buy ();
		} else {
			mainC.mainUIC.setKeikoku (L.g ("コインがたりません！"));
		}
		contentAllUpdate ();
	}

	void onResetYes () {
		mainC.mainParaMana.skillReset ();
	}
}
