using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 兵士（仲間）のマスターデータ（Resources/DataMy）。param[myID]。
/// LV1の値（hp, atk, addTime）とLVごとの倍率（hpUp, atkUp）、コスト（cost = 最初のレベルアップ、costUp = 1LVごとの倍率）。
/// </summary>
public class DataMy : ScriptableObject {
	/// <summary> 勇者（addTime, addTimeMin は使わない） </summary>
	public Param hero = new Param();
	/// <summary> 兵士の種類 </summary>
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param {
		/// <summary> 名前（L.gのキー） </summary>
		public string name;
		/// <summary> 画像の番号（"SpritesPacker/$Actor{Gra}_n"） </summary>
		public string Gra;
		/// <summary> LV1の体力 </summary>
		public double hp;
		/// <summary> LV1の攻撃力 </summary>
		public double atk;
		/// <summary> 1LVごとの体力・攻撃力の倍率 </summary>
		public double hpUp;
		public double atkUp;
		/// <summary> 移動の速さ </summary>
		public float speed;
		/// <summary> LV1の出現間隔（秒） </summary>
		public float addTime;
		/// <summary> 出現間隔の下限（秒） </summary>
		public float addTimeMin;
		/// <summary> 最初のレベルアップのコイン（兵士は雇う LV0→1、勇者は LV1→2） </summary>
		public double cost;
		/// <summary> 1LVごとのコストの倍率 </summary>
		public double costUp;
	}
}
