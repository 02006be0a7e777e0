using UnityEngine;

/// <summary>
/// 敵ひとり。EnemyFloorManager が作ってプールし、階ごとのリストで管理する。
/// 自分では動かない（Update なし）: 勇者・兵士（My）が来て殴り、
/// ManaCollider3 で触れている My を殴り返す。
/// </summary>
public class Enemy : MonoBehaviour
{
    public int floor;       //いる階（0から）
    public bool on;         //プールで使用中
    public double hp, atk, coin;

    /// <summary>
    /// 今さわっている My（My.Update が毎フレーム書き、ManaCollider3 が読んで消す）
    /// </summary>
    [HideInInspector] public My touchMy;
    [HideInInspector] public float atkTime;

    [HideInInspector] public EnemyFloorManager enemyFloorMane;
    SpriteRenderer sr;

    public void setData(EnemyFloorManager efm, int floor, int syu, bool boss, Vector3 pos, double hp, double atk, double coin)
    {
        enemyFloorMane = efm;
        this.floor = floor;
        this.hp = hp;
        this.atk = atk;
        this.coin = coin;
        touchMy = null;
        atkTime = 0;
        on = true;

        transform.position = pos;

        // The renderer is found or added once; pooled enemies keep it.
        if (sr == null) sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr == null) sr = gameObject.AddComponent<SpriteRenderer>();
        sr.sprite = efm.mainC.enemyGraMane.getEnemy(syu);
        sr.color = Color.white;
        // 味方と向き合う: 偶数階は味方が左へ歩くので敵は右向き（My と同じく右向きは flipX）、奇数階は左向き
        sr.flipX = floor % 2 == 0;
        // Bosses are drawn 1.6 times larger. Others reset to 1 because a pooled object may have
        // been a boss.
        transform.localScale = boss ? new Vector3(1.6f, 1.6f, 1f) : Vector3.one;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// My からの攻撃。hp が 0 以下になったら EnemyFloorManager に倒れたことを知らせる
    /// </summary>
    public void damage(double d)
    {
        // Hits are ignored once the enemy is back in the pool, so it cannot report its death
        // twice.
        if (!on) return;
        hp -= d;
        if (hp <= 0)
        {
            enemyFloorMane.enemyDead(this);
        }
    }
}
