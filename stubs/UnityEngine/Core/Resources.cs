// Stand-in for UnityEngine.Resources. Asset file: Assets/Resources/<path>.json = {"type":"<ScriptableObject class>","data":{<serialized fields as JsonUtility writes them; a reference to another asset or a registered prefab is its name>}}
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only two things can be loaded here: JSON files under Assets/Resources that name a
    /// ScriptableObject type, and objects passed to Register. Unity's Resources folders hold assets
    /// of every kind.
    /// </summary>
    public static class Resources
    {
        sealed class Pending { public string name; public Type type; public Action<object> set; }

        static SortedDictionary<string, Object> s_assets;
        internal static bool IsAsset(Object obj) => s_assets != null && s_assets.ContainsValue(obj);
        static readonly Dictionary<string, Object> s_named = new Dictionary<string, Object>();
        static readonly List<Pending> s_pending = new List<Pending>();
        static Dictionary<string, Type> s_types;

        internal static string Root
        {
            get
            {
                var d = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
                if (Directory.Exists(d)) return d;
                for (var dir = new DirectoryInfo(Environment.CurrentDirectory); dir != null; dir = dir.Parent)
                    if (Directory.Exists(d = Path.Combine(dir.FullName, "Assets", "Resources"))) return d;
                return null;
            }
        }

        // An object made by the game's start (a prefab, an asset) that asset files may name; references waiting for it are linked now.
        internal static void Register(string name, Object obj)
        {
            s_named[name] = obj;
            foreach (var p in s_pending.ToArray())
            {
                if (p.name != name) continue;
                var v = Convert(obj, p.type);
                if (v != null) { p.set(v); s_pending.Remove(p); }
            }
        }

        static Object Convert(Object o, Type t)
        {
            if (o == null) return null;
            if (t.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
            if (o is Component c && t == typeof(GameObject)) return c.gameObject;
            return null;
        }

        static Type FindType(string name)
        {
            if (s_types == null)
            {
                s_types = new Dictionary<string, Type>();
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] ts;
                    try { ts = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { ts = Array.FindAll(e.Types, x => x != null); }
                    foreach (var t in ts)
                        if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) { s_types.TryAdd(t.Name, t); s_types.TryAdd(t.FullName, t); }
                }
            }
            return s_types.TryGetValue(name, out var r) ? r : null;
        }

        static SortedDictionary<string, Object> Assets
        {
            get
            {
                if (s_assets != null) return s_assets;
                s_assets = new SortedDictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
                var root = Root;
                if (root == null) return s_assets;
                var docs = new List<(Object asset, JsonDocument doc)>();
                var files = Directory.GetFiles(root, "*.json", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    var rel = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                    JsonDocument doc;
                    try { doc = JsonDocument.Parse(File.ReadAllText(file)); }
                    catch (JsonException e) { Debug.LogError("Resources: " + rel + ": " + e.Message); continue; }
                    var type = doc.RootElement.TryGetProperty("type", out var tp) ? FindType(tp.GetString()) : null;
                    if (type == null) { Debug.LogError("Resources: " + rel + ": unknown asset type"); doc.Dispose(); continue; }
                    var asset = ScriptableObject.Create(type);
                    asset.name = Path.GetFileName(rel);
                    s_assets[rel] = asset;
                    docs.Add((asset, doc));
                }
                foreach (var (asset, doc) in docs)
                {
                    if (doc.RootElement.TryGetProperty("data", out var data)) JsonUtility.Read(data, asset, Resolve);
                    doc.Dispose();
                }
                foreach (var (asset, _) in docs) { Engine.Call(asset, "Awake"); Engine.Call(asset, "OnEnable"); }
                return s_assets;
            }
        }

        static object Resolve(JsonElement el, Type type, Action<object> later)
        {
            if (el.ValueKind != JsonValueKind.String) return null;
            var name = el.GetString();
            if (string.IsNullOrEmpty(name)) return null;
            if (s_assets.TryGetValue(name, out var a) && Convert(a, type) is Object byPath) return byPath;
            foreach (var kv in s_assets)
                if (kv.Value.name == name && Convert(kv.Value, type) is Object byName) return byName;
            if (s_named.TryGetValue(name, out var n) && Convert(n, type) is Object named) return named;
            // Missing art (a mesh, texture, sprite, clip or material that no asset file holds) is a blank placeholder.
            if (Serializer.IsEngineObject(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Serializer.Placeholder(type, name, 0);
            s_pending.Add(new Pending { name = name, type = type, set = later });
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The first Load or LoadAll reads and builds every asset file at once and runs Awake
            // and OnEnable on each one, while Unity loads only the requested asset.
            if (Assets.TryGetValue(path, out var a) && Convert(a, systemTypeInstance) is Object r) return r;
            if (s_named.TryGetValue(path, out var n)) return Convert(n, systemTypeInstance);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var r = new List<T>();
            var prefix = path.Trim('/');
            foreach (var kv in Assets)
                if ((prefix.Length == 0 || kv.Key.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(kv.Key, prefix, StringComparison.OrdinalIgnoreCase)) && kv.Value is T t)
                    r.Add(t);
            return r.ToArray();
        }

        internal static void Reset()
        {
            foreach (var o in s_named.Values) if (o is GameObject g) Engine.Kill(g); else if (o != null) o.m_destroyed = true;
            if (s_assets != null) foreach (var a in s_assets.Values) a.m_destroyed = true;
            s_assets = null;
            s_named.Clear();
            s_pending.Clear();
        }
    }
}
