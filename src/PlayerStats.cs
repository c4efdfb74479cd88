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
    public float _commandBuffer = 0.1f;

    [Header("Stat Struct Repository")]
    [SyncVar(hook = nameof(OnStatStructChange))] public StatStruct _statStruct;
    [SyncVar] public StatStruct _bonusStatStruct;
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
        PoolManager.Instance.Spawn("AttributeGauge", _spawnArea, transform.rotation);

        if (_player.direct == Player.playerDirect.Local)
            _player._pInteract.displayPlayerAttributeUI = true;
    }

    public void OnSyncClassChange(string _old, string _new)
    {
        PlayerClass playerClass = Resources.Load<PlayerClass>("Class/" + _syncClass);
        _class = playerClass._cacheBaseStruct;
        _statStruct = _class.IterateStatStructArray(_currentLevel, _classTier);

        if(_pVisual != null) _pVisual.Reset_ActiveSkeletons();
    }

    public void OnStatStructChange(StatStruct _old, StatStruct _new)
    {
        _playerStatus._speed.SetIteratedBaseValue(_statStruct.sMove * (1 + _bonusStatStruct.sMove));
        _cachedExpFloatValue = Resources.Load<StatusEffect>("Classification/Resource").newExpCurve;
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
        if (_player.direct == Player.playerDirect.Local)
            _cachedExpFloatValue = Resources.Load<StatusEffect>("Classification/Resource").newExpCurve;

        Server_HandleRuntimeStats();
        Client_HandleRuntimeStats();
    }
    public void Update()
    {
        if(Time.time >= _commandBuffer)
        {
            _commandBuffer = Time.time + 0.1f;

            Client_HandleRuntimeStats();
        }
    }
    #region Stats
    [ClientCallback]
    public void Client_HandleRuntimeStats()
    {
        if (_player.direct == Player.playerDirect.NPC)
        {
            if (_pVisual._renderers_Bodies[0] == null)
                _pVisual.Reset_BodyMeshes(_pVisual._activeBodyParts);
            if (_pVisual._activeSkeletons.Length <= 1)
                _pVisual.Reset_ActiveSkeletons();
        }

        transform.localScale = new Vector3(_class._visualScale, _class._visualScale, _class._visualScale);
    }
    [ServerCallback]
    public void Server_HandleRuntimeStats()
    {
        Apply_StatCalculations();
        _playerStatsProfile.Cache_StatProfile(_classTier);
    }

    [ServerCallback]
    public void Reset_AttributePoints()
    {
        _currentAttributePoints = 0;
        _currentSkillPoints = 5;

        Init_AttributeListing();
    }

    [ServerCallback]
    public void Init_ServerResetSkillPoints()
    {
        for (int i = 0; i < _pCombat._maxAttackReadiness.Length; i++)
            _pCombat._maxAttackReadiness[i] = 0;

        Server_HandleRuntimeStats();
        Target_ResetSkillPoints();
    }

    [TargetRpc]
    public void Target_ResetSkillPoints()
    {
        GameObject skillManager = GameObject.Find("MenuManager").GetComponent<MenuManager>()._allMenus[9];
        PlayerSkillManager script = skillManager.GetComponent<PlayerSkillManager>();

        for (int i = 0; i < script._skillButtons.Count; i++)
        {
            script._skillButtons[i].gameObject.GetComponent<PlayerSkillNode>().Reset_Server();
        }
        Reset_SkillPoints();
    }

    [ClientCallback]
    public void Reset_SkillPoints()
    {
        GameObject _skillMgr = GameObject.Find("MenuManager").GetComponent<MenuManager>()._allMenus[9];
        PlayerSkillManager script = _skillMgr.GetComponent<PlayerSkillManager>();

        for (int i = 0; i < script._skillButtons.Count; i++)
        {
            for (int x = 0; x < _player._pCombat._cachedAttacks.Count; x++)
                if (script._skillButtons[i]._relevantAttack._attackType == _player._pCombat._cachedAttacks[x]._attackType)
                {
                    _player._pCombat._cachedAttackFloats[x]._atkLevel = 1;
                    break;
                }

            script._skillButtons[i].gameObject.GetComponent<PlayerSkillNode>().Reset_Client();
        }
    }
    #endregion

    void OnAttributesUpdated(SyncList<AttributeStruct>.Operation op, int _i, AttributeStruct _oldAttribute, AttributeStruct _newAttribute)
    {
        switch (op)
        {
            case SyncList<AttributeStruct>.Operation.OP_SET:
                // Service Side Handling
                _bonusStatStruct = _playerStatsProfile.Cache_EquipmentStatStruct();

                // Local Side Handling
                _newAttribute = _playerAttributes[_i];

                _newAttribute.allocated = _oldAttribute.allocated;
                _playerAttributes[_i] = _newAttribute;
                break;
        }
    }

    [Command]
    public void Cmd_ApplyAttributePoints(int[] _attributeValues, int[] _pointsSpent)
    {
        if (_attributeValues == null || _pointsSpent == null
            || _attributeValues.Length < _syncAttributes.Count
            || _pointsSpent.Length < _syncAttributes.Count)
            return;

        long _totalIncrease = 0;
        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            long _increase = (long)_attributeValues[i] - _syncAttributes[i].value;
            if (_increase < 0 || _pointsSpent[i] < 0)
                return;
            _totalIncrease += _increase;
        }
        if (_totalIncrease > _currentAttributePoints)
            return;

        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            AttributeStruct _newAttribute = _syncAttributes[i];

            _newAttribute.value = _attributeValues[i];
            _newAttribute.allocated = _pointsSpent[i];

            _syncAttributes[i] = _newAttribute;
        }

        _newStatStruct = _playerStatsProfile.Cache_ApplyAttributePointsStruct();

        _currentAttributePoints = 0;
    }

    [ServerCallback]
    public void Init_AttributeListing()
    {
        // Service Side
        while (_syncAttributes.Count < _playerAttributes.Count)
            _syncAttributes.Add(new AttributeStruct()
            {
                value = 0
            });
        for (int i = 0; i < _syncAttributes.Count; i++)
        {
            AttributeStruct _newAttribute = _syncAttributes[i];

            _newAttribute.dispName = _playerAttributes[i].dispName;
            _newAttribute.desc = _playerAttributes[i].desc;
            _newAttribute.icon = _playerAttributes[i].icon;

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
        _currentExp += _expGain;
        Target_DisplayExpFloatText(_expGain);

        // void if NO MORE STAT GAINS are allowed
        if (_player._status._currentLevel >= _passedLevel)
            return;

        int _levelSkip = (int)Mathf.Floor(_currentExp / 100);
        if (_levelSkip >= 1)
        {
            for (int i = 0; i < _levelSkip; i++)
            {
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
        _currentExp -= 100;
        _currentLevel += 1;
        _currentSkillPoints += 1;
        _currentAttributePoints += 1 + _bonusStatStruct.sAttributePoints;

        Rpc_LevelUpEffect();

        Server_HandleRuntimeStats();
    }

    [ClientRpc]
    public void Rpc_LevelUpEffect()
    {
        // Play Level Sfx
        PlayerSound _pSound = _player._pSound;
        _pSound._aSrcPlayerUI.clip = Resources.Load("SortedAudio/Player/UI/LevelUp") as AudioClip;
        _pSound._aSrcPlayerUI.pitch = Random.Range(0.95f, 1.05f);
        _pSound._aSrcPlayerUI.Play();

        // Play Level Art
		PoolManager.Instance.Spawn("LevelUpNotif", _player.transform.position, Quaternion.identity);
        
		// Display Stat Increment Notif
		if(_player.direct == Player.playerDirect.Local)
           _player.GetComponent<PlayerInteraction>().displayPlayerLevel = true;
    }

    [TargetRpc]
    public void Target_DisplayExpFloatText(int _value)
    {
		_cB.ChatMessage("You have gained " + _value + " experience!", ChatBehaviour.MessageType.Information);
    }

    // ------------------------------ CLASSES ----------------------------- //
    #region Player Class
    [ClientCallback] public bool Check_RequestForClass(string _classTag, int _classTier, bool _isButtonPrompt)
    {
        if (_classTier < _playerStatsProfile._statProfile[0]._baseClassTier)
            return false;

        List<string> _errors = new List<string>();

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

        // Clear Active Skills
        _pCombat._activeSkillFloats.Clear();

        // Cache Starting Skills
        for (int i = 0; i < _pCombat._cachedAttacks.Count; i++)
        {
            ScriptableSkillAttack _cachedAtk = _pCombat._cachedAttacks[i];

            if (_cachedAtk._isStartingSkill)
                _pCombat._activeSkillFloats.Add(_pCombat._cachedAttackFloats[i]);
        }
    }

    [ServerCallback]
    public void Apply_StatCalculations()
    {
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
        _playerStatsProfile._equipStatStruct = _struct;
    }
    public void Apply_ToStatProfile()
    {
        StatProfile _profile = _playerStatsProfile._statProfile[_classTier];

        // Apply Items Bonuses
        _bonusStatStruct = _playerStatsProfile.Cache_EquipmentStatStruct();

        // Build StatStruct from Stat Profile and Attribute Profile
        _statStruct = new StatStruct
        {
            sMove = 
                (_syncAttributes.Count > 4)
                ? _profile.Construct_StatProfile()._moveSpeed * (1 + (_syncAttributes[4].value * 0.0015f))// + Agility
                : _profile.Construct_StatProfile()._moveSpeed,

            sAttack =
                (_syncAttributes.Count > 1)
                ? _profile.Construct_StatProfile()._attack * (1 + (_syncAttributes[1].value * 0.025f))// + Attack
                : _profile.Construct_StatProfile()._attack,

            sDefense =
                (_syncAttributes.Count > 2)
                ? _profile.Construct_StatProfile()._defense * (1 + (_syncAttributes[2].value * 0.025f))// + Defense
                : _profile.Construct_StatProfile()._defense,

            sSpeed =
                (_syncAttributes.Count > (int)Attributes.Speed)
                ? _profile.Construct_StatProfile()._speed * (1 + (_syncAttributes[(int)Attributes.Speed].value * 0.01f))// + Speed
                : _profile.Construct_StatProfile()._speed,

            sAgility =
                (_syncAttributes.Count > (int)Attributes.Agility)
                ? _profile.Construct_StatProfile()._agility + (_syncAttributes[(int)Attributes.Agility].value * 2)// + Agility
                : 0,

            sWisdom =
                (_syncAttributes.Count > (int)Attributes.Wisdom)
                ? _profile.Construct_StatProfile()._wisdom + (_syncAttributes[(int)Attributes.Wisdom].value * 2)// + Wisdom
                : 0,

            sCasting =
                (_syncAttributes.Count > 6)
                ? _profile.Construct_StatProfile()._casting * (1 + (_syncAttributes[6].value * 0.025f))// + Faith
                : _profile.Construct_StatProfile()._casting,

            sFaith =
                (_syncAttributes.Count > 7)
                ? _profile.Construct_StatProfile()._faith * (1 + (_syncAttributes[7].value * 0.025f))// + Faith
                : _profile.Construct_StatProfile()._faith,

            sEndurance =
                (_syncAttributes.Count > 8)
                ? _profile.Construct_StatProfile()._endurance * (1 + (_syncAttributes[8].value * 0.025f))// + Endurance
                : _profile.Construct_StatProfile()._endurance,

            sSpirit =
                (_syncAttributes.Count > 9)
                ? _profile.Construct_StatProfile()._spirit * (1 + (_syncAttributes[9].value * 0.025f))// + Spirit
                : _profile.Construct_StatProfile()._spirit,
        };

        // Add Quest Bonuses
        _newStatStruct = _playerStatsProfile.Cache_QuestStatStruct(_statStruct);
    }

    #endregion
}
