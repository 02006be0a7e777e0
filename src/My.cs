/*
 * Runs one pooled ally unit frame by frame. MyManager hands it out through setData, which resets
 * its state, picks the walking direction from the floor, scales hp and atk for berserker and mazin
 * units, and chooses its sprite frames. Each Update then does one of three things: it advances a
 * stair climb, stands and hits the enemy ahead reported by EnemyFloorManager, or walks toward the
 * floor edge and starts a climb there. Doping speeds up walking, hitting, climbing and animation
 * alike. Enemy hits arrive through damage, and when hp reaches zero or below, shibou reports to
 * MyManager.deadMy and deactivates the object so it can be reused.
 */
using UnityEngine;

/// <summary>
/// 味方ひとり（勇者・兵士）。MyManager のプール（PMy の複製）で使い回す。
/// 自分の階を向き muki に歩き、前の敵に当たったら止まって殴り、階の端の階段（kaidan）で次の階へ上がる。
/// dowahu（ちび勇者）は逆向きに歩いて塔を下りる。hp が 0 以下で倒れ、MyManager.deadMy でプールへ戻る。
/// </summary>
public class My : MonoBehaviour
{
    /// <summary> -1 勇者, -2 バーサーカー, -3 魔人, -6 ちび勇者（勇者の数に入らない）, 0 以上 兵士の種類 </summary>
    [HideInInspector] public int myID;
    /// <summary>
    /// Set from para in setData, then multiplied there for berserker and mazin units, so these can
    /// be many times the base stats.
    /// </summary>
    [HideInInspector] public double hp, atk;
    /// <summary> 歩く向き（+1 右, -1 左） </summary>
    [HideInInspector] public int muki = 1;
    /// <summary>
    /// Floor index used for enemy lookups; setData clamps it to 0 or above, and it moves by one
    /// when a stair climb finishes.
    /// </summary>
    [HideInInspector] public int currentFloorNum;
    /// <summary>
    /// on is true while the unit is out of the pool; dead stops shibou from running twice; kaidan
    /// means a climb is in progress and Update hands the frame to kaidanUpdate.
    /// </summary>
    [HideInInspector] public bool on, dead, kaidan;

    /// <summary> 歩く速さ: dataMyPrame.speed 1 で 1 秒に歩くユニット数（speed は倍率） </summary>
    const float speedKihon = 40f;
    /// <summary> 攻撃の間隔（秒） </summary>
    const float atkKankaku = 0.9f;
    /// <summary> 敵に当たる距離 </summary>
    const float atariKyori = 20f;
    /// <summary> 階の端（階段の入口）: 歩く向きで x·muki がこれを越えると階段 </summary>
    const float hasi = 150f;
    /// <summary> 階段を上る（下りる）時間（秒） </summary>
    const float kaidanTime = 1.2f;

    MyManager myMana;
    EnemyFloorManager enemyFloorMane;
    HeroGraMane heroGraMane;
    SpriteRenderer sr;
    Sprite[] gra;

    bool dowahu;
    bool colliderOnFlag = true;
    float speed;
    /// <summary>
    /// Doping multiplier, 1 when off; it scales the walking speed and the attack, stair and
    /// animation timers.
    /// </summary>
    float dopingBai = 1f;
    /// <summary>
    /// Contact seconds gathered toward the next hit; it is reset to 0 whenever the unit is not
    /// touching an enemy.
    /// </summary>
    float atkTime;
    float kaidanT;
    float kaidanY0;
    float animeTime;
    /// <summary>
    /// -1 means no frame has been shown yet, so the first animeUpdate always assigns a sprite.
    /// </summary>
    int animeKoma = -1;

    void getManager()
    {
        // Searched for only once; the other two references come from it, so they stay null if no
        // MyManager exists.
        if (myMana == null) myMana = FindObjectOfType<MyManager>();
        if (myMana != null)
        {
            if (enemyFloorMane == null) enemyFloorMane = myMana.enemyFloorManager;
            if (heroGraMane == null && myMana.mainC != null) heroGraMane = myMana.mainC.heroGraMane;
        }
    }

