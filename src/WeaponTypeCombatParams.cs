using System;
using UnityEngine;

[System.Serializable]
public class WeaponTypeCombatParams
{
    [HideInInspector]
    public string _paramTag;

    // ------------ Action Settings ------------
    public bool _allowChargeAttack;
    public bool _allowJumpAttack;

    // ------------ Animation Clip Handles ------------
    [Header("Animation Clip Params")]
    public string _weaponTypeJumpAttackClipHandle = "jAtk_";
    public string _weaponTypeJumpLandClipHandle = "jAtkLand_";

    public string _weaponTypeChargeHandle = "charge_";
    public string[] _weaponTypeChargeAttackHandles = { "Attack_Charge_1", "Attack_Charge_2" };

    [Space]
    public float _rangedWepSpeed;

    // ------------ Resource Cost (attack) ------------
    [Header("Resource Cost")]
    public int _healthCost;
    public int _manaCost;
    public int _staminaCost;

    // ------------ Jump Attack Parameters ------------    
    [Header("Jump Attacking")]
    [Range(0, 2)]
    public float _timeBeforeJumpAttack;
    public float _JumpAttackJumpForce;
    public float _JumpAttackFowardForce;
    public float _JumpAttackJumpGravityMultiply;

    // ------------ Jump Attack AirBorn parameters ------------
    [Space]
    [Range(0, 5)] // 5x the chain to stun a creep.
    public float _jumpDamagePercent = 2.5f;
    public float _jumpAttackActionBuffer;
    public bool _jumpAtkNoHitStunChance;

    // ------------ Jump Attack persistant damage ------------
    [Space]
    public bool _jumpAtkPersistantDamage;
    public float _persistantDamageRate = 0.1f; // Every 10% of the hitbox time.

    // ------------ Jump Attack Hitbox parameters ------------    
    [Space]
    public Vector3 _jumpAttackColliderCenter;
    public Vector3 _jumpAttackColliderScale;

    // ------------ Jump Attack Land parameters ------------    
    [Header("Jump Attack Land")]
    [Range(0, 5)]
    public float _jumpLandDamagePercent = 2.5f;

    [Range(0, 85.65f)]
    public int _jumpLandForce;
    public float _jumpLandDelayTime;
    public bool _jumpAtkLandNoHitStunChance;

    // ------------ Jump Attack Land persistant damage ------------
    [Space]
    public bool _jumpAtkLandPersistantDamage;
    public float _jumpAtkLandPersistantDamageRate;

    // ------------ Jump Attack Land Hitbox parameters ------------    
    [Space]
    [Range(0, 0.8f)]
    public float _jumpAtkLandHitboxTime;
    public Vector3 _jumpAttackLandColliderCenter;
    public Vector3 _jumpAttackLandColliderScale;

    // ------------ Charge Attack Parameters ------------    
    [Header("Charge Attacking")]
    [Range(0, 5)] // 5x the chain to stun a creep.
    public float _chargeAtkDamagePercent = 0.75f;

    [Range(0, -99.9f)]
    public float _chargeMovSpeedDecrease = -95f;

    // ------------ Charge Attack Intervals ------------
    [Space]
    [Range(0, 2)]
    public int _maxChargeIntervals = 2;

    public float _chargeInputBuffer = 0.5f;
    public float _chargeTime = 0.75f;

    [Space]
    public float _chargeAttackCooldown = 5.0f;
    public float _chargeAttackActionBuffer = 0.55f;

    // ------------ Charge Attack persistant damage ------------
    [Space]
    public bool _chargeAtkPersistantDamage;
    public float _chargeAtkPersistantDamageRate = 0.1f; // Every 10% of the hitbox time.

    // ------------ Charge Attack RotationLockingSpeed ------------    
    [Space]
    [Range(0, 5)]
    public float _timeBeforeChargeAttackStrafeRotationLock;
    public float _chargeAttackStrafeRotationLock;

    // ------------ Charge Attack Forces ------------
    [Space]
    [Header("Charge Attack Forces")]
    [Range(0, 85.65f)]
    public int _chargeAttackForce;
    public float _chargeAttackMoveForce;
    public float _chargeAttackMoveForceDampen;
    public bool _applyChargeAttackForceOnNoInput;

    // ------------ Charge Attack Hitbox parameters ------------    
    [Space]
    [Range(0, 0.8f)]
    public float _chargeAttackHitboxTime = 0.2f;

    public Vector3 _chargeAttackColliderCenter;
    public Vector3 _chargeAttackColliderScale;
}
