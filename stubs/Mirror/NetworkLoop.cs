// Stand-in for Mirror's per-frame update: at each frame's end it fails a client connect that found no server and calls [SyncVar] hooks on changed fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    static class NetworkLoop
    {
        static bool hooked;

        internal static void Ensure()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.FrameEnded += Tick;
            EngineLoop.Resetting += Reset;
        }

        static void Tick()
        {
            NetworkClient.Tick();
            SyncVarWatch.CheckAll();
        }

        static void Reset()
        {
            NetworkClient.ResetState();
            NetworkServer.ResetState();
            NetworkManager.ResetState();
        }
    }

    static class SyncVarWatch
    {
        class SyncVarInfo { public FieldInfo field; public MethodInfo hook; }
        static readonly Dictionary<Type, SyncVarInfo[]> infos = new Dictionary<Type, SyncVarInfo[]>();

        static SyncVarInfo[] InfosOf(Type type)
        {
            if (infos.TryGetValue(type, out SyncVarInfo[] found)) return found;
            List<SyncVarInfo> list = new List<SyncVarInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(NetworkBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    SyncVarAttribute attr = f.GetCustomAttribute<SyncVarAttribute>();
                    if (attr == null) continue;
                    MethodInfo hook = null;
                    if (!string.IsNullOrEmpty(attr.hook))
                    {
                        hook = HookOf(type, attr.hook, f.FieldType);
                        // A hook with no matching two-parameter method is only logged here, the
                        // first time the type is examined, while Mirror's weaver reports it as an
                        // error at build time.
                        if (hook == null) Debug.LogError("SyncVar hook " + attr.hook + "(" + f.FieldType.Name + ", " + f.FieldType.Name + ") not found on " + type.Name);
                    }
                    list.Add(new SyncVarInfo { field = f, hook = hook });
                }
            }
            return infos[type] = list.ToArray();
        }

        static MethodInfo HookOf(Type type, string name, Type fieldType)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length == 2 && ps[0].ParameterType == fieldType && ps[1].ParameterType == fieldType) return m;
                }
            }
            return null;
        }

        // the values a client starts from, taken when the object is spawned
        internal static void Snapshot(NetworkIdentity identity)
        {
            foreach (NetworkBehaviour b in identity.behaviours)
            {
                if (b == null) continue;
                SyncVarInfo[] vars = InfosOf(b.GetType());
                b.syncVarValues = new object[vars.Length];
                for (int i = 0; i < vars.Length; i++) b.syncVarValues[i] = vars[i].field.GetValue(b);
            }
        }

        internal static void CheckAll()
        {
            if (NetworkServer.spawned.Count == 0) return;
            foreach (NetworkIdentity identity in NetworkServer.spawned.Values.ToArray())
            {
                if (identity == null || identity.netId == 0) continue;
                foreach (NetworkBehaviour b in identity.behaviours)
                {
                    if (b == null || b.syncVarValues == null) continue;
                    SyncVarInfo[] vars = InfosOf(b.GetType());
                    for (int i = 0; i < vars.Length; i++)
                    {
                        object old = b.syncVarValues[i];
                        object now = vars[i].field.GetValue(b);
                        Type ft = vars[i].field.FieldType;
                        bool same = (ft.IsValueType || ft == typeof(string)) ? Equals(old, now) : ReferenceEquals(old, now);
                        if (same) continue;
                        b.syncVarValues[i] = now;
                        // a hook runs where a client sees the change: only with a client in this process
                        if (vars[i].hook == null || !identity.isClient) continue;
                        // Hooks run from this end-of-frame poll, not at assignment as Mirror's
                        // generated setter does on a host. So a field set from 0 to 1 and then to
                        // 2 in one frame gives one call, (0, 2). A field set to 5 and back to 0 in
                        // one frame gives no call.
                        try { vars[i].hook.Invoke(b, new[] { old, now }); }
                        catch (TargetInvocationException e) { Debug.LogError("Exception in SyncVar hook " + vars[i].hook.Name + " on " + b.GetType().Name + ": " + e.InnerException); }
                    }
                }
            }
        }
    }
}
