// Stand-in for Unity's Application and Screen (UnityEngine): data folder, OpenURL record, scene loading from Resources/Scenes/<name>.json
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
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
        public static string identifier => "com.example.petgame";
        public static string productName = "PetGame";

        /// <summary>
        /// This only records and prints the address, whereas Unity opens it in the system browser
        /// or app.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }

        public static void LoadLevel(string name)
        {
            EngineLoop.DestroySceneObjects();
            Views.BuildFile("Scenes/" + name);
        }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineLoop.Post(() => { try { LoadLevel(name); } finally { op.Complete(); } });
            return op;
        }

        internal static void ResetApp() { openedUrls.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here, whereas in Unity they follow the current window or display.
        /// </summary>
        public static int width = 1280, height = 720;
    }
}
