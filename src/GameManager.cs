/*
 * Global hub for shared game data and helpers, reached through the static _current. Awake fills
 * nine name-keyed dictionaries from every asset of each type under Resources, so each Locate call
 * is a dictionary lookup that returns null for unknown names. It also holds vector and list
 * helpers and spawns networked item drops on the server. It spawns floating text whose vertical
 * offset is shared across calls through _floatTextDirNum.
 */
using Mirror;
using Steamworks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// makes syntax much simpler implementing global values
// and changes

public partial class GameManager : MonoBehaviour
{
    public static readonly float gravityConst = 9.807f;
    public static float GlobalGravity => gravityConst; // globally change gravity usage in playerMove
    public static GameManager _current;

    public StatLogics _statLogics;
    public MapInstance _loadedHubScene;

    [Space]
    public LatencyBuffers[] _latencyBuffers;

    public readonly Dictionary<string, ScriptableItem> _cachedScriptableItems = new Dictionary<string, ScriptableItem>(); // items
    public readonly Dictionary<string, ScriptableCreep> _cachedScriptableCreeps = new Dictionary<string, ScriptableCreep>(); // creeps
    public readonly Dictionary<string, ScriptableQuest> _cachedScriptableQuests = new Dictionary<string, ScriptableQuest>(); // quests
    public readonly Dictionary<string, ScriptablePlayerRace> _cachedScriptableRaces = new Dictionary<string, ScriptablePlayerRace>(); // playerrace
    public readonly Dictionary<string, ScriptableCondition> _cachedScriptableConditions = new Dictionary<string, ScriptableCondition>(); // conditions
    public readonly Dictionary<string, ScriptableStatModifier> _cachedScriptableStatModifiers = new Dictionary<string, ScriptableStatModifier>(); // stat modifiers
    public readonly Dictionary<string, ScriptableCombatElement> _cachedScriptableCombatElements = new Dictionary<string, ScriptableCombatElement>(); // combat elements
    public readonly Dictionary<string, ScriptablePlayerBaseClass> _cachedScriptablePlayerClasses = new Dictionary<string, ScriptablePlayerBaseClass>(); // player classes
    public readonly Dictionary<string, ScriptableSkill> _cachedScriptableSkills = new Dictionary<string, ScriptableSkill>(); // skill

    public int _floatTextDirNum;

    [Header("Menus / Character Customization")]
    public bool _inMenu;
    public GameModeType _localGameMode;
    public PlayerAppearanceStruct _customizationAppearance;

    [Header("Layers")]
    public int _levelGroundLayer = 12;
    public int _playerCharacterLayer = LayerMask.NameToLayer("Player");
    public int _environmentLayer;

    [Header("Map Instances")]
    public static WorldIndex _worldIndex;
    public readonly Dictionary<System.Guid, List<KeyValuePair<uint, MapInstance>>> _playerInstances = new Dictionary<System.Guid, List<KeyValuePair<uint, MapInstance>>>();
    public readonly List<uint> _playerInstanceIDs = new List<uint>();
    public Vector2 _localPartyBeacon;

    [Header("Pixel Filter Slots")]
    public List<FilterSetSlot> _pixelSpriteSlots = new List<FilterSetSlot>();
    public List<FilterSetSlot> _pixelUISlots = new List<FilterSetSlot>();
    public List<FilterSetSlot> _pixelSkinSlots = new List<FilterSetSlot>();
    public List<FilterSetSlot> _pixelTextureSlots = new List<FilterSetSlot>();

    public readonly ItemData _nullItemData = new ItemData();
    public readonly StatStruct _nullStatStruct = default(StatStruct);

    public float _dayNightStepForm => Player._mainPlayer._playerMapInstance._dayNightCycleSmooth;
    public int _realPingTimeMs => (int)(NetworkTime.rtt * 1000);

