// Stand-in for UnityEngine.GameObject: components, active flags, tags, layers, scene membership, Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_destroying;
        internal SceneData m_rootScene;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.TargetScene) { }

        // A GameObject outside every scene (a prefab, an asset or a placeholder): no life cycle, not found by Find.
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            m_rootScene = scene;
            scene?.roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored here, while Unity throws a UnityException when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }
        public bool CompareTag(string tag) => m_tag == tag;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);
        public Scene scene => new Scene(m_transform.root.m_gameObject.m_rootScene);

        internal bool IsLive
        {
            get
            {
                if (m_destroying || m_destroyed) return false;
                var s = m_transform.root.m_gameObject.m_rootScene;
                return s != null && s.loaded && !s.building && activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshTree(this);
        }

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType, true);
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T), true);

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in m_components) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = Collect(typeof(T), true, includeInactive, true);
            return l.Count > 0 ? (T)l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(Collect(typeof(T), true, includeInactive, false).ToArray(), c => (T)c);
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                {
                    var c = t.m_gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        List<object> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
        {
            var r = new List<object>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.m_components)
                    if (type.IsInstanceOfType(c)) { r.Add(c); if (firstOnly) return; }
                if (!children) return;
                foreach (var ch in g.m_transform.m_children.ToArray())
                {
                    if (firstOnly && r.Count > 0) return;
                    Walk(ch.m_gameObject);
                }
            }
            Walk(this);
            return r;
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.AllGameObjects(false))
                if (name.Contains("/") ? ("/" + Engine.PathOf(g)).EndsWith("/" + name.TrimStart('/')) : g.name == name) return g;
            return null;
        }
    }
}
