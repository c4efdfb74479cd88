// Stand-in for UnityEngine.Object: names, instance ids, Unity's null semantics for destroyed objects, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        internal static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";

        /// <summary>
        /// The name stays readable and writable after Destroy in this stub, while Unity throws a
        /// MissingReferenceException when the name of a destroyed object is read or set.
        /// </summary>
        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, position, rotation);

        // Destroy happens at the end of the frame (after t seconds when given), as in Unity.
        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj == null) return;
            if (t > 0f) Engine.timedDestroys.Add((Time.timeAsDouble + t, obj));
            else if (!Engine.pendingDestroys.Contains(obj)) Engine.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            Engine.MoveRoot(go, SceneManager.DontDestroyScene);
        }

        public static T FindFirstObjectByType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        static Object FindObjectOfType(Type type, bool includeInactive = false)
        {
            foreach (var o in Engine.FindAll(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var r = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T), includeInactive)) r.Add((T)o);
            return r.ToArray();
        }
    }
}
