/*
 * Keeps one map instance's clock, music, ambience, weather and sky in step across the network. The
 * server files the instance with GameManager under its match ID, advances the synced clock and
 * world time, and runs its spawn points. It also keeps hidden collider copies of the environment
 * and terrain on a HostCamera layer, depending on the main camera's side. Clients compare the
 * synced _instanceTime with the clock's _calculatedTime thresholds to fade music and ambience,
 * switch particles, and set the skybox camera and light. Weather is rolled on a client, sent as a
 * command and replayed to every client.
 */
using UnityEngine;
using Mirror;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;

public partial class MapInstance : NetworkBehaviour
{
    [HideInInspector]public Scene _loadedScene;
    [HideInInspector]public bool _availableToUnload;

    public PatternInstanceManager _patternInstance;
    [Header("Scene Map Info")]
    public string _mapName;
    public ZoneType _zoneType;
    /// <summary>
    /// The hook pushes each new synced world time into the clock setting, as Apply_InstanceData
    /// does on the server.
    /// </summary>
    [SyncVar(hook = nameof(OnWorldTimeChange))] public WorldTime _instanceWorldTime;
    [SyncVar]public ClockSetting _instanceClockSetting;
    /// <summary>
    /// Handle_AudioSettings and Handle_VisualSettings treat values of 360 or more, or below 0, as
    /// out of range and reset the clock to 0.
    /// </summary>
    [SyncVar]public int _instanceTime; //0 - 2400
    [SyncVar]public bool _isWeatherEnabled;
    public bool _unloadMapIfEmpty;
    public bool _isHubMap;
    public string instanceMatchID;

    [Space]
    public List<SpawnPoint> _instanceSpawnPoints;
    /// <summary>
    /// _peersInInstance is the list Server_BroadcastPeerOnEnter walks to tell a newcomer about each
    /// peer.
    /// </summary>
    public List<NetworkIdentity> _peersInInstance = new List<NetworkIdentity>();

    [Header("Environmental Objects")]
    public GameObject _environmentGroup;
    public TerrainCollider _terrainCollider;
    public float _setEnvironmentScale;
    /// <summary>
    /// _environmentHostColliders holds the spawned collider copies; the server fills it in
    /// Spawn_HostCameraColliders, and other clients fill it through Rpc_AddToEnvironmentCollider.
    /// </summary>
    public readonly List<GameObject> _environmentHostColliders = new List<GameObject>();
    public Renderer[] _environmentRenders;
    public Light[] _environmentLights;
    public Terrain _terrainData;

    public void OnWorldTimeChange(WorldTime _oldTime, WorldTime _newTime)
    {
        if(_instanceClockSetting != null)
            _instanceClockSetting.Init_TimeSetting(_newTime);
    }

    [Header("Map Visuals")]
    [SerializeField] private Camera _skyboxCamera;
    [SerializeField] private CameraFogDensity _skyboxCamFogParams;
    [SerializeField] private Light _directionalLightObj;
    [Space]
    [SerializeField] private MapInstanceVisuals _mapVisuals;
    [HideInInspector]public MapInstanceVisuals _setOverrideVisuals;
    public bool _useOverrideVisuals;
    public Vector3 _originDirectionalLightRotation;
    /// <summary>
    /// Handle_VisualSettings rolls weather only while _currentWeatherIntervalBuffer is zero or
    /// less, and each roll sets it to 30.
    /// </summary>
    public float _currentWeatherIntervalBuffer;
    [Space]
    [SerializeField] private ParticleSystem[] _dayTimeParticles;
    [SerializeField] private ParticleSystem[] _nightTimeParticles;

    [Header("Map Audio")]
    [SerializeField]private AudioSource _weatherASrc;
    [SerializeField]private AudioSource[] _dayAmbience, _nightAmbience;
    public AudioSource[] _cachedAudioSources;
    public AudioReverbZone[] _cachedAudioReverbZones;

