using UnityEngine;

/// <summary>
/// 敵のテクスチャ担当（HeroGraManeの敵版）。
/// </summary>
public class EnemyGraMane : MonoBehaviour {
}
