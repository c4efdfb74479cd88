/*
 * Defines a skill's base requirements, resource and item costs, cast time, cooldown and power. It
 * also sets per-rank change settings, each given as an integer "per level" step and a change
 * amount.
 */
using UnityEngine;

[System.Serializable]
public class SkillParameters
{
    [Header("Base Skill Params")]
    public int _baseLevelRequirement;
    public int _baseManaCost;
    public int _baseHealthCost;
    public int _baseStaminaCost;
    public bool _isGreaterThanCost;
    public bool _castOnNoConditionOnly;
    public bool _isUninterruptable;

    [Space]
    public ScriptableItem _baseRequiredItem;
    public int _basedItemCost;

    [Space]
    [Range(0.12f, 20f)] public float _baseCastTime;
    public float _baseCooldown;

    [Space]
    [Range(0f, 9.99f)] public float _baseSkillPowerPercent;

    [Header("Rank Upgrades")]
    public int _skillLevelRequirementPerLevel;
    public int _skillLevelRequirementChange;

    [Space]
    public int _skillCostChangePerLevel;
    public int _skillCostChange;

    [Space]
    public int _skillCastTimePerLevel;
    public float _skillCastTimeChange;

    [Space]
    public int _skillCooldownPerLevel;
    public float _skillCooldownChange;

    [Space]
    public int _skillPowerPercentPerLevel;
    public float _skillPowerPercentChange;
}
