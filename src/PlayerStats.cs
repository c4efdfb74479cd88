/*
 * Tracks a networked player's level, experience, class, attribute points and final stats, and
 * rebuilds the stats whenever one of them changes. Commands, level-ups, consumables and buffs all
 * run on the server and end in Apply_StatCalculations. That method takes the bonus and equipment
 * structs from PlayerEquipment and combines them with the base values, level curves, attributes,
 * buffs and status conditions into the synced _statStruct. Attribute values live in the synced
 * list _syncAttributes, with a local copy in _playerAttributes. Awake has to gather the sibling
 * components before anything else here runs.
 */
using NeoFPS.Stats;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using Random = UnityEngine.Random;

public class PlayerStats : NetworkBehaviour {
    // Required Components
    public Player _player;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;
    public PlayerCombat _pCombat;
    public PlayerCasting _pCasting;
    public PlayerEquipment _pEquipment;
    public StatusEntity _playerStatus;
    public ChatBehaviour _cB;

    [Header("General Parameters")]
    [SyncVar] public int _currentLevel = 1;
    [SyncVar] public int _currentExp;
    /// <summary>
    /// Holds the next Time.time at which Update runs the client stat pass, so that pass happens
    /// about ten times a second.
    /// </summary>
    public float _commandBuffer = 0.1f;

    [Header("Stat Struct Repository")]
    [SyncVar(hook = nameof(OnStatStructChange))] public StatStruct _statStruct;
    [SyncVar] public StatStruct _bonusStatStruct;
    /// <summary>
    /// Starting point of every recalculation; Apply_ToStatProfile copies it and then adds to the
    /// copy.
    /// </summary>
    [SyncVar] public StatStruct _baseStatStruct = new StatStruct(
                                                        0.20f,// moveSpeed
                                                        15,// attack
                                                        12,// defense
                                                        5,// speed
                                                        25,// agility
                                                        25,// wisdom
                                                        0.25f,// casting
                                                        5,//faith
                                                        15,// endurance
                                                        5); // spirit
    StatStruct _newStatStruct;
    StatStruct _equipStatStruct;

    [Header("Class")]
    [SyncVar(hook = nameof(OnSyncClassChange))] public string _syncClass;
    [SyncVar] public int _classTier;
    public ScriptablePlayerBaseClass _class;

    [Header("Points")]
    public int _currentSkillPoints;
    [SyncVar(hook = nameof(OnAttributePointChange))] public int _currentAttributePoints;

    [Header("Stats Profile")]
    public PlayerStats_Profile _playerStatsProfile;
    public List<AttributeStruct> _playerAttributes = new List<AttributeStruct>();
    public readonly SyncList<AttributeStruct> _syncAttributes = new SyncList<AttributeStruct>();

    public FloatingValue _cachedExpFloatValue;
    public SkillListDataEntry _skillListDataEntry;
    public ClassSelector _classSelector;
    public List<StatValue> _statusBuffs = new List<StatValue>();

    public void Init_ApplyStatusBuff(StatValue _statValue)
    {
        // A buff with the same ID and stat key replaces the earlier one instead of stacking;
        // applying buff 3 on WeaponMastery twice leaves one entry.
        _statusBuffs.RemoveAll(x => x._buffID == _statValue._buffID && x._statKey == _statValue._statKey);
        _statusBuffs.Add(_statValue);
        Apply_StatCalculations();
    }

    public ClassSelector Obtain_ClassSelectorObject()
    {
        return _classSelector;
    }

    #region Hooks
    // -------------------------------------- HOOKS ---------------------------------------
    public void OnAttributePointChange(int _old, int _new)
    {
        float _spawnOffset = 3f;
        Vector3 _spawnArea =
            transform.position + new Vector3(
                Random.Range(-_spawnOffset, _spawnOffset),
                _spawnOffset,
                Random.Range(-_spawnOffset, _spawnOffset));
    }

