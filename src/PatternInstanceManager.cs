using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class PatternInstanceManager : NetworkBehaviour
{
    public MapInstance _mapInstance;
    
    [Header("Pattern Parameters")]
    [SyncVar] public PartyObjectBehavior _instanceParty;
    [SyncVar] public int _instancePatternID; // <-- Runtime pattern selected for this instance.
    [SyncVar] public ZoneDifficulty _setDungeonDifficulty; // <-- Runtime difficulty engaged in for this instance.
    [SyncVar] public bool _allArenasBeaten; // <-- Returns TRUE when the final arena is beaten.
    [SyncVar] public bool _isBossEngaged; // <-- Returns whether the boss has been engaged, but not dead yet
    [SyncVar] public bool _isBossDefeated; // <-- Returns whether the boss has been DEFEATED, but not despawned yet
    [Space(10f)]
    [HideInInspector] public InstancePattern _setInstancePattern; // <-- Runtime pattern selected for this instance.
    public InstancePattern[] _instancePatterns; // <-- Available dungeon patterns to generate for the instance.
    public ScriptableLootTable[] _difficultyChestLootTables; // <-- Stored to narrow the Dungeon loot to question.
    public ScriptableLootTable[] _difficultyBreakableLootTables; // <-- Stored to narrow the Dungeon loot to question.
    [Space(10f)]
    [SyncVar] public bool _generatingPattern; // <-- Returns TRUE when instance is finished generating the selected pattern.
    private bool _isSettingPattern; // <-- Exclusive to this script, to assist in setting pattern staging.
    private bool _hostIterateObjects; // <-- Iterate the LocalPlayer Client seeking out NetTriggers wishing to be destroyed
    
    [Header("Instance Boss")]
    [HideInInspector] public GameObject _normalBossLightOverride; // <-- Magical code that is based on the players difficulty choice to override the manner in which the lights are painted (this include Skybox color, sun intensity, etc).
    [HideInInspector] public GameObject _hardBossLightOverride; // <-- "
    [HideInInspector] public BossRoomTeleporter _bossRoomTeleporter; // <-- Teleporter located in the bossRoom.
    
    [Space(10f)]
    [HideInInspector] public CreepSpawner _bossSpawner; // <-- Enabled when engaging the final boss.
    public CreepSpawner _normalBossSpawner; // <-- Set Boss spawner for desired difficulty.
    public CreepSpawner _hardBossSpawner; // <-- Set Boss spawner for desired difficulty.

    [Space(10f)]
    [HideInInspector] public ItemDropEntity_Chest _bossLootChest; // <-!!-> ItemDropEntity_Chest script!!!!!
    public ScriptableLootTable _normalBossLootTable; // <-- Boss Chest with RareTables
    public ScriptableLootTable _hardBossLootTable; // <-- Boss Chest with EpicTables

    [Space(10f)]
    public List<CreepArena> _setInstanceCreepArenas;
    public readonly List<CreepArena> _activeCreepArenas = new List<CreepArena>();

    [Header("Interface")]
    [SerializeField] private GameObject _minimapDeathSpotIcon;

    [Header("Dungeon Parameters")]
    [SyncVar(hook = nameof(On_DungeonKeyChange))] public int _dungeonKeysAquired; // <-- Tallied when player grabs a dungeon key.
    public int _dungeonKeysRequired;
    public bool _disableDungeonMultiplayerLock;

    [Header("Instance Music")]
    public AudioSource _muAmbienceSrc;
    public AudioSource _muActionSrc;
    public AudioSource _muBossSrc;
    public AudioClip _clearMusic;

#region Unet
    public void Awake() 
    {
        _setInstanceCreepArenas = new List<CreepArena>();
    }

    protected override void OnValidate() 
    {
        // Check for equal length of difficulty loot Tables
        if (_difficultyChestLootTables.Length != _difficultyBreakableLootTables.Length) 
        {
            Debug.LogWarning($"FATAL ERROR: Pattern: [ {name} ] is missing directives: [ Chest & BreakableArrays ] on [ {transform.name} ] in object [ PatternInstanceManager ] in scene [ {gameObject.scene} ]");
        }

        // Request Dummy Data
        if (_instancePatterns.Length == 0) 
        {
            InstancePattern iPattern = new InstancePattern();
            _instancePatterns = new InstancePattern[System.Enum.GetNames(typeof(ZoneDifficulty)).Length];
            _difficultyBreakableLootTables = new ScriptableLootTable[System.Enum.GetNames(typeof(ZoneDifficulty)).Length];
            _difficultyChestLootTables = new ScriptableLootTable[System.Enum.GetNames(typeof(ZoneDifficulty)).Length];
        
            for (int i = 0; i < _instancePatterns.Length; ++i)
            { 
                _instancePatterns[i] = iPattern;
                _difficultyChestLootTables[i] = null;
                _difficultyBreakableLootTables[i] = null;
            }
        }
    }

    [ContextMenu("Allocate Pattern Data")]
    public void Allocate_PatternData() 
    {
        OnValidate();
    }

    public void On_DungeonKeyChange(int _old, int _new) {}

    [ServerCallback]
    public void Server_AddCreepArenaSession(CreepArena _arena)
    {
        if (!_activeCreepArenas.Contains(_arena))
            _activeCreepArenas.Add(_arena);
    }

    [ServerCallback]
    public void Server_RemoveCreepArenaSession(CreepArena _arena)
    {
        _activeCreepArenas.Remove(_arena);
        _allArenasBeaten = _setInstanceCreepArenas.TrueForAll(_a => _a._arenaCompleted);
        _bossRoomTeleporter.Invoke_PortalRuntime();
    }

    public override void OnStartServer()
    {
        // Init Boss Room Teleporter (Only on Server)
        _bossRoomTeleporter.Invoke_PortalRuntime();

        StartCoroutine(Server_InitPatterns());
    }

    public override void OnStartClient()
    {
        // Magically declare this to the local playerNetMap.
        _mapInstance._patternInstance = this;

        _minimapDeathSpotIcon.SetActive(false);
        _muActionSrc.clip = _mapInstance._actionMusic.clip;
    }

    public void Update() 
    {
        if (isServer)
        {
            if (_setInstancePattern != null)
            {
                if (!_isSettingPattern && !_generatingPattern)
                    StartCoroutine(Init_SetPattern());
            }

            Server_IterateHostObjects();
        }
    }

    [ServerCallback]
    public void Server_IterateHostObjects() 
    {
        if (_hostIterateObjects) 
        {
            _hostIterateObjects = false;

            var netTriggers = FindObjectsOfType<NetTrigger>();
            { 
                foreach (var nt in netTriggers)
                    NetworkServer.UnSpawn(nt.gameObject);
            }
        }
    }

    [ServerCallback]
    public IEnumerator Server_InitPatterns() 
    {
        // Wait for local controller to initialize
        yield return null;

        // the instance takes the difficulty of the first player in it
        yield return new WaitUntil(() => _mapInstance._peersInInstance.Count > 0);
        _setDungeonDifficulty = _mapInstance._peersInInstance[0].GetComponent<StatusEntity>()._netZoneDifficulty;

        _isSettingPattern = true;

        // one of the patterns becomes the instance's: its container shows, the others go, and its arenas are spawned
        _instancePatternID = Random.Range(0, _instancePatterns.Length);
        for (int i = 0; i < _instancePatterns.Length; ++i)
            _instancePatterns[i]._patternContainerObject.SetActive(i == _instancePatternID);
        Iterate_InstancePattern(_instancePatterns[_instancePatternID]);
        _setInstancePattern = _instancePatterns[_instancePatternID];

        _isSettingPattern = false;
    }

    [ServerCallback]
    public void Iterate_InstancePattern(InstancePattern _setPattern) 
    {
        if (_setPattern != null)
        {
            int _instanceIndex = 0;

            for (int i = 0; i < _setPattern._setArenas.Length; ++i)
            {
                ++_instanceIndex;

                GameObject instancedArena = Instantiate(_setPattern._setArenas[i], transform.position, Quaternion.identity, gameObject.transform);

                NetworkServer.Spawn(instancedArena);
                instancedArena.SetActive(true); // spawned, the arena that its Awake turned off comes on

                // Magically add some things to the instancedArena
                CreepArena arena = instancedArena.GetComponent<CreepArena>();
                arena._npcMainDialogue = _setPattern._setDialogue;
                arena._arenaLootTable = _difficultyBreakableLootTables[(int)_setDungeonDifficulty];
                arena._setDifficulty = _setDungeonDifficulty;
                _setInstanceCreepArenas.Add(arena);

                // Magically add some things to the LootChest at the end of the Arena
                if (i == _setPattern._setArenas.Length - 1) 
                {
                    Transform itemDropChest = arena.gameObject.transform.Find("ItemDropChest");
                    _bossLootChest = itemDropChest.gameObject.GetComponent<ItemDropEntity_Chest>();
                    _bossLootChest._lootTableOverride = _difficultyChestLootTables[(int)_setDungeonDifficulty];
                }
               
                if (i == 1)
                {
                  // Process Row Jump Here
                    for (int j = 0; j < _setPattern._row_FIRST_JUMPIN_ARENAS.Length; ++j) 
                    {
                        ++_instanceIndex;

                        var getLength = _setPattern._row_FIRST_JUMPIN_ARENAS.Length - 1;
                        var randomNum = Random.Range(0, getLength + 1);

                        while (getLength > 0 && arena._setArenaID == randomNum) 
                        {
                            randomNum = Random.Range(0, getLength + 1);
                        }

                        GameObject extraArena = Instantiate(_setPattern._row_FIRST_JUMPIN_ARENAS[randomNum], transform.position, Quaternion.identity, gameObject.transform);
                        arena._jumpInArenaID = randomNum;

                        NetworkServer.Spawn(extraArena);
                        extraArena.SetActive(true); // spawned, the jump-in arena that its Awake turned off comes on too

                        // Magically add some things to the instancedArena
                        CreepArena _arena = extraArena.GetComponent<CreepArena>();
                        _arena._npcMainDialogue = _setPattern._setDialogue;
                        _arena._arenaLootTable = _difficultyBreakableLootTables[(int)_setDungeonDifficulty];
                        _arena._setDifficulty = _setDungeonDifficulty;
                        _setInstanceCreepArenas.Add(_arena);
                    }
                }
            }
        }
    }

    IEnumerator Init_SetPattern() 
    {
        _isSettingPattern = true;
        yield return null;

        // Loop over each 
        for(int i = 0; i < _setInstanceCreepArenas.Count; ++i) 
        {
            var j = i + 1;
            if (j < _setInstanceCreepArenas.Count) // <-- Stop OOB error.
            {
                var getArena = _setInstanceCreepArenas[i];
                var getNextArena = _setInstanceCreepArenas[j];

                getArena._nextCreepArena = getNextArena;

                var _routeRoll = Random.Range(0, 100);
                if (_routeRoll <= 50)
                    getArena._isMythicalRoute = true;
            }
            else 
            {
                // Out of Range
                break; // <-- Scram and Release
            }
        }

        // Arbitrarily fetch arena index [0] and invoke it's CmdInit_Start() to begin the mapping process.
        var getMasterArena = _setInstanceCreepArenas[0];
        getMasterArena.Server_InitArenaSession(); 

        _generatingPattern = true;
        _isSettingPattern = false;
    }
#endregion
}
