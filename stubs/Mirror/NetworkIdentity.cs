// Stand-in for Mirror's NetworkIdentity: one world, so the server object and its client copy are this same object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class NetworkIdentity : MonoBehaviour
    {
        public uint netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isOwned { get; internal set; }
        [Obsolete("use isOwned")] public bool hasAuthority => isOwned;
        public bool isLocalPlayer => NetworkClient.localPlayer == this;
        public NetworkConnectionToClient connectionToClient { get; internal set; }
        public NetworkConnection connectionToServer => isOwned ? NetworkClient.connection : null;

        // the older static table of spawned objects
        public static Dictionary<uint, NetworkIdentity> spawned => NetworkServer.spawned;

        internal bool sceneObject;
        internal NetworkBehaviour[] behaviours = new NetworkBehaviour[0];

        internal void ForEachBehaviour(Action<NetworkBehaviour> call, string what)
        {
            foreach (NetworkBehaviour b in behaviours)
            {
                if (b == null) continue;
                try { call(b); }
                catch (Exception e) { Debug.LogError("Exception in " + what + " on " + b.GetType().Name + ": " + e); }
            }
        }

        void OnDestroy()
        {
            if (netId != 0 && NetworkServer.spawned.TryGetValue(netId, out NetworkIdentity id) && ReferenceEquals(id, this))
                NetworkServer.Unspawn(this, false);
        }
    }
}
