// Stand-in for the Unity engine's art and asset types: Sprite, Renderer, SpriteRenderer, AudioClip, AudioSource,
// Texture2D (EncodeToPNG writes a real PNG), ScriptableObject, TextAsset and Resources.
// Not rebuilt: no images or sounds; Resources serves blank placeholders, ScriptableObjects from JSON files and
// TextAssets from .txt files under <app folder>/Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        /// <summary>
        /// Unity gives Sprite no public constructor, since sprites come from Sprite.Create or
        /// loaded assets; this stub has two.
        /// </summary>
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;
        bool m_FlipX;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Unity makes an AudioClip through AudioClip.Create, not through a public constructor as
        /// here.
        /// </summary>
        public AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public void PlayOneShot(AudioClip clip)
        {
            // Only logs the clip's name, while Unity plays the clip.
            if (isActiveAndEnabled && clip != null) Engine.Log("[se] " + clip.name);
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Object
    {
        readonly int channels;
        byte[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            channels = textureFormat == TextureFormat.RGB24 ? 3 : 4;
            pixels = new byte[this.width * this.height * channels];
        }

        // The stand-in frame is blank (black, opaque): the read area becomes black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px < 0 || py < 0 || px >= width || py >= height) continue;
                    int i = (py * width + px) * channels;
                    for (int k = 0; k < channels; k++) pixels[i + k] = (byte)(k == 3 ? 255 : 0);
                }
        }

        /// <summary>
        /// Empty here, while Unity's Apply uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            int stride = width * channels;
            for (int y = height - 1; y >= 0; y--)   // Unity rows go bottom-up, PNG rows top-down
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * stride, stride);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8;                                   // bit depth
            ihdr[9] = (byte)(channels == 3 ? 2 : 6);       // colour type RGB / RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(0xFFFFFFFFu, head, 4, 4);
            crc = Crc32(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint[] crcTable;
        static uint Crc32(uint crc, byte[] data, int offset, int count)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        internal static void Reset() { lock (loaded) loaded.Clear(); }

        static string FilePath(string path, string ext) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);

        /// <summary>A blank placeholder prefab: a GameObject outside the scene with a SpriteRenderer whose Sprite is named after the path.</summary>
        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            lock (loaded)
            {
                if (loaded.TryGetValue((path, type), out Object o) && o != null) return o;
                o = Create(path, type);
                if (o != null) { o.name = Path.GetFileName(path); loaded[(path, type)] = o; }
                return o;
            }
        }

        static Object Create(string path, Type type)
        {
            string last = Path.GetFileName(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = FilePath(path, ".json");
                if (!File.Exists(file)) return null;
                return (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, json);
            }
            if (type == typeof(TextAsset))
            {
                string file = FilePath(path, ".txt");
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
            }
            // Any path gives a new named Sprite or placeholder prefab, never null, while Unity's
            // Resources.Load returns null when no asset lies at the path.
            if (type == typeof(Sprite)) return new Sprite(last);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var g = new GameObject(last, true, false);
                var sr = (SpriteRenderer)g.AddComponentRaw(typeof(SpriteRenderer));
                sr.sprite = new Sprite(last);
                return g;
            }
            return null;
        }
    }
}
