/*
 * Builds the game's object tree in code and wires its references, without any saved scene. Build
 * runs BuildAll, which creates the managers under "Game", the camera with its background objects,
 * and the canvas with HUD, bottom bar, chests, lists, windows and ad objects. Make, Ui and Add
 * create objects, either as new roots kept in roots or under a parent, and OnClick and ButtonTo
 * bind each Button's onClick by reflection to a public method of a handler component. Only after
 * the fields set by hand does AutoWire fill the public fields still empty, so that order matters.
 * Finally the windows and lists are deactivated.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;
using NendUnityPlugin.AD.Native;

/// <summary>
/// The game's scene, built in code as the Unity player would load it: one object for each component the
/// scripts reference, the managers wired to each other, the UI's windows, lists and buttons, and each
/// button's onClick pointed at the handler the code names for it.
/// </summary>
public class Scene
{
    /// <summary>
    /// Top-level objects in creation order; All walks them in this order, so Get's first match and
    /// Runner's hierarchy order both follow it.
    /// </summary>
    public readonly List<GameObject> roots = new List<GameObject>();
    public MainGame mainGame;
    public Camera camera;
    public RectTransform canvas;

    /// <summary>Every component of the scene (active or not), in hierarchy order.</summary>
    public List<Component> All()
    {
        var list = new List<Component>();
        foreach (var r in roots) {
            // The true argument includes inactive objects, so hidden windows and lists are listed;
            // a root that compares equal to null, as a destroyed Unity object does, is skipped.
            if (r != null) list.AddRange(r.GetComponentsInChildren<Component>(true));
        }
        return list;
    }

    /// <summary>The one component of type T in the scene (the first when there are several).</summary>
    public T Get<T>() where T : Component
    {
        // Each call rebuilds All and scans from the start, so it costs a full walk; with no match
        // it returns null.
        foreach (var c in All()) if (c is T t) return t;
        return null;
    }


    GameObject Make(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name);
        // A null parent makes a new root; otherwise worldPositionStays false keeps the object's
        // local position, rotation and scale as they are under the new parent.
        if (parent == null) roots.Add(go); else go.transform.SetParent(parent, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    GameObject Ui(string name, Transform parent, params Type[] types)
    {
        var go = Make(name, parent, types);
        // The RectTransform comes after the listed types; Child finds it with
        // GetComponent<RectTransform>.
        go.AddComponent<RectTransform>();
        return go;
    }

    T Add<T>(string name, Transform parent) where T : Component
    {
        // A new object holding only T, returned as that component.
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    Sprite[] Sprites(string name, int n)
    {
        var a = new Sprite[n];
        // Names run name_0 to name_(n-1); Sprites("kumo", 3) gives kumo_0, kumo_1, kumo_2, and n
        // of 0 gives an empty array.
        for (int i = 0; i < n; i++) a[i] = new Sprite { name = name + "_" + i };
        return a;
    }

    /// <summary>
    /// Points each button's onClick at a method without arguments, or with one int argument.
    /// </summary>
    void OnClick(GameObject go, Component target, string method, int arg = -1)
    {
        // An existing Button is reused and listeners accumulate, so binding the same object twice
        // makes one click run both handlers.
        var b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        // Only public instance methods qualify; GetMethod by name alone throws
        // AmbiguousMatchException when the target overloads that name.
        var m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
        // A wrong handler name fails while the scene is built, not on the first click.
        if (m == null) throw new MissingMethodException(target.GetType().Name, method);
        // The default arg of -1 invokes with no arguments; any arg of 0 or more is passed as the
        // one int, so a negative int can't be bound this way; the gold chest window's Item1 to
        // Item3 pass 0, 1 and 2.
        b.onClick.AddListener(() => m.Invoke(target, arg < 0 ? null : new object[] { arg }));
    }

    GameObject ButtonTo(string name, Transform parent, Component target, string method, int arg = -1)
    {
        // A child of that name already under the parent is reused; two buttons of one name need
        // different parents, as the two Houkoku buttons under winYES and winNO have.
        var go = parent.Find(name) != null ? parent.Find(name).gameObject : Ui(name, parent);
        OnClick(go, target, method, arg);
        return go;
    }

    /// <summary>
    /// Field types that AutoWire never links to an existing component even when exactly one exists;
    /// for these the count stays 0, so the field always gets a child named after it.
    /// </summary>
    static readonly Type[] leafTypes = {
        typeof(Text), typeof(Image), typeof(Button), typeof(RectTransform), typeof(Transform), typeof(SpriteRenderer),
        typeof(AudioSource), typeof(ButtonScriptUpDownClick), typeof(ButtonScriptEnter), typeof(ButtonScript),
        typeof(ButtonScriptUpDownExit)
    };

    /// <summary>
    /// What the inspector holds for the fields left empty above: a reference to the one object of the field's
    /// type, else a new child named after the field (a buttonCX relay shares the child of its Button buttonX);
    /// placeholder art for sprites and clips.
    /// </summary>
    void AutoWire(Component c)
    {
        // All is taken once, so children added for earlier fields of this component are not
        // counted for later ones; two empty fields of one type each get their own child.
        var all = All();
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            if (f.IsInitOnly) continue;
            Type t = f.FieldType;
            object v = f.GetValue(c);
            // A field already holding a live object, as BuildAll sets by hand, is kept; this is
            // why the full pass runs last.
            if (v is UnityEngine.Object o && o != null) continue;
            if (t == typeof(Sprite)) { f.SetValue(c, new Sprite { name = f.Name }); continue; }
            if (t == typeof(AudioClip)) { f.SetValue(c, new AudioClip { name = f.Name }); continue; }
            // A Sprite[] is not a Unity object, so the check above doesn't skip it; it is filled
            // with 11 sprites only when null, which keeps kumoSP's 3 and item's per-item array.
            if (t == typeof(Sprite[])) { if (v == null) f.SetValue(c, Sprites(f.Name, 11)); continue; }
            // The child is named after the field and reused if one of that name is already there.
            if (t == typeof(GameObject)) { f.SetValue(c, Child(c, f.Name, null).gameObject); continue; }
            // Other field types, such as ints, strings and arrays of components, are left
            // untouched.
            if (!typeof(Component).IsAssignableFrom(t)) continue;
            Component one = null;
            int n = 0;
            if (Array.IndexOf(leafTypes, t) < 0) {
                // one ends as the last match, but it is used only when n is 1.
                foreach (var x in all) if (t.IsInstanceOfType(x)) { one = x; n++; }
            }
            // Exactly one candidate is linked, as a field of type MainGame gets the only MainGame.
            if (n == 1) f.SetValue(c, one);
            else if (n == 0) f.SetValue(c, Child(c, ChildName(c, f.Name), t));
        }
    }

    static string ChildName(Component c, string field)
    {
        // For field buttonCKounyu2 when a field buttonKounyu2 exists, Substring(7) drops "buttonC"
        // and the child is "buttonKounyu2", so the relay lands on the Button's object; otherwise
        // the field's own name is used.
        if (field.StartsWith("buttonC") && c.GetType().GetField("button" + field.Substring(7)) != null) return "button" + field.Substring(7);
        return field;
    }

    Component Child(Component c, string name, Type t)
    {
        // Transform.Find with a name holding no slash looks only at direct children.
        var tr = c.transform.Find(name);
        GameObject go = tr != null ? tr.gameObject : Ui(name, c.transform);
        // GameObject fields pass null and take the transform; the object is then read from it.
        if (t == null || t == typeof(Transform)) return go.transform;
        if (t == typeof(RectTransform)) return go.GetComponent<RectTransform>();
        // A component of that type already on the child is reused, else one is added.
        return go.GetComponent(t) ?? go.AddComponent(t);
    }

    public static Scene Build()
    {
        // The constructor only sets up the field initializers; all building happens in BuildAll.
        var s = new Scene();
        s.BuildAll();
        return s;
    }

    void BuildAll()
    {
        // The managers, in the order their Awake and Start are to run.
        var game = Make("Game", null);
        var gt = game.transform;
        mainGame = Add<MainGame>("MainGame", gt);
        var se = Add<SE>("SE", gt);
        se.sound = Add<AudioSource>("sound", se.transform);
        // The two AudioSources sit under SE; WindowUIMana later takes the same two instances.
        se.bgm = Add<AudioSource>("bgm", se.transform);
        var save2 = Add<Save2Mana>("Save2Mana", gt);
        var mainPara = Add<MainParameMana>("MainParameMana", gt);
        var kakera = Add<KakeraParameMane>("KakeraParameMane", gt);
        // Must be loaded before the SkillTounokakeraGraMan line below, which reads its param
        // count.
        kakera.dataItem = Resources.Load<DataItem>("DataItem");
        var floors = Add<EnemyFloorManager>("EnemyFloorManager", gt);
        var myMana = Add<MyManager>("MyManager", gt);
        var parame = Add<ParameMane>("ParameMane", gt);
        parame.dataMy = Resources.Load<DataMy>("DataMy");
        var heroGra = Add<HeroGraMane>("HeroGraMane", gt);
        heroGra.parameManeC = parame;
        foreach (var name in new[] { "EnemyGraMane", "KuesutoMana", "Effect", "ZikkouSkillManager", "ShopParameMane",
            "SkillTounokakeraGraMan", "AdsMana", "GoogleAdsScript", "MovieADManager", "UnityAdsScript", "ADFManager",
            "SarberInfo", "SarberInfoDelay", "GetMID", "GetTIME", "DebugInfo", "ScreenTTK", "SnsFunc", "ShopWrite",
            "RankS1Write", "PlayerMIDWrite1", "KumoTakarabako" }) {
            // Each object is named after its type, looked up in the Game assembly, so Find by
            // these names below returns the object holding that component.
            Make(name, gt, Type.GetType(name + ", Game"));
        }

        // ADFManager is a UnityAdsScript too: the video manager's Unity Ads script is the one of that name.
        game.transform.Find("MovieADManager").GetComponent<MovieADManager>().unityAdsScriptC = game.transform.Find("UnityAdsScript").GetComponent<UnityAdsScript>();
        // One sprite for each entry of dataItem.param, set here so AutoWire's default of 11 is not
        // used.
        game.transform.Find("SkillTounokakeraGraMan").GetComponent<SkillTounokakeraGraMan>().item = Sprites("item", kakera.dataItem.param.Count);

        // The unit prefab that MyManager clones.
        var pmy = new GameObject("PMy");
        pmy.AddComponent<My>();
        Engine.MakeAsset(pmy);
        myMana.PMy = pmy;

        // The camera, with the sky, hills, fog and clouds it moves.
        var camGo = Make("Main Camera", null, typeof(Camera), typeof(GameCamera));
        camera = camGo.GetComponent<Camera>();
        // An orthographic size is half the view's height, so with the camera at y 640 the view
        // spans y 0 to 1280.
        camera.orthographicSize = 640;
        // At z -10 the camera sits in front of objects placed at z 0.
        camera.transform.position = new Vector3(0, 640, -10);
        var gc = camGo.GetComponent<GameCamera>();
        gc.gameCamera = camera;
        mainGame.gameCamera = camera;
        myMana.gameCamera = camera;
        var back = Make("back", null);
        gc.kumo = new Transform[12];
        for (int i = 0; i < gc.kumo.Length; i++) gc.kumo[i] = Make("kumo" + i, back.transform, typeof(SpriteRenderer)).transform;
        gc.kumoSP = Sprites("kumo", 3);
        gc.backSora = Make("backSora", back.transform, typeof(SpriteRenderer));
        gc.backSoraSR = gc.backSora.GetComponent<SpriteRenderer>();
        gc.startAnime = Make("startAnime", back.transform, typeof(SpriteRenderer));
        gc.startAnimeSP = gc.startAnime.GetComponent<SpriteRenderer>();
        gc.girudoBousiObj = Make("girudoBousi", back.transform);
        // girudoBousi has no renderer itself; its SpriteRenderer is on the child girudoBousiSR.
        gc.girudoBousiSR = Add<SpriteRenderer>("girudoBousiSR", gc.girudoBousiObj.transform);
        gc.mahouRanpuObj = Make("mahouRanpu", back.transform, typeof(SpriteRenderer));
        gc.mahouRanpuSR = gc.mahouRanpuObj.GetComponent<SpriteRenderer>();
        // mahouRanpu is hidden here; girudoBousi is hidden only in the final loop.
        gc.mahouRanpuObj.SetActive(false);
        // Fields set by name: the fog fields take the GameObject, the haikei fields below take its
        // Transform; a misspelled name makes GetField return null and SetValue then throws.
        foreach (var f in new[] { "fog", "fog2" }) typeof(GameCamera).GetField(f).SetValue(gc, Make(f, back.transform, typeof(SpriteRenderer)));
        foreach (var f in new[] { "haikeiYama1", "haikeiYama2", "haikeiYama3", "haikeiMori" }) typeof(GameCamera).GetField(f).SetValue(gc, Make(f, back.transform, typeof(SpriteRenderer)).transform);

        // The UI canvas: 800 units wide, scaled to the screen's width.
        var cv = Ui("Canvas", null, typeof(MainGameUI));
        canvas = cv.GetComponent<RectTransform>();
        // With a 1600 by 900 screen, scale is 2, the canvas is 800 by 450 units, drawn at scale 2
        // and centred at 800, 450.
        float scale = Screen.width / 800f;
        canvas.sizeDelta = new Vector2(800, Screen.height / scale);
        canvas.localScale = new Vector3(scale, scale, 1);
        canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        var ct = cv.transform;
        var ui = cv.GetComponent<MainGameUI>();
        // Chained assignment gives MainGame and GameCamera the same canvas and UI.
        mainGame.mainUIRT = gc.mainUIRT = canvas;
        mainGame.mainUIC = gc.mainUIC = ui;
        myMana.MainUIC = ui;
        var tutorial = Add<TutorialManager>("Tutorial", ct);
        tutorial.mainUIRT = canvas;
        tutorial.objRT = Ui("bubble", tutorial.transform).GetComponent<RectTransform>();
        tutorial.gameCamera = camera;

        var hud = Ui("HUD", ct).transform;
        ui.topMainButtonUIRT = hud.GetComponent<RectTransform>();
        foreach (var f in new[] { "Coin", "BestFloor", "HeroTimes", "SoldierTimes", "HuinTimes", "crystalText", "keikokuText" }) {
            // Each Text goes in the MainGameUI field whose name it bears.
            typeof(MainGameUI).GetField(f).SetValue(ui, Add<Text>(f, hud));
        }
        ui.crystalBack = Ui("crystalBack", hud);
        // Moved under crystalBack, the crystal text hides with it when crystalBack is deactivated
        // at the end.
        ui.crystalText.transform.SetParent(ui.crystalBack.transform, false);
        ui.crystalText.text = "0";

        var windows = Ui("Windows", ct, typeof(WindowUIMana));
        var wui = windows.GetComponent<WindowUIMana>();
        mainGame.windowUIMana = wui;
        ui.windowUIMana = wui;
        var wt = windows.transform;

        var bottom = Ui("Bottom", ct).transform;
        ButtonTo("HeroButton", bottom, ui, "onClickHeroButton");
        ButtonTo("SoldierButton", bottom, ui, "onClickSoldierButton");
        // Only the item and shop buttons keep their Button in MainGameUI; the hero and soldier
        // buttons are reached by name.
        ui.bottomButton3 = ButtonTo("ItemButton", bottom, ui, "onClickTounokakeraButton").GetComponent<Button>();
        ui.bottomButton4 = ButtonTo("ShopButton", bottom, ui, "onClickShopButton").GetComponent<Button>();
        // These two bottom buttons call WindowUIMana, not MainGameUI.
        ButtonTo("OptionButton", bottom, wui, "optionStart");
        ButtonTo("HuinOptionButton", bottom, wui, "onZitouHuinOption");

        // The treasure chests and bonus buttons above the field.
        var chests = Ui("Chests", ct).transform;
        ui.takarabakoObjC = Add<TakarabakoBounsButton>("takarabako", chests);
        // Add makes only the chest component; OnClick adds the Button to the same object.
        OnClick(ui.takarabakoObjC.gameObject, ui, "takarabakoOnButton");
        ui.goldTakarabakoObjC = Add<TakarabakoBounsButton>("goldTakarabako", chests);
        OnClick(ui.goldTakarabakoObjC.gameObject, ui, "goldTakarabakoOnButton");
        ui.houtiBounasButtonC = Add<TakarabakoBounsButton>("houtiBounas", chests);
        OnClick(ui.houtiBounasButtonC.gameObject, ui, "houtiBounasuOnButton");
        ui.roguinBounasButtonC = Add<TakarabakoBounsButton>("roguinBounas", chests);
        OnClick(ui.roguinBounasButtonC.gameObject, ui, "roguinBounasuOnButton");
        // No handler is bound to these objects here.
        ui.kuesutoButtonObj = Ui("kuesutoButton", chests);
        ui.heroBikkuri = Ui("heroBikkuri", bottom);
        ui.soldierBikkuri = Ui("soldierBikkuri", bottom);

        // The lists: each a UIScroll over a row template, driven by its list manager.
        ui.mainList = Ui("mainList", ct);
        var ml = ui.mainList.transform;
        ButtonTo("ListCloseButton", ml, ui, "onClickListClose");
        ui.itemHatenaButtonObj = ButtonTo("itemHatenaButton", ml, ui, "onListSoubiItemHatena");
        // Hidden from the start, so Pressable passes it over.
        ui.itemHatenaButtonObj.SetActive(false);
        ui.heroList = MakeList("heroList", ml, typeof(ListHeroContentMane), typeof(HeroListContent));
        ui.soldierList = MakeList("soldierList", ml, typeof(ListSoldierContentMane), typeof(SoldierListContent));
        // Of the four list managers, only the soldier list's is kept in MainGameUI.
        ui.listSoldierContentMana = ui.soldierList.GetComponent<ListSoldierContentMane>();
        ui.kakeraList = MakeList("kakeraList", ml, typeof(ListKakeraContentMane), typeof(KakeraListContent));
        ui.shopList = MakeList("shopList", ml, typeof(ListShopContentMane), typeof(ShopListContent));
        var syousai = Ui("syousaiSoldier", ui.soldierList.transform, typeof(SyousaiSoldier));
        syousai.SetActive(false);
        var srow = ui.soldierList.GetComponent<UIScroll>().content.GetComponent<SoldierListContent>();
        // These row fields were filled by the AutoWire call inside MakeList, so these lines must
        // follow it.
        srow.SLCOnOff.button = srow.buttonOnOff;
        srow.SLCOnOff.contentIm = srow.contentIm;
        srow.SLCOnOff.nameBack = srow.nameBack;
        srow.SLCOnOff.gauge = srow.contentListGauge;

        // The windows over the field.
        wui.wallBackObj = Ui("wallBack", wt);
        wui.optionBack = Ui("optionBack", wt);
        // A sibling of optionBack, not a child, so hiding optionBack doesn't hide it.
        var optionBackEnable = Ui("OptionBackEnable", wt, typeof(OptionBackEnable)).GetComponent<OptionBackEnable>();
        game.transform.Find("SnsFunc").GetComponent<SnsFunc>().optionBackObj = wui.optionBack;
        var ob = wui.optionBack.transform;
        // MainGame and GameCamera share the same option and wall backdrops.
        mainGame.optionWindow = gc.optionWindow = wui.optionBack;
        mainGame.uiWallBackObj = gc.uiWallBackObj = wui.wallBackObj;
        gc.kakinLoadBackObj = Ui("kakinLoadBack", wt);
        wui.windowOption = Ui("windowOption", ob);
        var wo = wui.windowOption.transform;
        ButtonTo("BGM", wo, wui, "optionBGM");
        ButtonTo("SE", wo, wui, "optionSE");
        ButtonTo("Ranking", wo, wui, "optionRanking");
        ButtonTo("Info", wo, wui, "optionInfo");
        ButtonTo("Credit", wo, wui, "optionCredit");
        ButtonTo("Ouen", wo, wui, "optionOuen");
        ButtonTo("Houkoku", wo, wui, "optionHoukoku");
        // The screenshot button calls OptionBackEnable, not WindowUIMana.
        ButtonTo("Screenshot", wo, optionBackEnable, "ssFunc");
        // ButtonTo adds only a Button, so the BGM and SE images go on the same objects here.
        wui.bgmImage = wo.Find("BGM").gameObject.AddComponent<Image>();
        wui.seImage = wo.Find("SE").gameObject.AddComponent<Image>();
        wui.var_id = Add<Text>("var_id", wo);
        wui.my_id = Add<Text>("my_id", wo);
        // OK sits directly under optionBack, beside all of its windows rather than inside one.
        ButtonTo("OK", ob, wui, "optionOK");
        wui.windowCredit = Ui("windowCredit", ob);
        Add<Text>("credit", wui.windowCredit.transform).text = "Credit";
        wui.windowInfo = Ui("windowInfo", ob, typeof(InfoWindow));
        var info = wui.windowInfo.GetComponent<InfoWindow>();
        wui.infoWindowC = info;
        var grid = Ui("itemGrid", wui.windowInfo.transform);
        // Both cell templates are named "moto": InfoWindow keeps only "moto" and "mask" when it lays out the grid.
        info.infoItemObj = Ui("moto", grid.transform, typeof(InfoItem));
        info.infoItemMiniObj = Ui("moto", grid.transform, typeof(InfoItem));
        info.maskObj = Ui("mask", grid.transform);
        foreach (var cell in new[] { info.infoItemObj, info.infoItemMiniObj }) {
            // Wired now so hatena exists to be hidden; the final pass keeps these fields.
            AutoWire(cell.GetComponent<InfoItem>());
            cell.GetComponent<InfoItem>().hatena.gameObject.SetActive(false);
        }
        wui.windowOuen = Ui("windowOuen", ob);
        wui.windowHoukoku = Ui("windowHoukoku", ob, typeof(HuguaiHoukokuNet));
        var ouen = Ui("OuenWindow", wt, typeof(OuenWindowC)).GetComponent<OuenWindowC>();
        // Each of win1, winYES and winNO is a GameObject field set by name.
        foreach (var f in new[] { "win1", "winYES", "winNO" }) typeof(OuenWindowC).GetField(f).SetValue(ouen, Ui(f, ouen.transform));
        ButtonTo("Yes", ouen.win1.transform, ouen, "win1YES");
        ButtonTo("No", ouen.win1.transform, ouen, "win1NO");
        ButtonTo("Rebyu", ouen.winYES.transform, ouen, "winYES_rebyu");
        ButtonTo("Houkoku", ouen.winYES.transform, ouen, "winYES_houkoku");
        ButtonTo("Atode", ouen.winYES.transform, ouen, "winYES_atode");
        ButtonTo("Houkoku", ouen.winNO.transform, ouen, "winNO_houkoku");
        ButtonTo("Close", ouen.winNO.transform, ouen, "winNO_close");

        wui.takarabakoWindow = Ui("takarabakoWindow", wt);
        var tw = wui.takarabakoWindow.transform;
        // These children are not stored in any field here.
        Add<Text>("Title", tw);
        Add<Text>("Setumei", Ui("Window2", tw).transform);
        Add<Text>("Name", Ui("Window1", tw).transform);
        Add<Image>("Ico", tw);
        ButtonTo("Close", tw, wui, "onTakarabakoWindowCloseButton");
        wui.goldTakarabakoWindow = Ui("goldTakarabakoWindow", wt, typeof(GoldItemGetWindow)).GetComponent<GoldItemGetWindow>();
        // Item1 passes 0, Item3 passes 2, to the window's own buttonOn.
        for (int i = 0; i < 3; i++) ButtonTo("Item" + (i + 1), wui.goldTakarabakoWindow.transform, wui.goldTakarabakoWindow, "buttonOn", i);
        wui.dougaWindow = Ui("dougaWindow", wt);
        ButtonTo("Watch", wui.dougaWindow.transform, wui, "dougaShow");
        ButtonTo("Close", wui.dougaWindow.transform, wui, "dougaWindowClose");
        wui.dougaGetWindowC = Ui("dougaGetWindow", wt, typeof(YesWindow)).GetComponent<YesWindow>();
        ButtonTo("Yes", wui.dougaGetWindowC.transform, wui, "dougaGetWindowClose");
        wui.yesWindowC = Ui("yesWindow", wt, typeof(YesWindow)).GetComponent<YesWindow>();
        ButtonTo("Yes", wui.yesWindowC.transform, wui, "kakutokuWindowClose");
        wui.kuesutoStartWindow = Ui("kuesutoStartWindow", wt);
        var kw = wui.kuesutoStartWindow.transform;
        wui.kuesutoStartTitle = Add<Text>("Title", kw);
        wui.kuesutoStartSetumei = Add<Text>("Setumei", kw);
        // The Text is a child of the button object that ButtonTo returns.
        wui.kuesutoStartButton = Add<Text>("Text", ButtonTo("Button", kw, wui, "kuesutoStartWindowClose").transform);
        wui.yesNoWindowC = Ui("yesNoWindow", wt, typeof(YesNoWindow)).GetComponent<YesNoWindow>();
        // The yes and no buttons call the window itself, unlike the other windows' buttons.
        ButtonTo("Yes", wui.yesNoWindowC.transform, wui.yesNoWindowC, "onYesFunc");
        ButtonTo("No", wui.yesNoWindowC.transform, wui.yesNoWindowC, "onNoFunc");
        wui.massageWindow = Ui("massageWindow", wt, typeof(MassageWindow));
        wui.massageWindowC = wui.massageWindow.GetComponent<MassageWindow>();
        ButtonTo("Yes", wui.massageWindow.transform, wui, "messegeWindowClose");
        wui.autoHuinOpWindowC = Ui("autoHuinOpWindow", wt, typeof(AutoHuinOpWindow)).GetComponent<AutoHuinOpWindow>();
        var kuestWindow = Ui("kuestWindow", wt, typeof(KuestWindow)).GetComponent<KuestWindow>();
        kuestWindow.getIco = new Image[2];
        kuestWindow.getNum = new Text[2];
        for (int i = 0; i < 2; i++) {
            kuestWindow.getIco[i] = Add<Image>("getIco" + i, kuestWindow.transform);
            kuestWindow.getNum[i] = Add<Text>("getNum" + i, kuestWindow.transform);
        }
        // WindowUIMana plays through SE's own AudioSources.
        wui.bgm = se.bgm;
        wui.se = se.sound;

        // The ads' objects.
        var ads = game.transform.Find("AdsMana").GetComponent<AdsMana>();
        ads.appbankaner = Make("appbankaner", ads.transform, typeof(NendAdBanner));
        ads.appbankanerC = ads.appbankaner.GetComponent<NendAdBanner>();
        ads.nendBaner = Make("nendBaner", ads.transform, typeof(NendAdBanner));
        ads.nendBanerC = ads.nendBaner.GetComponent<NendAdBanner>();
        ads.nendAi1_appbank = Make("nendAi1_appbank", ads.transform, typeof(NendAdIcon));
        ads.nendAi2_nend = Make("nendAi2_nend", ads.transform, typeof(NendAdIcon));
        // The banners and icons start hidden.
        foreach (var g in new[] { ads.appbankaner, ads.nendBaner, ads.nendAi1_appbank, ads.nendAi2_nend }) g.SetActive(false);
        // The device-type plug-in answers once the player runs: a phone ("tb" would be a tablet).
        Engine.RunNextFrame(() => ads.setTablet("ph"));
        // Made with Make, not Ui, so this object has no RectTransform.
        var native = Make("NativeAdMana", ct, typeof(NativeAdMana)).GetComponent<NativeAdMana>();
        native.nendAdNativeObj_nend = Make("nendAdNative_nend", native.transform, typeof(NendAdNative));
        native.nendAdNativeObj_appbank = Make("nendAdNative_appbank", native.transform, typeof(NendAdNative));
        foreach (var g in new[] { native.nendAdNativeObj_nend, native.nendAdNativeObj_appbank }) {
            var n = g.GetComponent<NendAdNative>();
            // Each native ad starts disabled, with its load, failure and shown events bound to
            // NativeAdMana.
            n.enabled = false;
            n.AdLoaded.AddListener(native.loadTuuti);
            n.AdFailedToReceive.AddListener(native.loadSippaiTuuti);
            n.AdShown.AddListener(native.adshown);
        }
        native.objMatome = Ui("ADS_NENDObjMatome", ct, typeof(ADS_NENDObjMatome)).GetComponent<ADS_NENDObjMatome>();

        // The windows are drawn over the rest of the UI.
        windows.transform.SetAsLastSibling();

        // Every other field, as the inspector holds it.
        foreach (var c in All()) {
            // All is taken once, so components created by AutoWire during this pass are not
            // themselves wired.
            if (c is MonoBehaviour) AutoWire(c);
        }

        // What the scene holds inactive until the code shows it.
        foreach (var g in new[] { wui.wallBackObj, wui.optionBack, gc.kakinLoadBackObj, wui.windowOption, wui.windowCredit,
            wui.windowInfo, wui.windowOuen, wui.windowHoukoku, ouen.gameObject, wui.takarabakoWindow, wui.goldTakarabakoWindow.gameObject,
            wui.dougaWindow, wui.dougaGetWindowC.gameObject, wui.yesWindowC.gameObject, wui.kuesutoStartWindow,
            wui.yesNoWindowC.gameObject, wui.massageWindow, wui.autoHuinOpWindowC.gameObject, kuestWindow.gameObject,
            gc.girudoBousiObj, ui.crystalBack }) {
            // Hidden after wiring, which takes inactive objects too; Pressable and Show skip them
            // until the game activates them.
            g.SetActive(false);
        }
        // The four lists start hidden; their parent mainList stays active.
        foreach (var g in new[] { ui.heroList, ui.soldierList, ui.kakeraList, ui.shopList }) g.SetActive(false);
    }

    GameObject MakeList(string name, Transform parent, Type mane, Type row)
    {
        // The ButtonScriptEnter here is the one Runner's Hover sends pointer enter and exit to.
        var go = Ui(name, parent, typeof(UIScroll), mane, typeof(ButtonScriptEnter));
        var scroll = go.GetComponent<UIScroll>();
        // The manager type must derive from ExtendsListContentMane, or this cast throws
        // InvalidCastException.
        var m = (ExtendsListContentMane)go.GetComponent(mane);
        m.mainC = mainGame;
        m.uiScrollC = scroll;
        scroll.mainGameC = mainGame;
        scroll.listContentMane = m;
        scroll.canvasBSEnter = go.GetComponent<ButtonScriptEnter>();
        scroll.maskRT = Ui("mask", go.transform).GetComponent<RectTransform>();
        // The mask is 760 by 600 and the content view inside it 760 by 100.
        scroll.maskRT.sizeDelta = new Vector2(760, 600);
        scroll.contentView = Ui("contentView", scroll.maskRT.transform);
        scroll.contentViewRT = scroll.contentView.GetComponent<RectTransform>();
        scroll.contentViewRT.sizeDelta = new Vector2(760, 100);
        // The row template is a child of the list, beside the mask rather than inside the content
        // view.
        scroll.content = Ui("row", go.transform, row);
        if (row == typeof(ShopListContent)) {
            // The store button sits on the panel that the rows without a store price hide.
            var shopRow = scroll.content.GetComponent<ShopListContent>();
            // Made by hand because Child looks only among the row's direct children, so AutoWire
            // would put buttonKounyu2 on the row instead of on this panel.
            shopRow.buttonKounyuu2Obj = Ui("buttonKounyuu2Obj", shopRow.transform);
            var kounyu2 = Ui("buttonKounyu2", shopRow.buttonKounyuu2Obj.transform, typeof(ButtonScriptUpDownClick));
            shopRow.buttonKounyu2 = kounyu2.AddComponent<Button>();
            shopRow.buttonCKounyu2 = kounyu2.GetComponent<ButtonScriptUpDownClick>();
            shopRow.textKounyu2Title = Add<Text>("textKounyu2Title", shopRow.buttonKounyuu2Obj.transform);
            shopRow.textKounyu2Cost = Add<Text>("textKounyu2Cost", shopRow.buttonKounyuu2Obj.transform);
        }
        // Wired now rather than in the final pass, since BuildAll reads the soldier row's fields
        // right after MakeList.
        AutoWire(scroll.content.GetComponent(row));
        return go;
    }
}
