// Stand-in for Unity's Resources (UnityEngine): loads from the Resources folder beside the build; a view .json gives a prefab GameObject, images give blank Texture2D, text gives TextAsset
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string root;
        public static string RootPath { get => root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); set { root = value; ResetCache(); } }
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] textExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg" };

        static readonly HashSet<string> loading = new HashSet<string>();
        internal static void ResetCache() { cache.Clear(); Views.ClearCache(); }
        internal static string FindFile(string path, IEnumerable<string> exts)
        {
            foreach (var e in exts) { var f = Path.Combine(RootPath, path + e); if (File.Exists(f)) return f; }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance ?? typeof(Object);
            if (cache.TryGetValue((path, type), out var hit) && Object.Alive(hit)) return hit;
            if (!loading.Add(path)) { Debug.LogError("Resources.Load: '" + path + "' refers to itself while loading"); return null; }
            Object res;
            try { res = LoadUncached(path, type); } finally { loading.Remove(path); }
            if ((object)res != null) cache[(path, type)] = res;
            return res;
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            bool wantsObj = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObj && File.Exists(Path.Combine(RootPath, path + ".json")) && Views.IsViewFile(path))
            {
                var go = Views.BuildTemplate(path);
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type))
            {
                var f = FindFile(path, imageExt);
                if (f != null)
                {
                    var tex = new Texture2D(0, 0) { name = name };
                    tex.LoadImage(File.ReadAllBytes(f));
                    return tex;
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var f = FindFile(path, textExt);
                if (f != null) return new TextAsset(File.ReadAllBytes(f)) { name = name };
            }
            if (type == typeof(Object) || type == typeof(AudioClip))
            {
                var f = FindFile(path, audioExt);
                // The clip holds only the name; Unity loads the audio data.
                if (f != null) return new AudioClip { name = name };
            }
            // A Material is returned for any path, even without a file; Unity returns null for a
            // missing asset.
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            return null;
        }
    }
}
