// Stand-in for a tween library's scale tween (X and Y of localScale): TweenSXY.Add(g, duration, to).From(v).Delay(t).
// Not rebuilt: linear easing only, no callbacks.
using UnityEngine;

public class TweenSXY : MonoBehaviour
{
    float duration, from, to, delay, elapsed;

    public static TweenSXY Add(GameObject g, float duration, float to)
    {
        TweenSXY t = g.GetComponent<TweenSXY>() ?? g.AddComponent<TweenSXY>();
        t.duration = duration;
        t.to = to;
        t.from = g.transform.localScale.x;
        t.delay = 0;
        t.elapsed = 0;
        t.enabled = true;
        return t;
    }

    public TweenSXY From(float from)
    {
        this.from = from;
        Apply(from);
        return this;
    }

    public TweenSXY Delay(float delay)
    {
        this.delay = delay;
        return this;
    }

    void Apply(float s)
    {
        Vector3 v = transform.localScale;
        transform.localScale = new Vector3(s, s, v.z);
    }

    void Update()
    {
        if (delay > 0) { delay -= Time.deltaTime; return; }
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(from + (to - from) * t);
        if (t >= 1f) enabled = false;
    }
}
