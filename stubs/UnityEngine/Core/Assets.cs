// Stand-in for Unity's engine: Resources and the asset types it gives (written from the project's calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
        public override string ToString() => text;
    }

    // A blank image of a size; EncodeToPNG gives a real PNG (the loaded one when it came from PNG data).
    public sealed class Texture2D : Object
    {
        byte[] png;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes here, checked by its first two bytes, and only the size in its
            // IHDR is read; Unity also takes JPG and decodes the pixels.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
            width = BigEndian(data, 16); height = BigEndian(data, 20);
            png = (byte[])data.Clone();
            return true;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        public byte[] EncodeToPNG()
        {
            // The loaded PNG comes back unchanged, and otherwise a fully transparent image,
            // whereas Unity encodes the texture's current pixels.
            if (png != null) return (byte[])png.Clone();
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(new byte[width * 4]); }   // filter 0, transparent RGBA
            var o = new MemoryStream();
            o.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var ihdr = new byte[13];
            Put(ihdr, 0, width); Put(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;                                                          // 8 bits, RGBA
            Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", raw.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream o, string type, byte[] data)
        {
            var head = new byte[8];
            Put(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            o.Write(head); o.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4];
            Put(c, 0, (int)~crc);
            o.Write(c);
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect and pivot are ignored in this stub; Unity cuts the sprite from that rect around
        /// that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public sealed class AudioClip : Object { }

    // Files under Host.ResourcesRoot by path without extension: .json/.txt are text, anything else blank art;
    // prefabs that the host built are found under their path.
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset() { prefabs.Clear(); loaded.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var prefab))
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            if (Host.ResourcesRoot == null) return null;
            var dir = Path.Combine(Host.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string baseName = Path.GetFileName(path);
            foreach (var file in Directory.GetFiles(dir, baseName + ".*").OrderBy(f => f, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(file) == baseName && FromFile(file, type) is Object asset) return asset;
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            var dir = Host.ResourcesRoot == null ? null : Path.Combine(Host.ResourcesRoot, path);
            if (dir != null && Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    if (FromFile(file, typeof(T)) is T asset) found.Add(asset);
            foreach (var p in prefabs)
                if (p.Key.StartsWith(path.TrimEnd('/') + "/") && p.Value is T prefab) found.Add(prefab);
            return found.OrderBy(a => a.name, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Nothing is unloaded in this stub and the operation is already done; Unity frees
        /// unreferenced assets over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        static Object FromFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".meta") return null;
            // Only .json and .txt are text in this stub, while Unity also imports .bytes, .xml,
            // .csv and others as TextAsset.
            bool text = ext == ".json" || ext == ".txt", audio = ext == ".wav" || ext == ".mp3" || ext == ".ogg";
            if (type == typeof(Object)) type = text ? typeof(TextAsset) : audio ? typeof(AudioClip) : typeof(Texture2D);
            if (text != (type == typeof(TextAsset))) return null;
            if (loaded.TryGetValue((file, type), out var asset)) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset))
            {
                var bytes = File.ReadAllBytes(file);
                asset = new TextAsset { name = name, bytes = bytes, text = File.ReadAllText(file) };
            }
            else if (type == typeof(AudioClip)) asset = new AudioClip { name = name };
            else if (type == typeof(Texture2D) || type == typeof(Sprite))
            {
                var tex = new Texture2D(100, 100) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                asset = type == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            else return null;
            return loaded[(file, type)] = asset;
        }
    }
}
