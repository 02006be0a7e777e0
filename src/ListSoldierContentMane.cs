/*
 * Drives the soldier list and its detail panel. setContentList fixes row button ids to slot
 * indices, so each handler converts a slot to a soldier number through getContentIDFromListID at
 * click time. itemUpdate and syousaiUpdate share setStatText and setCostButton, so rows and panel
 * show the same figures. seigen limits rows to hired types plus the first unhired one. MyManager
 * pushes spawn timers through myTimeUpdate, the whole list redraws every 0.25 s, and disabling the
 * list closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 兵士のリスト。1行が兵士の種類1つ（SoldierListContent）。
/// 行は雇っている種類と、その次のまだ雇っていない種類まで出す（seigen）。
/// 行のボタン：雇う・レベルアップ x1 / x10 / x100（ParameMane）、ON/OFF（MyManager.myOnOffFunc）、
/// アイコンをタップすると詳細（SyousaiSoldier）。ゲージは出現までの時間（myTimeUpdate）。
/// ボタンの buttonId は行の番号（listID）。兵士の番号は uiScrollC.getContentIDFromListID(listID)。
/// </summary>
public class ListSoldierContentMane : ExtendsListContentMane {

	/// <summary> 兵士の詳細パネル（行のアイコンをタップで開く、buttonCSyousai で閉じる） </summary>
	public SyousaiSoldier syousaiSoldier;

	/// <summary> 詳細パネルに出している兵士の番号（-1 = 閉じている） </summary>
	int syousaiID = -1;

	float updateTime;

	/// <summary>
	/// Timer arrays from the last myTimeUpdate, indexed by soldier number and read by getGauge.
	/// </summary>
	float[] tTimeMy;
	float[] tMyTimeMax;

	void Awake () {
		// Panel buttons ignore their id and act on syousaiID.
		syousaiSoldier.buttonCLVUP.click = onSyousaiLVUP;
		syousaiSoldier.buttonCLVUP10.click = onSyousaiLVUP10;
		syousaiSoldier.buttonCLVUP100.click = onSyousaiLVUP100;
		syousaiSoldier.buttonCSyousai.click = onSyousaiClose;
		syousaiSoldier.gameObject.SetActive (false);
	}

	void OnDisable () {
		// Closing on disable means the panel is shut when the list reopens.
		syousaiClose ();
	}

	void Update () {
		// コインが変わるので時々書き直す
		updateTime += Time.deltaTime;
		if (updateTime >= 0.25f) {
			updateTime = 0;
			contentAllUpdate ();
			syousaiUpdate ();
		}
	}

	ParameMane parameMane {
		get { return mainC.parameMane; }
	}

	public override void setContentList (GameObject[] contentList) {
		this.contentList = contentList;
		for (int i = 0; i < contentList.Length; i++) {
			SoldierListContent slc = contentList [i].GetComponent<SoldierListContent> ();
			// Ids are slot indices fixed here, unlike lists that set ids per update.
			slc.buttonCLVUP.buttonId = i;
			slc.buttonCLVUP10.buttonId = i;
			slc.buttonCLVUP100.buttonId = i;
			slc.buttonCOnOff.buttonId = i;
			slc.buttonCLVUP.click = onButtonLVUP;
			slc.buttonCLVUP10.click = onButtonLVUP10;
			slc.buttonCLVUP100.click = onButtonLVUP100;
			slc.buttonCOnOff.click = onButtonOnOff;

			// アイコンのタップで詳細
			ButtonScriptUpDownClick bIcon = slc.imageIcon.GetComponent<ButtonScriptUpDownClick> ();
			// Adds the click component only if missing, so repeated setup does not stack
			// components.
			if (bIcon == null) {
				bIcon = slc.imageIcon.gameObject.AddComponent<ButtonScriptUpDownClick> ();
			}
			bIcon.buttonId = i;
			bIcon.click = onButtonSyousai;
		}
		// 行の番号は0から数えて最後の番号を渡す
		uiScrollC.setItemTimes (parameMane.getMySyuTimes () - 1);
		seigen ();
	}

	/// <summary>
	/// 出す行の制限：雇っている種類と、その次のまだ雇っていない種類まで。
	/// </summary>
	public void seigen () {
		ParameMane pm = parameMane;
		int syu = pm.getMySyuTimes ();
		// If every type is hired, the last row is the final type.
		int last = syu - 1;
		for (int i = 0; i < syu; i++) {
			// The first unhired type ends the list, e.g. levels {5, 2, 0, 0} give last = 2, so
			// rows 0–2 show.
			if (pm.lvMy [i] == 0) {
				last = i;
				break;
			}
		}
		uiScrollC.setSeigenTime (last);
	}

	public override void itemUpdate (GameObject content, int listID, int num) {
		SoldierListContent slc = content.GetComponent<SoldierListContent> ();
		int lv = parameMane.lvMy [num];

		Sprite sp = mainC.heroGraMane.getSoldier (num, 0);
		if (sp != null) {
			slc.imageIcon.sprite = sp;
		}

		setStatText (num, slc.textName, slc.textLV, slc.textHP, slc.textATK, slc.textSPEED, slc.textAddTime,
			slc.textPHP, slc.textPATK, slc.textPSPEED, slc.textPAddTime);
		setCostButton (num, slc.textLvUpTitle, slc.textCost, slc.textLVUP10, slc.textLVUP100,
			slc.buttonLVUP, slc.buttonLVUP10, slc.buttonLVUP100, slc.bikkuriIcon);

		// ON/OFF（雇っていない種類は押せない）
		if (lv == 0) {
			slc.SLCOnOff.on ();
			slc.SLCOnOff.activeFlase ();
		} else {
			slc.SLCOnOff.activeTrue ();
			// getMyOnOff returning 0 means on.
			if (mainC.myMana.getMyOnOff (num) == 0) {
				slc.SLCOnOff.on ();
			} else {
				slc.SLCOnOff.off ();
			}
		}

		slc.contentListGauge.fillAmount = getGauge (num);
	}

	/// <summary>
	/// 名前と能力。LV0（まだ雇っていない）は雇った時（LV1）の能力で、伸びは出さない。
	/// </summary>
	void setStatText (int num, Text textName, Text textLV, Text textHP, Text textATK, Text textSPEED, Text textAddTime,
		Text textPHP, Text textPATK, Text textPSPEED, Text textPAddTime) {
		ParameMane pm = parameMane;
		dataMyPrame now = pm.getMyLvUpStat (num);
		dataMyPrame next = pm.getMyLvUpStat (num, 1);

		textName.text = L.g (now.name);
		textLV.text = "LV " + now.lv;
		textHP.text = L.Tani (now.hp);
		textATK.text = L.Tani (now.atk);
		textSPEED.text = now.speed.ToString ("0.##");
		textAddTime.text = now.addTime.ToString ("0.0") + L.g ("秒");
		// At level 0, the gain texts are blank.
		if (now.lv == 0) {
			textPHP.text = textPATK.text = textPSPEED.text = textPAddTime.text = string.Empty;
		} else {
			textPHP.text = "+" + L.Tani (next.hp - now.hp);
			textPATK.text = "+" + L.Tani (next.atk - now.atk);
			textPSPEED.text = "+" + (next.speed - now.speed).ToString ("0.##");
			textPAddTime.text = (next.addTime - now.addTime).ToString ("0.00") + L.g ("秒");
		}
	}

	/// <summary>
	/// 雇う・レベルアップのコストとボタン（コインが足りなければ押せない色）。
	/// </summary>
	void setCostButton (int num, Text textLvUpTitle, Text textCost, Text textLVUP10, Text textLVUP100,
		Button buttonLVUP, Button buttonLVUP10, Button buttonLVUP100, Image bikkuriIcon) {
		ParameMane pm = parameMane;
		MainParameMana mpm = mainC.mainParaMana;
		double cost1 = pm.getMyLvUpCost (num, 1);
		double cost10 = pm.getMyLvUpCost (num, 10);
		double cost100 = pm.getMyLvUpCost (num, 100);

		textLvUpTitle.text = (pm.lvMy [num] == 0) ? L.g ("雇う") : L.g ("レベルアップ");
		textCost.text = L.Tani (cost1);
		textLVUP10.text = "x10\n" + L.Tani (cost10);
		textLVUP100.text = "x100\n" + L.Tani (cost100);

		buttonLVUP.interactable = mpm.coinIsUP (cost1);
		buttonLVUP10.interactable = mpm.coinIsUP (cost10);
		buttonLVUP100.interactable = mpm.coinIsUP (cost100);

		// The alert icon shows when one level is affordable.
		bikkuriIcon.enabled = mpm.coinIsUP (cost1);
	}

	float getGauge (int num) {
		// Unhired types show an empty gauge; hired ones show elapsed/max clamped, e.g. 1.5 of 3
		// gives 0.5.
		if (parameMane.lvMy [num] == 0) {
			return 0f;
		}
		return Mathf.Clamp01 (tTimeMy [num] / tMyTimeMax [num]);
	}

	/// <summary>
	/// 出現までの時間のゲージ（MyManager から 0.075秒ごと、リセットの時）。見えている行と詳細パネルだけ書き直す。
	/// </summary>
	public void myTimeUpdate (float[] timeMy, float[] myTimeMax) {
		tTimeMy = timeMy;
		tMyTimeMax = myTimeMax;
		if (contentList != null) {
			for (int i = 0; i < contentList.Length; i++) {
				// Uses activeInHierarchy, so gauges update only while the list is actually on
				// screen.
				if (contentList [i].activeInHierarchy) {
					SoldierListContent slc = contentList [i].GetComponent<SoldierListContent> ();
					slc.contentListGauge.fillAmount = getGauge (uiScrollC.getContentIDFromListID (i));
				}
			}
		}
		if (syousaiID >= 0 && syousaiSoldier.gameObject.activeInHierarchy) {
			syousaiSoldier.contentListGauge.fillAmount = getGauge (syousaiID);
		}
	}

	/// <summary>
	/// 表示中の行をすべて書き直す
	/// </summary>
	void contentAllUpdate () {
		for (int i = 0; i < contentList.Length; i++) {
			if (contentList [i].activeSelf) {
				itemUpdate (contentList [i], i, uiScrollC.getContentIDFromListID (i));
			}
		}
	}

	#region ボタン

	void onButtonLVUP (int listID) {
		// The slot is converted at click time, so the action follows the current scroll position.
		myLvUp (uiScrollC.getContentIDFromListID (listID), 1);
	}

	void onButtonLVUP10 (int listID) {
		myLvUp (uiScrollC.getContentIDFromListID (listID), 10);
	}

	void onButtonLVUP100 (int listID) {
		myLvUp (uiScrollC.getContentIDFromListID (listID), 100);
	}

	void myLvUp (int num, int times) {
		if (parameMane.myLvUp (num, times)) {
			SE.buy ();
			// 雇うと次の種類の行が出る
			seigen ();
		} else {
			mainC.mainUIC.setKeikoku (L.g ("コインがたりません！"));
		}
		// Redraws both the rows and the panel, since either may show this soldier.
		contentAllUpdate ();
		syousaiUpdate ();
	}

	void onButtonOnOff (int listID) {
		int num = uiScrollC.getContentIDFromListID (listID);
		// Unhired types cannot be switched.
		if (parameMane.lvMy [num] == 0) {
			return;
		}
		mainC.myMana.myOnOffFunc (num);
		SE.ok ();
		// Redraws only the row that was pressed.
		itemUpdate (contentList [listID], listID, num);
	}

	void onButtonSyousai (int listID) {
		// Stores the soldier number, not the slot, so the panel keeps its soldier while the list
		// scrolls.
		syousaiID = uiScrollC.getContentIDFromListID (listID);
		SE.ok ();
		syousaiSoldier.gameObject.SetActive (true);
		syousaiUpdate ();
	}

	#endregion

	#region 詳細パネル

	void syousaiUpdate () {
		// Does nothing while the panel is closed.
		if (syousaiID < 0 || !syousaiSoldier.gameObject.activeInHierarchy) {
			return;
		}
		SyousaiSoldier ss = syousaiSoldier;
		Sprite sp = mainC.heroGraMane.getSoldier (syousaiID, 0);
		if (sp != null) {
			ss.imageIcon.sprite = sp;
		}
		setStatText (syousaiID, ss.textName, ss.textLV, ss.textHP, ss.textATK, ss.textSPEED, ss.textAddTime,
			ss.textPHP, ss.textPATK, ss.textPSPEED, ss.textPAddTime);
		setCostButton (syousaiID, ss.textLvUpTitle, ss.textCost, ss.textLVUP10, ss.textLVUP100,
			ss.buttonLVUP, ss.buttonLVUP10, ss.buttonLVUP100, ss.bikkuriIcon);
		ss.contentListGauge.fillAmount = getGauge (syousaiID);
	}

	void onSyousaiLVUP (int t) {
		// Acts only while a soldier is selected.
		if (syousaiID >= 0) myLvUp (syousaiID, 1);
	}

	void onSyousaiLVUP10 (int t) {
		if (syousaiID >= 0) myLvUp (syousaiID, 10);
	}

	void onSyousaiLVUP100 (int t) {
		if (syousaiID >= 0) myLvUp (syousaiID, 100);
	}

	void onSyousaiClose (int t) {
		SE.ok ();
		syousaiClose ();
	}

	void syousaiClose () {
		// -1 marks the panel closed for syousaiUpdate, myTimeUpdate and the panel buttons.
		syousaiID = -1;
		syousaiSoldier.gameObject.SetActive (false);
	}

	#endregion
}
