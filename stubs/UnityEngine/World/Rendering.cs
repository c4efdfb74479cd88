// Stand-in for UnityEngine rendering types (Renderer family, Material, Shader, Texture, Sprite, Mesh, Light, Camera, RenderSettings, Graphics, Gizmos...): they keep the values set and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id)) { id = _ids.Count + 1; _ids[name] = id; }
            return id;
        }
        public static Shader Find(string name)
        {
            // An unknown name gets a new shader created and cached under that name. Unity's
            // Shader.Find returns null for a shader it cannot find.
            if (!_shaders.TryGetValue(name, out Shader s)) { s = new Shader { name = name }; _shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<int, object> _props = new Dictionary<int, object>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var kv in source._props) _props[kv.Key] = kv.Value;
        }
        T Get<T>(int id, T fallback) => _props.TryGetValue(id, out object v) && v is T t ? t : fallback;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string n, Color c) => SetColor(Shader.PropertyToID(n), c);
        public void SetColor(int id, Color c) => _props[id] = c;
        public Color GetColor(string n) => GetColor(Shader.PropertyToID(n));
        public Color GetColor(int id) => Get(id, Color.white);
        public void SetFloat(string n, float v) => SetFloat(Shader.PropertyToID(n), v);
        public void SetFloat(int id, float v) => _props[id] = v;
        public float GetFloat(string n) => GetFloat(Shader.PropertyToID(n));
        public float GetFloat(int id) => Get(id, 0f);
        public void SetInt(string n, int v) => SetFloat(n, v);
        public void SetInt(int id, int v) => SetFloat(id, v);
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetTexture(string n, Texture t) => SetTexture(Shader.PropertyToID(n), t);
        public void SetTexture(int id, Texture t) => _props[id] = t;
        public Texture GetTexture(string n) => GetTexture(Shader.PropertyToID(n));
        public Texture GetTexture(int id) => Get<Texture>(id, null);
        public void SetTextureOffset(string n, Vector2 o) => _props[Shader.PropertyToID(n + "_ST.offset")] = o;
        public Vector2 GetTextureOffset(string n) => Get(Shader.PropertyToID(n + "_ST.offset"), Vector2.zero);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        byte[] _data;
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Keeps the encoded bytes; a PNG's header gives the size (nothing is decoded or drawn).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            _data = data;
            // Only PNG data sets the size. Any other non-empty data, JPG included, still returns
            // true and leaves width and height unchanged. Unity decodes PNG and JPG and returns
            // false for data it cannot load.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Reading mesh returns the shared mesh itself, whereas Unity gives the filter its own copy
        /// on first read.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        Material[] _shared = new Material[0];
        bool _instanced;
        /// <summary>
        /// Visibility depends only on being enabled and active. In Unity it is true only while some
        /// camera actually sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// The bounds are an empty box at the transform's position. Unity's are the world-space box
        /// around the drawn mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Material sharedMaterial
        {
            get => _shared.Length > 0 ? _shared[0] : null;
            set { if (_shared.Length == 0) _shared = new Material[1]; _shared[0] = value; _instanced = false; }
        }
        public Material[] sharedMaterials { get => (Material[])_shared.Clone(); set { _shared = value ?? new Material[0]; _instanced = false; } }
        // Unity gives each renderer its own copy of its materials on first use of material/materials.
        public Material material
        {
            get { Instance(); if (_shared.Length == 0) _shared = new[] { new Material((Shader)null) }; return _shared[0]; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { Instance(); return (Material[])_shared.Clone(); } set => sharedMaterials = value; }
        void Instance()
        {
            if (_instanced) return;
            _instanced = true;
            for (int i = 0; i < _shared.Length; i++) if (_shared[i] != null) _shared[i] = new Material(_shared[i]);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        readonly Dictionary<int, float> _blend = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => _blend[index] = value;
        public float GetBlendShapeWeight(int index) => _blend.TryGetValue(index, out float v) ? v : 0f;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f, colorTemperature = 6570f, shadowStrength = 1f;
        public Texture cookie;
        public LightmapBakeType lightmapBakeType = LightmapBakeType.Realtime;
    }

    public class Terrain : Behaviour { }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
        public bool orthographic, forceIntoRenderTexture;
        public RenderTexture targetTexture;
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        Vector3 ViewDir(float vx, float vy)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2f - 1f) * t * aspect, (vy * 2f - 1f) * t, 1f);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            Vector3 d = transform.rotation * ViewDir(v.x, v.y);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 local = orthographic
                ? new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z)
                : ViewDir(v.x, v.y) * v.z;
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic) return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(l.z) < 1e-9f) return new Vector3(0.5f, 0.5f, 0f);
            return new Vector3(l.x / (l.z * t * aspect) * 0.5f + 0.5f, l.y / (l.z * t) * 0.5f + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray, ambientLight = Color.gray, ambientSkyColor = Color.gray;
        public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f, ambientIntensity = 1f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static int vSyncCount = 1, antiAliasing, globalTextureMipmapLimit;
        public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied, so dest keeps its old contents. Unity's Blit copies the source into
        /// dest, through the material's shader if one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
