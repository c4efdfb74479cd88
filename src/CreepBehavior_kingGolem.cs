/*
 * AI for a golem boss that sleeps until a chosen object triggers its wake collider, takes 2 s to
 * wake, then cycles through attacks. The state field drives everything: the server's physics step
 * picks an attack only in IDLE, and each attack coroutine sets the state back to IDLE when done.
 * Handle_KingGolemServerParams writes the state each frame as a byte into the creep's custom sync
 * variable and switches the eye glow. The distance to the target is sampled in Update and read in
 * the physics step to choose between the dash clap and the ranged attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using TMPro;

public class CreepBehavior_kingGolem : CreepBehavior
{
    #region Behavior States
    /// <summary>
    /// Backed by byte so the state fits the custom sync variable; the numeric order must match on
    /// both sides of the sync.
    /// </summary>
    private enum KingGolemState : byte
    {
        ASLEEP,
        WAKING_UP,
        IDLE,
        SHOCKWAVE,
        RAIL,
        DASHCLAP,
        DEAD
    }
    #endregion

    [Header("King Golem Behavior")]
    [SerializeField]
    KingGolemState _currentState;
    [SerializeField]
    ParticleSystem _eyeGlowEffect;

    #region Wake
    [Header("Sleep Condition")]
    [SerializeField]
    Collider _wakeupCollider;
    [SerializeField]
    Transform _triggerPlayerTransform;

    public bool _wakeUpColliderTriggered;
    #endregion

    #region Shockwave
    [Header("Shockwave Attack")]
    [SerializeField]
    Transform _shockwaveAimerPos;
    [SerializeField]
    GameObject _shockwavePrefab;
    #endregion

    #region Rail
    [Header("Eye Rail Attack")]
    [SerializeField]
    Transform _focusedRailTarget;
    [SerializeField]
    float _backForceBeforeRail;
    [SerializeField]
    float _timeBeforeRail;
    [SerializeField]
    float _timeBeforeRotationFreeze;
    [SerializeField]
    float _timeBEforeRotationUnlock;
    #endregion

    #region Dashclap
    [Header("Dash Clap Attack")]
    [SerializeField]
    float _timeBeforeDash_highHealth;
    [SerializeField]
    float _timeBeforeDash_lowHealth;
    [SerializeField]
    float _dashForce;
    [SerializeField]
    float _distanceToClapAttack;

    /// <summary>
    /// Written by the server in Behavior_OnUpdate and read by Behavior_OnFixedUpdate to choose an
    /// attack.
    /// </summary>
    float _currentDistanceToTarget;
    #endregion

    public bool _summonedMinions;
    public bool _minionSummonMsg;

    public void Start()
    {
        // its wake-up volume watches for a player
        _wakeupCollider.GetComponent<NetTrigger>().Init_EnableTrigger();
    }

    public override void Update()
    {
        base.Update();
    }
    public override void Behavior_OnUpdate()
    {
        Handle_KingGolemServerParams();

        if (_baseCreep.isServer)
        {
            if (_currentState == KingGolemState.WAKING_UP)
            {
                OnTriggerEnter(_wakeupCollider);
            }

            _currentDistanceToTarget = GetDistance();
        }
        else
        {
            OnTriggerEnter(_wakeupCollider);
        }

        // During the rail attack the golem turns to the target every frame, on the server and on
        // clients alike.
        if (_currentState == KingGolemState.RAIL)
            LookAtTarget();
    }
    public override void Behavior_OnFixedUpdate()
    {
        if (!_baseCreep.isServer)
            return;

        if(_currentState == KingGolemState.IDLE)
        {
            // In clap range, an integer roll of 50 to 99 out of 0 to 99 starts a dash clap;
            // otherwise the golem stays idle and rolls again next step. Out of range it always
            // attacks, half the time with the rail and half with the shockwave.
            if(_currentDistanceToTarget <= _distanceToClapAttack)
            {
                var chanceLuck = Random.Range(0, 100);
                bool isLucky = chanceLuck >= 50;

                if(isLucky)
                {
                    Init_KingGolemState(KingGolemState.DASHCLAP);
                }
            }
            else
            {
                var chanceLuck = Random.Range(0, 100);
                bool isLucky = chanceLuck >= 50;

                if(isLucky)
                {
                    Init_KingGolemState(KingGolemState.RAIL);
                }
                else
                {
                    Init_KingGolemState(KingGolemState.SHOCKWAVE);
                }
            }
        }
    }
    public override void Behavior_OnHurt() { }
    /// <summary>
    /// Only the three attack states act; each sets the state before starting its coroutine, so the
    /// next physics step no longer sees IDLE and cannot start a second attack.
    /// </summary>
    void Init_KingGolemState(KingGolemState _setstate)
    {
        switch(_setstate)
        {
            case KingGolemState.ASLEEP:
                break;

            case KingGolemState.WAKING_UP:
                break;

            case KingGolemState.IDLE:
                break;

            case KingGolemState.SHOCKWAVE:
                _currentState = KingGolemState.SHOCKWAVE;
                StartCoroutine(Init_Shockwave());
                break;

            case KingGolemState.RAIL:
                _currentState = KingGolemState.RAIL;
                StartCoroutine(Init_Rail());
                break;

            case KingGolemState.DASHCLAP:
                _currentState = KingGolemState.DASHCLAP;
                StartCoroutine(Init_Dashclap());
                break;

            case KingGolemState.DEAD:
                break;
        }
    }
    public IEnumerator Init_Shockwave()
    {
        if(_baseCreep.forceIdleAnimation_Param != "_shockwave")
            _baseCreep.forceIdleAnimation_Param = "_shockwave";


        // Shockwave timing: trigger, 1 s, stop walking and face the target, 1.5 s, spawn, 1 s,
        // then IDLE; about 3.5 s in all.
        base.Anim_SetTriggerState("_shockwave", true);

        yield return new WaitForSeconds(1.0f);

        base.Anim_SetBoolState("_isWalking", false);

        LookAtTarget();

        yield return new WaitForSeconds(1.5f);

        Spawn_Shockwave();

        yield return new WaitForSeconds(1.0f);

        if (_baseCreep.forceIdleAnimation_Param != "")
            _baseCreep.forceIdleAnimation_Param = "";

        _currentState = KingGolemState.IDLE;

        yield break;
    }
    public IEnumerator Init_Rail()
    {
        // Rail timing: 1.6 s, back force, _timeBeforeRail, stop walking,
        // _timeBeforeRotationFreeze, Disable_LookRotation, _timeBEforeRotationUnlock, then IDLE and
        // ReEnable_LookRotation.
        if (_baseCreep.forceIdleAnimation_Param != "_staticReview")
            _baseCreep.forceIdleAnimation_Param = "_staticReview";

        base.Anim_SetTriggerState("_eyeRail", true);

        yield return new WaitForSeconds(1.6f);

        _baseCreep._pathFindCtrl.VelocityDash_Forward(-_backForceBeforeRail);

        yield return new WaitForSeconds(_timeBeforeRail);
        base.Anim_SetBoolState("_isWalking", false);

        yield return new WaitForSeconds(_timeBeforeRotationFreeze);
        _baseCreep._pathFindCtrl.Disable_LookRotation(_timeBEforeRotationUnlock);
        // the rail's beam strikes while the aim is locked
        StartCoroutine(_creepCombatColliders[1].Open_ForTime(_timeBEforeRotationUnlock));

        yield return new WaitForSeconds(_timeBEforeRotationUnlock);

        if (_baseCreep.forceIdleAnimation_Param != "")
            _baseCreep.forceIdleAnimation_Param = "";

        _currentState = KingGolemState.IDLE;
        _baseCreep._pathFindCtrl.ReEnable_LookRotation();
        yield break;
    }
    public IEnumerator Init_Dashclap()
    {
        // When _hasAggro is true the _lowHealth delay is used, otherwise the _highHealth one; the
        // delay is chosen once, when the clap starts.
        float _currentTimeBeforeDash = (_statusEntity._currentHealth < _statusEntity._maxHealth / 2) ? _timeBeforeDash_lowHealth : _timeBeforeDash_highHealth;

        if (_baseCreep.forceIdleAnimation_Param != "_dashClap")
            _baseCreep.forceIdleAnimation_Param = "_dashClap";

        base.Anim_SetTriggerState("_dashClap", true);

        yield return new WaitForSeconds(1.5f);

        LookAtTarget();

        yield return new WaitForSeconds(_currentTimeBeforeDash);

        // The dash follows the wind-up delay; 0.2 s later the walk animation is stopped and the
        // state returns to IDLE.
        VelocityDash_Forward(_dashForce);
        // the clap's hitbox is open for the dash
        StartCoroutine(_creepCombatColliders[0].Open_ForTime(0.2f));

        yield return new WaitForSeconds(0.2f);

        base.Anim_SetBoolState("_isWalking", false);

        if (_baseCreep.forceIdleAnimation_Param != "")
            _baseCreep.forceIdleAnimation_Param = "";

        _currentState = KingGolemState.IDLE;

        yield break;
    }
    public void Spawn_Shockwave()
    {
        Spawn_CreepObject(_shockwavePrefab, _shockwaveAimerPos.position, _shockwaveAimerPos.rotation);
    }
    public void Handle_KingGolemServerParams()
    {
        if (!_baseCreep.isServer && !_baseCreep.isClient)
            return;

        if (_baseCreep == null)
            return;

        if (_baseCreep.isServer && !NetworkServer.spawned.ContainsValue(_baseCreep.netIdentity))
            return;

        // Calls Ai_SpawnMinions whenever summons are enabled, health is below half and
        // _summonedMinions is still false.
        if (_toggleMinionSummons && !_summonedMinions && _statusEntity._currentHealth < (_statusEntity._maxHealth / 2))
        {
            Ai_SpawnMinions();
        }

        if (_baseCreep.isServer)
        {
            // The server publishes the state as a byte under the name passed here; the other
            // branch maps the received integer back to a state and ignores unknown values.
            _baseCreep.Set_Custom_Syncvar((byte)_currentState, "_customSyncvarString");
        }
        else
        {
            switch (_baseCreep.Get_Custom_Syncvar())
            {
                case (int)KingGolemState.ASLEEP:
                    _currentState = KingGolemState.ASLEEP;
                    break;

                case (int)KingGolemState.WAKING_UP:
                    _currentState = KingGolemState.WAKING_UP;
                    break;

                case (int)KingGolemState.IDLE:
                    _currentState = KingGolemState.IDLE;
                    break;

                case (int)KingGolemState.SHOCKWAVE:
                    _currentState = KingGolemState.SHOCKWAVE;
                    break;

                case (int)KingGolemState.RAIL:
                    _currentState = KingGolemState.RAIL;
                    break;

                case (int)KingGolemState.DASHCLAP:
                    _currentState = KingGolemState.DASHCLAP;
                    break;

                case (int)KingGolemState.DEAD:
                    _currentState = KingGolemState.DEAD;
                    break;
            }

        }

        // The eye glow is turned off only while asleep and on only while waking, so it stays on
        // through the later states.
        switch (_currentState)
        {
            case KingGolemState.ASLEEP:
                _eyeGlowEffect.gameObject.SetActive(false);
                break;

            case KingGolemState.WAKING_UP:
                _eyeGlowEffect.gameObject.SetActive(true);
                break;

            case KingGolemState.IDLE:
                break;

            case KingGolemState.SHOCKWAVE:
                break;

            case KingGolemState.RAIL:
                break;

            case KingGolemState.DASHCLAP:
                break;

            case KingGolemState.DEAD:
                break;
        }
    }
    public override void Reset_Behavior()
    {
        // Clears the wake latch as well as the state, so the next trigger can wake the golem
        // again.
        _wakeUpColliderTriggered = false;
        _currentState = KingGolemState.ASLEEP;
    }
    public void OnTriggerEnter(Collider other)
    {
        // Wakes the golem at most once per sleep: the state must be ASLEEP, the latch must be
        // unset, and the collider's object must be the one _triggerPlayerTransform sits on.
        if (_currentState != KingGolemState.ASLEEP)
        {
            return;
        }

        if (_wakeUpColliderTriggered)
            return;

        if (other.gameObject != _triggerPlayerTransform.gameObject)
            return;

        // The latch is set before the coroutine starts, so repeat calls in the same frame do not
        // start a second wake-up.
        _wakeUpColliderTriggered = true;
        Debug.Log("King Golem Active!");

        StartCoroutine(Init_WakeUp());
    }
    public IEnumerator Init_WakeUp()
    {
        // Movement is held during the 2 s wake-up; the physics step starts attacking only once the
        // state reaches IDLE.
        _baseCreep._pathFindCtrl._disablePathing = true;
        _currentState = KingGolemState.WAKING_UP;

        yield return new WaitForSeconds(2.0f);

        _currentState = KingGolemState.IDLE;
        _baseCreep._pathFindCtrl._disablePathing = false;

        yield break;
    }
}