    [Header("Music")]
    [SerializeField]private AudioSource _nullMusic;
    [SerializeField]private AudioSource _daytimeMusic;
    [SerializeField]private AudioSource _nightMusic;
    public AudioSource _actionMusic;
    [SerializeField]private float _timeBeforeMusicStart;
    /// <summary>
    /// _musicBeginBuffer builds up until it reaches _timeBeforeMusicStart; then _musicStarted is
    /// set and music handling begins.
    /// </summary>
    public float _musicBeginBuffer;
    public bool _musicStarted, _playActionMusic;

    /// <summary>
    /// _dayNightCycleSmooth is seconds per clock degree; a value of zero or less turns off the
    /// server's clock advance.
    /// </summary>
    public float _dayNightCycleSmooth;
    public bool _resettingDayNightCycleSmoothing;

    protected override void OnValidate()
    {
        base.OnValidate();

        // When no skybox camera is assigned, the first Camera found on this object or its children
        // is used.
        if (_skyboxCamera == null)
            _skyboxCamera = GetComponentInChildren<Camera>();
    }

    public void Awake()
    {
        // Caches the active Lights on this object and its children.
        _environmentLights = GetComponentsInChildren<Light>();

        Allocate_AudioSources();
    }

    public void Start()
    {
    }

    public void Allocate_AudioSources()
    {
    }

    public override void OnStartServer()
    {
        // The instance is filed under its NetworkMatch ID as its netId paired with itself, and its
        // netId is also added to the global ID list.
        var _matchId = GetComponent<NetworkMatch>().matchId;

        GameManager._current._playerInstances[_matchId].Add(KeyValuePair.Create(netId, this));
        GameManager._current._playerInstanceIDs.Add(netId);

        if (GameManager._worldIndex == WorldIndex.INIT_WORLD)
        {
            if (isServer)
            {
                // Only in the initial world is the match ID stored as a string and the world time
                // set to NULL, which Apply_InstanceData then leaves alone.
                instanceMatchID = _matchId.ToString();
                _instanceWorldTime = WorldTime.NULL;
            }
        }
    }

    [ClientRpc]
    public void Rpc_AddToEnvironmentCollider(GameObject _colliderObj)
    {
        // The server already added these objects when spawning them, so only non-host clients
        // record them here, which avoids duplicates.
        if (!isServer)
            _environmentHostColliders.Add(_colliderObj);
    }

    /// <summary>
    /// requiresAuthority = false lets any client send the weather result; the server only relays it
    /// to all clients.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void Cmd_ProcessWeatherEffect(int _value)
    {
        Rpc_ProcessWeatherEffect(_value);
    }

    [ClientRpc]
    public void Rpc_ProcessWeatherEffect(int _value)
    {
        if (_mapVisuals._weatherParticleSystem != null)
        {
            // A value of 1 starts both the weather particles and the weather audio; any other
            // value stops them.
            if (_value == 1) _mapVisuals._weatherParticleSystem.Play();
            else _mapVisuals._weatherParticleSystem.Stop();
        }

        if (_weatherASrc != null)
        {
            if (_value == 1) _weatherASrc.Play();
            else _weatherASrc.Stop();
        }
    }

    [ServerCallback]
    public void Apply_InstanceData()
    {
        // A NULL world time leaves the clock as it is.
        if (_instanceWorldTime != WorldTime.NULL)
            _instanceClockSetting.Init_TimeSetting(_instanceWorldTime);
    }

    public void Update()
    {
        // Server work runs first and the client audio and visuals follow; on a host, both halves
        // run in the same frame.
        if (isServer)
        {
            Handle_CheckHostCameraColliders();
            Handle_InstanceRuntime();
        }

        Handle_AudioSettings();
        Handle_VisualSettings();
    }

    [ServerCallback]
    public void Enable_UnloadAvailability()
    {
        if(_unloadMapIfEmpty)
        {
            _availableToUnload = true;
        }
    }

