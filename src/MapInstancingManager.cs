/*
 * Loads maps as additive scenes on the server and moves players between them. Load_SubScene gives
 * each root MapInstance a new match id and a fresh entry in GameManager's player instance table,
 * then spawns scene objects. Init_UnloadSubScene removes those entries before unloading.
 * Init_SendPeer_ToScene moves a connection to the named map, queuing a load and waiting when that
 * map is not loaded yet. Every server frame, instances flagged unloadable that have no peers are
 * unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Mirror;

public class MapInstancingManager : MonoBehaviour
{
    public static MapInstancingManager _current;

    [Header("Maps / Instancing")]
    [Scene] public string _hubMap;
    public string _hubMainSpawnPointTag;
    public string _hubRespawnPointTag;
    public List<MapInstance> _loadedInstances;
    /// <summary>
    /// Scene names whose load is in progress. A name stays here from Init_LoadSubScene until its
    /// coroutine finishes, and Wait_SendPeer_ToScene waits for it to leave.
    /// </summary>
    public List<string> _instanceQueue;

    public void Awake()
    {
        _current = this;
        _loadedInstances = new List<MapInstance>();
    }

    public void Update()
    {
        if (NetworkServer.active)
            Iterate_LoadedInstances();
    }

    // An instance that its last player left, and that may unload when empty, is unloaded while no one is in it.
    [ServerCallback]
    public void Iterate_LoadedInstances()
    {
        // Loops over a copy, because Init_UnloadSubScene removes entries from _loadedInstances.
        foreach (MapInstance _instance in _loadedInstances.ToArray())
        {
            // Destroyed objects compare equal to null in Unity, so players who are gone drop out
            // before the count is checked.
            _instance._peersInInstance.RemoveAll(_peer => _peer == null);
            // The hub map is never unloaded here, even when empty.
            if (_instance._availableToUnload && !_instance._isHubMap && _instance._peersInInstance.Count == 0)
                Init_UnloadSubScene(_instance._loadedScene);
        }
    }

    [ServerCallback]
    public void Init_LoadSubScene(string _sceneName)
    {
        // Queued before the coroutine starts, so a second request in the meantime finds the name
        // and does not load the scene twice.
        _instanceQueue.Add(_sceneName);
        StartCoroutine(Load_SubScene(_sceneName));
    }

    // The map loads beside the others; its root MapInstance is registered under a match of its own and spawned.
    public IEnumerator Load_SubScene(string _sceneName)
    {
        // Waits until the additive load completes before looking at the scene's roots.
        yield return SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Additive);

        Scene _scene = SceneManager.GetSceneByName(_sceneName);
        foreach (GameObject _root in _scene.GetRootGameObjects())
        {
            MapInstance _instance = _root.GetComponent<MapInstance>();
            if (_instance == null)
                continue;

            _instance._loadedScene = _scene;
            NetworkMatch _match = _instance.GetComponent<NetworkMatch>();
            // Each instance gets its own match id, which also keys its list in GameManager's
            // player instance table.
            _match.matchId = Guid.NewGuid();
            GameManager._current._playerInstances[_match.matchId] = new List<KeyValuePair<uint, MapInstance>>();
            _loadedInstances.Add(_instance);
        }

        _instanceQueue.Remove(_sceneName);
        // SpawnObjects spawns scene objects not yet spawned, including those of the new map.
        NetworkServer.SpawnObjects();
    }

    public void Init_UnloadSubScene(Scene _scene)
    {
        // Every instance in that scene loses its table entry and list slot before the scene is
        // unloaded.
        foreach (MapInstance _instance in _loadedInstances.FindAll(x => x._loadedScene == _scene))
        {
            GameManager._current._playerInstances.Remove(_instance.GetComponent<NetworkMatch>().matchId);
            _loadedInstances.Remove(_instance);
        }

        SceneManager.UnloadSceneAsync(_scene);
    }

    public void Init_UnloadAllSubScenes()
    {
        // Loops over a copy, because each unload removes entries from the list.
        foreach (MapInstance _instance in _loadedInstances.ToArray())
            Init_UnloadSubScene(_instance._loadedScene);
    }

    // Registers an instance that is not yet known, as a player's instance may be.
    public void Add_Instance(MapInstance _instance)
    {
        if (_instance != null && !_loadedInstances.Contains(_instance))
            _loadedInstances.Add(_instance);
    }

    [ServerCallback]
    public void Init_SendPeer_ToScene(NetworkConnectionToClient _conn, string _oldScene, string _newScene, string _spawnTag, ZoneDifficulty _difficultyValue)
    {
        // Matched by scene name. With several loaded scenes of one name, the first in load order
        // is taken.
        MapInstance _newInstance = _loadedInstances.Find(x => x._loadedScene.name == _newScene);

        // a map not loaded yet is loaded first, then the peer is sent
        if (_newInstance == null)
        {
            // The load starts only if the name is not already queued, but the peer waits either
            // way.
            if (!_instanceQueue.Contains(_newScene))
                Init_LoadSubScene(_newScene);

            StartCoroutine(Wait_SendPeer_ToScene(_conn, _oldScene, _newScene, _spawnTag, _difficultyValue));
            return;
        }

        GameObject _peerObject = _conn.identity.gameObject;
        Player _player = _peerObject.GetComponent<Player>();
        MapInstance _oldInstance = _player._playerMapInstance;

        if (_oldInstance != null)
        {
            // The leaving peer is removed and announced. An instance emptied this way becomes
            // unloadable, so the next server frame unloads it unless it is the hub.
            _oldInstance._peersInInstance.RemoveAll(_peer => _peer == _conn.identity);
            _oldInstance.Server_BroadcastPeerOnEnter(PeerEnterType.EXIT, _player);
            if (_oldInstance._peersInInstance.Count == 0)
                _oldInstance.Enable_UnloadAvailability();
        }

        // Moving the player object into the instance's scene is what places it in the new map on
        // the server.
        SceneManager.MoveGameObjectToScene(_peerObject, _newInstance._loadedScene);
        _player._playerMapInstance = _newInstance;
        _player._mapName = _newInstance._mapName;
        _player._playerZoneType = _newInstance._zoneType;

        // An instance with a peer entering is kept loaded.
        _newInstance._availableToUnload = false;
        _newInstance.Server_BroadcastPeerOnEnter(PeerEnterType.ENTER, _player);
        // a peer sent to another zone is listed there by its transport (Player.Server_SceneTransport)
        if (_newInstance._zoneType == ZoneType.Safe)
            Add_PeerToInstance(_newInstance, _conn.identity);

        _newInstance.SendPeer_ToSpawnPoint(_peerObject, _spawnTag);
    }

    public IEnumerator Wait_SendPeer_ToScene(NetworkConnectionToClient _conn, string _oldScene, string _newScene, string _spawnTag, ZoneDifficulty _difficultyValue)
    {
        // Resumes on the first frame the name is gone from the queue, which is after Load_SubScene
        // has registered the instances.
        yield return new WaitUntil(() => !_instanceQueue.Contains(_newScene));
        Init_SendPeer_ToScene(_conn, _oldScene, _newScene, _spawnTag, _difficultyValue);
        // its transport listed the peer in the map it was leaving, before this one had loaded
        Add_PeerToInstance(_conn.identity.GetComponent<Player>()._playerMapInstance, _conn.identity);
    }

    private void Add_PeerToInstance(MapInstance _instance, NetworkIdentity _peer)
    {
        // Guards against listing a peer twice, since both the send and its wait may add it.
        if (!_instance._peersInInstance.Contains(_peer))
            _instance._peersInInstance.Add(_peer);
    }
}
