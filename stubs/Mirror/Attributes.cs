// Stand-in for Mirror's attributes: in-process host semantics, so [Command]/[ClientRpc]/[TargetRpc] are plain calls; [SyncVar] hooks are driven by SyncVarWatch.
using System;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { public bool requiresAuthority = true; }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { public bool includeOwner = true; }

    [AttributeUsage(AttributeTargets.Method)]
    public class TargetRpcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerCallbackAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientCallbackAttribute : Attribute { }

    // a string field that names a scene
    [AttributeUsage(AttributeTargets.Field)]
    public class SceneAttribute : UnityEngine.PropertyAttribute { }

    public interface NetworkMessage { }

    public enum SyncDirection { ServerToClient, ClientToServer }

    public static class NetworkTime
    {
        // one process, no transport: the round trip is zero
        public static double rtt => 0;
    }
}
