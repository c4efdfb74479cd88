/*
 * Charging boar AI that runs where HeadlessNetworkConnection is true. The physics step now and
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
        
    }

    public override void Behavior_OnUpdate()
    {
        if (NetworkCheckControl.HeadlessNetworkConnection())
        {
            if (_isChargeAttacking)
            {
                _locateTarget.LookAtTarget();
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
        if (NetworkCheckControl.HeadlessNetworkConnection())
        {
            var chance = Random.Range(0, 100);

            if (_locateTarget.IsTargetLocated())
            {
                if (!_isChargeAttacking && _locateTarget.LookingAtTarget())
                {
                    var chargeLuck = Random.Range(0, 100);
                    var chargeMinimum = 95;
                    // Two independent 5% rolls (values 95 to 99) make a 0.25% chance per step; at
                    // 50 steps a second that is about one charge every 8 s on average.
                    if (chance >= 95 && chargeLuck >= chargeMinimum)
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
        _onCreep.forceIdleAnimation_Param = "_charge";
        _onCreep.SetDirection(_locateTarget.GetTargetDirection());

        yield return new WaitForSeconds(_chargeRevUpTime);

        Play_DustEffect();
        _chargeFocus = true;
        _onCreep.stopMove = true;

        // Speed is raised only after the rev-up and reset with ResetCurrentSpeed at the end, so
        // the boost lasts _chargeColliderDisableBuffer plus _chargeRestBufferTime.
        _onCreep.SetCurrentSpeed(_onCreep.GetSpeed() + 5f);
        yield return new WaitForSeconds(_chargeColliderDisableBuffer);

        _locateTarget.LookAtTarget();

        yield return new WaitForSeconds(_chargeRestBufferTime);

        _onCreep.ResetCurrentSpeed();
        _rigid.velocity = Vector3.zero;

        _chargeFocus = false;
        _isChargeAttacking = false;
        _onCreep.stopMove = false;
        _onCreep.forceIdleAnimation_Param = "";

        yield return new WaitForSeconds(_chargeCooldown);

        yield break;
    }
    public void Play_DustEffect()
    {
        _chargeDustEffect.Play();
    }
}
