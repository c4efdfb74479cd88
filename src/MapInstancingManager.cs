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
    public List<string> _instanceQueue;

    public void Awake()
    {
        _current = this;
        _loadedInstances = new List<MapInstance>();
    }

    public void Update()
    {
    }

    [ServerCallback]
    public void Iterate_LoadedInstances()
    {
    }

    [ServerCallback]
    public void Init_LoadSubScene(string _sceneName)
    {
    }

    public void Init_UnloadSubScene(Scene _scene)
    {
    }

    public void Init_UnloadAllSubScenes()
    {
    }

    [ServerCallback]
    public void Init_SendPeer_ToScene(NetworkConnectionToClient _conn, string _oldScene, string _newScene, string _spawnTag, ZoneDifficulty _difficultyValue)
    {
    }
}
