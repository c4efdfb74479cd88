/*
 * Defines a skill asset: its data and its cast flow from input to spawned effect. Init_SkillInput
 * runs for the casting player: it picks the rank, rejects the cast through Cannot_CastSkill or the
 * stacking rule, and sends CmdProcess_PlayerSkillInput to the server. Init_SkillBehavior repeats
 * only the stacking rule, instantiates the rank's skill object and hands it to
 * Init_NewSkillObject. Init_NewSkillObject sets the object up, spawns it on the network and
 * updates the caster's casting state. OnValidate keeps the asset's editor data consistent.
 */
using Mirror;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.PlayerLoop;

[CreateAssetMenu(fileName = "skill_", menuName = "ScriptableObjects/Skill/Scriptable Skill", order = 0)] 
public class ScriptableSkill : ScriptableObject
{
    #region Skill Properties
    [Header("Skill Info")]
    public string _skillName;
    public Sprite _skillIcon;
    public SkillControlType _skillControlType;
    public DamageType _skillDamageType;
    [TextArea(3, 10)]
    public string _skillDescription;
    public bool _allowAsBonusSkill;

    [Header ("Skill Weapon")]
    public Skill_WeaponRequirement[] _weaponTypeRequirements;
    public bool _requireShield;

    [Header("Skill Params")]
    public int _baseSkillPower;
    public SkillParameters _skillRankParams;
    public SkillRanking[] _skillRanks;

    [Header("Skill Movement")]
    public float _movementSpeedDecrease;
    public bool _strafeDirection;
    public bool _groundOnlySkill;
    [Space]
    [Range(0f, 2.5f)] public float _airTimeLockBuffer;
    public bool _enableAirTimeMod;
    [Space]
    public float _lockMoveControlTime;
    public float _lockCombatControlTime;

    public float _timeBeforeAttackForce;
    public float _attackForceApply, _attackForceDampen;
    public bool _attackForceInputInfluence;

    [Header("Skill Effects")]
    public CastEffectCollection _castEffectCollection;
    public bool _useGlyphEffect;

    [Header("Skill Animation")]
    public string _skillChargeAnimation;
    public string _skillCastAnimation;
    public float _animChargeSmoothing;
    public float _animCastSmoothing;
    [Space]
    public WeaponSheatheCondition _setSheatheCondition;
    public bool _applySheatheCondition;
    public bool _hideWeapon;
    #endregion

    #region Validation
    /// <summary>
    /// Enforces two editor rules. First, rank 0's animator behavior and the cast effect are
    /// exclusive: when both are set, the cast effect is cleared. Second, a rank with a skill prefab
    /// must have _applyPrefabToPlayer enabled, or its prefab is cleared.
    /// </summary>
    public void OnValidate()
    {
        if (_skillRanks == null || _skillRanks.Length <= 0)
            return;

        // When rank 0 has neither an animator behavior nor a cast effect, this return also skips
        // the per-rank prefab check below.
        if (_skillRanks[0]._animatorBehavior == null && _castEffectCollection._castSkillEffect == null)
            return;

        if (_skillRanks[0]._animatorBehavior != null && _castEffectCollection._castSkillEffect != null)
        {
            _castEffectCollection._castSkillEffect = null;
            Debug.LogError("You cannot use both a Skill Animator Behavior and a Skill Casting Effect together.");
        }

        // Ranks with _applyPrefabToPlayer enabled are skipped. In the others, any prefab is
        // removed and an error is logged naming that rank.
        foreach (SkillRanking _rank in _skillRanks)
        {
            if (_rank._applyPrefabToPlayer)
                continue;

            if (_rank._skillObjectOutput._skillObject != null)
            {
                _rank._skillObjectOutput._skillObject = null;
                Debug.LogError("You must enable [Apply Prefab To Player] for the '" + _rank._rankTag + "' rank in order to create the Skill from a prefab attached to the player.");
            }
        }
    }
    #endregion

    #region Casting Requirements
    /// <summary>
    /// Returns true when the cast must be blocked, at the first failing check: weapon requirement,
    /// then stamina, weapon block stamina and magicka. The weapon check reads the local client's
    /// PlayerCombat together with _obj's equipment, not _obj's own combat component.
    /// </summary>
    public bool Cannot_CastSkill(SkillRanking _currentRank, StatusEntity _obj)
    {
        #region Entity Weapon Requirement
        // Skill can be used based on the player's held weapon type; so local player needs to confirm this before casting the skill input
        if (_weaponTypeRequirements != null && !_weaponTypeRequirements.Return_MeetsRequirement(_obj._pEquip, NetworkClient.localPlayer.GetComponent<PlayerCombat>()))
            return true;
        #endregion

        #region Skill Stamina Regen Check
        // A cost of 0 skips the check. A cost equal to the current value passes: with a cost of
        // 20, stamina 20 can cast and stamina 19 is blocked.
        if (_currentRank._staminaCost > 0)
        {
            if (_obj._currentStamina < _currentRank._staminaCost)
                return true;
        }
        #endregion

        #region Weapon Stamina Regen Check
        // Weapon stamina is checked against the same current stamina as the skill's stamina cost.
        if (_currentRank._weaponStamina > 0)
        {
            if (_obj._currentStamina < _currentRank._weaponStamina)
                return true;
        }
        #endregion

        #region Skill Magicka Regen Check
        if (_currentRank._manaCost > 0)
        {
            if (_obj._currentMana < _currentRank._manaCost)
                return true;
        }
        #endregion

        return false;
    }
    #endregion

