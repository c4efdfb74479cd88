/*
 * Keeps the health, mana, stamina, death state and active conditions of a player or creep, and
 * adds each enabled instance to a static list. The resources are SyncVars that only the server
 * changes: Update runs regeneration and condition timers there every frame. Take_Damage is the
 * path for a hit: it drops conditions that cancel on hit, scales player-on-player damage, lets a
 * blocking player pay with stamina, lowers health, shows the number to the attacker, applies the
 * hit's condition and, at zero health, calls Server_OnDeath. The properties that branch on
 * isPlayer read whichever of the Player or Creep components Awake found, so Awake must run before
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class StatusEntity : NetworkBehaviour, ITakeDamage
{
    /// <summary>
    /// Every enabled entity: added in OnEnable and removed in OnDisable, so a disabled or destroyed
    /// one is not in it.
    /// </summary>
    public static readonly List<StatusEntity> allStatusEntities = new List<StatusEntity>();

    public enum entityTypes
    {
        PLAYER,
        CREEP,
        BOSS
    }

    /// <summary>
    /// These are filled in Awake from the same object; on a creep _player stays null, which is what
    /// makes isPlayer false.
    /// </summary>
    [HideInInspector] public Player _player;
    [HideInInspector] public Creep _creep;
    [HideInInspector] public PlayerStats _pStats;
    [HideInInspector] public PlayerCasting _pCasting;
    [HideInInspector] public PlayerEquipment _pEquip;

    [Header("Entity Params")]
    public entityTypes _hostility;
    /// <summary>
    /// Replicated to clients; its hook runs on a change but does nothing.
    /// </summary>
    [SyncVar(hook = nameof(OnZoneDifficultyChange))]
    public ZoneDifficulty _netZoneDifficulty;
    public List<PatternInstanceManager> _joinedCreepArenas = new List<PatternInstanceManager>();

    [Header("Resources")]
    [SyncVar] public int _currentHealth;
    [SyncVar] public int _currentMana;
    [SyncVar] public int _currentStamina;
    [SyncVar] public bool _isDead;
    [SyncVar] public bool _isGibbed;

    [Header("Regeneration")]
    public bool _applyNaturalRegen = true;
    public bool _manaRegenEnabled;
    public float _manaRegenBuffer = 1f;
    public float _currentManaRegenBuffer;
    /// <summary>
    /// Seconds left before mana may regenerate: set when mana is spent through
    /// CmdModifyEntityStates and counted down in Server_HandleRegeneration.
    /// </summary>
    public float _manaRegenDelay;
    public float _staminaRegenDelay;
    /// <summary>
    /// Fractional regeneration carried from frame to frame, so rates below one point per frame
    /// still add up.
    /// </summary>
    private float _manaRegenAmount, _staminaRegenAmount;
    public PlayerClimbing.CHARACTERSTATE _characterState;

    [Header("Conditions")]
    public List<ConditionData> _conditionalData = new List<ConditionData>();

    public bool isPlayer => _player != null;
    /// <summary>
    /// On an object with neither a Player nor a Creep, each of these throws, since the else branch
    /// reads _creep.
    /// </summary>
    public string _nicknameEntry => isPlayer ? _player._nickname : _creep._creepDisplayName;
    public int _raceLevel => isPlayer ? _pStats._currentLevel : _creep._creepLevel;
    public StatStruct _statStruct => isPlayer ? _pStats._statStruct : _creep._statStruct;
    public int _maxHealth => _statStruct._maxHealth;
    public int _maxMana => _statStruct._maxMana;
    public int _maxStamina => _statStruct._maxStamina;
    public int _defenseCount => _statStruct._defense;
    public int _magicDefenseCount => _statStruct._magicDefense;
    /// <summary>
    /// Stamina has no matching property: its delay is checked directly in
    /// Server_HandleRegeneration.
    /// </summary>
    public bool _canRegenMana => !_isDead && _manaRegenDelay <= 0;
    /// <summary>
    /// Stun is derived from the active conditions: any one whose type is STUN stuns the entity.
    /// </summary>
    public bool _isStunned => _conditionalData.Exists(c => c._scriptableCondition._conditionType == ConditionType.STUN);

    public void Awake()
    {
        _player = GetComponent<Player>();
        _creep = GetComponent<Creep>();
        _pStats = GetComponent<PlayerStats>();
        _pCasting = GetComponent<PlayerCasting>();
        _pEquip = GetComponent<PlayerEquipment>();
        _hostility = isPlayer ? entityTypes.PLAYER : entityTypes.CREEP;
    }

    public void OnEnable()
    {
        allStatusEntities.Add(this);
    }

    public void OnDisable()
    {
        allStatusEntities.Remove(this);
    }

    public void OnZoneDifficultyChange(ZoneDifficulty _old, ZoneDifficulty _new)
    {
    }

    public void Update()
    {
        // Regeneration and condition timers run only on the server; clients see the results
        // through the SyncVars.
        if (isServer)
        {
            Server_HandleRegeneration();
            Server_HandleConditions();
        }
    }

    [ServerCallback]
    public void Server_HandleRegeneration()
    {
        StatLogics _sl = GameManager._current._statLogics;

        // The delays tick down even while dead or with natural regeneration off, before the early
        // return below.
        if (_manaRegenDelay > 0) _manaRegenDelay -= Time.deltaTime;
        if (_staminaRegenDelay > 0) _staminaRegenDelay -= Time.deltaTime;

        if (!_applyNaturalRegen || _isDead)
            return;

        if (_canRegenMana && _currentMana < _maxMana)
        {
            // Example: a rate of 5 per second at 60 frames per second adds about 0.083 a frame;
            // after about 12 frames the carry reaches 1, one point is added and only the fraction
            // is kept.
            _manaRegenAmount += _sl._baseManaRegenRate * Time.deltaTime;
            _currentMana = Mathf.Clamp(_currentMana + (int)_manaRegenAmount, 0, _maxMana);
            _manaRegenAmount -= (int)_manaRegenAmount;
        }

        // Stamina waits only for its delay, not for the mana-style check that also tests _isDead,
        // though the return above already covers death.
        if (_staminaRegenDelay <= 0 && _currentStamina < _maxStamina)
        {
            _staminaRegenAmount += _sl._baseStaminaRegenRate * Time.deltaTime;
            _currentStamina = Mathf.Clamp(_currentStamina + (int)_staminaRegenAmount, 0, _maxStamina);
            _staminaRegenAmount -= (int)_staminaRegenAmount;
        }
    }

    [ServerCallback]
    public void Server_HandleHPInitialize(int _max)
    {
        _isDead = false;
        _currentHealth = _max;
    }

    [ServerCallback]
    public void Server_HandleReset()
    {
        // Walks backwards because Remove_Condition takes each entry out of the list being walked.
        for (int i = _conditionalData.Count - 1; i >= 0; i--)
            Remove_Condition(_conditionalData[i]);

        _isDead = false;
        _isGibbed = false;
        _currentHealth = _maxHealth;
        _currentMana = _maxMana;
        _currentStamina = _maxStamina;
    }

    [ServerCallback]
    public void Restore_CreatureStamina(int _value)
    {
        // A value of -1 fills stamina to the maximum; any other value is added and clamped, e.g.
        // 40 of 100 plus 70 gives 100, and a negative value drains.
        _currentStamina = _value == -1 ? _maxStamina : Mathf.Clamp(_currentStamina + _value, 0, _maxStamina);
    }

    [Command]
    public void CmdModifyEntityStates(string _state, int _value, bool _add)
    {
        // Example: value 15 with _add false gives a delta of -15.
        int _delta = _add ? _value : -_value;

        switch (_state)
        {
            case "health":
                _currentHealth = Mathf.Clamp(_currentHealth + _delta, 0, _maxHealth);
                break;
            case "mana":
                _currentMana = Mathf.Clamp(_currentMana + _delta, 0, _maxMana);
                // Spending mana or stamina restarts its regeneration delay; adding does not, and
                // health has no delay.
                if (!_add) _manaRegenDelay = GameManager._current._statLogics._timeBeforeManaRegen;
                break;
            case "stamina":
                _currentStamina = Mathf.Clamp(_currentStamina + _delta, 0, _maxStamina);
                if (!_add) _staminaRegenDelay = GameManager._current._statLogics._timeBeforeStaminaRegen;
                break;
        }
    }

    public void Client_TargetStart()
    {
    }

    public void Client_TargetEnd()
    {
    }

    #region <Conditions>
    [ServerCallback]
    public void Apply_Condition(ConditionSlot _slot, bool _forceApply, NetworkIdentity _sender, StatStruct _senderStats)
    {
        if (_slot == null || _slot._scriptableCondition == null || _isDead)
            return;

        // Random.value lies between 0 and 1, so a chance of 0.25 passes about a quarter of the
        // time; _forceApply skips the roll.
        if (!_forceApply && Random.value > _slot._chance)
            return;

        ScriptableCondition _condition = _slot._scriptableCondition;
        // An existing entry is matched by the condition asset itself, so only one entry of a given
        // asset is found even when several are stacked.
        ConditionData _existing = _conditionalData.Find(c => c._scriptableCondition == _condition);

        // A non-stackable condition already present only has its duration reset when it is
        // refreshable, and otherwise is ignored; a stackable one adds another entry.
        if (_existing != null && !_condition._isStackable)
        {
            if (_condition._isRefreshable)
                _existing._currentDuration = _condition._duration;
            return;
        }

        ConditionData _data = new ConditionData
        {
            _scriptableCondition = _condition,
            _senderOfConditionID = _sender,
            _statStruct = _senderStats,
            _currentDuration = _condition._duration,
            _currentRepeatRate = _condition._repeatRate
        };

        if (_condition._conditionObject != null)
        {
            // The effect object is parented to this entity and, if it carries a ConditionObject,
            // told which entity it belongs to.
            _data._conditionEffectObject = Instantiate(_condition._conditionObject, transform);
            ConditionObject _conObj = _data._conditionEffectObject.GetComponent<ConditionObject>();
            if (_conObj != null) _conObj._statusEntity = this;
        }

        _conditionalData.Add(_data);
        // The entry is in the list before its effect starts, with the sender's stats handed to the
        // start.
        _condition.Init_ConditionEffect(this, _senderStats);
    }

    [ServerCallback]
    public void Server_HandleConditions()
    {
        // Backwards, since an expired entry is removed while walking.
        for (int i = _conditionalData.Count - 1; i >= 0; i--)
        {
            ConditionData _data = _conditionalData[i];
            _data._scriptableCondition.Update_ConditionEffect(this, _data);

            // Permanent conditions still get their per-frame update but never expire; only
            // Server_HandleReset or a cancel-on-hit hit removes them.
            if (_data._scriptableCondition._isPermanent)
                continue;

            _data._currentDuration -= Time.deltaTime;

            if (_data._currentDuration <= 0)
                Remove_Condition(_data);
        }
    }

    [ServerCallback]
    public void Remove_Condition(ConditionData _data)
    {
        _conditionalData.Remove(_data);
        _data._scriptableCondition.End_ConditionEffect(this);

        if (_data._conditionEffectObject != null)
            Destroy(_data._conditionEffectObject);

        if (_data._scriptableCondition._endConditionObject != null)
            Instantiate(_data._scriptableCondition._endConditionObject, transform.position, Quaternion.identity);
    }
    #endregion

    #region <Damage>
    [ServerCallback]
    public void Take_Damage(DamageStruct _damage)
    {
        if (_isDead)
            return;

        // Player invulnerability frames block the hit unless the damage is marked to ignore them;
        // creeps have no such check.
        if (isPlayer && _player._inIFrame && !_damage._ignoreIFrames)
            return;

        // Cancel-on-hit conditions go before the damage is worked out, even if a block later takes
        // the whole hit.
        for (int i = _conditionalData.Count - 1; i >= 0; i--)
        {
            if (_conditionalData[i]._scriptableCondition._cancelOnHit)
                Remove_Condition(_conditionalData[i]);
        }

        // A player's hit on a player is scaled down by its kind of damage
        StatLogics _sl = GameManager._current._statLogics;
        // Example: 20 Mind damage with a magical PvP rate of 0.5 becomes 10; 1 point at 0.3
        // truncates to 0 and is raised to the minimum of 1.
        if (isPlayer && _damage._entityDamageType == EntityDamageType.PLAYER)
            _damage._damageValue = Mathf.Max(1, (int)(_damage._damageValue * (_damage._damageType == DamageType.Mind ? _sl._magicalDamagePvp
                : _damage._damageType == DamageType.Dexterity ? _sl._rangeDamagePvp : _sl._physicalDamagePvp)));

        // A blocking player takes the hit on its stamina: its shield stops what is under the shield's threshold,
        // stamina pays for the rest as far as it goes, and what stamina cannot pay goes through.
        if (isPlayer && _player._pCombat._isBlocking && !_damage._ignorePlayerBlock)
        {
            ScriptableShield _shield = _player._pCombat._equippedShield;
            // Example: 50 damage against a threshold of 20 with 10 stamina leaves 30 over the
            // threshold; stamina pays 10 and drops to 0, and 20 goes through; a hit under the
            // threshold does no damage.
            int _overThreshold = Mathf.Max(0, _damage._damageValue - (_shield != null ? _shield._blockDamageThreshold : 0));
            int _paid = Mathf.Min(_overThreshold, _currentStamina);
            _currentStamina -= _paid;
            _staminaRegenDelay = _sl._timeBeforeStaminaRegen;
            _damage._damageValue = _overThreshold - _paid;
        }

        // The amount taken here is the one after PvP scaling and blocking, and it is also the
        // number shown below.
        _currentHealth = Mathf.Clamp(_currentHealth - _damage._damageValue, 0, _maxHealth);

        // the attacking player's client shows the number over this entity, in the colour of its kind
        if (_damage._entityDamageType == EntityDamageType.PLAYER)
            _damage._netObj.GetComponent<StatusEntityGUI>().Target_Display_FloatingNumber(netIdentity, _damage._isCriticalHit ? FloatTextColor.CRITICAL
                : _damage._damageType == DamageType.Mind ? FloatTextColor.MAGICAL_DAMAGE : _damage._damageType == DamageType.Dexterity ? FloatTextColor.DEX_DAMAGE : FloatTextColor.PHYSICAL_DAMAGE,
                _damage._damageValue);

        if (isPlayer)
        {
            // The invulnerability time after a hit depends on whether a player or something else
            // dealt it.
            _player.Set_IFrame(_damage._entityDamageType == EntityDamageType.PLAYER ? _sl._pvpPlayerHitBuffer : _sl._pvePlayerHitBuffer);
            _player._isHurt = true;
        }
        else
        {
            // Threat is only added when the attacker's object is known.
            if (_damage._netObj != null)
                _creep.Server_AddThreat(_damage._netObj, _damage._threatAmount);

            _creep.Server_BaseCreep_OnHurt();
        }

        // Runs before the death check, so a killing hit can still add its condition; default stats
        // mean the condition starts with no sender stats.
        Apply_Condition(_damage._conditionSlot, _damage._forceConditionApply, _damage._netObj, default(StatStruct));

        if (_currentHealth <= 0)
            Server_OnDeath(_damage);
    }

    [ServerCallback]
    public void Server_OnDeath(DamageStruct _damage)
    {
        _isDead = true;
        // Only a HEAVY hit gibs the body.
        _isGibbed = _damage._damageWeight == DamageWeight.HEAVY;

        if (isPlayer)
        {
            _player._currentPlayerCondition = PlayerCondition.DEAD;
            _player.Player_OnDeath();
        }
        else
        {
            _creep._currentCreepCondition = CreepCondition.DEAD;
            _creep.BaseCreep_OnDeath();
            if (_creep._parentCreepSpawner != null)
            {
                // The spawner's kill count goes up for any creep that has a spawner, whoever
                // killed it.
                _creep._parentCreepSpawner._currentKillCount++;
                // an arena's creep counts for its wave
                if (_creep._parentCreepSpawner._creepArena != null)
                    _creep._parentCreepSpawner._creepArena.Server_CountWaveKill();
            }

            // Loot, experience and quest progress need a killer that carries PlayerStats; any
            // other or unknown source stops here.
            PlayerStats _killer = _damage._netObj != null ? _damage._netObj.GetComponent<PlayerStats>() : null;
            if (_killer == null)
                return;

            // its loot and gold drop tagged to the killer
            _creep._itemDropEntity.Client_DropItems(_damage._netObj);
            // With no stat modifier the extra currency percentage is 0.
            _creep._itemDropEntity.Client_DropCurrency(_creep._itemDropEntity._currencyRate, _creep._scriptStatModifier != null ? _creep._scriptStatModifier._currencyDropPercentage : 0f);

            // the killer's party members within range earn it too
            StatLogics _sl = GameManager._current._statLogics;
            // Without a party the killer alone is the earner list.
            IList<Player> _earners = _killer._player._partyObject != null ? _killer._player._partyObject._syncPartyPeers : new List<Player> { _killer._player };
            foreach (Player _earner in _earners)
                if (_earner == _killer._player || Vector3.Distance(_earner.transform.position, _killer.transform.position) <= _sl._partyExperienceProximity)
                    _earner._pStats.GainExp(_creep._statStruct._experience, _sl._maxMainLevel);
            // and it counts for their quests, for the members within the quest range
            foreach (Player _earner in _earners)
                if (_earner == _killer._player || Vector3.Distance(_earner.transform.position, _killer.transform.position) <= _sl._partyQuestPointProximity)
                    _earner._pQuest.Target_Query_CreepKillProgress(_creep._scriptCreep._creepName);
        }
    }

    public IEnumerator Init_DestroyCreep(ParticleSystem _gibEffect, ParticleSystem _bloodEffect, ParticleSystem _spawnInEffect, bool _isGibbed)
    {
        yield return null;

        if (_isGibbed)
            _gibEffect.Play();
        else
            _bloodEffect.Play();
    }
    #endregion
}
