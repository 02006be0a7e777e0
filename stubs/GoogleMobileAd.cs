// Stand-in for the banner/interstitial ads plug-in (GoogleMobileAd and its types; not rebuilt):
// prints one "[ads]" line a call through Engine.Log. A banner loads on the next frame
// (OnLoadedAction; offline OnFailedLoadingAction); an interstitial load calls OnInterstitialLoaded
// on the next frame, a show OnInterstitialOpened.
using System;
using UnityEngine;

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }
public enum GADBannerSize { SMART_BANNER }
public enum GADInAppResolution { RESOLUTION_SUCCESS }

public interface GoogleMobileAdBanner
{
    int id { get; }
    bool IsLoaded { get; }
    bool IsOnScreen { get; }
    Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
    Action<GoogleMobileAdBanner> OnFailedLoadingAction { get; set; }
    Action<GoogleMobileAdBanner> OnOpenedAction { get; set; }
    Action<GoogleMobileAdBanner> OnClosedAction { get; set; }
    Action<GoogleMobileAdBanner> OnLeftApplicationAction { get; set; }
    void Refresh();
}

public static class GoogleMobileAd
{
    class Banner : GoogleMobileAdBanner
    {
        public int id { get; set; }
        public bool IsLoaded { get; set; }
        public bool IsOnScreen { get; set; }
        public bool destroyed;
        public Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
        public Action<GoogleMobileAdBanner> OnFailedLoadingAction { get; set; }
        public Action<GoogleMobileAdBanner> OnOpenedAction { get; set; }
        public Action<GoogleMobileAdBanner> OnClosedAction { get; set; }
        public Action<GoogleMobileAdBanner> OnLeftApplicationAction { get; set; }

        public void Load()
        {
            Engine.RunNextFrame(() =>
            {
                if (destroyed) return;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Engine.Log("[ads] GoogleMobileAdBanner " + id + " failed to load");
                    if (OnFailedLoadingAction != null) OnFailedLoadingAction(this);
                    return;
                }
                IsLoaded = true;
                IsOnScreen = true;
                Engine.Log("[ads] GoogleMobileAdBanner " + id + " loaded");
                if (OnLoadedAction != null) OnLoadedAction(this);
            });
        }

        public void Refresh()
        {
            Engine.Log("[ads] GoogleMobileAdBanner.Refresh " + id);
            Load();
        }
    }

    static int lastBannerId;
    static Banner[] banners = new Banner[0];

    public static bool IsInited { get; private set; }
    public static Action OnInterstitialLoaded = delegate { };
    public static Action OnInterstitialOpened = delegate { };

    // A new scene starts the plug-in anew.
    internal static void Reset()
    {
        IsInited = false;
        lastBannerId = 0;
        banners = new Banner[0];
        OnInterstitialLoaded = OnInterstitialOpened = delegate { };
    }

    public static void Init()
    {
        Engine.Log("[ads] GoogleMobileAd.Init");
        IsInited = true;
    }

    public static void SetGender(GoogleGender gender) { Engine.Log("[ads] GoogleMobileAd.SetGender " + gender); }
    public static void AddKeyword(string keyword) { Engine.Log("[ads] GoogleMobileAd.AddKeyword " + keyword); }
    public static void SetBirthday(int year, AndroidMonth month, int day) { Engine.Log("[ads] GoogleMobileAd.SetBirthday"); }
    public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { Engine.Log("[ads] GoogleMobileAd.TagForChildDirectedTreatment " + tagForChildDirectedTreatment); }
    public static void AddTestDevice(string deviceId) { Engine.Log("[ads] GoogleMobileAd.AddTestDevice " + deviceId); }
    public static void RecordInAppResolution(GADInAppResolution resolution) { Engine.Log("[ads] GoogleMobileAd.RecordInAppResolution " + resolution); }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Banner b = new Banner();
        b.id = ++lastBannerId;
        Engine.Log("[ads] GoogleMobileAd.CreateAdBanner " + b.id + " " + anchor + " " + size);
        Array.Resize(ref banners, banners.Length + 1);
        banners[banners.Length - 1] = b;
        b.Load();
        return b;
    }

    public static void DestroyBanner(int id)
    {
        Engine.Log("[ads] GoogleMobileAd.DestroyBanner " + id);
        foreach (Banner b in banners)
        {
            if (b.id == id) { b.destroyed = true; b.IsOnScreen = false; }
        }
        banners = Array.FindAll(banners, b => !b.destroyed);
    }

    public static void StartInterstitialAd() { Engine.Log("[ads] GoogleMobileAd.StartInterstitialAd"); }

    public static void LoadInterstitialAd()
    {
        Engine.Log("[ads] GoogleMobileAd.LoadInterstitialAd");
        Engine.RunNextFrame(() =>
        {
            if (Application.internetReachability != NetworkReachability.NotReachable) OnInterstitialLoaded();
        });
    }

    public static void ShowInterstitialAd()
    {
        Engine.Log("[ads] GoogleMobileAd.ShowInterstitialAd");
        Engine.RunNextFrame(() => OnInterstitialOpened());
    }
}