    [ServerCallback]
    public void Server_BroadcastPeerOnEnter(PeerEnterType _peerEnterType, Player _p)
    {
        // The newcomer gets one message per identity in the list, itself included if it is already
        // listed.
        foreach (NetworkIdentity _id in _peersInInstance)
        {
            _p.Server_SendPeerOnEnter(_peerEnterType, _id);
        }
    }

    [ServerCallback]
    public void SendPeer_ToSpawnPoint(GameObject _peerObject, string _spawnTag)
    {
        // The first spawn point with a matching tag wins and null entries are skipped; with no
        // match, the object keeps its position.
        foreach (SpawnPoint _sp in _instanceSpawnPoints)
        {
            if (_sp == null)
                continue;

            if (_sp._spawnTransformTag == _spawnTag)
            {
                //will set the destination of a object that is passed into here to the spawn tag location
                _peerObject.transform.position = _sp._spawnTransform.transform.position;

                // Players are added to the spawn point's known list; other objects are only moved.
                if(_peerObject.layer == LayerMask.NameToLayer("Player"))
                {
                    _sp._knownPlayers.Add(_peerObject);
                }

                return;
            }else
            {
                continue;
            }
        }
    }

    [ServerCallback]
    public void Handle_InstanceRuntime()
    {
        // Each spawn point receives the full list once per server frame.
        foreach(SpawnPoint _sp in _instanceSpawnPoints)
        {
            _sp.Server_ManageActiveSpawnPoint(_instanceSpawnPoints);
        }

        // a map with a day and night cycle: its clock turns a degree every _dayNightCycleSmooth seconds, and its world
        // time is day from the clock's dawn to its dusk, night otherwise
        if (_dayNightCycleSmooth > 0)
        {
            // Mathf.Repeat wraps at 360: at 2 s per degree, 359.99 plus a 0.04 s frame (0.02
            // degrees) becomes 0.01, and a full day takes 720 s.
            _instanceClockSetting._currentTime = Mathf.Repeat(_instanceClockSetting._currentTime + Time.deltaTime / _dayNightCycleSmooth, 360f);
            _instanceTime = (int)_instanceClockSetting._currentTime;
            _instanceWorldTime = _instanceTime >= _instanceClockSetting._calculatedTime[1] && _instanceTime < _instanceClockSetting._calculatedTime[8] ? WorldTime.DAY : WorldTime.NIGHT;
        }
    }

    [ServerCallback]
    public void Handle_CheckHostCameraColliders()
    {
        // The dot product of the map-to-camera direction with the map's up axis is positive when
        // the main camera is on the up side; the copies are then destroyed, and otherwise they are
        // spawned if none exist.
        bool _isHost = Vector3.Dot((Camera.main.transform.position - transform.position).normalized, transform.up) > 0;

        if(_isHost)
        {
            if (_environmentHostColliders.Count > 0)
            {
                foreach (GameObject _go in _environmentHostColliders)
                {
                    NetworkServer.Destroy(_go);
                }

                _environmentHostColliders.Clear();
            }
        }
        else
        {
            // Spawning adds two entries at once, so this empty check blocks a second set until the
            // copies are destroyed.
            if (_environmentHostColliders.Count <= 0)
                Spawn_HostCameraColliders();
        }
    }

