/*
 * Global hub for shared game data and helpers, reached through the static _current. Awake fills
 * nine name-keyed dictionaries from every asset of each type under Resources, so each Locate call
 * is a dictionary lookup that returns null for unknown names. It also holds vector and list
 * helpers and spawns networked item drops on the server. It spawns floating text whose vertical
 * offset is shared across calls through _floatTextDirNum.
 */
using Mirror;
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
        var __loadedHubs = SceneLoader._current._mapIsLoadedInstances;

        // make sure we are showing our local hub scene

        for (int i = 0; i < __loadedHubs.Count; i++)
        {
            if (__loadedHubs[i]._mapRootData.mapTier == ScriptableMap.mapType.hub)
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
            _cachedScriptableCreeps.Add(__creep._entityName, __creep);

        foreach (var __quest in Resources.LoadAll<ScriptableQuest>(""))
            if (__quest._questID != null)
                _cachedScriptableQuests.Add(__quest._questID, __quest);

        foreach (var __card in Resources.LoadAll<ScriptablePlayerRace>(""))
            _cachedScriptableRaces.Add(__card._playerClassName, __card);

        foreach (var __condition in Resources.LoadAll<ScriptableCondition>(""))
            _cachedScriptableConditions.Add(__condition._conditionName, __condition);

        foreach (var __sm in Resources.LoadAll<ScriptableStatModifier>(""))
            _cachedScriptableStatModifiers.Add(__sm._statName, __sm);

        foreach (var __ce in Resources.LoadAll<ScriptableCombatElement>(""))
            _cachedScriptableCombatElements.Add(__ce._elementName, __ce);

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

        __itemObj.GetComponent<WorldItemProperty>()._itemData = _itemData;
        __itemObj.GetComponent<WorldItemProperty>()._holdingID = _taggedID;
        __itemObj.GetComponent<WorldItemProperty>()._currencyAmount = _currencyAmount;

        Scene _worldItemScene = SceneManager.GetSceneByName(_scene.name);
        SceneManager.MoveGameObjectToScene(__itemObj.gameObject, _worldItemScene);

        if (_taggedID.connectionToClient != null)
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
