using UnityEngine;

/// <summary>
/// アイテム（塔のかけら）のアイコン。
/// </summary>
public class SkillTounokakeraGraMan : MonoBehaviour {
	/// <summary> アイテムのアイコン。item[itemID]（インスペクタで itemID ごとに1枚） </summary>
	public Sprite[] item;
}
