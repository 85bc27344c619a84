// Stand-in for Unity 5's WWW and AssetBundle (UnityEngine): real HTTP through HttpClient (the standard proxy setting is honoured); the request runs in the background and isDone flips when it ends
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
                        // The fixed 30-second timeout has no counterpart in Unity's WWW, which
                        // offers no timeout setting and waits until the request ends by itself.
                        client = new HttpClient(new HttpClientHandler { UseProxy = true, Proxy = p, AutomaticDecompression = DecompressionMethods.All, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
                    }
                    return client;
                }
            }
        }

        volatile bool done;
        byte[] body = new byte[0];
        string err;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // a local file (as Unity's WWW reads file:// URLs): read at once
                try { body = File.ReadAllBytes(new Uri(url).LocalPath); } catch (Exception ex) { err = ex.Message; }
                done = true;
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
                    if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception ex) { err = ex is TaskCanceledException ? "Request timeout" : ex.GetBaseException().Message; }
            finally { done = true; req.Dispose(); }
        }

        public override bool keepWaiting => !done;
        public string error => done ? err : null;
        public byte[] bytes => done ? body : new byte[0];
        public Texture2D texture { get { var t = new Texture2D(0, 0); if (done) t.LoadImage(body); return t; } }
        /// <summary>
        /// This returns the same readable texture as texture does, whereas Unity's WWW gives a
        /// texture marked as non-readable, whose pixel data scripts cannot read back.
        /// </summary>
        public Texture2D textureNonReadable => texture;
        public AssetBundle assetBundle => done ? bundle ?? (bundle = AssetBundle.FromBytes(body)) : null;
        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity's WWW, whose Dispose aborts a download
        /// still in progress and frees the request's resources.
        /// </summary>
        public void Dispose() { }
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
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed) return null;
            if (!loaded.TryGetValue(name, out var go) || !Alive(go)) loaded[name] = go = Views.BuildTemplate(node, name);
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return go;
            if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var g in loaded.Values) if (Alive(g)) DestroyNow(g);
            loaded.Clear(); destroyed = true;
        }
    }
}
