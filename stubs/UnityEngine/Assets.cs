// Stand-in for Unity's assets and Resources: TextAsset from the Resources folder beside the build, blank placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, RGB111110Float = 22 }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public Vector2 texelSize => new Vector2(1f / width, 1f / height);
    }

    public class Texture2D : Texture
    {
        Color[] _pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            _pixels = new Color[width * height];
        }
        public Texture2D() : this(2, 2) { }
        /// <summary>
        /// Both give a new 4x4 texture of default pixels on each read, where Unity's are cached and
        /// white or black.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        public Color GetPixel(int x, int y) => _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])_pixels.Clone();
        public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }
        public Color32[] GetPixels32() => Array.ConvertAll(_pixels, c => (Color32)c);
        public void SetPixels32(Color32[] colors) { _pixels = Array.ConvertAll(colors, c => (Color)c); }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int w, int h) { width = w; height = h; _pixels = new Color[w * h]; return true; }
        /// <summary>
        /// Only checks for non-empty data and leaves size and pixels alone, where Unity decodes the
        /// PNG or JPG into the texture.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        /// <summary>
        /// Gives no bytes, where Unity returns the texture encoded as PNG.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// pixelsPerUnit is dropped below, so this box is in pixels, where Unity divides the rect
        /// size by it.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            foreach (KeyValuePair<string, object> kv in source._values) _values[kv.Key] = kv.Value;
        }
        public Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        T Get<T>(string name, T fallback) => _values.TryGetValue(name, out object v) && v is T t ? t : fallback;
        /// <summary>
        /// Every name counts as present, where Unity checks the shader's properties.
        /// </summary>
        public bool HasProperty(string name) => true;
        public void SetColor(string name, Color value) => _values[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => _values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => _values[name] = value;
        public int GetInt(string name) => Get(name, 0);
        public void SetVector(string name, Vector4 value) => _values[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => _values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public class Font : Object
    {
        public Material material { get; set; }
        public bool dynamic => true;
        public int fontSize { get; set; } = 16;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        static TextAsset LoadText(string path)
        {
            foreach (string ext in new[] { ".txt", ".bytes", ".json", "" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (_loaded.TryGetValue((path, type), out Object found) && found != null) return found;
            Object asset = Make(path, type);
            _loaded[(path, type)] = asset;
            return asset;
        }

        /// <summary>
        /// Unity gives null for a path with no asset; here only text types do, and other types get
        /// a blank object named after the path.
        /// </summary>
        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Object) && LoadText(path) is TextAsset text) return text;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = World.Placeholder(path);
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Finds nothing, where Unity returns every matching asset under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static Object[] LoadAll(string path) => new Object[0];

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// The request is finished on return, where Unity loads over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { _asset = Load(path, type) };
            request.Finish();
            return request;
        }

        internal static void Clear() => _loaded.Clear();

        public static void UnloadAsset(Object asset) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
