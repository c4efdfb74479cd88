/*
 * Server-side AI for a floating skull with two modes. With its bubble up, each physics step may
 * start a charge coroutine that winds up, steers at the target at double speed and turn rate, then
 * cools down; _isChargingAtTarget keeps charges from overlapping. With the bubble down, it drifts
 * along its current direction and counts time until the bubble may return. Activate_Bubble and
 * Deactivate_Bubble switch the particle and outline visuals between the modes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Mirror;
public class CreepBehavior_floatSkull : CreepBehavior
{
    [Header("Float Skull Behavior")]
    [SerializeField]
    protected float _timeBeforeChargeAttack;
    [SerializeField]
    protected float _chargeAttackCooldown;
    [SerializeField]
    protected float _nonBubbleRandomVelocity;
    [SerializeField]
    protected Color _floatSkullNonBubbleTint;
    [SerializeField]
    protected ParticleSystem _deathParticleEffect;

    /// <summary>
    /// Set for the whole charge plus its cooldown; Handle_BubbleBehavior starts no charge while it
    /// is true.
    /// </summary>
    public bool _isChargingAtTarget;

    [Header("Bubble Condition")]
    [SerializeField]
    protected ParticleSystem _bubbleParticleEffect;
    [SerializeField]
    protected ParticleSystem _chargeBubbleParticleEffect;
    [SerializeField]
    protected float _regainBubbleBuffer;
    [Range(0, 1)]
    [SerializeField]
    protected float _chanceToLooseBubble;
    [SerializeField]
    float _chargeBubbleBufferSet;
    public bool _bubbleDisabled;
    [SerializeField]
    protected Renderer _renderer;
    /// <summary>
    /// Seconds spent with the bubble down; compared against _regainBubbleBuffer and zeroed when the
    /// bubble returns.
    /// </summary>
    public float _currentBubbleBuffer;
    public float _chargeBubbleBuffer;
    public override void Behavior_OnFixedUpdate()
    {
        if (!_baseCreep.isServer)
            return;

        // Neither mode runs until a target is located, so the regain timer also stands still
        // without one.
        if (IsTargetLocated())
        {
            if (!_bubbleDisabled)
            {
                Handle_BubbleBehavior();
            }
            else
            {
                Handle_DisabledBubbleBehavior();
            }
        }
    }
    public override void Behavior_OnHurt()
    {
        // a hit may burst its bubble, and it drifts until the bubble comes back
        if (!_bubbleDisabled && Random.value < _chanceToLooseBubble)
        {
            _bubbleDisabled = true;
            Deactivate_Bubble();
        }
    }
    public override void Server_Behavior_OnSpawn()
    {
        
    }
    public override void Behavior_OnUpdate()
    {
        if (!_baseCreep.isServer)
            return;

        // Float roll in 0.01 to 100; values up to 1 give roughly a 1% chance per frame of choosing
        // a new drift direction.
        var chance = Random.Range(0.01f, 100);
        if (chance <= 1f)
        {
            StartCoroutine(RandomizeDirectionsInterval());
        }
    }
    public void Handle_DisabledBubbleBehavior()
    {
        Rotate_ToDirection(_baseCreep.GetDirection(), _baseCreep._pathFindCtrl._turnSpeed);

        if (_baseCreep._pathFindCtrl._currentMovSpeed != 0f)
            _baseCreep._creepRB.AddForce(_baseCreep.GetDirection() * _baseCreep._pathFindCtrl._currentMovSpeed, ForceMode.Acceleration);

        var farFromEdges = IsNotAtFloatingEdge();

        // The timer keeps counting near an edge, so once past _regainBubbleBuffer the bubble
        // returns on the first step away from the edge; with 3 s and 0.02 s steps that takes just
        // over 150 steps.
        if (!farFromEdges || _currentBubbleBuffer <= _regainBubbleBuffer)
        {
            _currentBubbleBuffer += Time.deltaTime;
            return;
        }

        _currentBubbleBuffer = 0f;
        _bubbleDisabled = false;
        Activate_Bubble();
    }
    public void Handle_BubbleBehavior()
    {
        var chance = Random.Range(0, 100);
        // Integer roll 0 to 99 compared with _timeBeforeChargeAttack, which also sets the charge
        // wind-up; a value of 3 gives a 3% chance per physics step.
        if (chance < _timeBeforeChargeAttack && !_isChargingAtTarget)
        {
            StartCoroutine(ChargeAtTarget());
        }
    }
    IEnumerator ChargeAtTarget()
    {
        _isChargingAtTarget = true;
        _baseCreep.SetDirection(GetTargetDirection());

        // _disablePathing is set only when the creep's minimum current speed is above zero, but it is
        // cleared after the charge in every case.
        if (_baseCreep._pathFindCtrl._currentMovSpeed > 0)
            _baseCreep._pathFindCtrl._disablePathing = true;

        if (_chargeBubbleParticleEffect != null && IsBehaviorServer())
        {
            BubbleEffect_Play();
        }

        

        yield return new WaitForSeconds(_timeBeforeChargeAttack);
        yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));

        if (IsBehaviorServer())
        {
            BubbleEffect_Stop();
        }

        float chargeBufferTime = _chargeBubbleBufferSet;
        float currentBuffer = 0;
        // The charge lasts up to _chargeBubbleBufferSet seconds; each frame an integer roll of 0
        // to 5 out of 0 to 99 (6%) ends it early.
        while (chargeBufferTime > 0)
        {
            var chance = Random.Range(0, 100);
            if (chance <= 5)
                break;

            LookAtTarget();


            if (_baseCreep.GetDirection() != Vector3.zero)
            {
                // Calculate the new direction:
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, _baseCreep.GetDirection(), (_baseCreep._pathFindCtrl._turnSpeed * 2) * Time.deltaTime, 0.0f);

                // Check the angle
                float angle = Vector3.Angle(transform.forward, _baseCreep.GetDirection());

                // Calculate the adjusted speed based on the angle
                // This function will make the speed lower when the angle is larger
                float speedMultiplier = Mathf.Clamp(1 - (angle / 30f), 0f, 1f);
                // Example: at 15 degrees off, the multiplier is 0.5, so the velocity equals the
                // base speed; at 30 degrees or more the creep stops while it turns.
                float adjustedSpeed = (_baseCreep._pathFindCtrl._currentMovSpeed * 2f) * speedMultiplier;

                // Apply adjusted speed
                _baseCreep._creepRB.velocity = newDirection * adjustedSpeed;

                // Rotate the creep to face the new direction:
                transform.rotation = Quaternion.LookRotation(newDirection);
            }

            chargeBufferTime -= Time.deltaTime;

            // While the charge runs, the current path is cleared every random 0.2 to 1 s.
            if (currentBuffer <= 0)
            {
                _baseCreep._pathFindCtrl._target = null;
                currentBuffer = Random.Range(0.2f, 1f);
            }
            else
            {
                currentBuffer -= Time.deltaTime;
            }



            yield return null;
        }

        _baseCreep._pathFindCtrl._disablePathing = false;

        // The cooldown runs after movement is released, so the creep moves normally but cannot
        // charge again until the cooldown ends.
        yield return new WaitForSeconds(_chargeAttackCooldown);
        _isChargingAtTarget = false;

        yield break;
    }
    IEnumerator RandomizeDirectionsInterval()
    {
        // Random horizontal vector of length up to 9; SetDirection receives it as is, without
        // normalizing.
        var direction = UnityEngine.Random.insideUnitSphere * 9f;
        direction.y = 0;

        _baseCreep.SetDirection(direction);

        yield break;
    }
    public override void Reset_Behavior()
    {
        
    }
    /// <summary>
    /// Clears the charge flag; the particles and hit-state reset run only where
    /// NetworkServer.active is true, and the outline colour is set on clients.
    /// </summary>
    public void Activate_Bubble()
    {
        _isChargingAtTarget = false;
        ResetDashAndRotationLocks();

        if (IsBehaviorServer())
        {
            if (_bubbleParticleEffect != null)
            {
                if(!_bubbleParticleEffect.isPlaying)
                    _bubbleParticleEffect.Play();
            }


        }

        if (_baseCreep.isClient)
        {
            if (_renderer != null)
                _renderer.material.SetColor("_OutlineColor", Color.white); 
        }
    }
    public void Deactivate_Bubble()
    {
        if (_baseCreep.isClient)
        {
            if (_renderer != null)
                _renderer.material.SetColor("_OutlineColor", _floatSkullNonBubbleTint);
        }

        ResetDashAndRotationLocks();
        if (IsBehaviorServer())
        {
            if (_bubbleParticleEffect != null)
            {
                if(_bubbleParticleEffect.isPlaying)
                    _bubbleParticleEffect.Stop();
            }

            _baseCreep._pathFindCtrl._target = null;
        }
    }
    /// <summary>
    /// Uses the same particle system as Play_DeathEffect; the isPlaying checks keep a running
    /// effect from restarting.
    /// </summary>
    public void Play_BubbleAttackEffect()
    {
        if (_deathParticleEffect != null)
        {
            if(!_deathParticleEffect.isPlaying)
                _deathParticleEffect.Play();
        }
    }
    public void BubbleEffect_Play()
    {
        if (_chargeBubbleParticleEffect != null)
        {
            if (!_chargeBubbleParticleEffect.isPlaying)
                _chargeBubbleParticleEffect.Play();
        }
    }
    public void BubbleEffect_Stop()
    {
        if (_chargeBubbleParticleEffect != null)
        {
            if (_chargeBubbleParticleEffect.isPlaying)
                _chargeBubbleParticleEffect.Stop();
        }
    }
    public void Play_DeathEffect()
    {
        if (_deathParticleEffect != null)
        {
            if(!_deathParticleEffect.isPlaying)
                _deathParticleEffect.Play();
        }
    }
}
