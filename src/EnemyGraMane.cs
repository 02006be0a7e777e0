using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵のテクスチャ担当（HeroGraManeの敵版）。敵の種類 syu の画像を Resources の "Enemy/enemy{syu}" から読んで持っておく。
/// </summary>
public class EnemyGraMane : MonoBehaviour {

	Dictionary<int, Sprite> enemy = new Dictionary<int, Sprite>();

	/// <summary>
	/// 敵の種類 syu の画像（初めての種類は読み込む）
	/// </summary>
	public Sprite getEnemy(int syu){
		Sprite sp;
		if (!enemy.TryGetValue(syu, out sp)) {
			sp = Resources.Load<Sprite>("Enemy/enemy" + syu);
			enemy[syu] = sp;
		}
		return sp;
	}
}
