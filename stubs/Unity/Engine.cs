// Stand-in for the Unity engine's player loop: the host (example/, tests/) drives it through the static class
// Engine (scene loaded, frames, input, pointer events, application messages, settings).
// Not rebuilt: no rendering, physics, LateUpdate or FixedUpdate; one scene at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum PointerEvent { Down, Up, Click, Enter, Exit }

    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> nextFrame = new List<Action>();
        static readonly object nextFrameLock = new object();
        static bool building = true;

        public static bool QuitRequested { get; set; }
        /// <summary>Exceptions thrown by game code inside messages, coroutines and queued actions (logged, then kept here).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        // ---- settings ----
        static bool settingsRead;
        static string persistentDataPath;
        static SystemLanguage language;
        static bool offline;
        static RuntimePlatform platform;
        static int screenWidth, screenHeight;
        static int? randomSeed;
        static Action<string> log = Console.WriteLine;

        static void ReadSettings()
        {
            settingsRead = true;
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            persistentDataPath = Env("UNITY_DATA_PATH") ?? Path.Combine(home, ".local", "share", "tower-game-save");
            string lang = Env("UNITY_LANGUAGE");
            language = lang != null && Enum.TryParse(lang, true, out SystemLanguage l) ? l : LanguageOf(CultureInfo.CurrentUICulture);
            offline = Env("UNITY_OFFLINE") == "1";
            string plat = Env("UNITY_PLATFORM");
            platform = plat != null && Enum.TryParse(plat, true, out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
            screenWidth = 720;
            screenHeight = 1280;
            randomSeed = int.TryParse(Env("UNITY_SEED"), out int seed) ? seed : (int?)null;
            Random.Reseed();
        }
        static string Env(string name) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }
        static void Ensure() { if (!settingsRead) ReadSettings(); }

        static SystemLanguage LanguageOf(CultureInfo c)
        {
            if (c.Name == "zh-TW" || c.Name == "zh-HK" || c.Name.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
            switch (c.TwoLetterISOLanguageName)
            {
                case "ja": return SystemLanguage.Japanese;
                case "en": case "iv": return SystemLanguage.English;
                case "zh": return SystemLanguage.ChineseSimplified;
                case "ko": return SystemLanguage.Korean;
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "es": return SystemLanguage.Spanish;
                case "it": return SystemLanguage.Italian;
                case "pt": return SystemLanguage.Portuguese;
                case "ru": return SystemLanguage.Russian;
                case "nl": return SystemLanguage.Dutch;
                default: return SystemLanguage.Unknown;
            }
        }

        public static string PersistentDataPath { get { Ensure(); return persistentDataPath; } set { Ensure(); persistentDataPath = value; } }
        public static SystemLanguage Language { get { Ensure(); return language; } set { Ensure(); language = value; } }
        public static bool Offline { get { Ensure(); return offline; } set { Ensure(); offline = value; } }
        public static RuntimePlatform Platform { get { Ensure(); return platform; } set { Ensure(); platform = value; } }
        public static int ScreenWidth { get { Ensure(); return screenWidth; } }
        public static int ScreenHeight { get { Ensure(); return screenHeight; } }
        public static int? RandomSeed { get { Ensure(); return randomSeed; } set { Ensure(); randomSeed = value; Random.Reseed(); } }
        public static Action<string> Log { get { return log; } set { log = value ?? (s => { }); } }

        // ---- scene ----
        public static void Reset()
        {
            foreach (Component c in components) { c.destroyed = true; c.go.destroyed = true; }
            components.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            lock (nextFrameLock) nextFrame = new List<Action>();
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Resources.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            GoogleMobileAd.Reset();
            QuitRequested = false;
            building = true;
            ReadSettings();
        }

        /// <summary>Makes g and its children a prefab asset: out of the scene, never awoken, cloned by Instantiate.</summary>
        public static void MakeAsset(GameObject g)
        {
            foreach (GameObject x in Subtree(g))
            {
                foreach (Component c in x.comps.ToArray()) Deactivate(c);
                x.asset = true;
                components.RemoveAll(c => ReferenceEquals(c.go, x));
            }
        }

        public static void SceneLoaded()
        {
            building = false;
            foreach (Component c in components.ToArray()) Activate(c);
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Component[] snap = components.ToArray();
            foreach (Component c in snap)
            {
                if (c.started || !c.awoken || !(c is Behaviour b) || !b.isActiveAndEnabled) continue;
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in snap)
                if (c.started && ((Behaviour)c).isActiveAndEnabled) Send(c, "Update");

            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(false)) Step(co);

            List<Action> actions;
            lock (nextFrameLock) { actions = nextFrame; nextFrame = new List<Action>(); }
            foreach (Action a in actions)
            {
                try { a(); } catch (Exception e) { Report(e); }
            }

            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(true)) Step(co);
            coroutines.RemoveAll(co => co.done);

            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            components.RemoveAll(c => c.destroyed);
            Input.ClearEdges();
        }

        /// <summary>Runs a during the next Frame; may be called from any thread.</summary>
        public static void RunNextFrame(Action a) { if (a != null) lock (nextFrameLock) nextFrame.Add(a); }

        // ---- input ----
        public static void MouseDown(float x, float y) { Input.mouse = new Vector3(x, y, 0); Input.held = true; Input.down = true; }
        public static void MouseMove(float x, float y) { Input.mouse = new Vector3(x, y, 0); Input.moved = true; }
        public static void MouseUp() { Input.held = false; Input.up = true; }

        /// <summary>Sends a pointer event to the handlers of the enabled components on an active object; false if none.</summary>
        public static bool SendPointer(GameObject go, PointerEvent e)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = new PointerEventData();
            bool any = false;
            // Only the components on go itself get the event here, with a newly made
            // PointerEventData; Unity's input module instead walks up the parent chain to the
            // first object that has a handler.
            foreach (Component c in go.comps.ToArray())
            {
                if (c.destroyed || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                try
                {
                    switch (e)
                    {
                        case PointerEvent.Down: if (c is IPointerDownHandler d) { any = true; d.OnPointerDown(data); } break;
                        case PointerEvent.Up: if (c is IPointerUpHandler u) { any = true; u.OnPointerUp(data); } break;
                        case PointerEvent.Click: if (c is IPointerClickHandler k) { any = true; k.OnPointerClick(data); } break;
                        case PointerEvent.Enter: if (c is IPointerEnterHandler n) { any = true; n.OnPointerEnter(data); } break;
                        case PointerEvent.Exit: if (c is IPointerExitHandler x) { any = true; x.OnPointerExit(data); } break;
                    }
                }
                catch (Exception ex) { Report(ex); }
            }
            return any;
        }

        // ---- application messages ----
        public static void ApplicationPause(bool pause) => Broadcast("OnApplicationPause", pause);
        public static void ApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void ApplicationQuit() => Broadcast("OnApplicationQuit");

        static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour && c.awoken && !c.destroyed && c.go.activeInHierarchy) Send(c, message, args);
        }

        // ---- lifecycle (internal) ----
        internal static void Activate(Component c)
        {
            if (building || c.destroyed || c.go.asset || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.enabled && !c.onEnabled)
            {
                c.onEnabled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Send(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
                foreach (Component c in g.comps.ToArray()) Activate(c);
        }

        // After SetActive or SetParent: OnEnable/OnDisable for what changed state; inactive objects lose their coroutines.
        internal static void HierarchyChanged(GameObject root, bool wasActive)
        {
            if (building || root.asset) return;
            bool now = root.activeInHierarchy;
            if (now == wasActive) return;
            if (now) { ActivateTree(root); return; }
            foreach (GameObject g in Subtree(root))
                foreach (Component c in g.comps.ToArray())
                {
                    if (g.activeInHierarchy) continue;
                    Deactivate(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (Transform ch in t.children.ToArray()) Walk(ch); }
            Walk(root.transform);
            return list;
        }

        internal static IEnumerable<Object> SceneObjects()
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.go.activeInHierarchy) yield return c;
        }

        internal static void QueueDestroy(Object o)
        {
            if (o == null || pendingDestroy.Contains(o)) return;
            pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> all = Subtree(g);
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToArray()) Deactivate(c);
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToArray())
                        if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                g.transform.SetParentRaw(null);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                Deactivate(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- coroutines (internal) ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => StopOwnedBy(co => ReferenceEquals(co.owner, owner));

        static void StopOwnedBy(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
                if (!co.done && match(co)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = !co.done && co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done) { co.done = true; return; }
            // A yielded IEnumerator or Coroutine is only a one-frame wait here, since Wait treats
            // it as a plain value; Unity runs a yielded IEnumerator as a nested routine and
            // resumes the outer one when the inner one finishes.
            co.Wait(co.routine.Current);
        }


        // ---- messages (internal) ----
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMessage(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (messageCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type k = type; m == null && k != null && k != typeof(Component); k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            messageCache[key] = m;
            return m;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Log("[exception] " + e);
        }
    }
}
