// Stand-in for the Unity engine's Transform and RectTransform.
// Not rebuilt: no rotation; world = parent world + parent lossyScale * local; no anchors or layout.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 lp;
        [NonSerialized] Vector3 ls = Vector3.one;

        internal Transform() { }

        internal virtual void CopyLocal(Transform t) { lp = t.lp; ls = t.ls; }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform k = p; k != null; k = k.parentT)
                if (k == this) { Debug.LogError("SetParent: a Transform cannot be its own ancestor"); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            Engine.HierarchyChanged(go, was);
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            // A root Transform keeps its place here, whereas Unity moves it to the end of the
            // scene's root objects.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        internal override void CopyLocal(Transform t)
        {
            base.CopyLocal(t);
            if (t is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
        }

        /// <summary>
        /// The rect comes from sizeDelta alone. This matches Unity only when the anchors meet at
        /// one point; stretched anchors would widen Unity's rect.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
