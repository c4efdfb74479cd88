/*
 * A Unity component holding balance settings tuned in the Inspector for classes, movement,
 * parties, creeps, level curves, regeneration, combat percentages, inventory, currency and dyes,
 * plus two combat helpers. Calc_DMG turns attack and defense into damage kept between a floor and
 * a ceiling derived from the weapon percentage fields. Calc_CriticalHit rolls a crit using a
 * shared random generator. Apart from those two methods and the generator, the members are plain
 * serialized data with no logic in this class.
 */
using System;
using UnityEngine;

public class StatLogics : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance's crit rolls draw from this single generator, which is created
    /// once when the class is first used.
    /// </summary>
    public static readonly System.Random _rng = new System.Random();

    [Header("Player Class Params")]
    public string _emptyClassName = "Adventurer";
    public Sprite _emptyClassEmblem;
    public int _baseClassLevelRequirement = 5;
    public ScriptableSkill[] _generalSkills;

    [Header("Global Movement Params")]
    public float _baseMoveSpeed = 2.0f;
    public float _maxRevUpMoveSpeed = 10.0f;
    public int _dashStaminaCost = 5;
    public float _dashIFrameTime = 0.125f;

    [Header("Netplay / Party Conditions")]
    [Tooltip("Radius to check how far members are to recieve exp points.")]
    public float _partyExperienceProximity = 45f;

    [Tooltip("Radius to check how far members are to recieve quest progress points.")]
    public float _partyQuestPointProximity = 35f;

    [Header("Creeps / Creep Spawner Conditions")]
    [Tooltip("% increase of creep max health stat for each player within the parent spawner radius.")]
    public float _creepMaxHealthModifier = 0.1f;

    [Tooltip("% increase of creep experience gain stat for each player within the parent spawner radius.")]
    public float _creepExperienceModifier = 0.15f;

    [Space]
    [Tooltip("The general time it takes to call for a respawn on the creep spawner for dead creeps. Chance % is provided on the spawners when the buffer hits 0.0f.")]
    public float _generalRespawnTime = 5.0f;

    [Tooltip("The time before the creep aggros while being interested (?) in the potential target..")]
    public float _awareToAggroTime = 1.25f;
    public float _awarenessRadius = 25;
    public float _lineOfSightRadius = 10f;
    public float _aggroLength = 12f;
    public Vector3 _aggroCapsuleCenter;
    public Vector3 _creepRigidbodyCenter;

    [Header("Elements")]
    public ScriptableCombatElement _defaultCombatElement;

    [Header("Stat Bases / Growth Modifiers")]
    public int _maxMainLevel = 50;
    public AnimationCurve _experienceCurve;
    public AnimationCurve _experienceGainCurve;

    [Space]
    public AnimationCurve _maxHealthCurve;
    public AnimationCurve _maxManaCurve;
    public AnimationCurve _maxStaminaCurve;

    [Space]
    public float _baseEvasion = 0.02f;

    [Header("Stat Regeneration Values")]
    public float _timeBeforeManaRegen = 4.0f;
    public float _baseManaRegenRate = 2.5f;

    [Space]
    public float _timeBeforeStaminaRegen = 3.0f;
    public float _baseStaminaRegenRate = 5.5f;

    [Header("Misc Combat Params")]

    [Tooltip("Base time of how long the parried entity stays stunned. Modified with Fighter's Bulwark passive.")]
    public float _baseParryApplyBuffer = 1.5f;

    [Tooltip("The deep rooted IFrames after getting hit by a creep within the status entity class (Take_Damage) function.")]
    public float _pvePlayerHitBuffer = 1.0f;

    [Tooltip("The deep rooted IFrames after getting hit by another player within the status entity class (Take_Damage) function.")]
    public float _pvpPlayerHitBuffer = 0.3f;

    [Tooltip("Determines the overall distance between the parent of the projectile and the hitbox position. If too far, force evasion. (Player Only)")]
    public float _evadeHitboxDistance = 0.5f;

    [Header("Base Stat Power Percentages")]
    public float _attackPowerWepThreshold = 0.95f;
    public float _rangePowerWepThreshold = 0.95f;
    public float _magicPowerWepThreshold = 0.95f;
    public float _lowDamagePowerThreshold = 0.15f;
    [Space]
    public float _weaponFloorPercent = 0.5f;
    public float _weaponDamageCeilingPercent = 0.15f;
    [Space]

    [Range(0, 1)]
    public float _unarmedAttackPercent = 0.75f;

    [Range(0, 1)]
    public float _attackPowerPercent = 1.0f;

    [Range(0, 1)]
    public float _rangePowerPercent = 0.25f;

    [Range(0, 1)]
    public float _magicPowerPercent = 0.1f;

    [Space]
    [Range(0, 1)]
    public float _physicalDamagePvp = 0.15f;

    [Range(0, 1)]
    public float _rangeDamagePvp = 0.75f;

    [Range(0, 1)]
    public float _magicalDamagePvp = 0.55f;


    [Header("Defensive Values")]
    [Range(0, 1)]
    public float _CreepMeleeDefensePercent = 1.0f;
    [Range(0, 1)]
    public float _CreepDexDefensePercent = 0.7f;
    [Range(0, 1)]
    public float _CreepMagicDefensePercent = 0.4f;

    [Space]
    [Range(0, 1)]
    public float _playerMeleeDefensePercent = 0.35f;
    [Range(0, 1)]
    public float _playerDexDefensePercent = 0.25f;
    [Range(0, 1)]
    public float _playerMagicDefensePercent = 0.1f;

    public float _blockStaminaReductionRate = 0.1f;
    public float _baseParryChanceBuffer = 0.25f;

    [Header("Skill / Attribute Point")]
    public float _skillGlobalCooldown = 1.0f;

    [Space]
    public int _attributePointsEachLevel = 1;
    public int _skillPointsEachLevel = 1;

    public ScriptableStatAttribute[] _statAttributes;

    [Header("Inventory / Currency")]
    public MaxInventorySlotStruct _maxInventorySlotStruct;
    public int _maxNetDroppedNetItems = 50;

    [Space]
    public string _currencyName = "Gold";
    public int _maxCurrency = 9999;
    [Range(0, 1)]
    public float _vendorBuybackPercent = 0.3f;
    public AnimationCurve _currencyDropCurve;

    [Space]
    public Color[] _itemRarityColors;
    public Color[] _itemRarityGlowColors;

    [Header("Armor Dyes")]
    public ScriptableArmorDye _defaultArmorDye;
    public ScriptableArmorDye[] _armorDyes;

    /// <summary>
    /// Subtracts defense from attack and clamps the result into the floor to ceiling range. With
    /// the defaults (0.5 and 0.15), attack 100 and defense 70 gives 30, which is raised to the
    /// floor of 50. Defense 0 gives 100, already inside 50 to 115. The result is never below 1, so
    /// attack 0 (floor and ceiling both 0) still deals 1.
    /// </summary>
    public int Calc_DMG(int _attack, int _defense)
    {
        int _floor = Mathf.RoundToInt(_attack * _weaponFloorPercent);
        int _ceiling = _attack + Mathf.RoundToInt(_attack * _weaponDamageCeilingPercent);

        // The ceiling is only reached when defense is negative, since attack minus a non-negative
        // defense never exceeds attack.
        return Mathf.Max(1, Mathf.Clamp(_attack - _defense, _floor, _ceiling));
    }

    /// <summary>
    /// Next(0, 100) returns 0 to 99, so the chance is read on a 0 to 100 scale: 25 succeeds on 25
    /// of 100 outcomes, 0 never succeeds, and 100 or more always does.
    /// </summary>
    public bool Calc_CriticalHit(float _critChance)
    {
        return _rng.Next(0, 100) < _critChance;
    }
}
