using UnityEngine;

/// <summary>
/// アイテム（塔のかけら）のアイコン。item[itemID]。
/// インスペクタで足りない分は Resources の "Item/item{ID}" から読む（数は DataItem の行数）。
/// </summary>
public class SkillTounokakeraGraMan : MonoBehaviour {
	public Sprite[] item;

	void Awake () {
		DataItem dataItem = Resources.Load<DataItem>("DataItem");
		int itemSyuTimes = (dataItem != null) ? dataItem.param.Count : 0;
		if (item == null || item.Length < itemSyuTimes) {
			Sprite[] t = new Sprite[itemSyuTimes];
			for (int i = 0; i < itemSyuTimes; i++) {
				if (item != null && i < item.Length && item[i] != null) {
					t[i] = item[i];
				} else {
					t[i] = Resources.Load<Sprite>("Item/item" + i);
				}
			}
			item = t;
		}
	}
}
