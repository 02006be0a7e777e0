using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Unity player's loop for the scene: runs frames at a fixed step and carries out typed commands
/// (wait, tap, down, move, up, press, type, buttons, show, pause, resume, quit).
/// </summary>
public class Runner
{
    public const float Step = 1f / 30f;
    public readonly Scene scene;
    public bool quit;

    public Runner(Scene scene)
    {
        this.scene = scene;
    }

    /// <summary>
    /// Builds the scene on a fresh engine and loads it, as the player starts the game; settings (Engine.*) go in
    /// <paramref name="settings"/>, after the reset.
    /// </summary>
    public static Runner Start(Action settings = null)
    {
        Engine.Reset();
        if (settings != null) settings();
        var runner = new Runner(Scene.Build());
        Engine.SceneLoaded();
        return runner;
    }

    public void Frames(float seconds)
    {
        int n = Math.Max(1, (int)Math.Round(seconds / Step));
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(Step);
    }

    /// <summary>Carries out one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        string[] a = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return string.Empty;
        string arg = a.Length > 1 ? a[1].Trim() : string.Empty;
        switch (a[0]) {
        case "wait": Frames(Num(arg, 0)); return string.Empty;
        case "tap": Run("down " + arg); return Run("up");
        case "down": Hover(PointerEvent.Enter); Engine.MouseDown(Num(arg, 0), Num(arg, 1)); Engine.Frame(Step); return string.Empty;
        case "move": Engine.MouseMove(Num(arg, 0), Num(arg, 1)); Engine.Frame(Step); return string.Empty;
        case "up": Engine.MouseUp(); Engine.Frame(Step); Hover(PointerEvent.Exit); return string.Empty;
        case "press": return Press(arg);
        case "type": return TypeInto(arg);
        case "buttons": return string.Join("\n", Pressable().Select(Path));
        case "show": return Show();
        case "pause": Engine.ApplicationFocus(false); Engine.ApplicationPause(true); return string.Empty;
        case "resume": Engine.ApplicationPause(false); Engine.ApplicationFocus(true); Engine.Frame(Step); return string.Empty;
        case "quit": Quit(); return string.Empty;
        }
        return "unknown command: " + a[0] + " (wait S, tap X Y, down X Y, move X Y, up, press NAME, type NAME TEXT, buttons, show, pause, resume, quit)";
    }

    public void Quit()
    {
        if (quit) return;
        quit = true;
        Engine.ApplicationQuit();
    }

    /// <summary>
    /// The pointer over the lists: their ButtonScriptEnter hears it enter while the mouse is down (UIScroll then
    /// scrolls only when the point is in the list area).
    /// </summary>
    void Hover(PointerEvent e)
    {
        foreach (var c in scene.All()) {
            if (c is ButtonScriptEnter && c.gameObject.activeInHierarchy) Engine.SendPointer(c.gameObject, e);
        }
    }

    static float Num(string arg, int i)
    {
        var p = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return i < p.Length ? float.Parse(p[i], CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>
    /// Active objects that take a press: an interactable Button or a ButtonScript* relay, not under an open
    /// backdrop (the windows' wallBack and the options' optionBack cover what is drawn before them).
    /// </summary>
    public List<GameObject> Pressable()
    {
        var list = new List<GameObject>();
        var wui = scene.Get<WindowUIMana>();
        foreach (var c in scene.All()) {
            if (!(c is Transform) || !c.gameObject.activeInHierarchy) continue;
            var go = c.gameObject;
            if (go == wui.wallBackObj || go == wui.optionBack) list.Clear();
            var b = go.GetComponent<Button>();
            if ((b != null && b.interactable && b.enabled) || go.GetComponent<ButtonScriptUpDownClick>() != null
                || go.GetComponent<ButtonScript>() != null || go.GetComponent<ButtonScriptUpDownExit>() != null) {
                list.Add(go);
            }
        }
        return list;
    }

    /// <summary>The object's path from its root; a name that its siblings share gets #n (0-based).</summary>
    public static string Path(GameObject go)
    {
        var parts = new List<string>();
        for (var t = go.transform; t != null; t = t.parent) {
            string n = t.name;
            if (t.parent != null) {
                int same = 0, index = 0;
                for (int i = 0; i < t.parent.childCount; i++) {
                    var s = t.parent.GetChild(i);
                    if (s.name != n) continue;
                    if (s == t) index = same;
                    same++;
                }
                if (same > 1) n += "#" + index;
            }
            parts.Insert(0, n);
        }
        return string.Join("/", parts);
    }

    string Press(string name)
    {
        var go = Find(Pressable(), name);
        if (go == null) return "no button to press: " + name;
        Engine.SendPointer(go, PointerEvent.Down);
        Engine.SendPointer(go, PointerEvent.Up);
        Engine.SendPointer(go, PointerEvent.Click);
        Engine.Frame(Step);
        return "pressed " + Path(go);
    }

    /// <summary>Types a line into an active Text, by object name or path, as the player types into an input field.</summary>
    string TypeInto(string arg)
    {
        string[] a = arg.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string name = a.Length > 0 ? a[0] : string.Empty;
        var go = Find(scene.All().OfType<Text>().Select(x => x.gameObject).Where(g => g.activeInHierarchy).ToList(), name);
        if (go == null) return "no text to type into: " + name;
        go.GetComponent<Text>().text = a.Length > 1 ? a[1] : string.Empty;
        Engine.Frame(Step);
        return "typed " + Path(go);
    }

    /// <summary>The object whose path is the name, else the first whose path ends with it.</summary>
    static GameObject Find(List<GameObject> all, string name)
    {
        return all.FirstOrDefault(g => Path(g) == name) ?? all.FirstOrDefault(g => Path(g).EndsWith("/" + name));
    }

    string Show()
    {
        var sb = new StringBuilder();
        foreach (var c in scene.All()) {
            if (c is Text t && t.gameObject.activeInHierarchy && t.enabled && !string.IsNullOrEmpty(t.text)) {
                sb.Append(Path(t.gameObject)).Append(": ").Append(t.text.Replace("\n", " | ")).Append('\n');
            }
        }
        var p = scene.camera.transform.position;
        sb.Append("camera: ").Append(p.x.ToString("0.#", CultureInfo.InvariantCulture)).Append(' ').Append(p.y.ToString("0.#", CultureInfo.InvariantCulture));
        return sb.ToString();
    }
}
