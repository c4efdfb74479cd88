// Stand-in for Mirror's NetworkServer: connections, message handlers and the spawned-object table of the one in-process world.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public static class NetworkServer
    {
        public static bool active { get; private set; }
        public static int maxConnections;
        public static LocalConnectionToClient localConnection { get; private set; }
        public static Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        static readonly Dictionary<Type, Action<NetworkConnectionToClient, NetworkMessage>> handlers = new Dictionary<Type, Action<NetworkConnectionToClient, NetworkMessage>>();
        static uint nextNetId = 1;
        static int nextConnectionId = 1;

        public static void Listen(int maxConns)
        {
            maxConnections = maxConns;
            active = true;
            NetworkLoop.Ensure();
        }

        internal static void ResetState()
        {
            active = false;
            localConnection = null;
            connections.Clear();
            spawned.Clear();
            handlers.Clear();
            nextNetId = 1;
            nextConnectionId = 1;
        }

        public static void Shutdown()
        {
            foreach (NetworkConnectionToClient conn in connections.Values) conn.connected = false;
            connections.Clear();
            localConnection = null;
            foreach (NetworkIdentity identity in spawned.Values.ToArray())
            {
                if (identity != null) Unspawn(identity, !identity.sceneObject);
            }
            spawned.Clear();
            handlers.Clear();
            active = false;
        }

        /// <summary>
        /// requireAuthentication is ignored here, so every connection's message reaches the
        /// handler. In Mirror, a message that requires authentication and comes from an
        /// unauthenticated connection is not handled, and that connection is disconnected.
        /// </summary>
        public static void RegisterHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            if (handlers.ContainsKey(typeof(T))) Debug.LogWarning("NetworkServer.RegisterHandler replacing handler for " + typeof(T).FullName);
            handlers[typeof(T)] = (conn, msg) => handler(conn, (T)msg);
        }

        internal static void Receive<T>(NetworkConnectionToClient conn, T message) where T : struct, NetworkMessage
        {
            if (!active) return;
            if (handlers.TryGetValue(typeof(T), out Action<NetworkConnectionToClient, NetworkMessage> handler)) handler(conn, message);
            else Debug.LogWarning("NetworkServer: no handler for message " + typeof(T).FullName + " from connection " + conn.connectionId);
        }

        public static void SendToAll<T>(T message) where T : struct, NetworkMessage
        {
            if (!active) return;
            foreach (NetworkConnectionToClient conn in connections.Values.ToArray()) conn.Send(message);
        }

        // Stand-in: a client on another machine connects, as its transport would report it.
        public static NetworkConnectionToClient ConnectPeer(string address = "peer")
        {
            if (!active) { Debug.LogError("NetworkServer.ConnectPeer: the server is not active"); return null; }
            NetworkConnectionToClient conn = new NetworkConnectionToClient(nextConnectionId++, address);
            if (connections.Count >= maxConnections)
            {
                Debug.LogWarning("Server full, kicked client " + conn.connectionId);
                conn.connected = false;
                return conn;
            }
            connections[conn.connectionId] = conn;
            NetworkManager nm = NetworkManager.singleton;
            if (nm != null)
            {
                nm.OnServerConnect(conn);
                // the peer's own NetworkManager then reports ready and asks for a player as its settings say
                if (conn.connected) nm.OnServerReady(conn);
                if (conn.connected && nm.autoCreatePlayer) nm.OnServerAddPlayer(conn);
            }
            return conn;
        }

        internal static void AddLocalConnection(LocalConnectionToClient conn)
        {
            localConnection = conn;
            connections[conn.connectionId] = conn;
        }

        internal static void RemoveConnection(NetworkConnectionToClient conn)
        {
            if (!conn.connected) return;
            conn.connected = false;
            conn.isReady = false;
            connections.Remove(conn.connectionId);
            if (ReferenceEquals(conn, localConnection)) localConnection = null;
            if (NetworkManager.singleton != null) NetworkManager.singleton.OnServerDisconnect(conn);
            else DestroyPlayerForConnection(conn);
        }

        public static void SetClientReady(NetworkConnectionToClient conn)
        {
            conn.isReady = true;
        }

        internal static void SetAllClientsNotReady()
        {
            foreach (NetworkConnectionToClient conn in connections.Values) conn.isReady = false;
        }

        public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            if (identity == null) { Debug.LogWarning("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player); return false; }
            if (conn.identity != null) { Debug.Log("AddPlayer: player object already exists"); return false; }
            conn.identity = identity;
            if (conn is LocalConnectionToClient) NetworkClient.localPlayer = identity;
            SetClientReady(conn);
            Spawn(player, conn);
            return true;
        }

        public static void DestroyPlayerForConnection(NetworkConnectionToClient conn)
        {
            foreach (NetworkIdentity identity in conn.owned.ToArray())
            {
                if (identity != null) Destroy(identity.gameObject);
            }
            conn.owned.Clear();
            if (conn.identity != null) Destroy(conn.identity.gameObject);
            conn.identity = null;
        }

        public static void Spawn(GameObject obj, NetworkConnectionToClient ownerConnection = null)
        {
            if (!active) { Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server."); return; }
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null) { Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj); return; }
            if (identity.netId != 0 && spawned.ContainsKey(identity.netId)) { Debug.LogWarning(identity + " with netId=" + identity.netId + " was already spawned."); return; }

            identity.netId = nextNetId++;
            identity.isServer = true;
            identity.isClient = localConnection != null;
            identity.connectionToClient = ownerConnection;
            if (ownerConnection != null) ownerConnection.owned.Add(identity);
            identity.isOwned = ownerConnection is LocalConnectionToClient;
            identity.behaviours = Array.FindAll(obj.GetComponentsInChildren<NetworkBehaviour>(true), b => b.netIdentity == identity);
            // No spawn message is sent to any connection here, so a peer's received list never
            // learns of spawned objects. Mirror's Spawn sends a spawn message to each observing
            // client.
            spawned[identity.netId] = identity;
            SyncVarWatch.Snapshot(identity);

            identity.ForEachBehaviour(b => b.OnStartServer(), "OnStartServer");
            if (!identity.isClient) return;
            identity.ForEachBehaviour(b => b.OnStartClient(), "OnStartClient");
            if (identity.isOwned) identity.ForEachBehaviour(b => b.OnStartAuthority(), "OnStartAuthority");
            if (identity.isLocalPlayer) identity.ForEachBehaviour(b => b.OnStartLocalPlayer(), "OnStartLocalPlayer");
        }

        // the scene's own networked objects start with the server
        public static bool SpawnObjects()
        {
            if (!active) return false;
            // FindObjectsOfType returns only active objects, so an inactive networked object in
            // the scene is never spawned here. Any identity with netId 0 is taken and marked as a
            // scene object, including unspawned prefab copies. Mirror's SpawnObjects also finds
            // inactive scene objects, activates them, and only spawns identities that have a scene
            // id.
            foreach (NetworkIdentity identity in UnityEngine.Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (identity.netId != 0) continue;
                identity.sceneObject = true;
                Spawn(identity.gameObject);
            }
            return true;
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null && identity.netId != 0) Unspawn(identity, true);
            else UnityEngine.Object.Destroy(obj);
        }

        public static void UnSpawn(GameObject obj)
        {
            if (obj == null) return;
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null && identity.netId != 0) Unspawn(identity, false);
        }

        internal static void Unspawn(NetworkIdentity identity, bool destroyObject)
        {
            if (spawned.TryGetValue(identity.netId, out NetworkIdentity found) && ReferenceEquals(found, identity))
            {
                spawned.Remove(identity.netId);
                if (identity.isClient) identity.ForEachBehaviour(b => b.OnStopClient(), "OnStopClient");
                if (identity.isServer) identity.ForEachBehaviour(b => b.OnStopServer(), "OnStopServer");
            }
            NetworkConnectionToClient owner = identity.connectionToClient;
            if (owner != null)
            {
                owner.owned.Remove(identity);
                if (ReferenceEquals(owner.identity, identity)) owner.identity = null;
            }
            if (ReferenceEquals(NetworkClient.localPlayer, identity)) NetworkClient.localPlayer = null;
            identity.netId = 0;
            identity.isServer = identity.isClient = identity.isOwned = false;
            identity.connectionToClient = null;
            if (destroyObject) UnityEngine.Object.Destroy(identity.gameObject);
        }

        // a host client joins a running server: it now sees every spawned object
        internal static void ClientStarted()
        {
            foreach (NetworkIdentity identity in spawned.Values.ToArray())
            {
                if (identity == null || identity.isClient) continue;
                identity.isClient = true;
                identity.ForEachBehaviour(b => b.OnStartClient(), "OnStartClient");
            }
        }

        // the host client leaves: its objects stay on the server but no client in this process sees them
        internal static void ClientStopped()
        {
            foreach (NetworkIdentity identity in spawned.Values.ToArray())
            {
                if (identity == null || !identity.isClient) continue;
                identity.ForEachBehaviour(b => b.OnStopClient(), "OnStopClient");
                identity.isClient = false;
                identity.isOwned = false;
            }
        }
    }
}
