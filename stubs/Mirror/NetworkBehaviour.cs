// Stand-in for Mirror's NetworkBehaviour: state read from the NetworkIdentity above it; start/stop callbacks run by NetworkServer/NetworkClient.
using UnityEngine;

namespace Mirror
{
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public SyncDirection syncDirection = SyncDirection.ServerToClient;

        NetworkIdentity _netIdentity;
        internal object[] syncVarValues;

        public NetworkIdentity netIdentity
        {
            get
            {
                if (_netIdentity == null)
                {
                    for (Transform t = transform; t != null && _netIdentity == null; t = t.parent)
                        _netIdentity = t.GetComponent<NetworkIdentity>();
                }
                return _netIdentity;
            }
        }

        public bool isServer => netIdentity != null && netIdentity.isServer;
        public bool isClient => netIdentity != null && netIdentity.isClient;
        public bool isServerOnly => isServer && !isClient;
        public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;
        public bool isOwned => netIdentity != null && netIdentity.isOwned;
        [System.Obsolete("use isOwned")] public bool hasAuthority => isOwned;
        public uint netId => netIdentity != null ? netIdentity.netId : 0;
        public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;
        public NetworkConnection connectionToServer => netIdentity != null ? netIdentity.connectionToServer : null;

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        protected virtual void OnValidate() { }
    }

    // one world: the transform is already where every client sees it, so the sync settings are only kept
    public abstract class NetworkTransformBase : NetworkBehaviour
    {
        public bool syncRotation = true;

        public void Teleport(Vector3 destination) { transform.position = destination; }
    }

    public class NetworkTransformUnreliable : NetworkTransformBase { }

    // the match an object belongs to, for the game's own instance bookkeeping
    public class NetworkMatch : NetworkBehaviour
    {
        public System.Guid matchId;
    }
}
