// Stand-in for Unity's asset types (UnityEngine): blank Texture/Texture2D (keeping the loaded bytes), TextAsset, Material, Shader, AudioClip
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        byte[] data;
        /// <summary>
        /// The size is ignored here, whereas Unity allocates a texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
        /// <summary>
        /// The bytes are kept as given, whereas Unity decodes PNG or JPG data into pixels.
        /// </summary>
        public void LoadImage(byte[] bytes) { data = bytes; }
        public byte[] GetRawTextureData() => data ?? new byte[0];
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