    /// <summary>
    /// プールから出すとき（新しく作ったときも）: 位置・階・強さを決める。
    /// para は勇者なら MyManager の勇者の強さ、兵士ならその種類の強さ。
    /// バーサーカーは hp×3, atk×5、魔人は hp×18, atk×10 を item7（バーサーカー能力）でかけて hp+14倍, atk+5倍（情報画面と同じ）
    /// </summary>
    public void setData(Vector3 pos, int floor, dataMyPrame para, bool dowahu, bool berserker, bool mazin)
    {
        getManager();

        this.dowahu = dowahu;
        on = true;
        dead = false;
        kaidan = false;
        colliderOnFlag = true;
        dopingBai = 1f;
        atkTime = 0;
        animeTime = 0;
        animeKoma = -1;

        // Negative floors are clamped to the ground floor.
        if (floor < 0) floor = 0;
        currentFloorNum = floor;
        pos.z = 0;
        transform.position = pos;

        int floorMuki = EnemyFloorManager.getFloorMuki(floor);
        // The chibi hero walks against the floor's direction, toward the opposite edge from the
        // units that climb.
        muki = dowahu ? -floorMuki : floorMuki;

        hp = para.hp;
        atk = para.atk;
        speed = para.speed;

        //勇者の para.id は -1、兵士は種類の番号
        myID = dowahu ? -6 : berserker ? -2 : mazin ? -3 : para.id;
        // myID was chosen with the chibi check first, so a chibi unit never gets berserker or
        // mazin stats.
        double baiB = myMana.item7BaersakaNouryoku;
        if (myID == -2)
        {
            hp = hp * 3 * baiB;
            atk = atk * 5 * baiB;
        }
        else if (myID == -3)
        {
            // Example with hp 100 and baiB 1: 100 × 18 × 1 + 100 × 14 = 3200. item45 is a
            // percentage, so 20 gives speed ×1.2.
            hp = hp * 18 * baiB + hp * 14;
            atk = atk * 10 * baiB + atk * 5;
            speed *= 1 + myMana.item45MazinSpeed * 0.01f;
        }

        //絵
        if (sr == null) sr = gameObject.GetComponentInChildren<SpriteRenderer>(true);
        if (sr == null) sr = gameObject.AddComponent<SpriteRenderer>();
        gra = null;
        if (heroGraMane != null)
        {
            if (myID >= 0)
            {
                gra = heroGraMane.getSoldier(myID);
            }
            else if (myID == -2)
            {
                gra = heroGraMane.hero2;
            }
            else if (myID == -3)
            {
                gra = heroGraMane.hero3;
            }
            else
            {
                gra = heroGraMane.hero;
            }
        }
        // Without frame arrays, a new empty sprite named after the kind is assigned, and only when
        // the current sprite's name differs.
        if (gra == null && (sr.sprite == null || sr.sprite.name != graName()))
        {
            Sprite sp = new Sprite();
            sp.name = graName();
            sr.sprite = sp;
        }
        sr.color = Color.white;
        transform.localScale = dowahu ? new Vector3(0.6f, 0.6f, 1f) : Vector3.one;
        // Called with 0 so that animeKoma −1 forces frame 0 onto the sprite before the object is
        // activated.
        animeUpdate(0);

        gameObject.SetActive(true);
    }

    string graName()
    {
        if (myID >= 0) return "soldier" + myID;
        if (myID == -2) return "berserker";
        if (myID == -3) return "mazin";
        if (myID == -6) return "tibiHero";
        return "hero";
    }

    /// <summary> ドーピング（スキル）: 歩く・殴る速さ ×speedBairitu </summary>
    public void skillDopingOn(float speedBairitu)
    {
        dopingBai = speedBairitu;
    }

    public void skillDopingOff()
    {
        dopingBai = 1f;
    }

    /// <summary> 敵のいない階（上の階より下）では当たり判定を切って素通りする（MyManager.ManaCollider2） </summary>
    public void colliderOff()
    {
        colliderOnFlag = false;
    }

    public void colliderOn()
    {
        colliderOnFlag = true;
    }

    /// <summary>
    /// 敵からの攻撃（EnemyFloorManager.ManaCollider3）。魔人は item41（%）の確率でダメージを受けない
    /// </summary>
    public void damage(double d)
    {
        if (!on || dead) return;
        if (myID == -3 && myMana.item41MazinMukouDame > 0)
        {
            // item41 is a percentage: with 25, a roll in [0, 100) below 25 skips the hit about a
            // quarter of the time.
            if (Random.Range(0f, 100f) < myMana.item41MazinMukouDame) return;
        }
        hp -= d;
        if (hp <= 0) shibou();
    }

