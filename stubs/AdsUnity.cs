// Stand-in for the rewarded-video ads plug-in UnityEngine.Advertisements (not rebuilt): prints one
// "[ads]" line a call through Engine.Log; initialises on the next frame (not offline), and a shown video reports
// ShowResult.Finished through ShowOptions.resultCallback on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        internal static void Reset() { initialized = false; }

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get { return initialized; } }

        public static void Initialize(string gameId)
        {
            Engine.Log("[ads] Advertisement.Initialize " + gameId);
            Engine.RunNextFrame(() => initialized = !Engine.Offline);
        }

        public static bool IsReady(string placementId)
        {
            Engine.Log("[ads] Advertisement.IsReady " + placementId + " " + initialized);
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Engine.Log("[ads] Advertisement.Show " + placementId + " -> " + result);
            Action<ShowResult> cb = showOptions != null ? showOptions.resultCallback : null;
            if (cb != null)
            {
                Engine.RunNextFrame(() => cb(result));
            }
        }
    }
}
