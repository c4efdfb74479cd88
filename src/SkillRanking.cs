/*
 * Holds the resolved values for one skill rank: level and resource costs, required item and
 * quantity, cast time, cooldown, power, attack, magic and range modifiers, a description, and the
 * self condition and the early and main skill objects it outputs.
 */
using UnityEngine;

[System.Serializable]
public class SkillRanking
{
    [HideInInspector] public string _rankTag;

    [Header("Params :Read Only:")]
    public int _levelRequirement;
    public int _manaCost;
    public int _healthCost;
    public int _staminaCost;
    public bool _greaterThanCost;
    public ScriptableItem _requiredItem;
    public int _requiredItemQuantity;
    public float _castTime;
    public float _coolDown;
    [Range(0f, 9.99f)] public float _skillPowerPercent;

    [Space]
    [Range(0f, 3f)] public float _attackPowerModRef;
    [Range(0f, 3f)] public float _magicPowerModRef;
    [Range(0f, 3f)] public float _rangePowerModRef;
    /// <summary>
    /// TextArea gives this string a box of 3 to 10 lines in the Inspector.
    /// </summary>
    [TextArea(3, 10)] public string _rankDescriptor;

    [Space]
    public ScriptableCondition _selfConditionOutput;
    public SkillObjectSlot _earlySkillObjectOutput;
    public SkillObjectSlot _skillObjectOutput;

    [Header("Skill Object Settings")]
    public Object _animatorBehavior;
    public bool _applyPrefabToPlayer;
    public int _weaponStamina;
    public bool _canStackWithSkills;
    public float _baseSkillLifespan;
    public MovementLockType _setMoveCondition;
    public System.Collections.Generic.List<string> _overrideBaseSettings;
}
