/*
 * Owns the tower's floors and their enemies. It builds and pools Enemy objects in per-floor lists
 * and tracks the open floor count (activeFloorMax) and the lowest unsealed floor (activeFloorMin).
 * These are saved together with the drop floor and the auto-seal setting as one four-int array
 * under "efm". gameStart fills the top floor and sets started, which enables respawn timers on
 * unsealing and the gold notices. During play, ManaCollider1 counts down respawn timers and
 * refills floors, and ManaCollider3 lets enemies hit the My units touching them. Enemy.damage
 * leads to enemyDead, which pays coins, pools the enemy and, on the floor's last enemy, calls
 * floorClear to open the next floor. Changes to the top floor or to the seal setting go through
 * updateActiveFloorMinAutoSet, which clears newly sealed floors and reports to the UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 塔の階と敵の担当。
/// 階 f（0から、表示は f+1 階）は y = 128·f から 128 の高さ。歩く向きは階の偶奇で交互で、
/// 偶数階は右から左へ（muki -1）、奇数階は左から右へ（muki +1）。階の端の階段で次の階へ上がる。
/// activeFloorMax = 開いた階の数（新しいゲームで 1）。いちばん上の開いた階の敵を全部倒すと次の階が開く。
/// 下の階の敵は倒されてからしばらくすると戻ってくる（上から huukatuHani 階まで、封印した階には戻らない）。
/// activeFloorMin = 封印していないいちばん下の階（その下は封印: 召喚できず、兵士はここに出る）。
/// 末尾が 9 の階（9, 19, 29 …）はボスの階で、はじめて倒したときにアイテムを落とす。
/// </summary>
public class EnemyFloorManager : MonoBehaviour
{
    public MainGame mainC;
    public SE seC;

    /// <summary> 塔の階数（MyManager.myFloorTiems の長さ） </summary>
    public int floorMaxTimes = 3000;

    /// <summary>
    /// A count, so the top open floor index is activeFloorMax - 1; floorClear only raises it while
    /// it is below floorMaxTimes.
    /// </summary>
    [HideInInspector] public int activeFloorMax = 1;
    /// <summary>
    /// Floors below this index are cleared, have no timers, and are skipped by ManaCollider1 and by
    /// the respawn timers set in gameStart.
    /// </summary>
    [HideInInspector] public int activeFloorMin = 0;
    /// <summary> 階ごと: 敵がいる </summary>
    [HideInInspector] public bool[] floorOnEnemy;

    /// <summary> 自動封印: 上から残す階の数（0 = 自動封印しない） </summary>
    [HideInInspector] public int autoHuinFloor = 0;

    /// <summary> 倒した敵が戻ってくるのは、いちばん上の階から下へこの階数まで </summary>
    const int huukatuHani = 30;
    /// <summary> 敵が戻ってくるまでの秒数 </summary>
    const float huukatuTimeMin = 20f, huukatuTimeMax = 28f;
    /// <summary> 敵の攻撃の間隔（秒） </summary>
    const float enemyAtkKankaku = 1.0f;
    /// <summary> ManaCollider の間隔（MainGame と同じ） </summary>
    const float colliderKankaku = 0.11f;

    /// <summary>
    /// Created on a floor's first spawn and kept in spawn order, from the near end to the far end
    /// along the walking direction, which getMaeEnemy relies on.
    /// </summary>
    List<Enemy>[] floorEnemy;
    /// <summary>
    /// Seconds left before an emptied floor refills; 0 means no countdown is pending.
    /// </summary>
    float[] huukatuTime;
    List<Enemy> poolEnemy = new List<Enemy>();
    GameObject enemyLayer;

    /// <summary>
    /// The highest boss floor that has already dropped its item; -1 means none yet.
    /// </summary>
    int bestDropGetFloor = -1;
    /// <summary>
    /// The gold floor already announced, kept so the same notice is not raised twice.
    /// </summary>
    int goldTuutiFloor = -1;

    //アイテムの効果
    double item29_31AtkDown = 1;    //敵の攻撃力ダウン（割る数）
    /// <summary>
    /// Both act as divisors on enemy stats and are kept so updateItem can rescale living enemies by
    /// the ratio of old to new.
    /// </summary>
    double item30_32HpDown = 1;     //敵の体力ダウン（割る数）

    /// <summary>
    /// Set in gameStart; before that, unsealing starts no timers and the gold check is skipped.
    /// </summary>
    bool started;

    void Awake()
    {
        floorOnEnemy = new bool[floorMaxTimes];
        floorEnemy = new List<Enemy>[floorMaxTimes];
        // All per-floor arrays are sized once here from floorMaxTimes.
        huukatuTime = new float[floorMaxTimes];

        enemyLayer = new GameObject("enemyObj");

        // [0] activeFloorMax, [1] bestDropGetFloor, [2] autoHuinFloor, [3] activeFloorMin
        int[] saveArr = ES2Load.LoadIntArray(4, "efm");
        // A missing key loads as zeros, so a top of 0 means no save and the defaults below apply.
        if (saveArr[0] >= 1)
        {
            activeFloorMax = saveArr[0];
            bestDropGetFloor = saveArr[1];
            autoHuinFloor = saveArr[2];
            activeFloorMin = saveArr[3];
        }
        else
        {
            activeFloorMax = 1;
            bestDropGetFloor = -1;
            autoHuinFloor = 0;
            activeFloorMin = 0;
        }
    }

    public void gameStart()
    {
        updateItem();
        started = true;

        //いちばん上の階には敵がいる。下の階の敵は少しずつ戻ってくる
        int top = activeFloorMax - 1;
        // The top floor is filled at once unless it already has enemies.
        if (floorEnemyTimes(top) == 0) spawnFloor(top);
        // Unsealed floors within huukatuHani below the top get staggered 2–12 s timers so they
        // refill gradually: top index 40 with activeFloorMin 0 covers floors 39 down to 10.
        for (int f = top - 1; f >= activeFloorMin && f >= top - huukatuHani; f--)
        {
            if (floorEnemyTimes(f) == 0) huukatuTime[f] = UnityEngine.Random.Range(2f, 12f);
        }

        //すでに届いている金の宝箱は MainGameUI.gameStart2 が出す
        int nf = mainC.myMana.getBfo25(9);
        int nextGoldFloor = getEnemyDropGoldItemNextFloor(nf);
        // If the combined best floor has already reached the next gold floor, that floor is
        // recorded as announced, so the check in updateActiveFloorMinAutoSet stays quiet for it.
        if (getGoldItemBestSumFloor >= nextGoldFloor) goldTuutiFloor = nextGoldFloor;

        // Runs after started is set, so any seal change here uses the post-start behaviour.
        updateActiveFloorMinAutoSet();
    }

    public void save()
    {
        // The index order must match the load in Awake.
        int[] saveArr = new int[4];
        saveArr[0] = activeFloorMax;
        saveArr[1] = bestDropGetFloor;
        saveArr[2] = autoHuinFloor;
        saveArr[3] = activeFloorMin;
        ES2Load.Save(saveArr, "efm");
    }

    /// <summary>
    /// 別世界へ（MainParameMana.skillReset）: 階は 1 に戻る。アイテムを落とした階と自動封印の設定は残る
    /// </summary>
    public void gameReset()
    {
        // Every floor is cleared and its timer zeroed before floor 0 is spawned, so no old enemies
        // or countdowns remain.
        for (int f = 0; f < floorMaxTimes; f++)
        {
            if (floorEnemy[f] != null) clearFloor(f);
            huukatuTime[f] = 0;
        }
        activeFloorMax = 1;
        activeFloorMin = 0;
        goldTuutiFloor = -1;
        spawnFloor(0);
        // The UI is told directly that nothing is sealed; updateActiveFloorMinAutoSet is not run
        // here.
        mainC.mainUIC.setHuinTimes(activeFloorMin);
        save();
    }

    /// <summary>
    /// アイテムの効果: 29, 31 敵の攻撃力ダウン、30, 32 敵の体力ダウン（%、割る数として効く）。
    /// いる敵にもすぐ効く
    /// </summary>
    public void updateItem()
    {
        KakeraParameMane kakera = mainC.myMana.kakeraParaMana;
        // Percent bonuses become a divisor: 20 and 30 give 1.5, so attack is divided by 1.5.
        double atkDown = 1 + (kakera.getPara(29, 0) + kakera.getPara(31, 0)) * 0.01;
        double hpDown = 1 + (kakera.getPara(30, 0) + kakera.getPara(32, 0)) * 0.01;
        // Totals below 0 are clamped so that this effect never makes enemies stronger.
        if (atkDown < 1) atkDown = 1;
        if (hpDown < 1) hpDown = 1;

        // Living enemies are rescaled by old over new: hp 30 with the divisor going from 1.5 to 2
        // becomes 30 × 1.5 / 2 = 22.5, without rounding.
        if (atkDown != item29_31AtkDown || hpDown != item30_32HpDown)
        {
            for (int f = 0; f < floorMaxTimes; f++)
            {
                List<Enemy> list = floorEnemy[f];
                if (list == null) continue;
                for (int i = 0, l = list.Count; i < l; i++)
                {
                    Enemy e = list[i];
                    e.atk = e.atk * item29_31AtkDown / atkDown;
                    e.hp = e.hp * item30_32HpDown / hpDown;
                }
            }
        }
        // Stored even when unchanged, so getEnemyHP and getEnemyATK use the current divisor for
        // new spawns.
        item29_31AtkDown = atkDown;
        item30_32HpDown = hpDown;
    }

    #region 階のデータ

    /// <summary> 階 f（0から）で歩く向き: 偶数階は -1（右から左）、奇数階は +1 </summary>
    public static int getFloorMuki(int floor)
    {
        return (floor % 2 == 0) ? -1 : 1;
    }

    /// <summary> ボスの階（アイテムを落とす階）: 末尾が 9 </summary>
    static bool isBossFloor(int floor)
    {
        // Indexes 9, 19, 29…, which are shown as floors 10, 20, 30.
        return floor % 10 == 9;
    }

    /// <summary> 階 f（0から）にいる普通の敵の数 </summary>
    static int zakoTimes(int floor)
    {
        // Floor 0 and boss floors have 2 regular enemies and the rest have 3; boss floors add the
        // boss on top of these.
        if (floor == 0) return 2;
        if (isBossFloor(floor)) return 2;
        return 3;
    }

    /// <summary> 階の強さの倍率（表示の階 floorNum = f+1） </summary>
    static double floorBai(int floorNum, double bai)
    {
        if (floorNum < 1) floorNum = 1;
        // Grows from 1 at floorNum 1: with bai 1.14, floorNum 11 gives 1.14^10 ≈ 3.71.
        return Math.Pow(bai, floorNum - 1);
    }

    double getEnemyHP(int floor, int k, bool boss)
    {
        // k is the enemy's place on the floor, and each step adds 20%: a boss on index 9 with k =
        // 2 gets 7 × 1.14^9 × 1.4 × 5 ≈ 159.3, which becomes 160 at divisor 1.
        double hp = 7 * floorBai(floor + 1, 1.14) * (1 + 0.2 * k);
        if (boss) hp *= 5;
        // Rounded up after dividing, so any positive hp is at least 1.
        return Math.Ceiling(hp / item30_32HpDown);
    }

    double getEnemyATK(int floor, int k, bool boss)
    {
        double atk = 0.8 * floorBai(floor + 1, 1.13) * (1 + 0.1 * k);
        if (boss) atk *= 2.5;
        return atk / item29_31AtkDown;
    }

    /// <summary>
    /// 階が払うコイン。
    /// floor = 表示の階（1から、呼ぶ側は myMana.bestFloor を渡す）、
    /// enemyNum = 階の中の敵の番号（0 = いちばん手前の普通の敵、後ろほど少し多い）、
    /// boss = ボスの分（×5）、
    /// noBai = 端数の切り上げなし（素の値、コインの保存が壊れたときの元手用）、
    /// floorAll = 1匹ではなく階の敵全部（ボス込み）の合計。
    /// 放置ボーナス・究極コインは (bestFloor, 0, false, false, false) = その階の普通の敵 1匹分。
    /// </summary>
    public double getCoin(int floor, int enemyNum, bool boss, bool noBai, bool floorAll)
    {
        // floor is 1-based, so makeEnemy passes floor + 1, and values below 1 are treated as 1.
        int f = floor - 1;
        if (f < 0) f = 0;
        if (floorAll)
        {
            double sum = 0;
            int zako = zakoTimes(f);
            // Each term is rounded separately: shown floor 10 gives ceil(3.00) + ceil(3.60) +
            // ceil(21.03 for the boss at index zako) = 4 + 4 + 22 = 30.
            for (int k = 0; k < zako; k++) sum += getCoin(floor, k, false, noBai, false);
            if (isBossFloor(f)) sum += getCoin(floor, zako, true, noBai, false);
            return sum;
        }
        double coin = 1 * floorBai(f + 1, 1.13) * (1 + 0.2 * enemyNum);
        if (boss) coin *= 5;
        if (noBai) return coin;
        return Math.Ceiling(coin);
    }

    int floorEnemyTimes(int floor)
    {
        // Out-of-range floors count as empty, so callers can pass top - 1 and similar values
        // without checking.
        if (floor < 0 || floor >= floorMaxTimes) return 0;
        List<Enemy> list = floorEnemy[floor];
        return list == null ? 0 : list.Count;
    }

    /// <summary>
    /// My 用: 階 floor で向き muki に歩く者が次に当たる敵（いなければ null）。
    /// 敵のリストは歩く向きの順（手前から奥）に並んでいるので、上る者は先頭、下る者（dowahu）は末尾
    /// </summary>
    public Enemy getMaeEnemy(int floor, int muki)
    {
        if (floor < 0 || floor >= floorMaxTimes) return null;
        List<Enemy> list = floorEnemy[floor];
        if (list == null || list.Count == 0) return null;
        // A walker moving in the floor's own direction meets list[0], and any other muki meets the
        // last entry.
        if (muki == getFloorMuki(floor)) return list[0];
        return list[list.Count - 1];
    }

    #endregion

    #region 敵を出す・倒す

    void spawnFloor(int floor)
    {
        if (floor < 0 || floor >= floorMaxTimes) return;
        // The list is reused and only added to, never cleared here, so the floor is expected to be
        // empty.
        if (floorEnemy[floor] == null) floorEnemy[floor] = new List<Enemy>();
        List<Enemy> list = floorEnemy[floor];
        // Spawning cancels any pending timer on that floor.
        huukatuTime[floor] = 0;

        int muki = getFloorMuki(floor);
        int zako = zakoTimes(floor);
        // The art group changes every 10 floors and cycles through 8: floor 25 gives group 2,
        // regular kinds 4 and 5, and boss kind 102.
        int syuBase = (floor / 10) % 8;
        //歩く向きで手前から -55, -5, 45、ボスは 95
        for (int k = 0; k < zako; k++)
        {
            // The offsets -55, -5 and 45 are mirrored by muki, so on an even floor (muki -1) the
            // first enemy stands at x = 55.
            float s = -55 + k * 50;
            // Each floor is 128 units high; regular enemies stand 16 above its base, and the boss
            // 20.
            Vector3 pos = new Vector3(s * muki, floor * 128 + 16, 0);
            list.Add(makeEnemy(floor, syuBase * 2 + (k % 2), false, pos, k));
        }
        if (isBossFloor(floor))
        {
            Vector3 pos = new Vector3(95 * muki, floor * 128 + 20, 0);
            list.Add(makeEnemy(floor, 100 + syuBase, true, pos, zako));
        }
        floorOnEnemy[floor] = true;
    }

    Enemy makeEnemy(int floor, int syu, bool boss, Vector3 pos, int k)
    {
        Enemy e = null;
        int last = poolEnemy.Count - 1;
        if (last >= 0)
        {
            e = poolEnemy[last];
            poolEnemy.RemoveAt(last);
        }
        else
        {
            GameObject obj = new GameObject("enemy");
            obj.transform.parent = enemyLayer.transform;
            e = obj.AddComponent<Enemy>();
        }
        // hp, attack and coin all grow with k, and coin takes the 1-based floor.
        e.setData(this, floor, syu, boss, pos, getEnemyHP(floor, k, boss), getEnemyATK(floor, k, boss), getCoin(floor + 1, k, boss, false, false));
        return e;
    }

    void poolBack(Enemy e)
    {
        // With on false, Enemy.damage ignores further hits, so a pooled enemy cannot report its
        // death twice.
        e.on = false;
        e.touchMy = null;
        e.gameObject.SetActive(false);
        poolEnemy.Add(e);
    }

    /// <summary> 階の敵をコインなしで片付ける（封印・別世界） </summary>
    void clearFloor(int floor)
    {
        List<Enemy> list = floorEnemy[floor];
        if (list != null)
        {
            for (int i = 0, l = list.Count; i < l; i++) poolBack(list[i]);
            list.Clear();
        }
        floorOnEnemy[floor] = false;
    }

    /// <summary>
    /// Enemy.damage から: 倒れた敵はコインを払ってプールへ。階の敵がいなくなったら階をクリア
    /// </summary>
    public void enemyDead(Enemy e)
    {
        int floor = e.floor;
        List<Enemy> list = floorEnemy[floor];
        // Removed by reference, which keeps the rest in walking order.
        if (list != null) list.Remove(e);
        mainC.mainParaMana.setCoinP(e.coin);
        // Taken before pooling so the item effect appears where the last enemy fell.
        Vector3 pos = e.transform.position;
        poolBack(e);

        if (list == null || list.Count == 0)
        {
            floorOnEnemy[floor] = false;
            floorClear(floor, pos);
        }
    }

    void floorClear(int floor, Vector3 pos)
    {
        // Only clearing the current top opens a new floor; clearing a lower floor just starts its
        // timer.
        if (floor == activeFloorMax - 1 && activeFloorMax < floorMaxTimes)
        {
            //次の階が開く
            activeFloorMax++;
            spawnFloor(activeFloorMax - 1);

            //ボスの階ははじめて倒したときだけアイテムを落とす
            if (isBossFloor(floor) && floor > bestDropGetFloor)
            {
                mainC.effectC.OnGetItem(pos, 1);
                //落とした階は setNotGetItem が setBestDropGetFloor で記録する
                mainC.mainParaMana.setNotGetItem(new int[] { floor }, false, true);
            }
            // The new top can move the seal line upward.
            updateActiveFloorMinAutoSet();
        }
        //倒した階にはしばらくして敵が戻ってくる
        huukatuTime[floor] = UnityEngine.Random.Range(huukatuTimeMin, huukatuTimeMax);
    }

    /// <summary>
    /// アイテムを落とした階を記録（同じ階から二度は落ちない）。すぐ保存する
    /// </summary>
    public void setBestDropGetFloor(int floor)
    {
        // Only moves upward and saves only on a change.
        if (floor > bestDropGetFloor)
        {
            bestDropGetFloor = floor;
            save();
        }
    }

    #endregion

    #region 当たり判定（0.11 秒ごと、MainGame.Update）

    /// <summary>
    /// 1: 倒された階に敵を戻し、floorOnEnemy をそろえる（MyManager.ManaCollider2 が読む）
    /// </summary>
    public void ManaCollider1()
    {
        int top = activeFloorMax - 1;
        // With top index 49 and activeFloorMin 5, floors 49 down to 19 are checked.
        int low = top - huukatuHani;
        if (low < activeFloorMin) low = activeFloorMin;
        for (int f = top; f >= low; f--)
        {
            if (floorEnemyTimes(f) != 0) continue;
            if (huukatuTime[f] > 0)
            {
                // Each pass subtracts one interval, so a 20 s timer needs about 182 passes.
                huukatuTime[f] -= colliderKankaku;
                if (huukatuTime[f] <= 0) spawnFloor(f);
            }
            else if (f == top)
            {
                // An empty top floor with no pending timer is refilled at once.
                spawnFloor(f);
            }
        }
    }

    /// <summary>
    /// 3: 味方のいる階（myFloorTimes[f] > 0）で、さわっている My を敵が殴り返す
    /// </summary>
    public void ManaCollider3(int[] myFloorTimes)
    {
        int top = activeFloorMax - 1;
        for (int f = top; f >= 0; f--)
        {
            List<Enemy> list = floorEnemy[f];
            if (list == null || list.Count == 0) continue;
            // myFloorTimes is indexed by floor, so it must cover index top.
            bool myOn = myFloorTimes[f] > 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Enemy e = list[i];
                // Read and cleared on each pass, so an enemy only strikes a My that reported
                // contact again since the last pass.
                My m = e.touchMy;
                e.touchMy = null;
                if (!myOn || m == null || !m.on || m.dead || m.kaidan || m.currentFloorNum != f)
                {
                    // Any failed condition resets the wait, so a broken contact starts the 1 s
                    // count over.
                    e.atkTime = 0;
                    continue;
                }
                // With 0.11 s steps the first hit lands on the 10th pass (1.10 s), and the
                // leftover 0.10 s carries into the next wait.
                e.atkTime += colliderKankaku;
                if (e.atkTime >= enemyAtkKankaku)
                {
                    e.atkTime -= enemyAtkKankaku;
                    m.damage(e.atk);
                }
            }
        }
    }

    #endregion

    #region 封印

    /// <summary>
    /// AutoHuinOpWindow から: 自動封印の設定（上から残す階の数、0 = しない）。すぐ保存して当てはめる
    /// </summary>
    public void setAutoHuin(int nokosuFloor)
    {
        // Any value below 1 turns auto sealing off.
        autoHuinFloor = nokosuFloor;
        updateActiveFloorMinAutoSet();
        save();
    }

    /// <summary>
    /// 最上階が変わったとき（MainGameUI.setBestFloor）: 自動封印の設定から activeFloorMin を決めて、
    /// 封印した階の数を MainGameUI.setHuinTimes に知らせる。金の宝箱の階に届いたら知らせる
    /// </summary>
    public void updateActiveFloorMinAutoSet()
    {
        int top = activeFloorMax;
        // The larger of the open count and bestFloor sets the top, so the seal line can follow a
        // bestFloor above activeFloorMax.
        if (mainC.myMana.bestFloor > top) top = mainC.myMana.bestFloor;

        int min = 0;
        // With a top of 40, keeping 10 gives 30, while keeping 100 gives a negative value that is
        // clamped to 0.
        if (autoHuinFloor > 0) min = top - autoHuinFloor;
        // Clamped so the top open floor is never sealed.
        if (min > activeFloorMax - 1) min = activeFloorMax - 1;
        if (min < 0) min = 0;

        if (min != activeFloorMin)
        {
            int old = activeFloorMin;
            activeFloorMin = min;
            if (min > old)
            {
                //封印した階の敵は消える
                for (int f = old; f < min && f < floorMaxTimes; f++)
                {
                    // Sealed floors are cleared without paying coins, and their timers are
                    // dropped.
                    clearFloor(f);
                    huukatuTime[f] = 0;
                }
            }
            else if (started)
            {
                //封印をといた階にはしばらくして敵が戻る
                int tp = activeFloorMax - 1;
                for (int f = min; f < old; f++)
                {
                    // Unsealed floors that are within huukatuHani of the top and still empty get
                    // 2–12 s timers.
                    if (f >= tp - huukatuHani && floorEnemyTimes(f) == 0) huukatuTime[f] = UnityEngine.Random.Range(2f, 12f);
                }
            }
        }

        // Sent even when nothing changed, keeping the UI in step after every call.
        mainC.mainUIC.setHuinTimes(activeFloorMin);

        //金の宝箱
        if (started)
        {
            int nf = mainC.myMana.getBfo25(9);
            int nextGoldFloor = getEnemyDropGoldItemNextFloor(nf);
            // Raised once per gold floor, when the combined best reaches it and it differs from
            // the getBfo25(9) value.
            if (getGoldItemBestSumFloor >= nextGoldFloor && nf != nextGoldFloor && goldTuutiFloor != nextGoldFloor)
            {
                goldTuutiFloor = nextGoldFloor;
                mainC.mainParaMana.setNotGetGlodItem();
            }
        }
    }

    #endregion

    #region 金のアイテム

    /// <summary>
    /// 金のアイテムの階: 49, 99, 149 …（50 階ごと、アイテムの階と同じく末尾 9 の数え方）。
    /// floor より後の最初の金の階を返す（floor = -1 なら 49）
    /// </summary>
    public int getEnemyDropGoldItemNextFloor(int floor)
    {
        if (floor < 49) return 49;
        // 49 gives 99, 98 gives 99, and 99 gives 149.
        return ((floor + 1) / 50 + 1) * 50 - 1;
    }

    /// <summary>
    /// 金の宝箱を出すかを決める階: これまでの世界も含めて倒した（越えた）いちばん上の階（0から数え）
    /// </summary>
    public int getGoldItemBestSumFloor
    {
        get
        {
            MyManager myMana = mainC.myMana;
            int best = myMana.bestFloor;
            if (myMana.bestFloorSum > best) best = myMana.bestFloorSum;
            // The larger of bestFloor and bestFloorSum, minus 2: bestFloor 51 gives 49, which
            // reaches the first gold floor.
            return best - 2;
        }
    }

    #endregion
}
