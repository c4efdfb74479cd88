/*
 * An asset describing a stat modifier: a tag, an element, a StatStruct and a 0–1 percentage. It
 * also holds creep boosts to health, stats, experience and currency drops, a damage type with an
 * override flag, a glow tint and a creep scale addition.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "statModifier_", menuName = "ScriptableObjects/Item/Equipment/StatModifier", order = 0)]
public class ScriptableStatModifier : ScriptableObject
{
    [Header("Stat Modifier")]
    public string _modifierTag;
    public ScriptableCombatElement _modifierElement;
    public StatStruct _modifierStatStruct;
    [Range(0f, 1f)] public float _modifierPercentage;

    [Header("Creep Stat Modifier Params")]
    [Range(0f, 1f)] public float _creepMaxHealthBoostPercentage;
    [Range(0f, 1f)] public float _creepStatModifierPercentage;
    [Range(0f, 1f)] public float _experiencePercentage;
    /// <summary>
    /// Unlike the 0–1 fields above, the Inspector allows up to 5 here, five times their maximum.
    /// </summary>
    [Range(0f, 5f)] public float _currencyDropPercentage;

    [Space]
    public DamageType _damageType;
    public bool _overrideDamageType;

    [Space]
    public Color _glowTintColor;
    public float _creepScaleAdd;
}