    [ServerCallback]
    public void Spawn_HostCameraColliders()
    {
        // Both the environment group and a terrain collider must be set, or nothing is spawned.
        if (_environmentGroup == null)
            return;

        if (_terrainCollider == null)
            return;

        GameObject _newColliderObj = Instantiate(_environmentGroup.gameObject, transform.position, Quaternion.identity);

        _newColliderObj.transform.localScale = new Vector3(_setEnvironmentScale, _setEnvironmentScale, _setEnvironmentScale);
        // Only the copy's root object moves to the HostCamera layer; setting a layer does not
        // change its children.
        _newColliderObj.layer = LayerMask.NameToLayer("HostCamera");

        Renderer[] _renderers = _newColliderObj.GetComponentsInChildren<Renderer>();

        if(_renderers != null)
        {
            foreach (Renderer _r in _renderers)
            {
                // Renderers with a Camera beneath them are destroyed with their object, and all
                // others are disabled, so the copy draws nothing.
                if(_r.gameObject.GetComponentInChildren<Camera>() != null)
                {
                    Destroy(_r.gameObject);
                    continue;
                }

                _r.enabled = false;
            }
        }

        _newColliderObj.SetActive(true);

        TerrainCollider _newTerrainCollider = Instantiate(_terrainCollider, transform.position, Quaternion.identity);

        if(_newTerrainCollider != null)
        {
            _newTerrainCollider.transform.localScale = new Vector3(_setEnvironmentScale, _setEnvironmentScale, _setEnvironmentScale);
            _newTerrainCollider.gameObject.layer = LayerMask.NameToLayer("HostCamera");
            // The Terrain component is turned off so the copy renders nothing while its collider
            // stays.
            _newTerrainCollider.GetComponent<Terrain>().enabled = false;
            _newTerrainCollider.gameObject.SetActive(true);
        }

        // Both copies are network-spawned with this object's client connection as owner, then
        // tracked and announced so that clients list them too.
        NetworkServer.Spawn(_newColliderObj, connectionToClient);
        NetworkServer.Spawn(_newTerrainCollider.gameObject, connectionToClient);

        _environmentHostColliders.Add(_newColliderObj);
        _environmentHostColliders.Add(_newTerrainCollider.gameObject);

        Rpc_AddToEnvironmentCollider(_newColliderObj);
        Rpc_AddToEnvironmentCollider(_newTerrainCollider.gameObject);
    }

    [ServerCallback]
    public void Destroy_HostCameraColliders()
    {
        foreach(GameObject _go in _environmentHostColliders)
        {
            NetworkServer.Destroy(_go);
        }

        _environmentHostColliders.Clear();
    }

    [ClientCallback]
    public void Handle_AudioSettings()
    {
        if (_directionalLightObj == null)
            return;

        // A map named "NULL" skips all audio handling, as does a map without a directional light.
        if (_mapName == "NULL")
            return;

        //Day / Night Check
        //instance time converted to degrees. 2400 Time = 360 Degrees.
        if (_instanceTime >= 360 || _instanceTime < 0)
        {
            Debug.Log("Instance Time Over 360. _instanceTime is: " + _instanceTime);
            StartCoroutine(Reset_DayNightSmoothing());
            _instanceClockSetting._currentTime = 0;
            _instanceTime = (int)_instanceClockSetting._currentTime;
            return;
        }

        //Day and Night Cycle
        if (_instanceTime >= _instanceClockSetting._calculatedTime[1] && _instanceTime < _instanceClockSetting._calculatedTime[8])
        {
            //Day Cycle

            if (_dayTimeParticles != null)
            {
                foreach (ParticleSystem _p in _dayTimeParticles)
                {
                    _p.Play();
                }
            }

            if(_nightTimeParticles != null)
            {
                foreach (ParticleSystem _p in _nightTimeParticles)
                {
                    _p.Stop();
                }
            }

            if (_nightMusic != null)
                _nightMusic.volume = Mathf.Clamp(_nightMusic.volume - 0.25f * Time.deltaTime, 0, 1);

            if (_daytimeMusic != null)
                _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume + 0.25f * Time.deltaTime, 0, 1);

            // Ambience sources on inactive objects keep their volume.
            foreach (AudioSource _src in _dayAmbience)
            {
                if (!_src.gameObject.activeInHierarchy)
                    continue;

                _src.volume = Mathf.Clamp(_src.volume + 0.25f * Time.deltaTime, 0, 1);
            }

            foreach (AudioSource _src in _nightAmbience)
            {
                if(!_src.gameObject.activeInHierarchy)
                    continue;

                _src.volume = Mathf.Clamp(_src.volume - 0.25f * Time.deltaTime, 0, 1);
            }
        }
        else if (_instanceTime <= _instanceClockSetting._calculatedTime[0] || _instanceTime >= _instanceClockSetting._calculatedTime[9])
        {
            //Night Cycle

            if (_dayTimeParticles != null)
            {
                foreach (ParticleSystem _p in _dayTimeParticles)
                {
                    _p.Stop();
                }
            }

            if (_nightTimeParticles != null)
            {
                foreach (ParticleSystem _p in _nightTimeParticles)
                {
                    _p.Play();
                }
            }

            if (_nightMusic != null)
                _nightMusic.volume = Mathf.Clamp(_nightMusic.volume + 0.25f * Time.deltaTime, 0, 1);

            if (_daytimeMusic != null)
                _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume - 0.25f * Time.deltaTime, 0, 1);

