// Stand-in for Unity's Application, Screen and SystemInfo (UnityEngine): data folder, OpenURL record, scene loading from Resources/Scenes/<name>.json
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        static string dataPath_;
        public static readonly List<string> openedUrls = new List<string>();
        public static string persistentDataPath
        {
            get
            {
                if (dataPath_ == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath_ = !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".petgame");
                }
                Directory.CreateDirectory(dataPath_);
                return dataPath_;
            }
        }
        public static void SetPersistentDataPath(string path) { dataPath_ = path; PlayerPrefs.ResetCache(); }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static bool isFocused = true;
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string version = "1.0";
        public static string bundleIdentifier = "com.example.petgame";
        public static string identifier => bundleIdentifier;
        public static string productName = "PetGame";
        public static string companyName = "PetGame";
        public static string unityVersion => "5.6.0f3";
        public static string cloudProjectId = "";
        public static bool quitRequested;
        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }
        public static bool isLoadingLevel { get; private set; }
        public static int levelCount => 1;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        internal static void RaiseLog(string msg, LogType type) => logMessageReceived?.Invoke(msg, "", type);

        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
        public static void CancelQuit() { quitRequested = false; }

        public static void LoadLevel(string name)
        {
            isLoadingLevel = true;
            EngineLoop.DestroySceneObjects();
            loadedLevelName = name;
            Time.LevelLoaded();
            try { Views.BuildFile("Scenes/" + name); }
            finally { isLoadingLevel = false; }
        }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            isLoadingLevel = true;
            EngineLoop.Post(() => { try { LoadLevel(name); } finally { op.Complete(); } });
            return op;
        }
        public static void LoadLevelAdditive(string name) { Views.BuildFile("Scenes/" + name); }

        internal static void ResetApp() { openedUrls.Clear(); quitRequested = false; loadedLevelName = ""; isLoadingLevel = false; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 160f;
        public static bool fullScreen = true;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "test-device-0001";
        public static string deviceModel = "StandIn Device";
        public static string deviceName = "StandIn";
        public static DeviceType deviceType = DeviceType.Handheld;
        public static string operatingSystem = "Android OS 7.0 / API-24";
        public static int systemMemorySize = 2048, graphicsMemorySize = 512, processorCount = 4;
        public static string graphicsDeviceName = "StandIn GPU";
        public static bool supportsVibration = true;
    }
}
