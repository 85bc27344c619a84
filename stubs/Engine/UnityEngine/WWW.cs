// Stand-in for Unity 5's WWW, WWWForm and AssetBundle (UnityEngine): real HTTP through HttpClient (the standard proxy setting is honoured); the request runs in the background and isDone flips when it ends
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        static IWebProxy clientProxy;
        static readonly object clientLock = new object();
        public static TimeSpan Timeout = TimeSpan.FromSeconds(30);
        static HttpClient Client
        {
            get
            {
                lock (clientLock)
                {
                    var p = HttpClient.DefaultProxy;
                    if (client == null || !ReferenceEquals(p, clientProxy))
                    {
                        clientProxy = p;
                        client = new HttpClient(new HttpClientHandler { UseProxy = true, Proxy = p, AutomaticDecompression = DecompressionMethods.All, AllowAutoRedirect = true }) { Timeout = Timeout };
                    }
                    return client;
                }
            }
        }

        readonly string u;
        volatile bool done;
        byte[] body = new byte[0];
        string err;
        float prog;
        Dictionary<string, string> respHeaders = new Dictionary<string, string>();
        AssetBundle bundle;

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            u = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // a local file (as Unity's WWW reads file:// URLs): read at once
                try { body = File.ReadAllBytes(new Uri(url).LocalPath); } catch (Exception ex) { err = ex.Message; }
                prog = 1f; done = true;
                return;
            }
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var kv in headers)
                {
                    if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null) { req.Content.Headers.Remove("Content-Type"); req.Content.Headers.TryAddWithoutValidation("Content-Type", kv.Value); }
                    else if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) req.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
            Task.Run(() => Run(req));
        }

        async Task Run(HttpRequestMessage req)
        {
            try
            {
                using (var resp = await Client.SendAsync(req).ConfigureAwait(false))
                {
                    body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var kv in resp.Headers.Concat(resp.Content.Headers)) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    respHeaders = h;
                    if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception ex) { err = ex is TaskCanceledException ? "Request timeout" : ex.GetBaseException().Message; }
            finally { prog = 1f; done = true; req.Dispose(); }
        }

        public override bool keepWaiting => !done;
        public string url => u;
        public bool isDone => done;
        public float progress => done ? 1f : prog;
        public float uploadProgress => done ? 1f : 0f;
        public int bytesDownloaded => done ? body.Length : 0;
        public string error => done ? err : null;
        public byte[] bytes => done ? body : new byte[0];
        public int size => bytes.Length;
        public string text
        {
            get
            {
                if (!done) return "";
                var b = body;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders => done ? respHeaders : new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(0, 0); if (done) t.LoadImage(body); return t; } }
        public Texture2D textureNonReadable => texture;
        public void LoadImageIntoTexture(Texture2D tex) { if (done) tex.LoadImage(body); }
        public AudioClip audioClip => new AudioClip { name = Path.GetFileName(u) };
        public AudioClip GetAudioClip(bool threeD = false, bool stream = false) => audioClip;
        public AssetBundle assetBundle => done ? bundle ?? (bundle = AssetBundle.FromBytes(body)) : null;
        public ThreadPriority threadPriority;
        public void Dispose() { }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string EscapeURL(string s, Encoding e) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
        public static string UnEscapeURL(string s, Encoding e) => WebUtility.UrlDecode(s);
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> parts = new List<(string, byte[], string, string)>();
        bool binary;
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => parts.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { binary = true; parts.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream")); }
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" };
        public byte[] data
        {
            get
            {
                if (!binary)
                    return Encoding.UTF8.GetBytes(string.Join("&", parts.Select(p => WebUtility.UrlEncode(p.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(p.data)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in parts)
                {
                    W("--" + boundary + "\r\n");
                    if (p.file == null) W("Content-Disposition: form-data; name=\"" + p.name + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    else W("Content-Disposition: form-data; name=\"" + p.name + "\"; filename=\"" + p.file + "\"\r\nContent-Type: " + p.mime + "\r\n\r\n");
                    ms.Write(p.data, 0, p.data.Length); W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    // An asset bundle here is the downloaded bytes holding one view node (see Views.cs); LoadAsset builds a template from it.
    public class AssetBundle : Object
    {
        System.Text.Json.JsonElement node;
        readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        internal static AssetBundle FromBytes(byte[] b)
        {
            try
            {
                var n = Views.ParseNode(Encoding.UTF8.GetString(b ?? new byte[0]).TrimStart('\uFEFF'));
                if (!n.HasValue || n.Value.ValueKind != System.Text.Json.JsonValueKind.Object) throw new FormatException("not a view node");
                return new AssetBundle { node = n.Value, objName = "AssetBundle" };
            }
            catch (Exception ex) { Debug.LogError("The AssetBundle can't be loaded: " + ex.Message); return null; }
        }
        public static AssetBundle LoadFromMemory(byte[] binary) => FromBytes(binary);
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => FromBytes(binary);
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null;
        public Object mainAsset => LoadAsset("main");
        public bool Contains(string name) => true;
        public string[] GetAllAssetNames() => loaded.Keys.ToArray();
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed) return null;
            if (!loaded.TryGetValue(name, out var go) || !Alive(go)) loaded[name] = go = Views.BuildTemplate(node, name);
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return go;
            if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
        public Object Load(string name) => LoadAsset(name);
        public Object Load(string name, Type type) => LoadAsset(name, type);
        public Object[] LoadAllAssets() => new Object[] { LoadAsset("main") };
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { var r = new AssetBundleRequest { asset = LoadAsset(name, type) }; r.Complete(); return r; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var g in loaded.Values) if (Alive(g)) DestroyNow(g);
            loaded.Clear(); destroyed = true;
        }
    }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
}
