using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムのマスターデータ（Resources/DataItem）。param[itemID]。
/// 効果値 = plusPara*lv + plusPara2*lv*(lv-1)/2、plusLimitLine が0でなければ そのLVから plusLimitPara ずつ。
/// </summary>
public class DataItem : ScriptableObject {
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param {
		/// <summary> LVの上限（0 = 上限なし） </summary>
		public int max;
		/// <summary> ドロップのランク（大きいほど深い階で出る） </summary>
		public float droprank;
		/// <summary> LVが上がるごとのランクの伸び </summary>
		public float droprank2;
		/// <summary> 1LVあたりの効果 </summary>
		public float plusPara;
		/// <summary> 効果の二次の項 </summary>
		public float plusPara2;
		/// <summary> plusLimitLine 以降の1LVあたりの効果 </summary>
		public float plusLimitPara;
		/// <summary> 効果の伸びが変わるLV（0 = 変わらない） </summary>
		public float plusLimitLine;
		/// <summary> 効果の表示の後ろにつける単位（"%" など） </summary>
		public string prameAfterStr;
		public int sort;
	}
}