    public void OnSyncClassChange(string _old, string _new)
    {
        // Runs on clients when the synced class tag changes, so each copy of the player resolves
        // its own class asset from the tag.
        _class = GameManager._current.LocateClass(_syncClass);
    }

    public void OnStatStructChange(StatStruct _old, StatStruct _new)
    {
    }
    #endregion

    public void Awake()
    {
        _player = GetComponent<Player>();
        _pVisual = GetComponent<PlayerVisual>();
        _pSound = GetComponent<PlayerSound>();
        _pCombat = GetComponent<PlayerCombat>();
        _pCasting = GetComponent<PlayerCasting>();
        _pEquipment = GetComponent<PlayerEquipment>();
        _playerStatus = GetComponent<StatusEntity>();
        _cB = GetComponent<ChatBehaviour>();
    }
    public void Start()
    {
        // Only the server path does any work here, since Apply_StatCalculations is server-only.
        Server_HandleRuntimeStats();
        Client_HandleRuntimeStats();
    }
    public void Update()
    {
        if(Time.time >= _commandBuffer)
        {
            // For example, a pass at Time.time 5.03 sets the next one to 5.13.
            _commandBuffer = Time.time + 0.1f;

            Client_HandleRuntimeStats();
        }
    }
    #region Stats
    [ClientCallback]
    public void Client_HandleRuntimeStats()
    {
    }
    [ServerCallback]
    public void Server_HandleRuntimeStats()
    {
        Apply_StatCalculations();
    }

    [ServerCallback]
    public void Reset_AttributePoints()
    {
        // The skill point count is reset to a fixed 5, and the attribute list is rebuilt from
        // _playerAttributes afterwards.
        _currentAttributePoints = 0;
        _currentSkillPoints = 5;

        Init_AttributeListing();
    }

    [ServerCallback]
    public void Init_ServerResetSkillPoints()
    {
        // Skill ranks are cleared and stats recomputed on the server first; only then is the
        // owning client told to rebuild its skills profile.
        _pCasting.Clear_SkillStructRanks();

        Server_HandleRuntimeStats();
        Target_ResetSkillPoints();
    }

    [TargetRpc]
    public void Target_ResetSkillPoints()
    {
        Reset_SkillPoints();
    }

    [ClientCallback]
    public void Reset_SkillPoints()
    {
        _pCasting.Target_New_SkillsProfile();
    }
    #endregion

    void OnAttributesUpdated(SyncList<AttributeStruct>.Operation op, int _index, AttributeStruct _oldAttribute, AttributeStruct _newAttribute)
    {
        switch (op)
        {
            case SyncList<AttributeStruct>.Operation.OP_SET:
                // Service Side Handling
                _bonusStatStruct = _pEquipment.Get_BonusStatStruct();

                // Local Side Handling
                _newAttribute = _playerAttributes[_index];

                _newAttribute.allocated = _oldAttribute.allocated;
                _playerAttributes[_index] = _newAttribute;
                break;
        }
    }

    [Command]
    public void Cmd_ApplyAttributePoints(int[] _attributeValues, int[] _pointsSpent)
    {
        // Arrays shorter than the synced list would be indexed out of range below, so a request
        // like that is dropped whole.
        if (_attributeValues == null || _pointsSpent == null
            || _attributeValues.Length < _syncAttributes.Count
            || _pointsSpent.Length < _syncAttributes.Count)
            return;

        long _totalIncrease = 0;
        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            // The difference is taken as a long so that extreme requested values cannot overflow
            // while being summed.
            long _increase = (long)_attributeValues[i] - _syncAttributes[i]._attributeValue;
            // A lowered attribute or a negative spend rejects the whole request before anything is
            // written.
            if (_increase < 0 || _pointsSpent[i] < 0)
                return;
            _totalIncrease += _increase;
        }
        // For example, with synced values [2,5], requested [3,5] and 1 point available, the total
        // increase is 1, so the request is accepted and the points drop to 0.
        if (_totalIncrease > _currentAttributePoints)
            return;

        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            AttributeStruct _newAttribute = _syncAttributes[i];

