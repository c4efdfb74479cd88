// Stand-in for Mirror's NetworkClient: the host client of the in-process server; with no server in the process a connect fails at the end of the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public enum ConnectState { None, Connecting, Connected, Disconnected }

    public static class NetworkClient
    {
        public static ConnectState connectState { get; private set; }
        public static bool active => connectState == ConnectState.Connecting || connectState == ConnectState.Connected;
        public static bool isConnected => connectState == ConnectState.Connected;
        public static bool isHostClient => connection != null && NetworkServer.localConnection != null;
        public static bool ready { get; private set; }
        public static NetworkConnectionToServer connection { get; private set; }
        public static NetworkIdentity localPlayer { get; internal set; }
        /// <summary>
        /// In this stub the client shares the server's spawned table; in Mirror the client keeps
        /// its own.
        /// </summary>
        public static Dictionary<uint, NetworkIdentity> spawned => NetworkServer.spawned;

        static readonly Dictionary<Type, Action<NetworkMessage>> handlers = new Dictionary<Type, Action<NetworkMessage>>();
        static int connectFrames;
        static string connectAddress;

        public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            if (handlers.ContainsKey(typeof(T))) Debug.LogWarning("NetworkClient.RegisterHandler replacing handler for " + typeof(T).FullName);
            handlers[typeof(T)] = msg => handler((T)msg);
        }

        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(typeof(T));

        internal static void Receive<T>(T message) where T : struct, NetworkMessage
        {
            if (!isConnected) return;
            if (handlers.TryGetValue(typeof(T), out Action<NetworkMessage> handler)) handler(message);
            else Debug.LogWarning("NetworkClient: no handler for message " + typeof(T).FullName);
        }

        public static void Send<T>(T message) where T : struct, NetworkMessage
        {
            if (!isConnected) { Debug.LogError("NetworkClient Send when not connected to a server"); return; }
            connection.Send(message);
        }

        // a remote address: nothing in this process answers, so the attempt fails at the end of the next frame
        internal static void Connect(string address)
        {
            connectState = ConnectState.Connecting;
            connection = new NetworkConnectionToServer();
            connectAddress = address;
            // A remote connect here never succeeds: Tick disconnects after two frames, whereas
            // Mirror opens the connection through its transport.
            connectFrames = 2;
            NetworkLoop.Ensure();
        }

        internal static void ConnectHost()
        {
            connectState = ConnectState.Connected;
            connection = new NetworkConnectionToServer();
            NetworkServer.AddLocalConnection(new LocalConnectionToClient());
        }

        internal static void Tick()
        {
            if (connectFrames == 0 || --connectFrames > 0) return;
            if (connectState != ConnectState.Connecting) return;
            Debug.Log("NetworkClient: no server answered at " + connectAddress);
            Disconnect();
        }

        public static bool Ready()
        {
            if (ready) { Debug.LogError("NetworkClient is already ready. It shouldn't be called twice."); return false; }
            if (!isConnected) { Debug.LogError("Ready() called with invalid connection object: conn=null"); return false; }
            ready = true;
            connection.isReady = true;
            if (NetworkServer.localConnection != null)
            {
                // Readiness is passed straight to the server side here; Mirror sends a ready
                // message over the connection.
                if (NetworkManager.singleton != null) NetworkManager.singleton.OnServerReady(NetworkServer.localConnection);
                else NetworkServer.SetClientReady(NetworkServer.localConnection);
            }
            return true;
        }

        internal static void NotReady()
        {
            ready = false;
            if (connection != null) connection.isReady = false;
        }

        public static bool AddPlayer()
        {
            if (!isConnected || NetworkServer.localConnection == null) { Debug.LogError("AddPlayer requires a valid NetworkClient.connection."); return false; }
            if (!ready) { Debug.LogError("AddPlayer requires a ready NetworkClient."); return false; }
            if (localPlayer != null) { Debug.LogError("NetworkClient.AddPlayer: a PlayerController was already added. Did you call AddPlayer twice?"); return false; }
            // With no NetworkManager singleton this stub returns true without adding a player;
            // Mirror sends an add-player message to the server.
            if (NetworkManager.singleton != null) NetworkManager.singleton.OnServerAddPlayer(NetworkServer.localConnection);
            return true;
        }

        public static void Disconnect()
        {
            if (!active) return;
            connectState = ConnectState.Disconnected;
            ready = false;
            if (NetworkServer.localConnection != null) NetworkServer.RemoveConnection(NetworkServer.localConnection);
            if (NetworkManager.singleton != null) NetworkManager.singleton.OnClientDisconnect();
            else Shutdown();
        }

        internal static void ResetState()
        {
            handlers.Clear();
            connectState = ConnectState.None;
            connectFrames = 0;
            connection = null;
            localPlayer = null;
            ready = false;
        }

        public static void Shutdown()
        {
            if (NetworkServer.localConnection != null) NetworkServer.RemoveConnection(NetworkServer.localConnection);
            NetworkServer.ClientStopped();
            ResetState();
        }
    }
}
