// Stand-in for the Unity engine's GameObject: components, activation, hierarchy search.
// Not rebuilt: no tags, layers or scenes; messages are sent by the Engine host loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool self = true;
        [NonSerialized] internal bool asset;   // a Resources placeholder: never in the scene, never awoken

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            this.asset = asset;
            AddComponentRaw(rect ? typeof(RectTransform) : typeof(Transform));
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy
        {
            get
            {
                if (!self || asset) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) SwapToRect();
                return transform;
            }
            // Only Graphic and Selectable get a RectTransform here; Unity reads each type's
            // RequireComponent attributes and adds every component they name.
            if ((typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)) && !(transform is RectTransform))
                SwapToRect();
            Component c = AddComponentRaw(type);
            Engine.Activate(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (!asset) Engine.components.Add(c);
            return c;
        }

        // AddComponent<RectTransform>(): the Transform is replaced by a RectTransform with the same place in the tree.
        void SwapToRect()
        {
            Transform old = transform;
            var r = new RectTransform();
            r.go = this;
            r.CopyLocal(old);
            r.awoken = old.awoken;
            r.parentT = old.parentT;
            if (r.parentT != null) r.parentT.children[r.parentT.children.IndexOf(old)] = r;
            foreach (Transform ch in old.children) { ch.parentT = r; r.children.Add(ch); }
            old.children.Clear();
            old.parentT = null;
            old.destroyed = true;
            comps[0] = r;
            int i = Engine.components.IndexOf(old);
            if (i >= 0) Engine.components[i] = r;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in Engine.Subtree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject g in Engine.Subtree(this))
                if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }
    }
}
