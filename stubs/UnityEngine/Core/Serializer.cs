// Stand-in for Unity's serializer: which fields are serialized, the defaults a scene load leaves in them, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Engine = typeof(Serializer).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();

        static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object) || t == typeof(ValueType);

        internal static bool IsEngineObject(Type t) => t.Assembly == Engine && typeof(Object).IsAssignableFrom(t);

        static bool IsPlainSerializable(Type t) =>
            !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !t.IsPrimitive && t != typeof(string)
            && (t.Namespace == null || !t.Namespace.StartsWith("System"))
            && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == Engine);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializableType(Type t, bool inner = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t)) return !inner && (!t.IsArray || t.GetArrayRank() == 1) && IsSerializableType(ElementType(t), true);
            return IsPlainSerializable(t);
        }

        // Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type; engine classes' own state excluded.
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                if (t.Assembly == Engine && typeof(Object).IsAssignableFrom(t)) continue;
                // Compiler-generated backing fields are left out even when marked [field:
                // SerializeField], which Unity does serialize.
                foreach (var f in t.GetFields(Inst))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType)
                        && !f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                        list.Add(f);
            }
            return s_fields[type] = list.ToArray();
        }

        // The fields Instantiate copies: serialized fields, plus every field that the engine's own component classes declare.
        static FieldInfo[] CopyFields(Type type)
        {
            if (s_copyFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>(Fields(type));
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
                if (t.Assembly == Engine && typeof(Object).IsAssignableFrom(t))
                    foreach (var f in t.GetFields(Inst)) if (!f.IsInitOnly) list.Add(f);
            return s_copyFields[type] = list.ToArray();
        }

        // Gives null serialized fields what Unity's deserializer would: "", empty collections, new plain instances, blank engine placeholders.
        internal static void Fill(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var ft = f.FieldType;
                if (ft.IsValueType)
                {
                    if (ft.Assembly != Engine && IsPlainSerializable(ft)) { var boxed = f.GetValue(obj); Fill(boxed, depth + 1); f.SetValue(obj, boxed); }
                    continue;
                }
                if (f.GetValue(obj) is object current && !(current is Object o && o.m_destroyed)) { if (IsPlainSerializable(ft)) Fill(current, depth + 1); continue; }
                var v = Default(ft, f.Name, depth);
                if (v != null) f.SetValue(obj, v);
            }
        }

        static object Default(Type t, string name, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsPlainSerializable(t))
            {
                var o = New(t);
                if (o != null) Fill(o, depth + 1);
                return o;
            }
            if (IsEngineObject(t) && depth < 3) return Placeholder(t, name, depth);
            return null;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static Object Placeholder(Type t, string name, int depth)
        {
            if (t == typeof(GameObject)) return new GameObject(name, (SceneManagement.SceneData)null);
            if (typeof(Component).IsAssignableFrom(t))
            {
                var ct = UnityEngine.Engine.Concrete(t);
                if (ct == null) return null;
                var go = new GameObject(name, (SceneManagement.SceneData)null);
                if (typeof(Transform).IsAssignableFrom(ct)) return UnityEngine.Engine.AddComponent(go, ct, false);
                var c = UnityEngine.Engine.AddComponent(go, ct, false);
                if (c != null) Fill(c, depth + 1);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var obj = (Object)Activator.CreateInstance(t, true);
            obj.name = name;
            return obj;
        }

        // Deep copy of fields for Instantiate; references to objects inside the copied hierarchy are remapped through map.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in src is Object ? CopyFields(src.GetType()) : Fields(src.GetType()))
            {
                var v = Copy(f.GetValue(src), f.FieldType, map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object Copy(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == Engine) return v;
            if (depth > 10) return Skip;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), t.GetElementType(), map, depth + 1); if (e != Skip) r.SetValue(e, i); }
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var e = Copy(x, ElementType(t), map, depth + 1); r.Add(e == Skip ? null : e); }
                return r;
            }
            if (IsPlainSerializable(t))
            {
                var r = New(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return Skip;
        }
    }
}