    /// <summary> 倒れる: dead、MyManager.deadMy、プールへ戻る </summary>
    void shibou()
    {
        if (dead) return;
        hp = 0;
        dead = true;
        kaidan = false;
        // MyManager is told before on is cleared and the object is deactivated.
        myMana.deadMy(myID, this);
        on = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!on || dead) return;
        if (myMana == null || enemyFloorMane == null) return;
        MainGame mainC = myMana.mainC;
        // Units freeze while the game has not started or is paused; if mainC is missing they keep
        // running.
        if (mainC != null && (!mainC.gameStartOn || mainC.pouse)) return;

        float dt = Time.deltaTime;
        float spd = speed * dopingBai;

        if (kaidan)
        {
            kaidanUpdate(dt * dopingBai);
            return;
        }

        Vector3 pos = transform.position;

        //前の敵
        Enemy e = null;
        if (colliderOnFlag) e = enemyFloorMane.getMaeEnemy(currentFloorNum, muki);
        // Signed distance along the walking direction. Walking left from x = 50, an enemy at x =
        // 35 gives (35 − 50) × −1 = 15, which is within 20, so the unit stops.
        if (e != null && (e.transform.position.x - pos.x) * muki <= atariKyori)
        {
            //当たった: 止まって殴る
            e.touchMy = this;
            atkTime += dt * dopingBai;
            // Subtracting instead of zeroing keeps the leftover time, so hits come every 0.9 s, or
            // every 0.6 s under ×1.5 doping.
            if (atkTime >= atkKankaku)
            {
                atkTime -= atkKankaku;
                e.damage(atk);
            }
            animeUpdate(dt);
            return;
        }
        // Losing contact restarts the timer, so the next enemy takes its first hit a full interval
        // after contact.
        atkTime = 0;

        //歩く
        pos.x += muki * spd * speedKihon * dt;
        if (pos.x * muki >= hasi)
        {
            // Snapped to the edge. If the next floor is not open, kaidanStart returns and the unit
            // is pinned here every frame until it opens.
            pos.x = hasi * muki;
            transform.position = pos;
            kaidanStart();
        }
        else
        {
            transform.position = pos;
        }
        animeUpdate(dt);
    }

    /// <summary>
    /// 階の端: 上る者は開いている次の階へ、ちび勇者は下の階へ（0階の端では消える）
    /// </summary>
    void kaidanStart()
    {
        int next = dowahu ? currentFloorNum - 1 : currentFloorNum + 1;
        if (dowahu && next < 0)
        {
            //塔の下まで行った
            shibou();
            return;
        }
        // Climbers wait if the next floor reaches either activeFloorMax or floorMaxTimes.
        if (!dowahu && (next >= enemyFloorMane.activeFloorMax || next >= enemyFloorMane.floorMaxTimes))
        {
            //まだ開いていない: 端で待つ
            return;
        }
        kaidan = true;
        kaidanT = 0;
        kaidanY0 = transform.position.y;
    }

    /// <summary> 階段を上る（ちび勇者は下りる） </summary>
    void kaidanUpdate(float dt)
    {
        kaidanT += dt;
        // Progress runs from 0 to 1 over 1.2 s and is capped at 1; the unit moves 128 units up (or
        // down) in total, linearly.
        float t = kaidanT / kaidanTime;
        if (t > 1f) t = 1f;

        Vector3 pos = transform.position;
        float dy = dowahu ? -128f : 128f;
        pos.y = kaidanY0 + dy * t;
        transform.position = pos;

        if (t >= 1f)
        {
            kaidan = false;
            currentFloorNum += dowahu ? -1 : 1;
            muki = -muki;
            // The unit stays at the same end and turns around. After climbing at x = 150 with muki
            // now −1, x becomes 150 − 2 = 148, just inside the edge, so the stair check does not
            // fire again at once.
            pos.x = -hasi * muki + muki * 2f;
            transform.position = pos;
        }
    }

    void animeUpdate(float dt)
    {
        if (sr == null) return;
        // Flipped whenever the unit walks right, even without frame arrays.
        sr.flipX = muki > 0;
        if (gra == null) return;
        animeTime += dt * dopingBai;
        // Three frames of 0.18 s each: animeTime 0.40 gives frame 2. An array with fewer frames
        // falls back to frame 0.
        int koma = ((int)(animeTime / 0.18f)) % 3;
        if (koma >= gra.Length) koma = 0;
        // The sprite is reassigned only when the frame changes.
        if (koma != animeKoma)
        {
            animeKoma = koma;
            sr.sprite = gra[koma];
        }
    }
}
