// Stand-in for Object.Instantiate: a deep copy of a GameObject hierarchy (or a ScriptableObject) with in-hierarchy references remapped.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Serializer.New(original.GetType());
                map[original] = copy;
                Serializer.CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { Engine.Call(copy, "Awake"); Engine.Call(copy, "OnEnable"); }
                return copy;
            }
            var root = CloneTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, kv.Value, map, 0);
                else if (kv.Key is RectTransform rt) Serializer.CopyFields(rt, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            var t = root.m_transform;
            if (parent != null)
            {
                Engine.Reparent(t, parent);
                if (worldStays) { t.position = src.m_transform.position; t.rotation = src.m_transform.rotation; }
            }
            else
            {
                var scene = Engine.TargetScene;
                root.m_rootScene = scene;
                scene?.roots.Add(root);
                t.m_localPosition = src.m_transform.position;
                t.m_localRotation = src.m_transform.rotation;
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            Engine.RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, (SceneManagement.SceneData)null) { layer = src.layer, tag = src.tag };
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            var st = src.m_transform;
            if (st.GetType() != typeof(Transform)) Engine.ReplaceTransform(go, st.GetType());
            var t = go.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            map[st] = t;
            foreach (var c in src.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Serializer.New(c.GetType());
                copy.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (var ch in st.m_children)
            {
                var cc = CloneTree(ch.m_gameObject, map);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }
    }
}
