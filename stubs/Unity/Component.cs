// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (messages are found by reflection
// and sent by the Engine host loop; coroutines run in Engine.Frame).
// Not rebuilt: no SendMessage, Invoke or tags.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, onEnabled;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }
}
