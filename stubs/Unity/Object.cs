// Stand-in for the Unity engine's UnityEngine.Object: destroyed-is-null equality, Destroy, Instantiate (deep clone
// of a GameObject hierarchy with references remapped to the clone), FindObjectOfType.
// Not rebuilt: no native objects, no asset database; serialisation is a field copy by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // NotSerialized / Serializable flags are what Unity's serialiser reads

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        /// <summary>
        /// The rotation argument is ignored here; Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position);

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched here, so asking for GameObject finds nothing; Unity's
            // FindObjectOfType also finds GameObjects.
            foreach (Object o in Engine.SceneObjects())
                if (o is T t) return t;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Engine.SceneObjects())
                if (o is T t) list.Add(t);
            return list.ToArray();
        }

        internal Object CloneShallow() => (Object)MemberwiseClone();
    }


    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    // Instantiate: copies a hierarchy, then its serialisable fields, pointing references into the original
    // hierarchy at their counterparts in the clone.
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Anything that is neither a GameObject nor a Component becomes a shallow
                // memberwise copy here, so reference fields such as lists stay shared; Unity
                // copies serialised fields into new instances.
                Object copy = original.CloneShallow();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            rt.localPosition = position ?? src.transform.position;
            Engine.ActivateTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false, src.transform is RectTransform);
            g.self = src.self;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                map[c] = g.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject gc = CloneTree(child.gameObject, map);
                gc.transform.SetParentRaw(g.transform);
            }
            return g;
        }

        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                {
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                        // Private fields of types outside this assembly are never copied here,
                        // whatever attributes they carry; Unity also copies private fields marked
                        // SerializeField.
                        if (f.IsPublic || k.Assembly == stubs)
                            list.Add(f);
                    }
                }
                fieldCache[t] = list;
                return list;
            }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (CopyValue(f.FieldType, f.GetValue(src), map, depth, out object v))
                    f.SetValue(dst, v);
            }
        }

        // false = the type is not serialisable: the clone keeps its own (initialiser) value.
        static bool CopyValue(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) { result = value; return true; }
            // Every struct is copied as is here; Unity serialises only structs marked
            // Serializable, besides its own built-in types.
            if (type.IsValueType) { result = value; return true; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = value as Object;
                result = o != null && map.TryGetValue(o, out Object m) ? m : value;
                return true;
            }
            if (value == null) return false;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type et = type.GetElementType();
                var a = (Array)value;
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!CopyValue(et, a.GetValue(i), map, depth + 1, out object e)) return false;
                    na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    if (!CopyValue(et, item, map, depth + 1, out object e)) return false;
                    nl.Add(e);
                }
                result = nl;
                return true;
            }
            if (value is UnityEvent ev)
            {
                var ne = (UnityEvent)Activator.CreateInstance(value.GetType());
                foreach (UnityAction a in ev.calls)
                {
                    if (a.Target is Object t && map.TryGetValue(t, out Object nt))
                        ne.calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), nt, a.Method));
                    else
                        ne.calls.Add(a);
                }
                result = ne;
                return true;
            }
            if (IsSerialisable(value.GetType(), depth))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }

        static bool IsSerialisable(Type t, int depth)
        {
            // Nested plain objects stop being copied past depth 7 here, below the ten levels
            // Unity's serialiser allows.
            if (depth > 7) return false;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || typeof(UnityEvent).IsAssignableFrom(t)) return true;
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }
    }
}
