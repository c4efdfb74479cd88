// Stand-in for the engine's native object bookkeeping: life cycle messages, activation, destruction, hierarchy and object search.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object bookkeeping that the public object classes rely on. Refresh awakens a
    /// behaviour once its object is live, adds it to the behaviours list, and sends OnEnable or
    /// OnDisable as that state changes. DestroyNow runs right away and marks a whole hierarchy as
    /// destroying before any OnDisable or OnDestroy goes out, while ProcessDestroys drains the
    /// timed and pending lists, including objects queued during that drain. Life cycle methods are
    /// found by reflection and cached per type and name, and an exception thrown inside one is
    /// logged and turns into a null result.
    /// </summary>
    internal static class Engine
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double at; }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<(double at, Object obj)> timedDestroys = new List<(double, Object)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Type> s_concrete = new List<Type>();

        internal static SceneData TargetScene => SceneManager.s_building ?? SceneManager.s_active;

        // A life cycle message: an instance method without parameters of any visibility, looked up the class chain.
        internal static MethodInfo Message(Type type, string name)
        {
            if (s_messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_messages[(type, name)] = m;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) return m;
            return null;
        }

        internal static object Call(object target, string message)
        {
            var m = Message(target.GetType(), message);
            return m == null ? null : Invoke(m, target, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void SendMessage(GameObject go, string method, object value)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var m = FindMethod(c.GetType(), method, 1) ?? FindMethod(c.GetType(), method, 0);
                if (m == null) continue;
                var r = Invoke(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (r is System.Collections.IEnumerator e && ((MonoBehaviour)c).m_gameObject.IsLive) ((MonoBehaviour)c).StartCoroutine(e);
            }
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: '" + type + "' is not a component type."); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (go.m_transform.GetType() == type) return go.m_transform;
                return ReplaceTransform(go, type);
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null) AddComponent(go, req, fill);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (fill) Serializer.Fill(c, 0);
            if (c is MonoBehaviour mb) Refresh(mb);
            return c;
        }

        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            var old = go.m_transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_gameObject = go;
            t.m_parent = old.m_parent;
            t.m_localPosition = old.m_localPosition; t.m_localRotation = old.m_localRotation; t.m_localScale = old.m_localScale;
            t.m_children.AddRange(old.m_children);
            foreach (var ch in t.m_children) ch.m_parent = t;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
            go.m_components[go.m_components.IndexOf(old)] = t;
            go.m_transform = t;
            old.m_destroyed = true;
            return t;
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var ch in go.m_transform.m_children.ToArray()) RefreshTree(ch.m_gameObject);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's place and active flags.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_destroyed || mb.m_gameObject == null || mb.m_awakening) return;
            bool live = mb.m_gameObject.IsLive;
            if (live && !mb.m_awoken)
            {
                mb.m_awoken = true;
                behaviours.Add(mb);
                mb.m_awakening = true;
                try { Call(mb, "Awake"); }
                finally { mb.m_awakening = false; }
                if (mb.m_destroyed) return;
                live = mb.m_gameObject.IsLive;
            }
            bool on = live && mb.m_enabled;
            if (on && !mb.m_enabledState)
            {
                mb.m_enabledState = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb.m_enabledState)
            {
                mb.m_enabledState = false;
                Call(mb, "OnDisable");
            }
            if (!live) Coroutines.Stop(mb, c => true);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.m_destroying) return;
                MarkDestroying(go);
                RefreshTree(go);
                DestroyTree(go);
                Detach(go.m_transform);
            }
            else if (obj is Transform t) Debug.LogError("Destroying the transform component is not allowed (" + t.name + ").");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_enabledState) { mb.m_enabledState = false; Call(mb, "OnDisable"); }
                    DestroyComponent(mb);
                }
                else c.m_destroyed = true;
                c.m_gameObject?.m_components.Remove(c);
            }
            else
            {
                if (Resources.IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                if (obj is ScriptableObject) Call(obj, "OnDestroy");
                obj.m_destroyed = true;
            }
        }

        static void MarkDestroying(GameObject go)
        {
            go.m_destroying = true;
            foreach (var ch in go.m_transform.m_children) MarkDestroying(ch.m_gameObject);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyComponent(mb);
                c.m_destroyed = true;
            }
            foreach (var ch in go.m_transform.m_children.ToArray()) DestroyTree(ch.m_gameObject);
            go.m_destroyed = true;
        }

        static void DestroyComponent(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            if (mb.m_awoken) Call(mb, "OnDestroy");
            mb.m_destroyed = true;
            behaviours.Remove(mb);
            Coroutines.Stop(mb, c => true);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        static void Detach(Transform t)
        {
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else t.m_gameObject.m_rootScene?.roots.Remove(t.m_gameObject);
            t.m_parent = null;
            t.m_gameObject.m_rootScene = null;
        }

        internal static void Reparent(Transform t, Transform p)
        {
            var scene = t.root.m_gameObject.m_rootScene;
            Detach(t);
            if (p != null) { t.m_parent = p; p.m_children.Add(t); }
            else { t.m_gameObject.m_rootScene = scene; scene?.roots.Add(t.m_gameObject); }
        }

        internal static void MoveRoot(GameObject go, SceneData scene)
        {
            if (go.m_transform.m_parent != null || go.m_rootScene == scene) return;
            go.m_rootScene?.roots.Remove(go);
            go.m_rootScene = scene;
            scene?.roots.Add(go);
            RefreshTree(go);
        }

        internal static void ProcessDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].at <= Time.timeAsDouble) { pendingDestroys.Add(timedDestroys[i].obj); timedDestroys.RemoveAt(i); }
            while (pendingDestroys.Count > 0)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
        {
            var r = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.m_activeSelf) return;
                r.Add(g);
                foreach (var ch in g.m_transform.m_children) Walk(ch.m_gameObject);
            }
            foreach (var s in SceneManager.LoadedScenesWithDontDestroy())
                foreach (var g in s.roots.ToArray()) Walk(g);
            return r;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var g in AllGameObjects(includeInactive))
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Kill(GameObject g)
        {
            g.m_destroyed = true;
            foreach (var c in g.m_components) c.m_destroyed = true;
            foreach (var ch in g.m_transform.m_children) Kill(ch.m_gameObject);
        }

        internal static string PathOf(GameObject g) => g.m_transform.m_parent == null ? g.name : PathOf(g.m_transform.m_parent.m_gameObject) + "/" + g.name;

        // The first concrete subclass of an abstract engine type, for a blank placeholder.
        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            if (s_concrete.Count == 0)
            {
                s_concrete.AddRange(typeof(Engine).Assembly.GetTypes());
                s_concrete.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
            }
            foreach (var c in s_concrete)
                if (!c.IsAbstract && !c.IsGenericTypeDefinition && t.IsAssignableFrom(c) && c.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) return c;
            return null;
        }

        // Everything of the last run reads as destroyed (== null), without messages, as when play mode ends.
        internal static void Clear()
        {
            foreach (var s in SceneManager.LoadedScenesWithDontDestroy())
            {
                foreach (var g in s.roots) Kill(g);
                s.loaded = false;
            }
            behaviours.Clear(); pendingDestroys.Clear(); timedDestroys.Clear(); invokes.Clear();
            Coroutines.all.Clear();
        }
    }
}