            foreach (AudioSource _src in _dayAmbience)
            {
                if (!_src.gameObject.activeInHierarchy)
                    continue;

                _src.volume = Mathf.Clamp(_src.volume - 0.25f * Time.deltaTime, 0, 1);
            }

            foreach (AudioSource _src in _nightAmbience)
            {
                if (!_src.gameObject.activeInHierarchy)
                    continue;

                _src.volume = Mathf.Clamp(_src.volume + 0.25f * Time.deltaTime, 0, 1);
            }
        }
        else //In-between Day / NightCycle
        {
            // In the transition branch each music track fades at 0.5 per second, twice the steady
            // rate, within its own threshold range and only while its volume can still move that
            // way.
            if ((_instanceTime >= _instanceClockSetting._calculatedTime[1] && _instanceTime <= _instanceClockSetting._calculatedTime[2]) && _nightMusic.volume > 0)
            {
                _nightMusic.volume = Mathf.Clamp(_nightMusic.volume - 0.5f * Time.deltaTime, 0, 1);
            }

            if ((_instanceTime >= _instanceClockSetting._calculatedTime[2] && _instanceTime <= _instanceClockSetting._calculatedTime[8]) && _daytimeMusic.volume < 1)
            {
                _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume + 0.5f * Time.deltaTime, 0, 1);
            }

            if ((_instanceTime >= _instanceClockSetting._calculatedTime[7] && _instanceTime <= _instanceClockSetting._calculatedTime[8]) && _daytimeMusic.volume > 0)
            {
                _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume - 0.5f * Time.deltaTime, 0, 1);
            }

            if ((_instanceTime >= _instanceClockSetting._calculatedTime[8] && _instanceTime <= _instanceClockSetting._calculatedTime[9]) && _nightMusic.volume < 1)
            {
                _nightMusic.volume = Mathf.Clamp(_nightMusic.volume + 0.5f * Time.deltaTime, 0, 1);
            }
        }

        if (_musicStarted)
        {
            // Once music has started, a track plays whenever its volume is above 0 and stops at 0,
            // so the fades above also start and stop playback.
            if (_daytimeMusic.volume <= 0)
            {
                if (_daytimeMusic.isPlaying)
                {
                    _daytimeMusic.Stop();
                }
            }
            else if (_daytimeMusic.volume > 0)
            {
                if (!_daytimeMusic.isPlaying)
                {
                    _daytimeMusic.Play();
                }
            }

            if (_nightMusic.volume <= 0)
            {
                if (_nightMusic.isPlaying)
                {
                    _nightMusic.Stop();
                }
            }
            else if (_nightMusic.volume > 0)
            {
                if (!_nightMusic.isPlaying)
                {
                    _nightMusic.Play();
                }
            }

            if (_nullMusic.volume <= 0)
                _nullMusic.volume = 0;

            // Action music fades the null, day and night tracks at 0.25 per second, along with
            // every cached source whose object name lacks "ENV"; it pauses those cached sources at
            // silence and turns off the reverb zones.
            if (_playActionMusic)
            {
                //nullMusic
                _nullMusic.volume = Mathf.Clamp(_nullMusic.volume - 0.25f * Time.deltaTime, 0, 1);

                //dayTime
                _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume - 0.25f * Time.deltaTime, 0, 1);

                //nightTime
                _nightMusic.volume = Mathf.Clamp(_nightMusic.volume - 0.25f * Time.deltaTime, 0, 1);

                for (int _i = 0; _i < _cachedAudioSources.Length; _i++)
                {
                    AudioSource _src = _cachedAudioSources[_i];

                    if (_src.gameObject.name.Contains("ENV"))
                        continue;

                    _src.volume = Mathf.Clamp(_src.volume - 0.25f * Time.deltaTime, 0, 1);

                    if (_src.volume <= 0)
                        _src.Pause();

                }

                for (int _i = 0; _i < _cachedAudioReverbZones.Length; _i++)
                {
                    AudioReverbZone _src = _cachedAudioReverbZones[_i];
                    _src.gameObject.SetActive(false);
                }
            }
            else
            {
                //nullMusic
                _nullMusic.volume = Mathf.Clamp(_nullMusic.volume + 0.25f * Time.deltaTime, 0, 1);

                //inactionMusic
                if ((_instanceTime >= _instanceClockSetting._calculatedTime[1] && _instanceTime <= _instanceClockSetting._calculatedTime[2]) && _nightMusic.volume > 0)
                {
                    _nightMusic.volume = Mathf.Clamp(_nightMusic.volume - 0.5f * Time.deltaTime, 0, 1);
                }

                if ((_instanceTime >= _instanceClockSetting._calculatedTime[2] && _instanceTime <= _instanceClockSetting._calculatedTime[8]) && _daytimeMusic.volume < 1)
                {
                    _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume + 0.5f * Time.deltaTime, 0, 1);
                }

                if ((_instanceTime >= _instanceClockSetting._calculatedTime[7] && _instanceTime <= _instanceClockSetting._calculatedTime[8]) && _daytimeMusic.volume > 0)
                {
                    _daytimeMusic.volume = Mathf.Clamp(_daytimeMusic.volume - 0.5f * Time.deltaTime, 0, 1);
                }

                if ((_instanceTime >= _instanceClockSetting._calculatedTime[8] && _instanceTime <= _instanceClockSetting._calculatedTime[9]) && _nightMusic.volume < 1)
                {
                    _nightMusic.volume = Mathf.Clamp(_nightMusic.volume + 0.5f * Time.deltaTime, 0, 1);
                }

                for (int _i = 0; _i < _cachedAudioSources.Length; _i++)
                {
                    AudioSource _src = _cachedAudioSources[_i];

                    if (_src.gameObject.name.Contains("ENV"))
                        continue;

                    _src.volume = Mathf.Clamp(_src.volume + 0.25f * Time.deltaTime, 0, 1);
                    _src.UnPause(); // a source paused while the action music played goes on

                    if (_src.volume <= 0)
                        _src.Stop();
                }

                for (int _i = 0; _i < _cachedAudioReverbZones.Length; _i++)
                {
                    AudioReverbZone _src = _cachedAudioReverbZones[_i];
                    _src.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            _musicBeginBuffer += Time.deltaTime;

            // This toggles only once: after _musicStarted turns true the other branch runs, so
            // this point is not reached again.
            if (_musicBeginBuffer >= _timeBeforeMusicStart)
                _musicStarted = !_musicStarted;
        }
    }

    /// <summary>
    /// Keeps _resettingDayNightCycleSmoothing raised for the rest of the frame in which the clock
    /// was reset.
    /// </summary>
    public IEnumerator Reset_DayNightSmoothing()
    {
        _resettingDayNightCycleSmoothing = true;

        yield return new WaitForEndOfFrame();

        _resettingDayNightCycleSmoothing = false;
    }

    [ClientCallback]
    public void Handle_VisualSettings()
    {
        if (_directionalLightObj == null)
            return;

        if (_mapName == "NULL")
            return;

        if(_useOverrideVisuals)
        {
            // Override visuals pin the light to its original rotation, swap in the override set
            // and skip the weather roll.
            _directionalLightObj.transform.rotation = Quaternion.Euler(_originDirectionalLightRotation);

            if(!_mapVisuals.Equals(_setOverrideVisuals))
            {
                _mapVisuals = _setOverrideVisuals;
            }
        }
        else
        {
            if (_isWeatherEnabled)
            {
                if (_currentWeatherIntervalBuffer <= 0)
                {
                    // Integer Random.Range excludes the top value, giving 0..99; only 99 passes
                    // the test, so 1 roll in 100 ends the weather and the other 99 start or keep
                    // it.
                    int _weatherChance = Random.Range(0, 100);

                    if (_weatherChance > 98 && _weatherChance < 100)
                    {
                        //Do Weather End
                        Cmd_ProcessWeatherEffect(0);
                    }
                    else
                    {
                        Cmd_ProcessWeatherEffect(1);
                    }

                    _currentWeatherIntervalBuffer = 30;
                }
            }
        }
        
        //instance time converted to degrees. 2400 Time = 360 Degrees.
        if(_instanceTime >= 360 || _instanceTime < 0)
        {
            StartCoroutine(Reset_DayNightSmoothing());
            _instanceClockSetting._currentTime = 0;
            _instanceTime = (int)_instanceClockSetting._currentTime;
            return;
        }


        // The sky branches form one chain, and each also tests whether the skybox camera object is
        // active, so at most one branch runs per frame.
        if ((_instanceTime >= _instanceClockSetting._calculatedTime[8] || _instanceTime <= _instanceClockSetting._calculatedTime[1]) && _skyboxCamera.gameObject.activeInHierarchy)
        {
            _skyboxCamera.gameObject.SetActive(false);
            _skyboxCamera.forceIntoRenderTexture = false;


        }
        else if ((_instanceTime >= _instanceClockSetting._calculatedTime[5] && _instanceTime <= _instanceClockSetting._calculatedTime[7]) && !_skyboxCamera.gameObject.activeInHierarchy)
        {
            _directionalLightObj.gameObject.SetActive(true);
            _skyboxCamera.forceIntoRenderTexture = true;

            _skyboxCamera.backgroundColor = _mapVisuals._skySolidColor;
            _skyboxCamera.clearFlags = _mapVisuals._skyBackgroundType;

        }
        else if ((_instanceTime <= _instanceClockSetting._calculatedTime[2] || _instanceTime >= _instanceClockSetting._calculatedTime[8]) && _skyboxCamera.gameObject.activeInHierarchy)
        {
            _directionalLightObj.gameObject.SetActive(false);

            _skyboxCamera.backgroundColor = _mapVisuals._skySolidColor;
            _skyboxCamera.clearFlags = _mapVisuals._skyBackgroundType;
        }
        else if ((_instanceTime >= _instanceClockSetting._calculatedTime[2] && _instanceTime <= _instanceClockSetting._calculatedTime[4]) && !_skyboxCamera.gameObject.activeInHierarchy)
        {
            _directionalLightObj.gameObject.SetActive(true);
            _skyboxCamera.gameObject.SetActive(true);
            _skyboxCamera.forceIntoRenderTexture = true;

            _skyboxCamera.clearFlags = CameraClearFlags.Skybox;
            _skyboxCamera.backgroundColor = _mapVisuals._skySolidColor;
        }
        else if ((_instanceTime >= _instanceClockSetting._calculatedTime[4] && _instanceTime <= _instanceClockSetting._calculatedTime[5]) && !_skyboxCamera.gameObject.activeInHierarchy)
        {
            _directionalLightObj.gameObject.SetActive(true);
            _skyboxCamera.gameObject.SetActive(true);
            _skyboxCamera.forceIntoRenderTexture = true;

            _skyboxCamera.backgroundColor = Color.white;

        }
        else if ((_instanceTime >= _instanceClockSetting._calculatedTime[7] && _instanceTime <= _instanceClockSetting._calculatedTime[8]) && !_skyboxCamera.gameObject.activeInHierarchy)
        {
            _directionalLightObj.gameObject.SetActive(true);
            _skyboxCamera.gameObject.SetActive(true);
            _skyboxCamera.forceIntoRenderTexture = true;

            _skyboxCamera.clearFlags = CameraClearFlags.Color;
            _skyboxCamera.backgroundColor = _mapVisuals._skySolidColor;
        }

        // _lightOpacity starts at 0 on every call, so each window gives a fixed temperature, e.g.
        // 3000 + 3 = 3003 between [5] and [7], and 1000 - 0.25 = 999.75 in the first window.
        float _lightOpacity = 0;

        switch (_directionalLightObj.lightmapBakeType)
        {
            case LightmapBakeType.Realtime:
                if ((_instanceTime >= _instanceClockSetting._calculatedTime[8] || _instanceTime <= _instanceClockSetting._calculatedTime[1]))
                {
                    _lightOpacity -= 0.25f;

                    _directionalLightObj.colorTemperature = 1000 + _lightOpacity;
                }
                else if ((_instanceTime >= _instanceClockSetting._calculatedTime[5] && _instanceTime <= _instanceClockSetting._calculatedTime[7]))
                {
                    _lightOpacity = 3;

                    _directionalLightObj.colorTemperature = 3000 + _lightOpacity;
                }
                else if ((_instanceTime <= _instanceClockSetting._calculatedTime[2] || _instanceTime >= _instanceClockSetting._calculatedTime[8]))
                {
                    _lightOpacity -= 0.25f;

                    _directionalLightObj.colorTemperature = 2000 + _lightOpacity;
                }
                else if ((_instanceTime >= _instanceClockSetting._calculatedTime[2] && _instanceTime <= _instanceClockSetting._calculatedTime[4]))
                {
                    _lightOpacity += 1.5f;

                    _directionalLightObj.colorTemperature = 3000 + _lightOpacity;
                }
                else if ((_instanceTime >= _instanceClockSetting._calculatedTime[4] && _instanceTime <= _instanceClockSetting._calculatedTime[5]))
                {
                    _lightOpacity += 1.5f;

                    _directionalLightObj.colorTemperature = 5000 + _lightOpacity;
                }
                else if ((_instanceTime >= _instanceClockSetting._calculatedTime[7] && _instanceTime <= _instanceClockSetting._calculatedTime[8]))
                {
                    _lightOpacity -= 1.5f;

                    _directionalLightObj.colorTemperature = 3500 + _lightOpacity;
                }
                break;
            // Baked lights drift by 0.01 per frame, dimmer in DAY mode and brighter in NIGHT mode,
            // clamped to 0.2..2; from 1.0, DAY mode reaches 0.2 after 80 frames.
            case LightmapBakeType.Baked:
                switch (_mapVisuals._bakeLightMode)
                {
                    case MapInstanceVisuals.BakeLightMode.NONE:
                        break;
                    case MapInstanceVisuals.BakeLightMode.DAY:
                        _directionalLightObj.intensity -= 0.01f;
                        break;
                    case MapInstanceVisuals.BakeLightMode.NIGHT:
                        _directionalLightObj.intensity += 0.01f;
                        break;
                    default:
                        break;
                }

                _directionalLightObj.intensity = Mathf.Clamp(_directionalLightObj.intensity, 0.2f, 2f);
                break;
            case LightmapBakeType.Mixed:
                break;
            default:
                break;
        }
    }

    public void OnDrawGizmos()
    {
        if (_instanceSpawnPoints == null)
            return;

        foreach (SpawnPoint _spawn in _instanceSpawnPoints)
        {
            // A spawn point without a transform ends the drawing, so the points after it in the
            // list are not drawn.
            if (_spawn._spawnTransform == null)
                return;

            // Each spawn point appears as a half-transparent blue box of 1 × 1.25 × 1 units.
            Vector3 _drawBoundsVector = new Vector3(1f, 1.25f, 1f);

            Gizmos.color = new Color(0, 0, 1, 0.5f);
            Gizmos.DrawCube(_spawn._spawnTransform.transform.position, _drawBoundsVector);
        }
    }
}
