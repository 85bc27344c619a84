// Stand-in for Unity's asset types (UnityEngine): blank Texture/Texture2D (PNG size read from the header only), Sprite, TextAsset, Material, Shader, AudioClip, Font, Mesh
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
        public float mipMapBias;
        public Vector2 texelSize => new Vector2(w == 0 ? 0 : 1f / w, h == 0 ? 0 : 1f / h);
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public TextureFormat format = TextureFormat.RGBA32;
        public int mipmapCount => 1;
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        public static Texture2D blackTexture => new Texture2D(4, 4) { name = "black" };
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { this.format = format; }
        public bool LoadImage(byte[] bytes) => LoadImage(bytes, false);
        public bool LoadImage(byte[] bytes, bool markNonReadable)
        {
            if (!ReadImageSize(bytes, out int pw, out int ph)) { w = h = 8; data = bytes; return false; }
            w = pw; h = ph; data = bytes; return true;
        }
        public void LoadRawTextureData(byte[] bytes) { data = bytes; }
        public byte[] GetRawTextureData() => data ?? new byte[0];
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height) { w = width; h = height; return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { w = width; h = height; this.format = format; return true; }
        public Color GetPixel(int x, int y) => Color.clear;
        public Color GetPixelBilinear(float u, float v) => Color.clear;
        public Color[] GetPixels() => new Color[w * h];
        public Color32[] GetPixels32() => new Color32[w * h];
        public void SetPixel(int x, int y, Color c) { }
        public void SetPixels(Color[] colors) { }
        public void SetPixels32(Color32[] colors) { }
        public byte[] EncodeToPNG() => data ?? BlankPng(w, h);
        public byte[] EncodeToJPG() => data ?? BlankPng(w, h);
        public byte[] EncodeToJPG(int quality) => EncodeToJPG();

        internal static bool ReadImageSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            if (b == null) return false;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return true;
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte m = b[i + 1];
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { height = (b[i + 5] << 8) | b[i + 6]; width = (b[i + 7] << 8) | b[i + 8]; return true; }
                    i += 2 + len;
                }
            }
            return false;
        }
        internal static byte[] BlankPng(int width, int height)
        {
            var b = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
            b[16] = (byte)(width >> 24); b[17] = (byte)(width >> 16); b[18] = (byte)(width >> 8); b[19] = (byte)width;
            b[20] = (byte)(height >> 24); b[21] = (byte)(height >> 16); b[22] = (byte)(height >> 8); b[23] = (byte)height;
            b[24] = 8; b[25] = 6;
            return b;
        }
    }

    public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { w = width; h = height; } }

    public enum SpriteMeshType { FullRect, Tight }
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public Rect textureRect => rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, objName = texture?.name ?? "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, objName = texture?.name ?? "" };
    }

    public class TextAsset : Object
    {
        readonly byte[] raw;
        public TextAsset() : this("") { }
        public TextAsset(string text) { raw = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { raw = bytes ?? new byte[0]; }
        public string text => Encoding.UTF8.GetString(raw);
        public byte[] bytes => raw;
        public override string ToString() => text;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name) { if (!shaders.TryGetValue(name ?? "", out var s)) shaders[name ?? ""] = s = new Shader { objName = name }; return s; }
        public static int PropertyToID(string name) => name?.GetHashCode() ?? 0;
        public int renderQueue = 2000;
        public bool isSupported => true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = -1;
        public string[] shaderKeywords = new string[0];
        public Material(Shader shader) { this.shader = shader; objName = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; objName = source.objName; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => props.TryGetValue("_MainTex_ST_off", out var v) ? (Vector2)v : Vector2.zero; set => props["_MainTex_ST_off"] = value; }
        public Vector2 mainTextureScale { get => props.TryGetValue("_MainTex_ST_scale", out var v) ? (Vector2)v : Vector2.one; set => props["_MainTex_ST_scale"] = value; }
        public bool HasProperty(string name) => props.ContainsKey(name);
        public void SetColor(string name, Color c) => props[name] = c;
        public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string name, float f) => props[name] = f;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInt(string name, int i) => props[name] = (float)i;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetVector(string name, Vector4 v) => props[name] = v;
        public Vector4 GetVector(string name) => props.TryGetValue(name, out var v) && v is Vector4 x ? x : Vector4.zero;
        public void SetTexture(string name, Texture t) => props[name] = t;
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
    }

    public sealed class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { objName = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public sealed class Font : Object { public Material material; public bool dynamic = true; public Font() { } public Font(string name) { objName = name; } }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        public void RecalculateBounds() { if (vertices.Length == 0) { bounds = default; return; } var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
    }
}
