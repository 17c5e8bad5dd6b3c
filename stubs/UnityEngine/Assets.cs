// Stand-in for Unity's engine (UnityEngine): assets (Resources, textures, sprites, materials,
// renderers), PlayerPrefs, Debug and Handheld. It draws nothing and plays no sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        Color[] px;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; }
        /// <summary>
        /// format and mipChain are ignored here, whereas Unity keeps the given format and, with
        /// mipChain, builds mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Color[] GetPixels() => (Color[])px.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, px, px.Length);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) px[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here, while Unity clamps or
        /// repeats them according to the texture's wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => px[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && x < width && y >= 0 && y < height) px[y * width + x] = color; }
        /// <summary>
        /// Does nothing here, while in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>pivot is given normalised and read back in pixels, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetTexture(string name, Texture2D value) => textures[name] = value;
        public Texture2D GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        internal override Object Copy() => new Material { floats = new Dictionary<string, float>(floats), textures = new Dictionary<string, Texture2D>(textures) };
    }

    public class SpriteRenderer : Component
    {
        Material mat;
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>Each renderer its own material.</summary>
        public Material material { get => mat ??= new Material(); set => mat = value; }
        internal override Object Copy() { var r = (SpriteRenderer)base.Copy(); r.mat = (Material)mat?.Copy(); return r; }
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        internal override Object Copy() { var l = (LineRenderer)base.Copy(); l.points = (Vector3[])points.Clone(); return l; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The same object for the same path; null for a missing one.</summary>
        public static Object Load(string path)
        {
            // A path resolves to a .json or .txt text file, then a .png, then a .prefab, in a
            // Resources folder beside the program, whereas Unity loads assets built from its
            // project's Resources folders.
            if (cache.TryGetValue(path, out var o)) return o;
            string file = Path.Combine(root, path);
            if (File.Exists(file + ".json") || File.Exists(file + ".txt"))
                o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(File.Exists(file + ".json") ? file + ".json" : file + ".txt") };
            else if (File.Exists(file + ".png")) o = Png(File.ReadAllBytes(file + ".png"));
            else if (File.Exists(file + ".prefab")) o = Prefab(JsonDocument.Parse(File.ReadAllText(file + ".prefab")).RootElement);
            if (o != null) o.name = Path.GetFileName(path);
            return cache[path] = o;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        // 8-bit RGB or RGBA, not interlaced; rows are stored bottom-up, as Unity's textures are.
        static Texture2D Png(byte[] data)
        {
            int Int(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            int w = Int(16), h = Int(20), bpp = data[25] == 6 ? 4 : 3;
            var idat = new MemoryStream();
            for (int at = 8; at < data.Length; at += Int(at) + 12)
                if (data[at + 4] == 'I' && data[at + 5] == 'D' && data[at + 6] == 'A' && data[at + 7] == 'T') idat.Write(data, at + 8, Int(at));
            idat.Position = 0;
            var raw = new MemoryStream();
            new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
            byte[] b = raw.ToArray();
            int stride = w * bpp;
            var tex = new Texture2D(w, h);
            var prev = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int f = b[y * (stride + 1)];
                var row = new byte[stride];
                Array.Copy(b, y * (stride + 1) + 1, row, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? row[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0, p = a + up - c;
                    int pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
                    row[i] += (byte)(f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? up : c) : 0);
                }
                for (int x = 0; x < w; x++)
                    tex.SetPixel(x, h - 1 - y, new Color(row[x * bpp] / 255f, row[x * bpp + 1] / 255f, row[x * bpp + 2] / 255f, bpp == 4 ? row[x * bpp + 3] / 255f : 1));
                prev = row;
            }
            return tex;
        }

        // A prefab template: no messages run on it, only on its instances.
        static GameObject Prefab(JsonElement e)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), true);
            if (e.TryGetProperty("active", out var a) && !a.GetBoolean()) go.SetActive(false);
            if (e.TryGetProperty("layer", out var l)) go.layer = l.GetInt32();
            if (e.TryGetProperty("position", out var p)) go.transform.localPosition = (Vector3)Value(p, typeof(Vector3));
            if (e.TryGetProperty("rotation", out var r)) go.transform.localRotation = Quaternion.Euler(0, 0, r.GetSingle());
            if (e.TryGetProperty("scale", out var s)) go.transform.localScale = (Vector3)Value(s, typeof(Vector3));
            if (e.TryGetProperty("components", out var cs))
                foreach (var c in cs.EnumerateArray())
                {
                    var comp = go.AddComponent(Type(c.GetProperty("type").GetString()));
                    foreach (var m in c.EnumerateObject().Where(m => m.Name != "type"))
                    {
                        var t = comp.GetType();
                        var f = t.GetField(m.Name);
                        if (f != null) f.SetValue(comp, Value(m.Value, f.FieldType));
                        else { var pr = t.GetProperty(m.Name); pr.SetValue(comp, Value(m.Value, pr.PropertyType)); }
                    }
                }
            if (e.TryGetProperty("children", out var ch))
                foreach (var c in ch.EnumerateArray()) go.transform.Adopt(Prefab(c).transform);
            return go;
        }

        static Type Type(string name) => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => t.Name == name && t.IsSubclassOf(typeof(Component)));

        static object Value(JsonElement v, Type t)
        {
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(Sprite))
            {
                var tex = Load<Texture2D>(v.GetString());
                return Sprite.Create(tex, new Rect(Vector2.zero, new Vector2(tex.width, tex.height)), Vector2.one * 0.5f, 100);
            }
            if (t == typeof(Material))
            {
                var mat = new Material();
                foreach (var m in v.EnumerateObject()) mat.SetFloat(m.Name, m.Value.GetSingle());
                return mat;
            }
            if (t.IsArray)
            {
                var arr = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
                for (int i = 0; i < arr.Length; i++) arr.SetValue(Value(v[i], t.GetElementType()), i);
                return arr;
            }
            var n = v.EnumerateArray().Select(x => x.GetSingle()).Concat(new float[4]).ToArray();
            if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (t == typeof(Color)) return new Color(n[0], n[1], n[2], v.GetArrayLength() > 3 ? n[3] : 1);
            return new Vector4(n[0], n[1], n[2], n[3]);
        }
    }

    /// <summary>Kept in a text file written on each Set; tests point <see cref="path"/> at their own.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        /// <summary>
        /// Unity's PlayerPrefs has no such property; setting it here switches the file and drops
        /// the values read so far, so the next read loads the new file.
        /// </summary>
        public static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var s) ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        internal static void LogException(Exception e) => Console.WriteLine(e);
        /// <summary>
        /// Draws nothing here, while in Unity the line appears in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs here, while Unity's call vibrates the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}
