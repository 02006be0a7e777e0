/*
 * Shop list with 8 rows built from ShopParameMane.getData. Row 3 opens the support window, and the
 * other rows buy with crystals. Rows 4–7 also have a store button, routed to the iOS or Android
 * helper by platform with storeIDNum = row - 4. Those helpers report back through kakinLoadBack,
 * kounyuuSeikou and kounyuuSippai, and the visible rows redraw on enable and every 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップのリスト。0〜7の行をShopParameMane.getDataから作る。
/// クリスタルで買うボタン（buttonCLVUP）と、4〜7のファイアソードをストアで買うボタン（buttonCKounyu2）。
/// 3は応援（応援ウィンドウを開く）。
/// </summary>
public class ListShopContentMane : ExtendsListContentMane {

	/// <summary>
	/// Rows 0 to 7.
	/// </summary>
	const int shopContentTimes = 8;
	/// <summary>
	/// ストアの商品ID。ShopParameMane.fireSordTimesと同じ並び（ファイアソード1, 5, 12, 35個）
	/// </summary>
	public static readonly string[] storeProductID = new string[]{ "firesword1", "firesword5", "firesword12", "firesword35" };

	/// <summary>
	/// Both helpers are created, but Awake initializes only the one for the current platform.
	/// </summary>
	public StoreAndroidFunc storeAndroidFunc = new StoreAndroidFunc ();
	public StoreIOSFunc storeIOSFunc = new StoreIOSFunc ();

	float updateTime;

	void Awake () {
		// iPhoneはiOS側、それ以外（Android・エディタなど）はAndroid側のストアを使う
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			storeIOSFunc.init (this);
		} else {
			storeAndroidFunc.init (this);
		}
	}

	void OnEnable () {
		contentAllUpdate ();
	}

	void Update () {
		// 値段（スキル回復・究極コイン）とクリスタルの有無が変わるので時々書き直す
		updateTime += Time.deltaTime;
		if (updateTime >= 0.5f) {
			updateTime = 0;
			contentAllUpdate ();
		}
	}

	public override void setContentList (GameObject[] contentList) {
		this.contentList = contentList;
		for (int i = 0; i < contentList.Length; i++) {
			ShopListContent slc = contentList [i].GetComponent<ShopListContent> ();
			slc.buttonCLVUP.click = onButtonLVUP;
			slc.buttonCKounyu2.click = onButtonKounyu2;
		}
		// 行の番号は0から数えて最後の番号を渡す
		uiScrollC.setItemTimes (shopContentTimes - 1);
	}

	public override void itemUpdate (GameObject content, int listID, int num) {
		ShopListContent slc = content.GetComponent<ShopListContent> ();
		ShopParame sp = mainC.mainParaMana.shopParameMane.getData (num);

		// buttonId is the row number, so handlers receive the content number.
		slc.buttonCLVUP.buttonId = num;
		slc.buttonCKounyu2.buttonId = num;

		slc.textName.text = sp.name;
		slc.textSetumei.text = sp.setumei;

		if (num == 3) {
			//応援
			slc.textCost.text = string.Empty;
			slc.textLvUpTitle.text = L.g ("応援する");
			slc.buttonLVUP.interactable = true;
		} else {
			// Crystal cost is shown as a plain number, without Tani.
			slc.textCost.text = sp.daiyaCost + string.Empty;
			slc.textLvUpTitle.text = L.g ("購入");
			bool ok = mainC.mainParaMana.crystalIsUP (sp.daiyaCost);
			// スキル回復は使ったスキルがないと買えない
			if (num == 2 && sp.daiyaCost == 0) {
				ok = false;
			}
			slc.buttonLVUP.interactable = ok;
		}

		// ストアで買えるのはファイアソード（4〜7）だけ
		bool store = (num >= 4);
		slc.buttonKounyuu2Obj.SetActive (store);
		if (store) {
			slc.textKounyu2Title.text = L.g ("ストアで購入");
			// strCost is the store price text taken from ShopParame.
			slc.textKounyu2Cost.text = sp.strCost;
		}
	}

	/// <summary>
	/// 表示中の行をすべて書き直す
	/// </summary>
	public void contentAllUpdate () {
		if (contentList == null) {
			return;
		}
		for (int i = 0; i < contentList.Length; i++) {
			if (contentList [i].activeSelf) {
				itemUpdate (contentList [i], i, uiScrollC.getContentIDFromListID (i));
			}
		}
	}

	/// <summary>
	/// クリスタルで購入
	/// </summary>
	void onButtonLVUP (int contentID) {
		if (contentID == 3) {
			SE.ok ();
			mainC.windowUIMana.optionOuenFromShop ();
			return;
		}
		ShopParame sp = mainC.mainParaMana.shopParameMane.getData (contentID);
		// The same cost-0 rule as in itemUpdate, checked again in the handler.
		if (contentID == 2 && sp.daiyaCost == 0) {
			//回復するスキルがない
			return;
		}
		// Crystals are checked, then deducted, and only then is the row's level raised.
		if (mainC.mainParaMana.crystalIsUP (sp.daiyaCost)) {
			mainC.mainParaMana.setCrystalP (-sp.daiyaCost);
			mainC.mainParaMana.shopParameMane.lvUP (contentID);
			SE.buy ();
		} else {
			mainC.windowUIMana.yesWindowStart (L.g ("クリスタル"), L.g ("クリスタルがたりません！"), L.g ("閉じる"));
		}
		contentAllUpdate ();
	}

	/// <summary>
	/// ストアで購入（ファイアソード）
	/// </summary>
	void onButtonKounyu2 (int contentID) {
		SE.ok ();
		// Row 4 maps to 0 and row 7 to 3, the same order as storeProductID.
		int storeIDNum = contentID - 4;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			storeIOSFunc.buy (storeIDNum);
		} else {
			storeAndroidFunc.buy (storeIDNum);
		}
	}

	/// <summary>
	/// ストアの購入中は画面を暗くして操作を止める（GameCamera.kakinLoadBackObj）
	/// </summary>
	public void kakinLoadBack (bool on) {
		mainC.gameCameraC.kakinLoadBackObj.SetActive (on);
	}

	/// <summary>
	/// ストアの購入が済んだ：付与して、獲得ウィンドウを出す
	/// </summary>
	public void kounyuuSeikou (int storeIDNum) {
		MainParameMana mpm = mainC.mainParaMana;
		// The purchase is granted before the purchase records are updated.
		mpm.shopParameMane.buyCrystal_Success (storeIDNum);

		// 購入の記録（広告を出さない判定などに使う）
		mpm.crystalBuyIDTimes [storeIDNum]++;
		ES2Load.Save (mpm.crystalBuyIDTimes, "crystalBuyIDTimes");
		mpm.crystalBuyTimes += mpm.shopParameMane.getCrystalTimes (storeIDNum);
		mpm.crystalBuyIDZyun += storeIDNum + string.Empty;
		ES2.Save<string> (mpm.crystalBuyIDZyun, "crystalBuyIDZyun");

		SE.buy ();
		// Called after granting, recording and the sound; the list is then redrawn.
		mpm.shopParameMane.buyCrystal_CheckEnd (storeIDNum);
		contentAllUpdate ();
	}

	/// <summary>
	/// ストアの購入ができなかった（未払い・キャンセル）
	/// </summary>
	public void kounyuuSippai () {
		mainC.windowUIMana.yesWindowStart (L.g ("ストア"), L.g ("購入できませんでした"), L.g ("閉じる"));
	}
}
