using UnityEngine;

[CreateAssetMenu(fileName = "statusCondition_", menuName = "ScriptableObjects/Buffs and Conditions/Status Condition", order = 0)]
public class ScriptableStatusCondition : ScriptableCondition
{
    /// Condition Params ///
    [Header("Status Condition")]
    public StatStruct _statStruct;
    public bool _stackStatStructApplication;

    [Range(0, 1)]
    public float _targetHealthNeededToApply;    // the needed target entity's health to apply the status structure.
    public bool _applyByTargetHealth;

    [Space]
    public int _applyHealth;
    public int _applyMana;
    public int _applyStamina;
    public float _applyHealthPercent;
    public float _applyManaPercent;

    [Space]
    public int _endApplyHealth;
    public int _endApplyMana;
    public int _endApplyStamina;

    // Damage and Resource Mechanics
    [Space]
    public bool _siphonHealth;
    public bool _transferHealthToMana;
    public bool _replenishAll;

    [Header("Status Entity Misc")]
    // How much damage is reduced before any physical and magical damage is applied to avoid damage.
    public int _damageAbsorbtionAmount;

    // Immunity to knockback, mainly used for skills that dash long distances.
    public bool _knockbackImmunity;

    // Hides the target entity by moving all roots / skinned mesh renderers on the prefab and by culling nearby enemies within a set distance.
    public bool _hideEntity;

    // If all input / damage is parried back at the entity that outputted them.
    public bool _autoParry;



    /// Casting Conditions ///
    [Header("Casting Conditions")]
    public float _castTimerMod;
    public bool _ignoreSkillCost;   // ignore mana / stamina cost on cast.


    /// Control Lock Durations ///
    [Header("Control Lock Buffers")]
    public float _moveControlLockBuffer;
    public float _combatControlLockBuffer;
    public float _castControlLockBuffer;


    /// Currency Drop Condition Params ///)
    [Header("Drop Item Condition")]
    [Range(0, 1)]
    public float _chanceToDropCurrency; // the chance to double drop check.
    [Range(0, 1)]
    public float _currencyPercentage;   // currency drop rate mod. 0.5f meaning substract 50 percent off the drop rate
    public int _currencyDropRate;       // SPECIAL CURRENCY DROP RATE in a condition application.

    /// Animation Conditions ///
    [Header("Animation")]
    public string _animTag;
    public int _animlayer;
    [Range(0, 2)]
    public float _atkSpeedChange;

    /// Movement Speed Change ///
    [Header("Movement")]
    [Range(-1, 1)]
    public float _movSpeedPercentChange;
    public float _changeGravityMultiplier;
    public bool _freezeGravity;


    public override void Init_ConditionEffect(StatusEntity _targetEntity, StatStruct _parentStatStruct)
    {
        Apply_StatStruct(_targetEntity, 1f);

        if (_applyConditionOnRecieve)
            Apply_Resources(_targetEntity, _applyHealth, _applyMana, _applyStamina, _applyHealthPercent, _applyManaPercent);
    }
    public override void Update_ConditionEffect(StatusEntity _targetEntity, ConditionData _conDat)
    {
        // Each tick of the repeat rate applies the condition's resource change again.
        _conDat._currentRepeatRate -= Time.deltaTime;

        if (_repeatRate <= 0 || _conDat._currentRepeatRate > 0)
            return;

        _conDat._currentRepeatRate += _repeatRate;
        Apply_Resources(_targetEntity, _applyHealth, _applyMana, _applyStamina, _applyHealthPercent, _applyManaPercent);
    }
    public override void End_ConditionEffect(StatusEntity _targetEntity)
    {
        Apply_StatStruct(_targetEntity, -1f);
        Apply_Resources(_targetEntity, _endApplyHealth, _endApplyMana, _endApplyStamina, 0f, 0f);
    }

    // The condition's stats join the target's while it lasts: a player's are computed with its conditions, a creep's are added and taken back.
    public void Apply_StatStruct(StatusEntity _targetEntity, float _sign)
    {
        if (_targetEntity.isPlayer)
            _targetEntity._pStats.Apply_StatCalculations();
        else
            _targetEntity._creep._statStruct = StatStruct.Combine(_targetEntity._creep._statStruct, _statStruct, _sign);
    }

    // Amounts and percents of the maximums, kept within 0 and the maximum; a target left at no health dies.
    public void Apply_Resources(StatusEntity _targetEntity, int _health, int _mana, int _stamina, float _healthPercent, float _manaPercent)
    {
        _targetEntity._currentHealth = Mathf.Clamp(_targetEntity._currentHealth + _health + (int)(_targetEntity._maxHealth * _healthPercent), 0, _targetEntity._maxHealth);
        _targetEntity._currentMana = Mathf.Clamp(_targetEntity._currentMana + _mana + (int)(_targetEntity._maxMana * _manaPercent), 0, _targetEntity._maxMana);
        _targetEntity._currentStamina = Mathf.Clamp(_targetEntity._currentStamina + _stamina, 0, _targetEntity._maxStamina);

        if (_targetEntity._currentHealth <= 0 && !_targetEntity._isDead)
            _targetEntity.Server_OnDeath(new DamageStruct());
    }
}
