/*
 * Lists the items held, one row per item drawn from KakeraParameMane.getData. The item count is
 * cached in tItemTimes, and listUpdate, run on enable and every 0.5 s, resets the scroll when the
 * count changes and otherwise redraws only the visible rows. The acquired-items total text is
 * refreshed on each pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム（塔のかけら）のリスト。1行が持っているアイテム1つ（KakeraListContent）：
/// アイコン、名前とLV、説明と効果の値（KakeraParameMane.getData）。
/// textSum に獲得したアイテムの合計（まだ開けていない宝箱の分も）を出す。
/// </summary>
public class ListKakeraContentMane : ExtendsListContentMane {

	public KakeraParameMane kakeraParaMana;
	public SkillTounokakeraGraMan skillTounokakeraGraMane;
	/// <summary> 獲得アイテムの合計 </summary>
	public Text textSum;

	/// <summary>
	/// -1 until setContentList records the first count.
	/// </summary>
	int tItemTimes = -1;
	float updateTime;

	void OnEnable () {
		listUpdate ();
	}

	void Update () {
		// アイテムは宝箱を開けると増えるので時々確かめる
		updateTime += Time.deltaTime;
		if (updateTime >= 0.5f) {
			updateTime = 0;
			listUpdate ();
		}
	}

	public override void setContentList (GameObject[] contentList) {
		this.contentList = contentList;
		tItemTimes = kakeraParaMana.getItemTimes ();
		// 行の番号は0から数えて最後の番号を渡す（アイテムが無ければ -1 で何も出さない）
		uiScrollC.setItemTimes (tItemTimes - 1);
		sumUpdate ();
	}

	public override void itemUpdate (GameObject content, int listID, int num) {
		KakeraListContent klc = content.GetComponent<KakeraListContent> ();
		ItemParame ip = kakeraParaMana.getData (num);
		klc.textName.text = ip.name;
		klc.textSetumei.text = ip.setumei + "\n" + ip.prmae;
		// The icon is picked by itemID from the item sprite array.
		klc.imageIcon.sprite = skillTounokakeraGraMane.item [ip.itemID];
	}

	void sumUpdate () {
		textSum.text = L.g ("獲得アイテム") + " : " + kakeraParaMana.getItemLv_nkoriItemSum_Hyouziyou ();
	}

	/// <summary>
	/// アイテムの数が変わったらリストを作り直す。変わらなければ見えている行（LVと値）を書き直す。
	/// </summary>
	void listUpdate () {
		if (contentList == null) {
			return;
		}
		int n = kakeraParaMana.getItemTimes ();
		if (n != tItemTimes) {
			tItemTimes = n;
			// When the count changes, the new last index is stored and the scroll is reset so rows
			// match the new count.
			uiScrollC.itemTimes = n - 1;
			uiScrollC.reset ();
		} else {
			for (int i = 0; i < contentList.Length; i++) {
				if (contentList [i].activeSelf) {
					itemUpdate (contentList [i], i, uiScrollC.getContentIDFromListID (i));
				}
			}
		}
		sumUpdate ();
	}
}
