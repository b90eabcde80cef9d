// Stand-in for Unity's Application: the data folder, platform facts and the quit and log hooks.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        public static event Action quitting;

        public static event Action lowMemory;

        /// <summary>The last URL that OpenURL was asked to open.</summary>
        public static string LastOpenedUrl { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PixelArtGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                var path = Path.Combine(persistentDataPath, "Cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// This is Android on every host, and isEditor and isMobilePlatform below are fixed as
        /// well. Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isFocused
        {
            get { return !PlayerLoop.IsPaused; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string version { get; set; } = "1.0";

        public static string identifier { get; set; } = "";

        public static string productName { get; set; } = "";

        public static string companyName { get; set; } = "";

        public static string unityVersion
        {
            get { return "2018.4"; }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>No network here; tests may say otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; }

        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            // The callback is never called and the result is always false. Unity on Android
            // returns true and calls back with the identifier.
            return false;
        }

        public static void Quit()
        {
            // This only sets a flag for the player loop to read, where Unity ends the player.
            PlayerLoop.QuitRequested = true;
        }

        public static void Quit(int exitCode)
        {
            // exitCode is dropped, where Unity hands it to the process as it exits.
            Quit();
        }

        internal static void ResetState()
        {
            internetReachability = NetworkReachability.NotReachable;
            LastOpenedUrl = null;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void RaiseQuitting()
        {
            quitting?.Invoke();
        }
    }
}