    // the appearance that character creation and selection edit in place
    public ref PlayerAppearanceStruct Claim_CustomizationElement(int _index)
    {
        return ref _customizationAppearance;
    }
    public GameObject Instantiate_ItemDropObject(bool _isLocalObject)
    {
        return _isLocalObject ? AtlyssNetworkManager._current._networkObjectLibrary._localItemObject : AtlyssNetworkManager._current._networkObjectLibrary._networkItemObject;
    }
    public void Activate_ItemObjectScripts(ItemObject _itemObject, Net_ItemObject _netItemObject)
    {
        _itemObject.enabled = true;
    }
    public void AddLocalPartyBeacon(float _xPos, float _yPos)
    {
        _localPartyBeacon = new Vector2(_xPos, _yPos);
    }
    public Color Get_CalculatedElementColor(ScriptableCombatElement _element)
    {
        return Color.white;
    }
    public int CorrectedRandomRange(int _value)
    {
        return _value;
    }
    public float CorrectedRandomRange(float _value)
    {
        return _value;
    }
    public static Vector3 FlattenVector3(Vector3 _vector)
    {
        return new Vector3(_vector.x, 0, _vector.z);
    }
    public static bool OverlapCheck_withinPositional(Vector3 _position, Vector3 _direction, float _distance)
    {
        return !Physics.Raycast(_position, _direction, _distance);
    }
    public void Steam_Lobbies_InviteFriendsOverlay()
    {
        SteamFriends.ActivateGameOverlayInviteDialog(new CSteamID(SteamLobby._current._currentLobbyID));
    }
    public void Open_HostConsole()
    {
        HostConsole._current._isOpen = true;
        HostConsole._current._hostConsoleElement.EnableElement(true);
        HostConsole._current.Iterate_DataListEntries();
    }
    public void Refresh_TabMenuElements()
    {
        _inMenu = false;
    }
    public bool GetCheckInRaidStatus()
    {
        return Player._mainPlayer._playerMapInstance._patternInstance._isBossEngaged;
    }
    /// <summary>
    /// OnValidate runs in the editor when values change, so _current is set even outside play mode.
    /// </summary>
    public void OnValidate()
    {
        if (_current == null)
            _current = this;
    }
    /// <summary>
    /// The first instance wins and later ones do not replace _current. Caching in Awake fills the
    /// dictionaries before any Start method in the scene runs.
    /// </summary>
    public void Awake()
    {
        if (_current == null)
            _current = this;

        Cache_ScriptableAssets();
        Init_CacheExplorer();
        Init_ClientCheck();
    }
    public void Start()
    {
        // When several hub maps are loaded, the last one in the list wins; with none,
        // _loadedHubScene is left unchanged.
        var __loadedHubs = MapInstancingManager._current._loadedInstances;

        // make sure we are showing our local hub scene

        for (int i = 0; i < __loadedHubs.Count; i++)
        {
            if (__loadedHubs[i]._isHubMap)
                _loadedHubScene = __loadedHubs[i];
        }
    }
    // this code is for caching, for building scriptable file locations into the game builds
    #region Caching Scriptable Assets
    public void Cache_ScriptableAssets() // call all the scripts here to be immediately cached on game load
    {
        // Dictionary.Add throws on a duplicate or null name, so two assets sharing a name stop
        // caching at that point. Only quests skip a null key.
        foreach (var __item in Resources.LoadAll<ScriptableItem>(""))
            _cachedScriptableItems.Add(__item._itemName, __item);

        foreach (var __creep in Resources.LoadAll<ScriptableCreep>(""))
            _cachedScriptableCreeps.Add(__creep._creepName, __creep);

        foreach (var __quest in Resources.LoadAll<ScriptableQuest>(""))
            if (__quest._questName != null)
                _cachedScriptableQuests.Add(__quest._questName, __quest);

        foreach (var __card in Resources.LoadAll<ScriptablePlayerRace>(""))
            _cachedScriptableRaces.Add(__card._raceName, __card);

        foreach (var __condition in Resources.LoadAll<ScriptableCondition>(""))
            _cachedScriptableConditions.Add(__condition._conditionName, __condition);

        foreach (var __statModifier in Resources.LoadAll<ScriptableStatModifier>(""))
            _cachedScriptableStatModifiers.Add(__statModifier._modifierTag, __statModifier);

        foreach (var __combatElement in Resources.LoadAll<ScriptableCombatElement>(""))
            _cachedScriptableCombatElements.Add(__combatElement._elementName, __combatElement);

        foreach (var __class in Resources.LoadAll<ScriptablePlayerBaseClass>(""))
            _cachedScriptablePlayerClasses.Add(__class._className, __class);

        foreach (var __skill in Resources.LoadAll<ScriptableSkill>(""))
            _cachedScriptableSkills.Add(__skill._skillName, __skill);
    }
    public void Init_ClientCheck()
    {
        // vSync is turned off so the 120 fps target takes effect; Unity ignores targetFrameRate
        // while vSync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
    }
    public void Init_CacheExplorer()
    {
    }
    #endregion
    public void Update()
    {
        // nothing here
    }
    /// <summary>
    /// OrthoNormalize normalizes localUp and bends the fixed world forward and right to be
    /// perpendicular to it. Input z then maps to forward, x to right and y to up, so with localUp
    /// straight up, (1, 2, 3) comes back as (1, 2, 3).
    /// </summary>
    public Vector3 CameraRelativeFlatten(Vector3 input, Vector3 localUp)
    {
        var camForward = Vector3.forward;
        var camRight = Vector3.right;

        Vector3.OrthoNormalize(ref localUp, ref camForward, ref camRight);

        return (input.z * camForward) + (input.x * camRight) + (input.y * localUp);
    }
    // fisher yates algorithm
    public void Shuffle_List<T>(List<T> inputList)
    {
        // j runs from i to Count - 1 because the int maximum is exclusive, and the last element is
        // skipped since nothing is left to swap with it. Lists of 0 or 1 items are untouched; with
        // 3 items, index 0 swaps with 0 to 2 and index 1 with 1 to 2.
        for (int i = 0; i < inputList.Count - 1; i++)
        {
            int j = Random.Range(i, inputList.Count);
            T tmp = inputList[i];

            inputList[i] = inputList[j];
            inputList[j] = tmp;
        }
    }
    // Making sure all are listed for final build

