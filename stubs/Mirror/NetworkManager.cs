// Stand-in for Mirror's NetworkManager: starts and stops the in-process server and host client and calls the On* callbacks in Mirror's order.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public enum NetworkManagerMode { Offline, ServerOnly, ClientOnly, Host }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; internal set; }
        public static string networkSceneName { get; protected set; } = "";

        public bool dontDestroyOnLoad = true;
        public string offlineScene = "";
        public string onlineScene = "";
        public string networkAddress = "localhost";
        public int maxConnections = 100;
        public bool autoCreatePlayer = true;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();

        public NetworkManagerMode mode { get; private set; }
        public bool isNetworkActive => NetworkServer.active || NetworkClient.active;

        string loadingScene;

        public virtual void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Debug.LogWarning("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will be destroyed.");
                Destroy(gameObject);
                return;
            }
            singleton = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            NetworkLoop.Ensure();
        }

        internal static void ResetState()
        {
            singleton = null;
            networkSceneName = "";
        }

        public virtual void Update() { }

        public void StartServer()
        {
            if (NetworkServer.active) { Debug.LogWarning("Server already started."); return; }
            mode = NetworkManagerMode.ServerOnly;
            NetworkServer.Listen(maxConnections);
            OnStartServer();
            if (!ChangeToOnlineScene()) NetworkServer.SpawnObjects();
        }

        public void StartHost()
        {
            if (NetworkServer.active || NetworkClient.active) { Debug.LogWarning("Server or Client already started."); return; }
            mode = NetworkManagerMode.Host;
            NetworkServer.Listen(maxConnections);
            OnStartServer();
            NetworkClient.ConnectHost();
            OnStartHost();
            if (!ChangeToOnlineScene()) NetworkServer.SpawnObjects();
            OnStartClient();
            OnServerConnect(NetworkServer.localConnection);
            OnClientConnect();
        }

        public void StartClient()
        {
            if (NetworkClient.active) { Debug.LogWarning("Client already started."); return; }
            if (NetworkServer.active)
            {
                // the server is in this process: join it as its host client
                mode = NetworkManagerMode.Host;
                NetworkClient.ConnectHost();
                OnStartClient();
                NetworkServer.ClientStarted();
                OnServerConnect(NetworkServer.localConnection);
                OnClientConnect();
                return;
            }
            mode = NetworkManagerMode.ClientOnly;
            NetworkClient.Connect(networkAddress);
            OnStartClient();
        }

        public void StopHost()
        {
            OnStopHost();
            StopClient();
            StopServer();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
            // the host client goes down with its server
            if (mode == NetworkManagerMode.Host) StopClient();
            OnStopServer();
            NetworkServer.Shutdown();
            if (mode == NetworkManagerMode.ServerOnly) mode = NetworkManagerMode.Offline;
            if (mode == NetworkManagerMode.Offline) LeaveToOfflineScene();
        }

        public void StopClient()
        {
            if (mode == NetworkManagerMode.Offline || mode == NetworkManagerMode.ServerOnly) return;
            mode = mode == NetworkManagerMode.Host ? NetworkManagerMode.ServerOnly : NetworkManagerMode.Offline;
            if (NetworkServer.localConnection != null) NetworkServer.RemoveConnection(NetworkServer.localConnection);
            OnStopClient();
            NetworkClient.Shutdown();
            if (mode == NetworkManagerMode.Offline) LeaveToOfflineScene();
        }

        void LeaveToOfflineScene()
        {
            networkSceneName = "";
            loadingScene = null;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            if (!string.IsNullOrWhiteSpace(offlineScene) && SceneManager.GetActiveScene().name != offlineScene)
                SceneManager.LoadScene(offlineScene);
        }

        bool ChangeToOnlineScene()
        {
            if (string.IsNullOrWhiteSpace(onlineScene) || SceneManager.GetActiveScene().name == onlineScene) return false;
            ServerChangeScene(onlineScene);
            return true;
        }

        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrWhiteSpace(newSceneName)) { Debug.LogError("ServerChangeScene empty scene name"); return; }
            NetworkServer.SetAllClientsNotReady();
            NetworkClient.NotReady();
            networkSceneName = newSceneName;
            loadingScene = newSceneName;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            // SceneManager.LoadScene loads synchronously here and sends nothing to peers, while
            // Mirror's ServerChangeScene uses LoadSceneAsync and sends a scene message to the
            // clients. Unity completes LoadScene on the next frame, so OnSceneLoaded runs after
            // this method returns.
            SceneManager.LoadScene(newSceneName);
        }

        // the load is done: spawn the scene's objects, then the server and host client callbacks
        void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
        {
            if (scene.name != loadingScene) return;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            loadingScene = null;
            if (!NetworkServer.active) return;
            NetworkServer.SpawnObjects();
            OnServerSceneChanged(networkSceneName);
            if (NetworkClient.isConnected) OnClientSceneChanged();
            // each further peer's own NetworkManager, having loaded the scene, reports ready and asks for a player as its settings say
            foreach (NetworkConnectionToClient conn in new List<NetworkConnectionToClient>(NetworkServer.connections.Values))
            {
                if (conn is LocalConnectionToClient || !conn.connected) continue;
                OnServerReady(conn);
                if (autoCreatePlayer && conn.identity == null && conn.connected) OnServerAddPlayer(conn);
            }
        }

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnStartHost() { }
        public virtual void OnStopHost() { }
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        public virtual void OnServerConnect(NetworkConnectionToClient conn) { }
        public virtual void OnServerDisconnect(NetworkConnectionToClient conn) { NetworkServer.DestroyPlayerForConnection(conn); }
        public virtual void OnServerReady(NetworkConnectionToClient conn) { NetworkServer.SetClientReady(conn); }
        public virtual void OnServerSceneChanged(string sceneName) { }

        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object."); return; }
            // The player is always made at the prefab's own position. Mirror's default instead
            // places it at GetStartPosition() when a start position exists, and this stub never
            // consults start positions.
            GameObject player = Instantiate(playerPrefab);
            player.name = playerPrefab.name + " [connId=" + conn.connectionId + "]";
            NetworkServer.AddPlayerForConnection(conn, player);
        }

        public virtual void OnClientConnect()
        {
            // Mirror skips this ready-and-add step while the client is changing to the online
            // scene, using its clientLoadedScene flag. This stub has no such flag, so it readies
            // and adds a player at once, even when a scene change has just begun.
            if (!NetworkClient.ready) NetworkClient.Ready();
            if (autoCreatePlayer) NetworkClient.AddPlayer();
        }

        public virtual void OnClientDisconnect()
        {
            if (mode == NetworkManagerMode.Offline) return;
            StopClient();
        }

        public virtual void OnClientSceneChanged()
        {
            if (!NetworkClient.ready) NetworkClient.Ready();
            if (autoCreatePlayer && NetworkClient.localPlayer == null) NetworkClient.AddPlayer();
        }
    }
}
