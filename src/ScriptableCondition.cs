using UnityEngine;

public abstract class ScriptableCondition : ScriptableObject
{
    [Header("Scriptable Condition")]
    public string _conditionName;
    public int _conditionRank;
    public ConditionType _conditionType;
    [Space]
    public Sprite _conditionIcon; // Condition icon in the Status Menu.

    public bool _displayConditionOnUI; // whether to display this condition on the UI. Triggers is the condition should immediately return to entity pool.
    [TextArea(2, 3)]
    public string _conditionDescription;

    [Space]
    public float _duration; // Time the condition is applied on the target.
    [Range(0, 12)]
    public float _repeatRate; // Tick Rate this condition triggers if this effect will have repeating behavior.

    [Space]
    public int _basePowerValue;
    [Range(0, 3)]
    public float _attackPowerMod; // atkPower mod added to the basePower
    [Range(0, 3)]
    public float _magicPowerMod; // magicPower mod added to the basePower
    [Range(0, 3)]
    public float _rangePowerMod; // rangePower mod added to the basePower

    [Space]
    [Tooltip("Condition stays permanently until the entity is gone.")]
    public bool _isPermanent;

    [Tooltip("Able to stack conditions. Consider adding a stack limit later.")]
    public bool _isStackable;

    [Tooltip("Refreshes the condition duration when re-applied.")]
    public bool _isRefreshable;

    [Tooltip("Applies the condition effect right away when applied. Consider disabling this on DOT conditions.")]
    public bool _applyConditionOnRecieve;

    [Tooltip("Cancels the condition if the entity is hit, regardless if they block it or not.")]
    public bool _cancelOnHit;

    [Tooltip("Cancels the condition if the entity successfully casts a skill of a type.")]
    public CancelConditionOnCastType _cancelOnSkillCast;

    [Tooltip("Cancels the condition if the entity attacks.")]
    public bool _cancelOnAttack;
    
    
    [Header("Object / Effect")]
    public GameObject _conditionObject;
    public GameObject _endConditionObject;

    [Space]
    public Color _effectTint;
    public bool _tintEntityOnEffect;

    [Space]
    public Color _effectShine;
    [Range(0, 1)]
    public float _shineIntensity;
    public bool _shineEntityOnEffect;


    // Called on when the condition was applied on the target. Inherited classes of this scriptable will be able to change how the condition works.
    public abstract void Init_ConditionEffect(StatusEntity _targetEntity, StatStruct _parentStatStruct);

    // Called ever update frame when the condition is on. Inherited classes of this scriptable will be able to change how the condition works.
    public abstract void Update_ConditionEffect(StatusEntity _targetEntity, ConditionData _conDat);

    // Called on when the condition concludes. Inherited classes of this scriptable will be able to change how the condition works.
    public abstract void End_ConditionEffect(StatusEntity _targetEntity);

    
	public void Apply_ConditionToEntity(StatusEntity _targetEntity)
	{
        // Applied by the entity to itself (a consumable, a skill's self condition): always, with its own stats.
        _targetEntity.Apply_Condition(new ConditionSlot { _scriptableCondition = this, _chance = 1f }, true, _targetEntity.netIdentity, _targetEntity._statStruct);

    }

    // Debugs.
    public virtual void OnValidate()
    {

    }




}
