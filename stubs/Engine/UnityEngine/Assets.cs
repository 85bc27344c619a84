// Stand-in for Unity's asset types (UnityEngine): blank Texture/Texture2D (PNG size read from the header only), TextAsset, Material, Shader, AudioClip
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D(int width, int height) { w = width; h = height; }
        public bool LoadImage(byte[] bytes) => LoadImage(bytes, false);
        public bool LoadImage(byte[] bytes, bool markNonReadable)
        {
            if (!ReadImageSize(bytes, out int pw, out int ph)) { w = h = 8; data = bytes; return false; }
            w = pw; h = ph; data = bytes; return true;
        }
        public byte[] GetRawTextureData() => data ?? new byte[0];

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
    }

    public class TextAsset : Object
    {
        readonly byte[] raw;
        public TextAsset(string text) { raw = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { raw = bytes ?? new byte[0]; }
        public string text => Encoding.UTF8.GetString(raw);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name) { if (!shaders.TryGetValue(name ?? "", out var s)) shaders[name ?? ""] = s = new Shader { objName = name }; return s; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { objName = shader?.name ?? ""; }
        public void SetTexture(string name, Texture t) => props[name] = t;
    }

    public sealed class AudioClip : Object
    {
        public float length;
    }
}
