/*
 * Runs a wave-based arena on the server. A living player in its trigger starts a session and each
 * wave is spawned through the linked CreepSpawner; kills are counted per wave, and after the last
 * wave the arena is marked completed and its chests appear. A reset timer, refreshed while living
 * players stay inside, ends the session when it runs out and clears the spawner's creeps. The
 * _arenaEnabled SyncVar hook registers the session with the PatternInstanceManager and switches
 * teleports and triggers on the server, and walls and the active effect on clients.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class CreepArena : NetworkBehaviour
{
    [HideInInspector]
    public CreepSpawner _creepSpawnerObject;
    [HideInInspector]
    public PatternInstanceManager _patternInstanceManager;

    [Header("Creep Arena Elements")]
    public ZoneDifficulty _setDifficulty;
    [SerializeField]
    public CreepArenaSlot[] _creepArenaSlots;
    [HideInInspector]
    public CreepArenaSlot _setArenaSlot;

    [Space]
    public bool _oneTimeArena;
    public Dialog _npcMainDialogue;
    public ScriptableLootTable _arenaLootTable;
    public int _setArenaID;
    public int _jumpInArenaID;
    public CreepArena _nextCreepArena;
    public bool _isMythicalRoute;

    [SyncVar]
    public bool _arenaReady;

    [SyncVar(hook = nameof(OnArenaEnabled))]
    public bool _arenaEnabled;

    /// <summary>
    /// Keeps the trigger from starting a new session until a session end clears it.
    /// </summary>
    public bool _arenaCompleted;

    [Header("Net Trigger Events")]
    [SerializeField]
    public TriggerMessage _triggerMessage;
    [SerializeField]
    public NetTrigger[] _triggersToActivate;

    [Header("Runtime")]
    [SyncVar]
    public int _currentWave;
    [SerializeField]
    public float _arenaResetTime;
    [HideInInspector]
    public int _killedCreepsInWave;
    /// <summary>
    /// Seconds before a running arena ends for lack of living players.
    /// </summary>
    public float _currentResetBuffer;
    /// <summary>
    /// Total creeps over every wave of every slot, summed at server start.
    /// </summary>
    public int _maxCreepsToKill;

    [Header("Chests")]
    [SerializeField]
    public ItemDropEntity_Chest[] _creepArenaChests;
    [SerializeField]
    public bool _randomize_activateChests;

    [Header("Colliders")]
    [SerializeField]
    public LerpPosition[] _wallDisplayLerpPositions;
    [SerializeField]
    public Teleporter[] _arenaJoinTeleports;
    /// <summary>
    /// One-second lockout armed when the arena is disabled.
    /// </summary>
    public float _colliderBuffer;

    [Header("Visuals / Audio")]
    [SerializeField]
    public AudioSource _arenaInitAsrc;
    [SerializeField]
    public ParticleSystem _creepArenaActiveEffect;
    [SerializeField]
    public ParticleSystem _initCreepArenaEffect;

    /// <summary>
    /// Needs _setArenaSlot set and _currentWave within its waves, as Server_InitArenaSession leaves
    /// them.
    /// </summary>
    public ScriptableCreep[] Creep_OrderCollection { get { return _setArenaSlot._creepArenaWaves[_currentWave]._creepPool; } }
    /// <summary>
    /// Spawn order as indexes into Creep_OrderCollection, rebuilt by Allocate_CreepOrder.
    /// </summary>
    public List<int> _indexCreepOrderCollection = new List<int>();

    protected override void OnValidate()
    {
        // Inspector edits always put the flag back to false.
        if(_oneTimeArena)
        {
            _oneTimeArena = false;
        }
    }

    public void Awake()
    {
        if(!isClient && !isServer)
            gameObject.SetActive(false);
    }

    public override void OnStartServer()
    {

        if (!isServer)
            return;

        base.OnStartServer();

        _arenaReady = true;

        for(int i = 0; i < _creepArenaSlots.Length; i++)
        {
            if(_creepArenaSlots[i] != null)
            {
                // Every wave's pool length is added, so 2 slots of 3 waves with 4 creeps each add
                // 24 to the current value.
                foreach (CreepArenaWave _wave in _creepArenaSlots[i]._creepArenaWaves)
                _maxCreepsToKill = _maxCreepsToKill + _wave._creepPool.Length;
            }
        }

        Server_InitArenaSession();

        if(_patternInstanceManager == null)
        {
            // The manager is only looked up when the direct parent carries one.
            if(transform.parent.GetComponent<PatternInstanceManager>() != null)
            {
                _patternInstanceManager = GetComponentInParent<PatternInstanceManager>();
            }
        }

        if (_arenaJoinTeleports.Length > 0)
        {
            for (int i = 0; i < _arenaJoinTeleports.Length; i++)
            {
                if (_arenaJoinTeleports[i] != null)
                {

                }
            }
        }
    }

    public void OnArenaEnabled(bool _oldBool, bool _newBool)
    {

        // While the lockout from a previous disable runs, hook changes are ignored on that
        // instance.
        if (_colliderBuffer > 0)
            return;

        if (isServer)
        {
            // Enabling registers the session with the pattern manager; disabling arms the lockout
            // and unregisters it. Both then switch teleports and triggers.
            if (_newBool == true)
            {
                _patternInstanceManager.Server_AddCreepArenaSession(this);
                Server_HandleCreepArenaParams();
            }
            else
            {
                _colliderBuffer = 1;
                _patternInstanceManager.Server_RemoveCreepArenaSession(this);
                Server_HandleCreepArenaParams();
            }
        }

        if (isClient)
        {
            if(_newBool == true)
            {
                // Clients show the active effect while the arena runs and move the walls to match.
                _creepArenaActiveEffect.gameObject.SetActive(true);

                Client_HandleCreepArenaParams();
            }
            else
            {
                _creepArenaActiveEffect.gameObject.SetActive(false);

                Client_HandleCreepArenaParams();
            }
        }
    }

    public void Update()
    {
        if (!isServer && !isClient)
            return;

        if(isServer)
        {
            if (_currentResetBuffer > 0)
            {
                _currentResetBuffer -= Time.deltaTime;

                if (_currentResetBuffer <= 0)
                {
                    _currentResetBuffer = 0;

                    // no living player stayed in the running arena: it resets
                    if (_arenaEnabled)
                        Server_EndCreepArenaSession();
                }
            }

        }

        // The lockout counts down on every networked instance, server and clients alike.
        if (_colliderBuffer > 0)
        {
            _colliderBuffer -= Time.deltaTime;

            if (_colliderBuffer <= 0)
            {
                _colliderBuffer = 0;
            }
        }
    }

    [ClientCallback]
    public void Client_HandleCreepArenaParams()
    {
        if (_arenaEnabled)
        {

            // Walls go to position index 1 while the arena runs and back to 0 otherwise.
            if (_wallDisplayLerpPositions.Length > 0)
            {
                for (int i = 0; i < _wallDisplayLerpPositions.Length; i++)
                {

                    _wallDisplayLerpPositions[i].Apply_PositionIndex(1);
                }
            }
        }
        else
        {
            if (_wallDisplayLerpPositions.Length > 0)
            {
                for (int i = 0; i < _wallDisplayLerpPositions.Length; i++)
                {

                    _wallDisplayLerpPositions[i].Apply_PositionIndex(0);
                }
            }
        }
    }

    [ServerCallback]
    public void Server_HandleCreepArenaParams()
    {
        if (_arenaEnabled)
        {
            // Join teleports are hidden and triggers enabled while a session runs; on end the
            // teleports return and the triggers are disabled.
            for (int i = 0; i < _arenaJoinTeleports.Length; i++)
            {
                if (_arenaJoinTeleports[i] != null)
                {
                    _arenaJoinTeleports[i].gameObject.SetActive(false);
                }
            }

            if(_triggersToActivate.Length > 0)
            {
                for(int i = 0; i < _triggersToActivate.Length; i++)
                {
                    if (_triggersToActivate[i] != null)
                    {                     
                        _triggersToActivate[i].Init_EnableTrigger();
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < _arenaJoinTeleports.Length; i++)
            {
                if (_arenaJoinTeleports[i] != null)
                {
                    _arenaJoinTeleports[i].gameObject.SetActive(true);
                }
            }

            if (_triggersToActivate.Length > 0)
            {
                for (int i = 0; i < _triggersToActivate.Length; i++)
                {
                    if (_triggersToActivate[i] != null)
                    {
                        _triggersToActivate[i].Init_DisableTrigger();
                    }
                }
            }
        }
    }

    [ServerCallback]
     public void Server_InitArenaSession()
    {
        if (!isServer) return;

        _killedCreepsInWave = 0;

        // A 10-second reset window is armed when none is running, so the session ends unless a
        // living player refreshes it.
        if (_currentResetBuffer <= 0)
        {
            _currentResetBuffer = 10;
        }

        // the slot of the arena's difficulty, from its first wave
        _setArenaSlot = System.Array.Find(_creepArenaSlots, _slot => _slot != null && _slot._zoneDifficulty == _setDifficulty) ?? _creepArenaSlots[0];
        // When no slot matches the difficulty the first slot is used, and the session always
        // restarts at wave 0.
        _currentWave = 0;
    }

    // The spawner's creeps of the current wave, in the spawner's order.
    [ServerCallback]
    public void Server_SpawnWave()
    {
        _creepSpawnerObject.Init_CreepArenaSpawnPool();
        _creepSpawnerObject.StartCoroutine(_creepSpawnerObject.Init_SpawnedCreeps(_creepSpawnerObject._spawnInitializeTime));
    }

    // A creep of the running arena died: a cleared wave brings the next, and the last one's end completes the arena and
    // shows its chests (one of them when they are randomized).
    [ServerCallback]
    public void Server_CountWaveKill()
    {
        if (!_arenaEnabled)
            return;

        _killedCreepsInWave++;

        // With 4 creeps in the wave pool, the fourth counted kill clears the wave; which creep
        // died is not checked.
        if (_killedCreepsInWave < Creep_OrderCollection.Length)
            return;

        _killedCreepsInWave = 0;

        if (_currentWave + 1 < _setArenaSlot._creepArenaWaves.Length)
        {
            _currentWave++;
            Server_SpawnWave();
            return;
        }

        _arenaCompleted = true;
        _arenaEnabled = false;

        // -1 makes every chest appear; otherwise only the randomly picked index does.
        int _randomChest = _randomize_activateChests ? Random.Range(0, _creepArenaChests.Length) : -1;
        for (int i = 0; i < _creepArenaChests.Length; i++)
        {
            if (_randomChest < 0 || i == _randomChest)
                _creepArenaChests[i].Appear_Chest();
        }
    }

    [ServerCallback]
    public void Server_EndCreepArenaSession()
    {
        if (!isServer) return;

        _currentWave = 0;
        _killedCreepsInWave = 0;
        _currentResetBuffer = 0;
        _arenaCompleted = false;

        // A one-time arena stays enabled after its session ends, which keeps OnTriggerStay from
        // starting it again.
        if(!_oneTimeArena)
        {
            _arenaEnabled = false;         
        }


        if (_creepSpawnerObject != null)
        {
            _creepSpawnerObject._disableSpawner = false;
        }

        if (_creepSpawnerObject != null && _creepSpawnerObject._spawnedCreeps.Count > 0)
        {
            for (int i = 0; i < _creepSpawnerObject._spawnedCreeps.Count; i++)
            {
                if (_creepSpawnerObject._spawnedCreeps[i] != null)
                {
                    // Each spawned creep's respawn timer is set to 0.1 seconds before the spawner
                    // destroys them all.
                    _creepSpawnerObject._spawnedCreeps[i]._respawnBuffer = 0.1f;
                }
            }

            // the creeps of the run that ended go, for the next run to start from its first wave
            _creepSpawnerObject.Init_DestroyAllSpawnedCreeps();
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (!isServer && !isClient)
            return;

        StatusEntity _entity;
        if(other.gameObject.TryGetComponent<StatusEntity>(out _entity))
        {
            if (isServer)
            {
                if (_entity.isPlayer)
                {
                    if (_entity._isDead)
                    {
                        return;
                    }

                    // a living player keeps the running arena from resetting, and starts a ready one
                    _currentResetBuffer = Mathf.Max(_currentResetBuffer, _arenaResetTime);

                    // Mathf.Max keeps the longer window, so with a reset time of 5 the buffer
                    // stays at 5 or more while a living player is inside. A session starts only
                    // when ready, not running, not completed and outside the lockout, and its
                    // first wave spawns right after _arenaEnabled is set.
                    if (_arenaReady && !_arenaEnabled && !_arenaCompleted && _colliderBuffer <= 0)
                    {
                        Server_InitArenaSession();
                        _arenaEnabled = true;
                        Server_SpawnWave();
                    }

                    // Each player records the pattern manager it joined, so trigger messages go
                    // out once per player per manager.
                    if (_entity._joinedCreepArenas.Contains(_patternInstanceManager))
                    {
                        return;
                    }
                    else
                    {                    
                        _entity._joinedCreepArenas.Add(_patternInstanceManager);                      

                        Init_SendTriggerMessage();
                    }
                }
            }
        }
    }

    [ServerCallback]
    public void Allocate_CreepOrder(CreepSpawnOrder _spawnOrder)
    {
        _indexCreepOrderCollection.Clear();

        // Inserting index i at a chosen position builds the order in one pass. RANDOM picks a
        // position from 0 to i, an inside-out shuffle. REVERSE_ORDER always inserts at the front,
        // so 3 creeps give 0, then 1 0, then 2 1 0. Any other order appends, giving 0 1 2.
        for (int i = 0; i < Creep_OrderCollection.Length; i++)
            _indexCreepOrderCollection.Insert(_spawnOrder == CreepSpawnOrder.RANDOM ? Random.Range(0, i + 1) : _spawnOrder == CreepSpawnOrder.REVERSE_ORDER ? 0 : i, i);
    }

    [ServerCallback]
    public void Init_SendTriggerMessage()
    {
        if (_triggersToActivate.Length > 0)
        {
            for (int i = 0; i < _triggersToActivate.Length; i++)
            {
                if (_triggersToActivate[i] != null)
                {
                    // Each trigger fires its event and then sends its message.
                    _triggersToActivate[i].Init_OnTriggerEvent();
                    _triggersToActivate[i].Init_SendTriggerMessage();
                }
            }
        }
    }
}