    #region Initiate Skill
    /// <summary>
    /// _rankValue must be a valid index into _skillRanks; only an empty array is guarded. After the
    /// cost and stacking checks, a skill that is not allowed to stack is refused while another
    /// skill is playing.
    /// </summary>
    public void Init_SkillInput(StatusEntity _obj, int _rankValue)
    {
        if (_skillRanks.Length <= 0)
            return;

        // A rank value at or past the array length throws here.
        SkillRanking _currentRank = _skillRanks[_rankValue];

        // Skill can be used based on the player's held weapon type; so local player needs to confirm this before casting the skill input
        if (Cannot_CastSkill(_currentRank, _obj))
            return;

        // Confirm if the skill can stack with another skill already playing
        if (!_currentRank._canStackWithSkills && _obj._pCasting._isCasting)
            return;

        Debug.Log(this.name + " had an input pressed to begin it's effects.");

        // Send the command to the server; the server will verify that the command is valid
        _obj._pCasting.CmdProcess_PlayerSkillInput(_skillName, _rankValue);
    }

    /// <summary>
    /// Repeats only the rank lookup and the stacking check; Cannot_CastSkill is not called on this
    /// path.
    /// </summary>
    public void Init_SkillBehavior(StatusEntity _obj, int _rankValue)
    {
        if (_skillRanks.Length <= 0)
            return;

        SkillRanking _currentRank = _skillRanks[_rankValue];

        // Confirm if the skill can stack with another skill already playing
        if (!_currentRank._canStackWithSkills && _obj._pCasting._isCasting)
            return;

        // The object instantiated here goes straight into Init_NewSkillObject, which
        // also receives the same rank value.
        Init_NewSkillObject(Instantiate(_skillRanks[_rankValue]._skillObjectOutput._skillObject), _obj, _rankValue);
    }

    /// <summary>
    /// The order of steps matters. The SkillObject gets its rank and the caster's stats, is
    /// parented and zeroed, gives every SkillObjectBehavior a reference to itself, and caches its
    /// particles and starts its lifespan, all before NetworkServer.Spawn. Casting state and
    /// animation are updated after the spawn.
    /// </summary>
    public void Init_NewSkillObject(GameObject _skObj, StatusEntity _obj, int _rankValue)
    {
        if (_skillRanks.Length <= 0)
            return;

        SkillRanking _currentRank = _skillRanks[_rankValue];
        PlayerStats _pStats = _obj._pStats;
        PlayerCasting _pCasting = _obj._pCasting;

        _skObj.GetComponent<SkillObject>().Update_SkillObject(this, _currentRank, _obj.name, _obj.tag, _obj.gameObject, null, _refresh: false);
        _skObj.transform.SetParent(_obj.transform);

        // Zeroing after SetParent places the object exactly at the caster's origin.
        _skObj.transform.localPosition = Vector3.zero;

        // Store all Object Behavior scripts on the server-side to initialize them properly on the new object instance
        SkillObjectBehavior[] _obBases = _skObj.GetComponents<SkillObjectBehavior>();

        foreach (SkillObjectBehavior _obBase in _obBases)
            _obBase._skillObject = _skObj.GetComponent<SkillObject>();

        _skObj.GetComponent<SkillObject>().Cache_AllChildParticleSystems();
        _skObj.GetComponent<SkillObject>().Init_ObjectLifeSpan();

        // Spawning must happen on the server.
        NetworkServer.Spawn(_skObj);

        // The air-time lock comes from the asset's _airTimeLockBuffer, so every rank shares the
        // same value.
        _pCasting._pMove._airTimeLockBuffer = _airTimeLockBuffer;
        _pCasting._isCasting = true;
        _pCasting._pVisual.Cmd_CrossFadeAnim(_skillCastAnimation, _animCastSmoothing, 0);

        if (_skillCastAnimation != null)
        {
            _pCasting.Set_CharacterPrimaryState(PlayerCharacterPrimaryState.Skill_01);
            _pCasting.Set_CharacterSecondaryState(PlayerCharacterSecondaryState.Skill_01);
            _pCasting.Set_CharacterMovementState(_currentRank._setMoveCondition);

            // Unless the glyph effect is used, the equipment-use effect is cleared.
            if (!_useGlyphEffect)
                _pCasting._effect_EquipmentUse = null;
        }

        _pCasting.Start_Coroutine_AirTimeWait(this);

        // Lifespan is set after the spawn, on every behavior. Rank settings replace a behavior's
        // defaults only when both the behavior's base settings and the rank's override list are
        // non-empty.
        if (_obBases.Length > 0)
        {
            foreach (SkillObjectBehavior _behavior in _obBases)
            {
                _behavior._maxLifespan = _currentRank._baseSkillLifespan;

                if (_behavior._skillBaseSettings.Count > 0 && _currentRank._overrideBaseSettings.Count > 0)
                    _behavior.Override_DefaultSettings(_currentRank._overrideBaseSettings);
            }
        }
    }

    public SkillStruct Obtain_FormattedSkillStructure()
    {
        SkillStruct _skillStruct = Player._mainPlayer._pCasting._playerSkillStructs.Find(x => x._skillName == _skillName);
        return _skillStruct ?? new SkillStruct { _skillName = _skillName };
    }
    #endregion
}
