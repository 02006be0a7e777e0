// Stand-in for the Unity engine's Application, Screen, SystemInfo, Time, Debug and their enums; values come
// from the Engine settings. Not rebuilt: no real device, display or player settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform => Engine.Platform;
        public static SystemLanguage systemLanguage => Engine.Language;
        public static NetworkReachability internetReachability =>
            Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath
        {
            get { string p = Engine.PersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Only logs the address, while Unity's Application.OpenURL opens it in the device's
        /// browser or matching app.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("[OpenURL] " + url);
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public sealed class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        /// <summary>
        /// -2 is the value of Unity's SleepTimeout.SystemSetting, a constant this stub's
        /// SleepTimeout leaves out.
        /// </summary>
        public static int sleepTimeout { get; set; } = -2;

        internal static void Reset()
        {
            orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
            sleepTimeout = -2;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// A fixed text, while Unity gives the model of the device it runs on.
        /// </summary>
        public static string deviceModel => "Stand-in device";
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Reset() { deltaTime = 0; frameCount = 0; }
        internal static void Advance(float dt) { frameCount++; deltaTime = dt; }
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Engine.Log(Text(message));
        public static void LogError(object message) => Engine.Log("[error] " + Text(message));
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    /// <summary>
    /// Unity also has ReachableViaCarrierDataNetwork, and there ReachableViaLocalAreaNetwork is 2,
    /// not 1 as here.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Portrait }

    public enum TextAnchor { UpperLeft }
}

// using UnityEngine.SceneManagement; appears in the game, but no type of it is used: the namespace only has to exist.
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementNamespace { }
}
