/*
 * Asset that defines a creep type: its prefab, level and stats, combat and resistance settings,
 * hitstun, aggro rules, drops, movement flags, pathfinding parameters, and visuals and audio.
 * Creep behaviours read their aggro, assist and attack-sound settings from it, and CreepSpawner
 * instantiates _creepObject.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="creep_", menuName = "ScriptableObjects/Entity/Creep", order = 1)]
public class ScriptableCreep : ScriptableObject
{
    [Header("Creep Info")]
    public string _creepName;
    public GameObject _creepObject;

    [Header("Creep Stats")]
    public int _creepLevel;
    public bool _unkillable;
    [Space]
    public StatStruct _creepStatStruct;

    [Header("Combat")]
    public DamageType _creepDamageType;
    public ScriptableCombatElement _combatElement;
    public int _baseDamage;
    public bool _canParry;

    [Space]
    public ConditionSlot[] _selfApplyConditions;

    [Header("Resistances")]
    public ConditionDampenSlot[] _conditionDampenSlots;

    [Header("Pain / Hitstun")]
    [Range(0, 256)] public int _basePainStateChance;
    public float _hitStunBuffer;
    public float _parryStunMod;
    public bool _faceTargetWhenHurt;
    public bool _immuneToKnockback;

    [Header("Aggro / Threat")]
    public CreepAssistType _creepAssistType;
    public bool _canAggro;
    public bool _dontFollowAggroTarget;
    public bool _playMapInstanceActionMusic;

    [Space]
    public int _levelDifferenceToIgnore;
    /// <summary>
    /// Percent chance per awareness event, compared against a roll of 0 to 99.
    /// </summary>
    [Range(0,100)] public int _awarenessChance;

    [Header("Item Drops")]
    public int _currencyDropBonus;
    public ItemDrop[] _itemDrops;

    [Header("Movement / Pathfinding")]
    public bool _makeKinematicOnDeath;
    public bool _alwaysKinematic;
    public bool _ignoreGravity;

    [Space]
    public PathfindingParams _pathfindParams;

    [Header("Visual / Audio")]
    public GeneralCreepVisual _generalCreepVisual;
    public GeneralCreepAudio _generalCreepAudio;
    public GameObject _model;
    public Material _glowMaterial;
    public string _hasGlowString;

    /// <summary>
    /// Editor validation: any level of 0 or below becomes 1.
    /// </summary>
    public void OnValidate()
    {
        // Clamp creep level
        if (_creepLevel <= 0)
        {
            _creepLevel = 1;
        }
    }
}