    #region Scriptable Object Items Cache Search
    public ScriptableItem LocateItem(string _requestedItemName)
    {
        // TryGetValue leaves the out value null when the name is missing, so callers get null; a
        // null name throws.
        _cachedScriptableItems.TryGetValue(_requestedItemName, out ScriptableItem _gatheredItem);
        return _gatheredItem;
    }

    /// <summary>
    /// ServerCallback makes this return at once when no server is active. It fills
    /// WorldItemProperty on the new drop object and moves it into the loaded scene with the given
    /// scene's name. When the tagged identity has a client connection, the drop is spawned owned by
    /// that connection. Otherwise it is spawned unowned and a local pickup entry is added with its
    /// destroy timer active.
    /// </summary>
    [ServerCallback]
    public void Server_SpawnNetItemObject(GameObject _parentObject, ItemData _itemData, NetworkIdentity _taggedID, Vector3 _position, int _currencyAmount, Scene _scene)
    {
        var __itemObj = Instantiate(Instantiate_ItemDropObject(false), _position, Quaternion.identity);

        __itemObj.GetComponent<Net_ItemObject>()._syncItemData = _itemData;
        __itemObj.GetComponent<Net_ItemObject>()._taggedID = _taggedID;
        __itemObj.GetComponent<Net_ItemObject>()._currencyDropAmount = _currencyAmount;

        Scene _worldItemScene = SceneManager.GetSceneByName(_scene.name);
        SceneManager.MoveGameObjectToScene(__itemObj.gameObject, _worldItemScene);

        if (_taggedID != null && _taggedID.connectionToClient != null)
            NetworkServer.Spawn(__itemObj, _taggedID.connectionToClient);
        else
        {
            NetworkServer.Spawn(__itemObj);
            Client_SpawnLocalItemObject(_itemData, _taggedID, _position, _currencyAmount, __itemObj.transform, false);
        }
    }
    public void Client_SpawnLocalItemObject(ItemData _itemData, NetworkIdentity _taggedID, Vector3 _position, int _currencyAmount, Transform _parentTransform, bool _disableDestroyTimer)
    {
        // Depends on ItemPickup.singleton already existing.
        ItemPickup.singleton.Client_AddToItemObjectList(_itemData, _taggedID, _position, _currencyAmount, _parentTransform, _disableDestroyTimer);
    }
    #endregion
    #region Scriptable Creep Cache Search
    public ScriptableCreep LocateCreep(string _requestedCreepName)
    {
        _cachedScriptableCreeps.TryGetValue(_requestedCreepName, out ScriptableCreep _gatheredCreep);
        return _gatheredCreep;
    }
    #endregion
    #region Scriptable Condition Cache Search
    public ScriptableCondition LocateCondition(string _requestedConditionName) // & visuals
    {
        _cachedScriptableConditions.TryGetValue(_requestedConditionName, out ScriptableCondition _gatheredCondition);
        return _gatheredCondition;
    }
    #endregion
    #region Scriptable Stat Modifier Cache Search
    public ScriptableStatModifier LocateStatModifier(string _requestedStatModifierName)
    {
        _cachedScriptableStatModifiers.TryGetValue(_requestedStatModifierName, out ScriptableStatModifier _gatheredStat);
        return _gatheredStat;
    }
    #endregion
    #region Scriptable Race Card Cache Search
    public ScriptablePlayerRace LocateRace(string _requestedRaceName)
    {
        _cachedScriptableRaces.TryGetValue(_requestedRaceName, out ScriptablePlayerRace _gatheredRaceCard);
        return _gatheredRaceCard;
    }
    #endregion
    #region Scriptable Combat Element Cache Search
    public ScriptableCombatElement LocateCombatElement(string _requestedCombatElement)
    {
        _cachedScriptableCombatElements.TryGetValue(_requestedCombatElement, out ScriptableCombatElement _gatheredCombatElement);
        return _gatheredCombatElement;
    }
    #endregion
    #region Scriptable Class Cache Search
    public ScriptablePlayerBaseClass LocateClass(string _requestedClassName)
    {
        _cachedScriptablePlayerClasses.TryGetValue(_requestedClassName, out ScriptablePlayerBaseClass _gatheredClass);
        return _gatheredClass;
    }
    #endregion
    #region Scriptable Skill Cache Search
    public ScriptableSkill LocateSkill(string _requestedSkillName)
    {
        _cachedScriptableSkills.TryGetValue(_requestedSkillName, out ScriptableSkill _gatheredSkill);
        return _gatheredSkill;
    }
    #endregion

    #region Scriptable Quest Cache Search
    public ScriptableQuest LocateQuest(string _requestedQuestName)
    {
        _cachedScriptableQuests.TryGetValue(_requestedQuestName, out ScriptableQuest _gatheredQuest);
        return _gatheredQuest;
    }
    #endregion
    #region Client Floating Text Logic
    public FloatingValue Spawn_FloatingText(int _value, NetworkIdentity _netID, FloatTextColor _gradientIndex, float _scale, float _speed)
    {
        // Each call lowers the shared offset by 40, so from 0 consecutive texts sit at 0, -40, -80
        // and so on. The IsInvoking check keeps InstancePositionCooldown from being scheduled
        // twice on one instance.
        FloatingValue _instance = FloatingText.SpawnFloatingText(new TextDamageInfo(_value, _gradientIndex), _netID, _scale, _speed); // spawn
        _instance.transform.localPosition += new Vector3(0, _floatTextDirNum, 0); // add position

        _floatTextDirNum -= 40; // decrement

        if (!_instance.IsInvoking("InstancePositionCooldown"))
            _instance.Invoke("InstancePositionCooldown", 1);

        return _instance;
    }
    #endregion
}
