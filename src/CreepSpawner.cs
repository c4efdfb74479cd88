/*
 * Spawns and removes the creeps of one area, with the spawning work done on the server. A spawn
 * run waits _spawnInitializeTime, then instantiates creeps at random flagged child positions, or
 * at an arena's wave positions in the arena's order, and adds them to this spawner's scene and
 * list. CreepSpawn then revives each creep after its death buffer, restoring health and stamina,
 * rolling an elite modifier and clearing aggro. Untimed, arena-free spawners run at Start, on
 * Enable_Spawner or when the first player enters the trigger, while DAY and NIGHT spawners follow
 * the map instance's world time, spawning in their period and clearing outside it. Disable_Spawner
 * and the destroy coroutines remove creeps, and the kill count raises an untimed spawner's respawn
 * chance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;

public class CreepSpawner : NetworkBehaviour
{
    public MapInstance _mapInstance;
    public CreepArena _creepArena;

    [Header("Creep Spawn General Params")]
    [SerializeField] public WorldTime _spawnerWorldTime;
    [SerializeField] public CreepSpawnOrder _spawnOrderType;

    [Space]
    public ScriptableCreep _creepToSpawn;
    [SerializeField] public StatModifierSlot[] _creepModifierSlots;
    public CreepSpawner[] _linkedSpawners;
    /// <summary>
    /// Number of creeps each non-arena spawn run creates; the value is fixed when the run's delay
    /// ends.
    /// </summary>
    [Space][Range(1, 12)] public int _creepCount;
    [Range(0.001f, 1f)] public float _chanceToRespawn;
    /// <summary>
    /// The inspector chance captured at Awake; kill growth is always added to this value, never
    /// compounded.
    /// </summary>
    public float _originChanceToRespawn;
    [Tooltip("Shuts off respawning for this creep spawner, until otherwise re-activated by a net trigger object.")]
    public bool _preventRespawning;
    [Tooltip("Prevents the spawner from increasing the respawn chance in response to the overall kill count accumulation by players killing creeps.")]
    public bool _preventChanceGrowth;

    [Header("Creep Spawner Behavior")]
    public float _spawnInitializeTime;
    public float _destroyInitializeTime;

    [Space]
    [Tooltip("Resets all aggroed creeps if the spawner radius player count is <= 0. This will teleport them back and reset all their stat values.")]
    public bool _resetAggroedCreepsIfEmptyRadius;
    [Tooltip("Force deletion of aggroed creeps while the spawner deletes the spawned creep pool rather than waiting for them to die.")]
    public bool _forceDeleteAggroedCreeps;
    [Tooltip("Turns off any wandering behavior on creeps, regardless if they are set to wander by their scriptable object data.")]
    public bool _suppressWandererBehavior;
    [Tooltip("Any spawning creep will aggro any player within the spawners radius. Does not affect creeps that have already been spawned. (Always enabled if a creep arena is tied to it.)")]
    public bool _aggroOnSpawn;
    [Tooltip("Any currently spawned creep will aggro any player within the spawners radius. (Always enabled if a creep arena is tied to it.)")]
    public bool _aggroWithinRadius;
    [Tooltip("Any creep who leaves the spawner radius will be re-positioned in the center of the spawner. (Always enabled if a creep arena is tied to it.)")]
    public bool _repositionIfCreepLeavesRadius;
    
    [Header("Network Trigger")]
    public NetTrigger _deathCounterTrigger;
    
    [Header("Patrol Nodes")]
    [SerializeField] public Transform[] _pathFindNodes;
    [SerializeField] public float _timeBetweenNodes;
    public bool _ignoreNodesAtStart;

    [Header("Runtime")]
    public int _currentKillCount;
    /// <summary>
    /// Set by Disable_Spawner; it blocks spawns started by the trigger and makes a finished spawn
    /// run re-apply the disable every second.
    /// </summary>
    public bool _disableSpawner;

    [Space]
    public List<Creep> _spawnedCreeps;
    public List<Player> _playersWithinSpawnerRadius;
    public List<Creep> _creepsWithinSpawnerRadius;
    /// <summary>
    /// True from the start of a run's delay until its creeps exist, so the day/night and trigger
    /// checks don't start a second run.
    /// </summary>
    public bool _isSpawningCreeps;
    public bool _isDestroyingCreeps;

    [Header("Spawn Point Generation (Editor Only)")]
    [SerializeField] public int _spawnPositionsToGenerate;
    [SerializeField] [Range(1, 300)] public float _spawnGeneratorRadius;

    [SerializeField] public Transform[] _spawnPositions;

    [Tooltip("Allocates all spawn positions for the creep spawner. Detects the positions with the correct component attached to them.")]
    [SerializeField] public bool _allocateOnStart;
    public int _currentSpawnIndex;
    /// <summary>
    /// Each read rolls and stores a new random index into _spawnPositions, so two reads can differ;
    /// writes are ignored. With no positions the index is 0.
    /// </summary>
    public int CurrentSpawnIndex
    {
        get
        {
            _currentSpawnIndex = Random.Range(0, _spawnPositions.Length);

            return _currentSpawnIndex;
        }

        set
        {
            return;
        }
    }

    protected override void OnValidate()
    {
        // Validate base creep.
        if (_creepToSpawn != null)
        {
        }
    }

    /// <summary>
    /// Editor helper that makes one child per position to generate, each offset from the spawner by
    /// a random amount between 0 and the radius on every axis, so the points fill a cube on the
    /// positive side of the spawner rather than a sphere around it.
    /// </summary>
    [ContextMenu("Generate Spawn Locations")]
    public void Generate_SpawnLocations()
    {
        Vector3 _spawnerPos = this.transform.position;

        // room for each position to generate; any held beyond them are kept
        if (_spawnPositions.Length < _spawnPositionsToGenerate)
            System.Array.Resize(ref _spawnPositions, _spawnPositionsToGenerate);

        for (int i = 0; i < _spawnPositionsToGenerate; i++)
        {
            Vector3 _locRandom;
            float _x, _y, _z;

            _x = Random.Range(float.Epsilon, _spawnGeneratorRadius);
            _y = Random.Range(float.Epsilon, _spawnGeneratorRadius);
            _z = Random.Range(float.Epsilon, _spawnGeneratorRadius);

            _locRandom = new Vector3(_spawnerPos.x + _x, _spawnerPos.y + _y, _spawnerPos.z + _z);

            // These objects carry no CreepSpawnFlag, which Init_SpawnLocations requires of a
            // position at Start.
            GameObject _spawnObj = new GameObject();
            // Names are padded with 0 only below 9: i of 3 gives CreepSpawnPos_03, 9 gives
            // CreepSpawnPos_9 and 12 gives CreepSpawnPos_12.
            _spawnObj.name = "CreepSpawnPos_0" + i;
            _spawnPositions[i] = _spawnObj.transform;
            _spawnPositions[i].SetParent(this.transform);
            _spawnPositions[i].position = _locRandom;

            if (i >= 9)
            {
                _spawnObj.name = "CreepSpawnPos_" + i;
            }
        }
    }

    /// <summary>
    /// Runs synchronously up to its one yield, so _spawnPositions has already been replaced when
    /// Start goes on to spawn.
    /// </summary>
    public IEnumerator Init_SpawnLocations()
    {
        // Procedural, allocate spawn locations based on children of spawner.
        
        List<Transform> _childrenBuff = new List<Transform>();

        // Foreach over a Transform visits only direct children, in hierarchy order; those with a
        // CreepSpawnFlag become the positions.
        foreach (Transform _child in this.transform)
        {
            if (_child.GetComponent<CreepSpawnFlag>())
            {
                _childrenBuff.Add(_child);
            }
        }

        _spawnPositions = _childrenBuff.ToArray();

        yield return new WaitForEndOfFrame();
    }

    [ContextMenu("Allocate Spawn Locations")]
    public void Allocate_SpawnLocations()
    {
        Debug.LogError("If called in GameWorld scene, spawn positions are already allocated. If called in spawner object manually, double check spawn locations are correct for spawner!");
    }

    [ContextMenu("Randomize Spawn Rotations")]
    public void Randomize_SpawnRotations()
    {
        for (int i = 0; i < _spawnPositions.Length; i++)
        {
            Quaternion _rotRandom;
            float _rx, _ry, _rz;

            // Random angles on all three axes can tip the points over rather than just turn them,
            // and spawned creeps copy these rotations.
            _rx = Random.Range(float.Epsilon, 360f);
            _ry = Random.Range(float.Epsilon, 360f);
            _rz = Random.Range(float.Epsilon, 360f);

            _rotRandom = Quaternion.Euler(_rx, _ry, _rz);

            _spawnPositions[i].rotation = _rotRandom;
        }
    }

    [ContextMenu("Reset Spawn Rotations")]
    public void Reset_SpawnRotations()
    {
        for (int i = 0; i < _spawnPositions.Length; i++)
        {
            _spawnPositions[i].localRotation = Quaternion.identity;
        }
    }

    public void Awake()
    {
        _originChanceToRespawn = _chanceToRespawn;
    }

    public void Start()
    {
        // Positions load first, since the arena pool and spawning below both read them.
        StartCoroutine("Init_SpawnLocations");

        // Only untimed spawners start here; Init_CreepArenaSpawnPool and Start_EnemySpawns are
        // server callbacks, so clients skip them.
        if (_spawnerWorldTime == WorldTime.NULL)
        {
            Init_CreepArenaSpawnPool();
            Start_EnemySpawns();
        }
    }

    [ServerCallback]
    public void Start_EnemySpawns()
    {
        // Spawners tied to an arena don't spawn here.
        if (_creepArena == null)
        {
            StartCoroutine(Init_SpawnedCreeps(_spawnInitializeTime));
        }
    }

    public void Update()
    {
        if (isServer)
        {
            switch (_spawnerWorldTime)
            {
                case WorldTime.DAY:
                case WorldTime.NIGHT:
                    Server_DayNightSpawnBehavior();
                    break;
            }

            if (!_preventChanceGrowth)
            {
                Server_SpawnChanceRate();
            }
        }
    }

    [ServerCallback]
    public void Server_DayNightSpawnBehavior()
    {
        // True while a run is pending or any creep remains, so a timed spawner won't start another
        // run until it is clear.
        bool _antiSpawnInit = _isSpawningCreeps == true || _spawnedCreeps.Count > 0;

        switch (_spawnerWorldTime)
        {
            // A DAY spawner spawns when the instance turns to day and clears its creeps at night;
            // a NIGHT spawner works the other way round.
            case WorldTime.DAY:

                if (_mapInstance._instanceWorldTime == WorldTime.DAY && _antiSpawnInit == false)
                {
                    StartCoroutine(Init_SpawnedCreeps(_spawnInitializeTime));
                }

                if (_mapInstance._instanceWorldTime == WorldTime.NIGHT && _antiSpawnInit == true)
                {
                    Init_DestroyAllSpawnedCreeps();
                }

                break;

            case WorldTime.NIGHT:

                if (_mapInstance._instanceWorldTime == WorldTime.NIGHT && _antiSpawnInit == false)
                {
                    StartCoroutine(Init_SpawnedCreeps(_spawnInitializeTime));
                } else if (_mapInstance._instanceWorldTime == WorldTime.DAY && _antiSpawnInit == true)
                    {
                        Init_DestroyAllSpawnedCreeps();
                    }
                
                break;
        }
    }

    [ServerCallback]
    public void Server_SpawnChanceRate()
    {
        switch (_spawnerWorldTime)
        {
            case WorldTime.NULL:
                float _killCount = Mathf.Clamp(_currentKillCount, 0, float.MaxValue);
                // Growth is 2.75 per 100000 for each kill, on top of the original chance: an
                // origin of 0.05 with 400 kills gives 0.05 + 0.011 = 0.061. The kill clamp treats
                // a negative count as 0.
                _chanceToRespawn = ((_killCount * 2.75f) / 100000f) + _originChanceToRespawn;
                break;

            default:
                // Timed spawners return before the clamp, leaving their chance as it is.
                return;
        }

        // Clamped to 0..1, so an origin of 0.05 reaches 1 at about 34546 kills.
        _chanceToRespawn = Mathf.Clamp(_chanceToRespawn, 0f, 1f);
    }

    [ServerCallback]
    public void Enable_Spawner()
    {
        _disableSpawner = false;

        // Only an untimed, arena-free spawner with no creeps starts a run here.
        if (_spawnerWorldTime == WorldTime.NULL && !_spawnedCreeps.Any() && _creepArena == null)
        {
            StartCoroutine(Init_SpawnedCreeps(_spawnInitializeTime));
        }
    }

    [ServerCallback]
    public void Disable_Spawner()
    {
        _disableSpawner = true;

        // Force-delete and timed spawners remove every creep; the others remove only unaggroed
        // creeps and keep the rest.
        if (_forceDeleteAggroedCreeps || _spawnerWorldTime != WorldTime.NULL)
        {
            // Spawner is set to always respawn, regardless if aggroed or not. *OR* instance is offline. No need to check for aggro.

            Init_DestroyAllSpawnedCreeps();
        } else
        {
            // Spawner will only respawn a creep if it isn't aggroed. Wait for creeps to respawn / trigger a delve reset if enabled.

            foreach (Creep _creepObj in _spawnedCreeps.ToList())
            {
                // ToList iterates a copy, because Destroy_SingleCreep removes from _spawnedCreeps
                // during the loop.
                if (_creepObj._aggroedNetObj == null)
                {
                    Destroy_SingleCreep(_creepObj.gameObject);
                }
            }
        }
    }

    [ServerCallback]
    public void Init_CreepArenaSpawnPool()
    {
        // Needs spawn positions. Registers this spawner on the arena, then has the arena order its
        // creeps by _spawnOrderType.
        if (_creepArena != null && _spawnPositions.Length > 0)
        {
            _creepArena._creepSpawnerObject = this;
            _creepArena.Allocate_CreepOrder(_spawnOrderType);
        }
    }

    [ServerCallback]
    public IEnumerator Init_SpawnedCreeps(float _timeBeforeSpawnInit)
    {
        // Ends before the spawning flag is set when there is nothing to spawn.
        if (_creepCount <= 0 || _creepToSpawn == null)
        {
            yield break;
        }

        _isSpawningCreeps = true;
        // The flag goes up before the delay so that checks made while waiting don't start another
        // run.
        yield return new WaitForSeconds(_timeBeforeSpawnInit);

        int _creepCount_buffer = _creepCount;

        if (_creepArena == null)
        {
            for (int i = 0; i < _creepCount_buffer; i++)
            {
                Server_NewCreepObject();
            }
        } else
        {
            // Arena runs spawn one creep per order entry, with the index list choosing both the
            // asset and the wave spawn position; the list must hold at least as many indexes as
            // there are entries.
            int _creepSpawnTotal = _creepArena.Creep_OrderCollection.Length;
            System.Collections.Generic.List<int> _creepSpawnIndexes = _creepArena._indexCreepOrderCollection;

            // Spawn based of creep arena orders.
            for (int i = 0; i < _creepSpawnTotal; i++)
            {
                int _creepIndex = _creepSpawnIndexes[i];

                // a new creep of the wave's pool, at the wave's spawn position
                Transform[] _wavePositions = _creepArena._setArenaSlot._creepArenaWaves[_creepArena._currentWave]._waveSpawnPositions;
                // Positions wrap by modulo: index 5 with 3 wave positions uses position 2.
                Server_NewCreepObject(_creepArena.Creep_OrderCollection[_creepIndex], _wavePositions[_creepIndex % _wavePositions.Length]);
            }
        }
        _isSpawningCreeps = false;

        // A spawner disabled during the run keeps re-applying Disable_Spawner every second, so
        // creeps that drop their aggro later are removed too.
        while (_disableSpawner)
        {
            Disable_Spawner();

            yield return new WaitForSeconds(1f);
        }
    }
    
    [ServerCallback]
    public void Server_NewCreepObject(ScriptableCreep _creepAsset = null, Transform _spawnPosition = null)
    {
        // A random index is rolled even when a position is passed in. Without one, the randomly
        // chosen child position is used, so several creeps may share a position.
        int _spawnPosIndex = CurrentSpawnIndex;
        _spawnPosition = _spawnPosition ?? _spawnPositions[_spawnPosIndex];
        GameObject _creepObj = GameObject.Instantiate((_creepAsset ?? _creepToSpawn)._creepObject);
        _creepObj.transform.position = _spawnPosition.position;
        _creepObj.transform.rotation = _spawnPosition.rotation;
        // The creep joins this spawner's scene rather than the active one.
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(_creepObj, gameObject.scene);

        Set_CreepSpawnPosition(_spawnPosition);

        Creep _creep = _creepObj.GetComponent<Creep>();
        _creep._parentCreepSpawner = this;
        _spawnedCreeps.Add(_creep);

        // The creep isn't live yet; CreepSpawn revives it after its death buffer.
        Init_CreepSpawn(_creep);
    }

    /// <summary>
    /// Matches a creep whose own transform was passed and moves that creep there; any other
    /// transform is reparented under this spawner, including arena wave positions.
    /// </summary>
    [ServerCallback]
    public void Set_CreepSpawnPosition(Transform _spawnPosition)
    {
        for (int i = 0; i < _spawnedCreeps.Count; i++)
        {
            // Teleport creep to new spawn position if its already been created. (Eg, if the spawner has been completely destroyed and returns into the instance.)
            if (_spawnedCreeps[i].transform == _spawnPosition.transform)
            {
                Creep _targetCreep = _spawnedCreeps[i];

                _targetCreep.transform.position = _spawnPosition.transform.position;
                _targetCreep.transform.rotation = _spawnPosition.transform.rotation;

                return;
            }
        }

        _spawnPosition.SetParent(this.transform);
    }

    [ServerCallback]
    public void Init_CreepSpawn(Creep _baseCreepObj)
    {
        StartCoroutine(CreepSpawn(_baseCreepObj));
    }

    [ServerCallback]
    public IEnumerator CreepSpawn(Creep _baseCreepObj)
    {
        // A 2 s death buffer means a 2.5 s wait before the creep is revived.
        float _respawnTime = _baseCreepObj._deathBuffer + 0.5f;   // If re-spawning baseCreep, creep unspawn timer can block code from going forward.

        yield return new WaitForSeconds(_respawnTime);

        _baseCreepObj.SetNetworkComponents(true);

        // the spawner's modifier slots roll for an elite, the first slot that hits
        StatModifierSlot _eliteSlot = System.Array.Find(_creepModifierSlots, _slot => Random.value < _slot._modifierChance);
        // Each slot rolls in order and the first hit wins: with chances of 0.1 then 0.5, the
        // second slot is picked with probability 0.9 × 0.5 = 0.45. With no hit, no slot's tag is
        // used.
        _baseCreepObj._statModifierTag = _eliteSlot != null ? _eliteSlot._equipModifierTag : "";

        _baseCreepObj._statusEntity._currentHealth = _baseCreepObj._statusEntity._maxHealth;
        _baseCreepObj._statusEntity.Restore_CreatureStamina(-1);

        // The condition turns ACTIVE only after health and stamina are restored; aggro and threat
        // are then cleared so the revived creep starts without a target.
        _baseCreepObj._currentCreepCondition = CreepCondition.ACTIVE;

        _baseCreepObj.Reset_AggroParameters();
        _baseCreepObj._creepThreatSlots.Clear();
    }

    [ServerCallback]
    public void Destroy_SingleCreep(GameObject _creepObject)
    {
        // The creep leaves the list at once, but its object is deleted only after
        // _destroyInitializeTime.
        _spawnedCreeps.Remove(_creepObject.GetComponent<Creep>());

        StartCoroutine(_creepObject.GetComponent<Creep>().DeleteEntityObject(_destroyInitializeTime));
    }

    [ServerCallback]
    public void Init_DestroyAllSpawnedCreeps()
    {
        StartCoroutine("Destroy_AllSpawnedCreeps");
    }

    [ServerCallback]
    public IEnumerator Destroy_AllSpawnedCreeps()
    {
        _isDestroyingCreeps = true;
        yield return new WaitForSeconds(_destroyInitializeTime);

        // The copy is taken after the delay, so creeps spawned while waiting are unspawned too.
        List<Creep> _copyCreeps_buffer = new List<Creep>();
        _copyCreeps_buffer.AddRange(_spawnedCreeps);

        for (int i = 0; i < _copyCreeps_buffer.Count; i++)
        {
            Creep _baseCreepObj = _copyCreeps_buffer[i];
            _baseCreepObj.OnUnspawn(true);
        }

        _isDestroyingCreeps = false;
    }

    public void OnTriggerStay(Collider other)
    {
        Player _playerObj = other.GetComponentInParent<Player>();

        // Only the first player seen while the list is empty can start a run, and only for an
        // untimed, enabled, arena-free spawner with no creeps and no run pending.
        if (_playersWithinSpawnerRadius.Count <= 0 && _playerObj != null)
        {
            if (_spawnerWorldTime == WorldTime.NULL && _spawnedCreeps.Count <= 0 && !_isSpawningCreeps && !_disableSpawner && _creepArena == null)
            {
                StartCoroutine(Init_SpawnedCreeps(_spawnInitializeTime));
            }
        }

        // a player within the spawner's radius is listed while it stays
        if (_playerObj != null && !_playersWithinSpawnerRadius.Contains(_playerObj))
            _playersWithinSpawnerRadius.Add(_playerObj);
    }

    public void OnTriggerExit(Collider other)
    {
        Player _playerObj = other.GetComponentInParent<Player>();
        _playersWithinSpawnerRadius.Remove(_playerObj);

        if (_playersWithinSpawnerRadius.Count <= 0 && _playerObj != null)
        {
            // When the last player leaves, reset and force-delete spawners clear every creep; if
            // players remain, dead or disconnecting ones are pruned from the list.
            if (_resetAggroedCreepsIfEmptyRadius || _forceDeleteAggroedCreeps)
            {
                Init_DestroyAllSpawnedCreeps();
            }
        } else if (_playersWithinSpawnerRadius.Count > 0)
        {
            Iterate_SpawnerRadiusPlayerList();
        }
    }

    [ServerCallback]
    public void Iterate_SpawnerRadiusPlayerList()
    {
        if (_playersWithinSpawnerRadius.Count > 0)
        {
            for (int i = 0; i < _playersWithinSpawnerRadius.Count; i++)
            {
                Player _player = _playersWithinSpawnerRadius[i];

                if (_player.isDisconnecting || _player.isDead)
                {
                    _playersWithinSpawnerRadius.Remove(_player);
                }
            }
        }
    }

    [ServerCallback]
    public void Callback_RespawnCreep(Creep _creepObject)
    {
        // Revives an existing creep through CreepSpawn, with the same death-buffer delay.
        StartCoroutine(CreepSpawn(_creepObject));
    }

    [ClientRpc]
    public void Rpc_InitUnspawnEffect(Vector3 _setPosition, float _time, Creep _creepObj)
    {
        // Hides the creep on each client at once; Init_UnspawnEffect receives the position after
        // _time seconds.
        _creepObj.gameObject.SetActive(false);

        StartCoroutine(Init_UnspawnEffect_Timed(_setPosition, _time, _creepObj));
    }

    public IEnumerator Init_UnspawnEffect_Timed(Vector3 _setPosition, float _time, Creep _creepObj)
    {
        yield return new WaitForSeconds(_time);

        Init_UnspawnEffect(_setPosition);
    }

    [ClientCallback]
    public void Init_UnspawnEffect(Vector3 _setPosition)
    {
        return;
    }
}
