/*
 * Shows short sprite effects that grow or shrink linearly from scale0 to scale1, may drift upward
 * at vy units per second, and fade out over timeMax seconds. Each On* method only picks a position
 * and these numbers and hands them to makeEffect. makeEffect takes an entry from pool, or builds
 * one under a shared parent, and puts it in useList. Update ages every live entry and moves
 * finished ones back to pool, so objects are reused instead of destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エフェクト担当。On* で短いエフェクトを置き、時間がたったら片付ける（プールで使い回す）
/// </summary>
public class Effect : MonoBehaviour
{
    /// <summary>
    /// time counts from 0 up to timeMax, and each entry sits in either useList or pool, moved
    /// between them by makeEffect and Update.
    /// </summary>
    class EffectObj
    {
        public GameObject obj;
        public SpriteRenderer sr;
        public float time, timeMax;
        public float scale0, scale1;
        public float vy;
    }

    List<EffectObj> useList = new List<EffectObj>();
    List<EffectObj> pool = new List<EffectObj>();
    GameObject effectLayer;

    /// <summary> 勇者の召喚（タップした所） </summary>
    public void OnSyoukan(Vector3 pos)
    {
        makeEffect("syoukan", pos, 0.45f, 0.6f, 1.4f, 0);
    }

    /// <summary> ちび勇者の召喚 </summary>
    public void OnMiniSyoukan(Vector3 pos)
    {
        makeEffect("miniSyoukan", pos, 0.35f, 0.4f, 0.9f, 0);
    }

    /// <summary> 兵士が上の階にワープして出たとき </summary>
    public void OnWapu(Vector2 pos)
    {
        makeEffect("wapu", new Vector3(pos.x, pos.y, 0), 0.5f, 1.2f, 0.3f, 0);
    }

    /// <summary> アイテムを手に入れた（ボスの階・魔法のランプ）。n 個ぶん少しずらして出す </summary>
    public void OnGetItem(Vector3 pos, int n)
    {
        // Any n below 1 still shows one effect.
        if (n < 1) n = 1;
        for (int i = 0; i < n; i++)
        {
            Vector3 p = pos;
            // Spreads n copies 12 units apart around pos: for n = 3 the x offsets are -12, 0 and
            // +12.
            p.x += (i - (n - 1) * 0.5f) * 12f;
            makeEffect("getItem", p, 1.0f, 0.8f, 1.2f, 40f);
        }
    }

    /// <summary> ショップの究極コイン: 画面の真ん中にコインを散らす </summary>
    public void OnKyuukyokuGetCoin()
    {
        Camera cam = Camera.main;
        // Without a main camera, the coins scatter around the origin.
        Vector3 c = cam != null ? cam.transform.position : Vector3.zero;
        c.z = 0;
        for (int i = 0; i < 8; i++)
        {
            Vector3 p = c;
            p.x += Random.Range(-120f, 120f);
            p.y += Random.Range(-80f, 80f);
            makeEffect("coin", p, 1.2f, 0.8f, 1f, 60f);
        }
    }

    void makeEffect(string name, Vector3 pos, float timeMax, float scale0, float scale1, float vy)
    {
        // The shared parent is made lazily on the first effect.
        if (effectLayer == null) effectLayer = new GameObject("effectObj");

        EffectObj ef;
        // Takes the last pooled entry so the removal shifts nothing.
        int last = pool.Count - 1;
        if (last >= 0)
        {
            ef = pool[last];
            pool.RemoveAt(last);
        }
        else
        {
            ef = new EffectObj();
            ef.obj = new GameObject("effect");
            ef.obj.transform.parent = effectLayer.transform;
            ef.sr = ef.obj.AddComponent<SpriteRenderer>();
        }
        if (ef.sr.sprite == null || ef.sr.sprite.name != name)
        {
            Sprite sp = new Sprite();
            sp.name = name;
            ef.sr.sprite = sp;
        }
        ef.obj.name = name;
        ef.sr.color = Color.white;
        ef.time = 0;
        ef.timeMax = timeMax;
        ef.scale0 = scale0;
        ef.scale1 = scale1;
        ef.vy = vy;
        // The caller's z is ignored and every effect is placed at -1.
        pos.z = -1;
        ef.obj.transform.position = pos;
        ef.obj.transform.localScale = new Vector3(scale0, scale0, 1f);
        ef.obj.SetActive(true);
        useList.Add(ef);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        // Walks backward so that RemoveAt(i) does not skip the next entry.
        for (int i = useList.Count - 1; i >= 0; i--)
        {
            EffectObj ef = useList[i];
            ef.time += dt;
            // An entry is pooled on the frame its time reaches timeMax, so no scale or fade is
            // applied for that frame.
            if (ef.time >= ef.timeMax)
            {
                ef.obj.SetActive(false);
                useList.RemoveAt(i);
                pool.Add(ef);
                continue;
            }
            float t = ef.time / ef.timeMax;
            // For syoukan (0.6 to 1.4) at t = 0.5, the scale is 1.0.
            float s = ef.scale0 + (ef.scale1 - ef.scale0) * t;
            ef.obj.transform.localScale = new Vector3(s, s, 1f);
            if (ef.vy != 0)
            {
                Vector3 p = ef.obj.transform.position;
                p.y += ef.vy * dt;
                ef.obj.transform.position = p;
            }
            Color c = ef.sr.color;
            // Alpha falls with t squared, slowly at first: at t = 0.5 it is still 0.75.
            c.a = 1f - t * t;
            ef.sr.color = c;
        }
    }
}
