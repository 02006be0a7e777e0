// Stand-in for the icon/banner/native ads plug-in NendUnityPlugin.AD / .AD.Native (not rebuilt):
// prints one "[ads]" line a call through Engine.Log. NendAdNative "loads" when enabled and active:
// next frame AdLoaded then AdShown (offline AdFailedToReceive).
using UnityEngine;
using UnityEngine.Events;

namespace NendUnityPlugin.AD
{
    public class NendAdBanner : MonoBehaviour
    {
        void Start()
        {
            Engine.Log("[ads] NendAdBanner " + name + " shown");
        }

        public void Resume()
        {
            Engine.Log("[ads] NendAdBanner.Resume " + name);
        }
    }

    public class NendAdIcon : MonoBehaviour
    {
        public void setLeft(float left)
        {
            Engine.Log("[ads] NendAdIcon.setLeft " + name + " " + left);
        }

        public void Show()
        {
            Engine.Log("[ads] NendAdIcon.Show " + name);
        }

        public void Hide()
        {
            Engine.Log("[ads] NendAdIcon.Hide " + name);
        }
    }

    public class NendAdInterstitial
    {
        static readonly NendAdInterstitial instance = new NendAdInterstitial();

        public static NendAdInterstitial Instance { get { return instance; } }

        public void Load(string apiKey, string spotId)
        {
            Engine.Log("[ads] NendAdInterstitial.Load " + spotId);
        }

        /// <summary>
        /// Only logs in this stub; the nend plug-in shows a full-screen interstitial ad.
        /// </summary>
        public void Show(string spotId)
        {
            Engine.Log("[ads] NendAdInterstitial.Show " + spotId);
        }
    }
}

namespace NendUnityPlugin.AD.Native
{
    public class NendAdNative : MonoBehaviour
    {
        public UnityEvent AdLoaded = new UnityEvent();
        public UnityEvent AdFailedToReceive = new UnityEvent();
        public UnityEvent AdShown = new UnityEvent();

        void OnEnable()
        {
            Engine.Log("[ads] NendAdNative load " + name);
            Engine.RunNextFrame(() =>
            {
                if (this == null || !enabled || !gameObject.activeInHierarchy) return;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Engine.Log("[ads] NendAdNative failed to receive " + name);
                    if (AdFailedToReceive != null) AdFailedToReceive.Invoke();
                    return;
                }
                Engine.Log("[ads] NendAdNative loaded and shown " + name);
                if (AdLoaded != null) AdLoaded.Invoke();
                if (AdShown != null) AdShown.Invoke();
            });
        }
    }
}