            _newAttribute._attributeValue = _attributeValues[i];
            _newAttribute.allocated = _pointsSpent[i];

            _syncAttributes[i] = _newAttribute;
        }

        Apply_StatCalculations();

        // The cast cannot overflow, since the total was already checked against the available int
        // points.
        _currentAttributePoints -= (int)_totalIncrease;
    }

    [ServerCallback]
    public void Init_AttributeListing()
    {
        // Service Side
        while (_syncAttributes.Count < _playerAttributes.Count)
            _syncAttributes.Add(new AttributeStruct()
            {
                _attributeValue = 0
            });
        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            // Names, IDs and allocated counts come from the local list, while each synced
            // attribute value is kept.
            AttributeStruct _newAttribute = _syncAttributes[i];

            _newAttribute._attributeName = _playerAttributes[i]._attributeName;
            _newAttribute._attributeID = _playerAttributes[i]._attributeID;

            _newAttribute.allocated = _playerAttributes[i].allocated;

            _syncAttributes[i] = _newAttribute;
        }
        // Local Side
        _playerAttributes = new List<AttributeStruct>(_syncAttributes);

        for(int i = 0; i < _syncAttributes.Count; i++)
        {
            AttributeStruct _newAttribute = _syncAttributes[i];
            _playerAttributes[i] = _newAttribute;
        }
    }

    [ServerCallback]
    public void GainExp(int _expGain, int _passedLevel)
    {
        // Experience is added and shown to the owner even when the level cap stops any further
        // level gain.
        _currentExp += _expGain;
        Target_DisplayExpFloatText(_expGain);

        // void if NO MORE STAT GAINS are allowed
        if (_currentLevel >= _passedLevel)
            return;

        // The division is between ints, so 290 experience gives 2 levels to process.
        int _levelSkip = (int)Mathf.Floor(_currentExp / 100);
        if (_levelSkip >= 1)
        {
            for (int i = 0; i < _levelSkip; i++)
            {
                // For example, at level 3 with cap 10 and 290 experience, two level-ups leave
                // level 5 and 90 experience; at level 9 the second pass finds 11 over the cap and
                // sets experience to 0.
                if (_currentLevel + 1 <= _passedLevel)
                    OnLevelUp();
                else
                    _currentExp = 0;
            }
        }
    }

    // Actions to be taken when a level up occurs.
    [ServerCallback]
    public void OnLevelUp()
    {
        // Each level costs 100 experience, matching the division in GainExp.
        _currentExp -= 100;
        _currentLevel += 1;
        _currentSkillPoints += GameManager._current._statLogics._skillPointsEachLevel;
        _currentAttributePoints += GameManager._current._statLogics._attributePointsEachLevel;

        // Every client plays the effect, and the stats are then rebuilt because the level curves
        // depend on _currentLevel.
        Rpc_LevelUpEffect();

        Server_HandleRuntimeStats();
    }

    [ClientRpc]
    public void Rpc_LevelUpEffect()
    {
        // Play Level Sfx
        _pSound._aSrcPlayerUI.clip = Resources.Load("SortedAudio/Player/UI/LevelUp") as AudioClip;
        // The float Random.Range includes both ends, so the pitch varies within 5% either way.
        _pSound._aSrcPlayerUI.pitch = Random.Range(0.95f, 1.05f);
        _pSound._aSrcPlayerUI.Play();

		// Display Stat Increment Notif
		if (isLocalPlayer)
            InGameUI._current._text_mainPlayerLevel.text = _currentLevel.ToString();
    }

    [TargetRpc]
    public void Target_DisplayExpFloatText(int _value)
    {
		// A TargetRpc, so the message appears only in the chat of the client that owns this
		// player.
		_cB.Init_GameLogicMessage("You have gained " + _value + " experience!");
    }

    // ------------------------------ CLASSES ----------------------------- //
    #region Player Class
    [ClientCallback] public bool Check_RequestForClass(string _classTag, int _classTier, bool _isButtonPrompt)
    {
        // A negative tier, an unknown class tag or a tier past the end of that class's tier array
        // is rejected before the level checks.
        if (_classTier < 0)
            return false;
        // a class that does not exist, or a tier past its last, is never given
        if (!(GameManager._current.LocateClass(_classTag) is ScriptablePlayerBaseClass _baseClass) || _classTier >= _baseClass._playerClassTiers.Length)
            return false;

        List<string> _errors = new List<string>();

        // Each named class needs level 2 or more; a tag not listed here passes with no further
        // check.
        switch (_classTag)
        {
            case "Ranger":
                // Error Checks
                if (_currentLevel < 2)
                    _errors.Add("Only higher leveled hunters may access this class.");
                break;

            case "Sage":
                // Error Checks
                if (_currentLevel < 2)
                    _errors.Add("Only higher leveled hunters may access this class.");
                break;

            case "Excavator":
                // Error Checks
                if (_currentLevel < 2)
                    _errors.Add("Only higher leveled hunters may access this class.");
                break;

            case "Tracker":
                // Error Checks
                if (_currentLevel < 2)
                    _errors.Add("Only higher leveled hunters may access this class.");
                break;

            case "Guardian":
                // Error Checks
                if (_currentLevel < 2)
                    _errors.Add("Only higher leveled hunters may access this class.");
                break;

            default:
                break;
        }

        for (int i = 0; i < _errors.Count; i++)
        {
            // Any error makes the method return false once the loop reaches the last error, and
            // only that last message is logged; at level 1, asking for Sage logs one line and
            // returns false.
            if (i == _errors.Count - 1)
            {
                Debug.Log(_errors[i]);
                return false;
            }
        }

        return true;
    }
    [Command] public void Cmd_RequestClass(string _classTag, int _classTier)
    {
        // the server asks the same of a request as the client's prompt does
        if (!Check_RequestForClass(_classTag, _classTier, false))
            return;

        // Applies Class Changes to Player
        Apply_RequestClass(_classTag, _classTier);

        // Whatever needs handling server side.
        Server_HandleRuntimeStats();
    }
    [ServerCallback] public void Apply_RequestClass(string _classTag, int _classTier)
    {
        // Cache Chosen Class
        _syncClass = _classTag;
        this._classTier = _classTier;

        // Cache Starting Skills
        _pCasting.Target_InitSkillLibrary(_pVisual._playerAppearanceStruct._setRaceTag, _classTag, _classTier);
    }

    [Command]
    public void Cmd_ClassTomeConsume(ScriptableClassTome _classTome, PlayerStats _pStats)
    {
        // The tome's class and tier go straight to Apply_RequestClass, followed by a stat rebuild.
        Apply_RequestClass(_classTome._scriptableClass._className, _classTome._classTierApply);
        Server_HandleRuntimeStats();
    }

    [Command]
    public void Cmd_SkillScrollConsume(ScriptableSkillScroll _skillScroll, PlayerStats _pStats)
    {
        // the scroll's skill is learned at its first rank
        _pCasting._playerSkillStructs.Add(new SkillStruct { _skillName = _skillScroll._scriptableSkill._skillName, _rank = 1, _loadoutIndex = -1 });
        // Adds a matching library slot at NOVICE tier, then refreshes the caster's skill structs
        // so the new skill is picked up.
        _pCasting._skillLibrary.Add(new SkillLibrarySlot { _skillTag = _skillScroll._scriptableSkill._skillName, _scriptSkill = _skillScroll._scriptableSkill, _skillTier = SkillTier.NOVICE });
        _pCasting.Init_QuerySkillStructs();
    }

    [Command]
    public void Cmd_StatusConsumableConsume(ScriptableStatusConsumable _consumable, PlayerStats _pStats)
    {
        // Each pool is clamped to between 0 and its maximum; with health 90 of 100, a 25 heal
        // gives 100.
        _playerStatus._currentHealth = Mathf.Clamp(_playerStatus._currentHealth + _consumable._healthApply, 0, _playerStatus._maxHealth);
        _playerStatus._currentMana = Mathf.Clamp(_playerStatus._currentMana + _consumable._manaApply, 0, _playerStatus._maxMana);
        _playerStatus._currentStamina = Mathf.Clamp(_playerStatus._currentStamina + _consumable._staminaApply, 0, _playerStatus._maxStamina);

        // Experience goes through GainExp with the game's top main level as the cap.
        if (_consumable._expGain > 0)
            GainExp(_consumable._expGain, GameManager._current._statLogics._maxMainLevel);

        foreach (ScriptableCondition _condition in _consumable._selfConditions)
            _condition.Apply_ConditionToEntity(_playerStatus);

        if (_consumable._resetSkillPoints)
            Init_ServerResetSkillPoints();

        if (_consumable._resetAttributePoints)
            Reset_AttributePoints();
    }

    [ServerCallback]
    public void Apply_StatCalculations()
    {
        // Bonus and equipment structs have to be cached before Apply_ToStatProfile reads them.
        Apply_BonusStats(_pEquipment.Get_BonusStatStruct());
        Apply_EquipmentStats(_pEquipment.Get_EquipmentStatStruct());
        Apply_ToStatProfile();
    }
    public void Apply_BonusStats(StatStruct _struct)
    {
        _bonusStatStruct = _struct;
    }
    public void Apply_EquipmentStats(StatStruct _struct)
    {
        _equipStatStruct = _struct;
    }
    public void Apply_ToStatProfile()
    {
        StatLogics _sl = GameManager._current._statLogics;

        // Build StatStruct from the level curves, the attribute points, the equipment and the bonuses
        _newStatStruct = _baseStatStruct;
        // Each level curve is evaluated at the current level, and the cast to int drops the
        // fraction, so 47.8 adds 47.
        _newStatStruct._maxHealth += (int)_sl._maxHealthCurve.Evaluate(_currentLevel);
        _newStatStruct._maxMana += (int)_sl._maxManaCurve.Evaluate(_currentLevel);
        _newStatStruct._maxStamina += (int)_sl._maxStaminaCurve.Evaluate(_currentLevel);
        _newStatStruct._evasion += _sl._baseEvasion;

        // The loop is bounded by both lists, and each attribute adds its modifier struct weighted
        // by value times percentage; a value of 4 at 0.5 passes 2.
        for (int i = 0; i < _syncAttributes.Count && i < _sl._statAttributes.Length; i++)
            _newStatStruct = StatStruct.Combine(_newStatStruct, _sl._statAttributes[i]._attributeModifier._statStruct, _syncAttributes[i]._attributeValue * _sl._statAttributes[i]._attributeModifier._statIncreasePercentage);

        // Apply Items Bonuses
        _newStatStruct = StatStruct.Combine(_newStatStruct, _equipStatStruct, 1f);

        // A weapon mastery's buff adds to the attack power
        foreach (StatValue _buff in _statusBuffs)
            if (_buff._statKey == StatKey.WeaponMastery)
                _newStatStruct._attackPower += _buff._paramValue;

        // Apply the stats of the conditions on the player
        foreach (ConditionData _condition in _playerStatus._conditionalData)
            if (_condition._scriptableCondition is ScriptableStatusCondition _statusCondition)
                _newStatStruct = StatStruct.Combine(_newStatStruct, _statusCondition._statStruct, 1f);
        // The bonus struct is added last, and writing the SyncVar sends the result to clients.
        _statStruct = StatStruct.Combine(_newStatStruct, _bonusStatStruct, 1f);
    }

    #endregion
}
