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

    [SyncVar]
    public bool _arenaReady;

    [SyncVar(hook = nameof(OnArenaEnabled))]
    public bool _arenaEnabled;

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
    public float _currentResetBuffer;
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
    public float _colliderBuffer;

    [Header("Visuals / Audio")]
    [SerializeField]
    public AudioSource _arenaInitAsrc;
    [SerializeField]
    public ParticleSystem _creepArenaActiveEffect;
    [SerializeField]
    public ParticleSystem _initCreepArenaEffect;

    public override void OnValidate()
    {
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
                _creepArenaSlots[i]._parentArena = this;
                _maxCreepsToKill = _maxCreepsToKill + _creepArenaSlots[i]._initialCreepsToSpawn;
            }
        }

        if(_patternInstanceManager == null)
        {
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
                    _arenaJoinTeleports[i]._teleportableObject._statusEntity._joinedCreepArenas.Add(_patternInstanceManager);
                }
            }
        }
    }

    public void OnArenaEnabled(bool _oldBool, bool _newBool)
    {

        if (_colliderBuffer > 0)
            return;

        if (isServer)
        {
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
                }
            }

        }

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

            if (_wallDisplayLerpPositions.Length > 0)
            {
                for (int i = 0; i < _wallDisplayLerpPositions.Length; i++)
                {

                    _wallDisplayLerpPositions[i].Init_LerpPositionToPoint();
                }
            }
        }
        else
        {
            if (_wallDisplayLerpPositions.Length > 0)
            {
                for (int i = 0; i < _wallDisplayLerpPositions.Length; i++)
                {

                    _wallDisplayLerpPositions[i].Init_LerpPositionBackToStart();
                }
            }
        }
    }

    [ServerCallback]
    public void Server_HandleCreepArenaParams()
    {
        if (_arenaEnabled)
        {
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
                        _triggersToActivate[i].Init_ToggleTrigger(true, _triggerMessage);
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
                        _triggersToActivate[i].Init_ToggleTrigger(false, _triggerMessage);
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

        if (_currentResetBuffer <= 0)
        {
            _currentResetBuffer = 10;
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

        if(!_oneTimeArena)
        {
            _arenaEnabled = false;         
        }


        if (_creepSpawnerObject != null)
        {
            _creepSpawnerObject._isArenaReady = true;
            _creepSpawnerObject._spawnerAwareness.gameObject.SetActive(true);
        }

        if (_creepSpawnerObject != null && _creepSpawnerObject._cachedCreepList.Count > 0)
        {
            for (int i = 0; i < _creepSpawnerObject._cachedCreepList.Count; i++)
            {
                if (_creepSpawnerObject._cachedCreepList[i]._container != null)
                {
                    _creepSpawnerObject._cachedCreepList[i]._container._respawnBuffer = 0.1f;
                }
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (!isServer && !isClient)
            return;

        TeleportableObject teleportableObject;
        if(other.gameObject.TryGetComponent<TeleportableObject>(out teleportableObject))
        {
            if (isServer)
            {
                if (teleportableObject._teleportableType == TeleportableType.isPlayer)
                {
                    if (teleportableObject._statusEntity._isDead)
                    {
                        return;
                    }

                    if (teleportableObject._statusEntity._joinedCreepArenas.Contains(_patternInstanceManager))
                    {
                        return;
                    }
                    else
                    {                    
                        teleportableObject._statusEntity._joinedCreepArenas.Add(_patternInstanceManager);                      

                        Init_SendTriggerMessage();
                    }
                }
            }
        }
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
                    _triggersToActivate[i].ServerTrigger(_triggerMessage);
                }
            }
        }
    }
}
