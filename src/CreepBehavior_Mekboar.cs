/*
 * Charging boar AI that runs where NetworkServer.active is true. The physics step now and
 * then starts Mekboar_Charge while the boar faces a located target. The coroutine winds up, raises
 * speed by 5 and plays the dust, then restores speed, zeroes velocity and clears the charge flags.
 * Update keeps the boar facing the target while charging and stops the dust otherwise.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Mirror;

public class CreepBehavior_Mekboar : CreepBehavior
{
    [Header("Mekboar Behavior")]
    [SerializeField]
    protected float _chargeRevUpTime;
    [SerializeField]
    protected float _chargeRestBufferTime;
    [SerializeField]
    protected float _chargeColliderDisableBuffer;
    [SerializeField]
    protected float _chargeCooldown;
    [SerializeField]
    protected ParticleSystem _chargeDustEffect;

    /// <summary>
    /// Set for the whole charge, up to the speed reset; it blocks new charges and drives
    /// target-facing in Update.
    /// </summary>
    public bool _isChargeAttacking;
    public bool _chargeFocus;
    public float _currentChargeCooldown;
    public override void Server_Behavior_OnSpawn()
    {
        
    }

    public override void Behavior_OnHurt()
    {
        
    }

    public override void Reset_Behavior()
    {
        StopAllCoroutines();
        _isChargeAttacking = _chargeFocus = false;
        _baseCreep._pathFindCtrl._currentMovSpeed = _baseCreep._pathFindCtrl._baseMovSpeed;
        _baseCreep._pathFindCtrl._disablePathing = false;
    }

    public override void Behavior_OnUpdate()
    {
        if (IsBehaviorServer())
        {
            if (_isChargeAttacking)
            {
                LookAtTarget();
            }
            else
            {
                if (_chargeDustEffect.isPlaying)
                    _chargeDustEffect.Stop();
            }
        }
    }

    public override void Behavior_OnFixedUpdate()
    {
        if (IsBehaviorServer())
        {
            // the charge runs on at its speed the way it set out
            if (_chargeFocus)
                _baseCreep._creepRB.velocity = _baseCreep.GetDirection() * _baseCreep._pathFindCtrl._currentMovSpeed + Vector3.up * _baseCreep._creepRB.velocity.y;

            var chance = Random.Range(0, 100);

            if (IsTargetLocated())
            {
                if (!_isChargeAttacking && LookingAtTarget())
                {
                    var chargeLuck = Random.Range(0, 100);
                    var chargeMinimum = 95;
                    // Two independent 5% rolls (values 95 to 99) make a 0.25% chance per step; at
                    // 50 steps a second that is about one charge every 8 s on average.
                    if (chance >= chargeMinimum && chargeLuck >= chargeMinimum)
                    {
                        StartCoroutine(Mekboar_Charge());
                    }
                }
            }
        }
    }
    public IEnumerator Mekboar_Charge()
    {
        _isChargeAttacking = true;
        _baseCreep.forceIdleAnimation_Param = "_charge";
        _baseCreep.SetDirection(GetTargetDirection());

        yield return new WaitForSeconds(_chargeRevUpTime);

        Play_DustEffect();
        _chargeFocus = true;
        _baseCreep._pathFindCtrl._disablePathing = true;

        // Speed is raised only after the rev-up and reset to the base speed at the end, so
        // the boost lasts _chargeColliderDisableBuffer plus _chargeRestBufferTime.
        _baseCreep._pathFindCtrl._currentMovSpeed = _baseCreep._pathFindCtrl._baseMovSpeed + 5f;
        foreach (CombatCollider _combatCollider in _creepCombatColliders)
            StartCoroutine(_combatCollider.Open_ForTime(_chargeColliderDisableBuffer));
        yield return new WaitForSeconds(_chargeColliderDisableBuffer);

        LookAtTarget();

        yield return new WaitForSeconds(_chargeRestBufferTime);

        _baseCreep._pathFindCtrl._currentMovSpeed = _baseCreep._pathFindCtrl._baseMovSpeed;
        _baseCreep._creepRB.velocity = Vector3.zero;

        _chargeFocus = false;
        _isChargeAttacking = false;
        _baseCreep._pathFindCtrl._disablePathing = false;
        _baseCreep.forceIdleAnimation_Param = "";

        yield return new WaitForSeconds(_chargeCooldown);

        yield break;
    }
    public void Play_DustEffect()
    {
        _chargeDustEffect.Play();
    }
}
