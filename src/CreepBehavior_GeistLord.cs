/*
 * Server-side AI for a boss that picks a random action while idle and carries it out in
 * coroutines. While the state is IDLE, each physics step may roll a new action and, by chance,
 * zero the wait fields. Each action coroutine ends by setting the state back to IDLE with
 * _currentActionBuffer at zero, which reopens the choice. The Init_*Execution methods hold
 * movement, stop the walking animation, face the target and start their coroutine, which releases
 * movement when it is done.
 */
using System.Collections;
using UnityEngine;
using Mirror;

public class CreepBehavior_GeistLord : CreepBehavior
{
    [Header("Geist Lord AI Behavior")]
    [SerializeField]
    protected Collider _triggerCollider;

    // Actions
    [SerializeField]
    GeistLordAction _currentAction;
    GeistLordAction _lastAction;
    public bool _summonedMinions;

    // Intro
    public bool _beginIntroAnim;
    public bool _finishedIntroAnim;

    // Time Between
    [SerializeField]
    protected float _timeBeforeNextAction;
    protected float _currentActionBuffer;
    protected float _nextActionBuffer;

    #region TELEPORT EFFECT
    [Space()]
    [Range(0, 1)]
    [SerializeField]
    protected float _teleportChance;
    [Range(0, 1)]
    [SerializeField]
    protected float _teleportChanceOnHurt;
    [SerializeField]
    protected float _backAwayForceBeforeTeleport;
    [SerializeField]
    protected float _timeBeforeTeleport;
    [SerializeField]
    protected float _teleportTimeFloor;
    [SerializeField]
    protected float _teleportTimeCeiling;
    [SerializeField]
    protected float _teleportBufferTime;
    #endregion

    // protected
    protected Transform _lastTeleportTransform;
    protected float _teleportBuffer;

    #region MELEE SWIPE FORCE EFFECT
    [Space()]
    [SerializeField]
    protected float _preemptiveMeleeSwipeForce;
    [SerializeField]
    protected float _meleeSwipeForwardForce;
    [SerializeField]
    protected CombatCollider _meleeSwipeCollider;
    [SerializeField]
    protected float _distanceToMeleeSwipe;
    [SerializeField]
    protected float _timeBeforeMeleeSwipe;
    [SerializeField]
    protected float _meleeSwipeCooldown;
    /// <summary>
    /// True from the start of a melee swipe until its cooldown ends, which comes after the state
    /// has already returned to IDLE.
    /// </summary>
    protected bool _onMeleeSwipeCooldown;
    #endregion

    #region DARK ORB EFFECT
    [Space()]
    [Range(0, 1)]
    [SerializeField]
    protected float _chanceToDarkOrb;
    [SerializeField]
    protected Transform _darkOrbSpawnPosition;
    [SerializeField]
    protected GameObject _darkOrbProjectile;
    [SerializeField]
    protected float _timeBeforeDarkOrbs;
    [SerializeField]
    protected float _darkOrbCooldown;
    #endregion

    #region MAGIC SCYTHE EFFECT
    [Space()]
    [Range(0, 1)]
    [SerializeField]
    protected float _chanceToMagicScythe;
    [SerializeField]
    protected Transform _magicScytheSpawnPosition;
    [SerializeField]
    protected GameObject _magicScytheProjectile;
    [SerializeField]
    protected float _timeBeforeMagicScythe;
    [SerializeField]
    protected float _magicScytheCooldown;
    [SerializeField]
    protected float _distanceToScythe;
    #endregion

    #region LASER BEAM EFFECT
    [Space()]
    [Range(0, 1)]
    [SerializeField]
    protected float _chanceToLaserBeam;
    [SerializeField]
    protected Transform _laserBeamSpawnPosition;
    [SerializeField]
    protected GameObject _laserBeamProjectile;
    [SerializeField]
    protected float _timeBeforeLaserBeam;
    [SerializeField]
    protected float _laserBeamCooldown;
    #endregion

    #region Action Enum
    /// <summary>
    /// Order matters: Init_GeistLordAction casts random integers straight to this enum, so only
    /// IDLE through LASERBEAM can be picked there.
    /// </summary>
    enum GeistLordAction
    {
        IDLE,
        TELEPORT,
        MELEE_SWIPE,
        SHOOT_DARKORBS,
        LASERBEAM,
        MAGIC_SCYTHES,
        SUMMON_MINIONS
    }
    #endregion

    public override void Behavior_OnFixedUpdate()
    {
        if (!_baseCreep.isServer)
            return;

        if (_currentAction == GeistLordAction.IDLE)
        {
            // Integer roll 0 to 99: a value below 5 is a 5% chance in solo play, and a value below
            // 50 is a 50% chance otherwise.
            var chance = Random.Range(0, 100);

            if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Count <= 1)
            {
                // Has atleast a 1% chance to start attacking at a random time
                bool isLucky = chance < 5;

                // While idle, a new action is drawn every physics step as long as
                // _lastTeleportTransform is set; drawing IDLE just leaves the boss idle for the
                // next roll.
                if (_lastTeleportTransform != null)
                {
                    Init_GeistLordAction();
                }

                if (isLucky)
                {
                    _timeBeforeNextAction = 0f;
                    _currentActionBuffer = 0f;
                }

            }
            else
            {
                bool isLucky = chance < 50;
                if (_lastTeleportTransform != null)
                {
                    Init_GeistLordAction();
                }

                if (isLucky)
                {
                    _timeBeforeNextAction = 0f;
                    _currentActionBuffer = 0f;
                }
            }
        }
    }
    public override void Behavior_OnHurt() { }
    public override void Update()
    {
        base.Update();


    }
    /// <summary>
    /// Does nothing after the trigger except wait 1.5 s, so only a caller that yields on it is
    /// delayed.
    /// </summary>
    public IEnumerator Init_AggroAnimation()
    {
        base.Anim_SetBoolState("_isWalking", false);
        base.Anim_SetTriggerState("_hasAggro", true);

        yield return new WaitForSeconds(1.5f);

        yield break;
    }
    public override void Behavior_OnUpdate()
    {
        if (!_baseCreep.isServer)
            return;

        // a target found, the lord stands at the first of its teleport points, and its actions begin
        if (_lastTeleportTransform == null && IsTargetLocated())
            _lastTeleportTransform = _baseCreep._parentCreepSpawner._spawnPositions[0];

        // During a laser beam the boss keeps turning to the target and movement stays held every
        // frame, alongside the coroutine doing the same.
        if (_currentAction == GeistLordAction.LASERBEAM)
        {
            LookAtTarget();
            _baseCreep._pathFindCtrl._disablePathing = true;
        }
    }
    public override void Reset_Behavior()
    {
        // back to waiting for a target, its actions stopped and its beam off
        StopAllCoroutines();
        _currentAction = GeistLordAction.IDLE;
        _lastTeleportTransform = null;
        ShootLaser(false);
    }
    public void Init_GeistLordAction()
    {
        int setAction;

        // Random.Range with ints excludes the top value: 1..4 leaves out IDLE once minions are
        // summoned with summons enabled, while 0..4 may return IDLE; MAGIC_SCYTHES and
        // SUMMON_MINIONS are never picked here.
        if (_toggleMinionSummons && _summonedMinions)
        {
            setAction = Random.Range(1, 5);
        }
        else
        {
            setAction = Random.Range(0, 5);
        }

        _lastAction = _currentAction;
        _currentAction = (GeistLordAction)setAction;

        // the action drawn is carried out; a swipe still cooling down leaves the lord idle
        switch (_currentAction)
        {
            case GeistLordAction.TELEPORT:
                Transform[] _teleportPoints = _baseCreep._parentCreepSpawner._spawnPositions;
                _lastTeleportTransform = _teleportPoints[Random.Range(0, _teleportPoints.Length)];
                StartCoroutine(GeistLord_Teleport());
                break;

            case GeistLordAction.MELEE_SWIPE:
                if (_onMeleeSwipeCooldown)
                    _currentAction = GeistLordAction.IDLE;
                else
                    StartCoroutine(GeistLord_MeleeSwipe());
                break;

            case GeistLordAction.SHOOT_DARKORBS:
                Init_DarkOrbExecution();
                break;

            case GeistLordAction.LASERBEAM:
                Init_LaserBeamExecution();
                break;
        }
    }
    public IEnumerator GeistLord_Teleport()
    {
        // Total delay before the back-off is _timeBeforeTeleport plus a random floor-to-ceiling
        // value plus _teleportBufferTime; for example, 1 + 2..4 + 0.5 gives 3.5 to 5.5 s.
        yield return new WaitForSeconds(_timeBeforeTeleport);
        yield return new WaitForSeconds(Random.Range(_teleportTimeFloor, _teleportTimeCeiling));
        yield return new WaitForSeconds(_teleportBufferTime);

        // back the boss away a little bit
        VelocityDash_Forward(-_backAwayForceBeforeTeleport);

        float _currentTime = 0;
        // After backing away, the boss keeps facing the target for another _teleportBufferTime
        // seconds before it moves to the teleport point.
        while (_currentTime <= _teleportBufferTime)
        {
            LookAtTarget();

            _currentTime += Time.deltaTime;
            yield return null;
        }

        // Moves to the point that ClosestTeleport chooses from _lastTeleportTransform, then
        // reopens action selection.
        _baseCreep.ClosestTeleport(_lastTeleportTransform);

        _currentActionBuffer = 0;
        _currentAction = GeistLordAction.IDLE;

        yield break;
    }
    public void Melee_SwipeForce()
    {
        // if enabled while charging the player, then skip
        if (_meleeSwipeCollider._enabled)
            return;

        LookAtTarget();
        VelocityDash_Forward(-_preemptiveMeleeSwipeForce);

        _meleeSwipeCollider.Enable_Collider();
    }
    public IEnumerator GeistLord_MeleeSwipe()
    {
        _onMeleeSwipeCooldown = true;

        yield return new WaitForSeconds(_timeBeforeMeleeSwipe);

        // Waits frame by frame while the target is within _distanceToMeleeSwipe; the swipe goes
        // ahead only once the target is farther away than that.
        while (GetDistance() <= _distanceToMeleeSwipe)
        {
            yield return null;
        }

        base.Anim_SetTriggerState("_meleeAttack", true);
        // 0.8 s after the animation trigger the boss turns and dashes forward; 0.3 s later its
        // velocity is zeroed to end the dash.
        yield return new WaitForSeconds(0.8f);

        LookAtTarget();
        VelocityDash_Forward(_meleeSwipeForwardForce);

        yield return new WaitForSeconds(0.3f);

        _baseCreep._creepRB.velocity = Vector3.zero;
        _currentActionBuffer = 0;
        _currentAction = GeistLordAction.IDLE;

        // The cooldown runs after the state is back to IDLE, so other actions can be chosen
        // meanwhile.
        yield return new WaitForSeconds(_meleeSwipeCooldown);
        _onMeleeSwipeCooldown = false;

        yield break;
    }
    public IEnumerator GeistLord_DarkOrbs()
    {
        yield return new WaitForSeconds(_timeBeforeDarkOrbs);

        // Three orbs 0.4 s apart, then 1 s of recovery: the action lasts _timeBeforeDarkOrbs + 1.8
        // s.
        Spawn_CreepObject(_darkOrbProjectile, _darkOrbSpawnPosition.transform.position, _darkOrbSpawnPosition.transform.rotation);
        yield return new WaitForSeconds(0.4f);
        Spawn_CreepObject(_darkOrbProjectile, _darkOrbSpawnPosition.transform.position, _darkOrbSpawnPosition.transform.rotation);
        yield return new WaitForSeconds(0.4f);
        Spawn_CreepObject(_darkOrbProjectile, _darkOrbSpawnPosition.transform.position, _darkOrbSpawnPosition.transform.rotation);
        yield return new WaitForSeconds(1.0f);

        _currentActionBuffer = 0;
        _currentAction = GeistLordAction.IDLE;
        _baseCreep._pathFindCtrl._disablePathing = false;

        yield break;
    }
    public void Init_DarkOrbExecution()
    {
        // Movement is held here and released only at the end of GeistLord_DarkOrbs.
        _baseCreep._pathFindCtrl._disablePathing = true;
        
        base.Anim_SetBoolState("_isWalking", false);

        LookAtTarget();
        StartCoroutine(GeistLord_DarkOrbs());
    }
    public IEnumerator GeistLord_MagicScythes()
    {
        yield return new WaitForSeconds(_timeBeforeMagicScythe);
        // Polls once a second until the target is within _distanceToScythe; a target that never
        // comes close keeps the action running and the boss held in place.
        if(GetDistance() > _distanceToScythe)
        {
            while(GetDistance() > _distanceToScythe)
            {
                if (GetDistance() < _distanceToScythe)
                    break;

                yield return new WaitForSeconds(1f);
            }
        }
        // One scythe per action, followed by 1 s of recovery before returning to IDLE.
        Spawn_CreepObject(_magicScytheProjectile, _magicScytheSpawnPosition.transform.position, _magicScytheSpawnPosition.transform.rotation);


        yield return new WaitForSeconds(1f);

        _currentActionBuffer = 0;
        _currentAction = GeistLordAction.IDLE;
        _baseCreep._pathFindCtrl._disablePathing = false;

        yield break;
    }
    public void Init_MagicScytheExecution()
    {
        _baseCreep._pathFindCtrl._disablePathing = true;
        base.Anim_SetBoolState("_isWalking", false);
        LookAtTarget();
        StartCoroutine(GeistLord_MagicScythes());
    }
    public IEnumerator GeistLord_LaserBeam()
    {
        yield return new WaitForSeconds(_timeBeforeLaserBeam);

        float currentTime = 0;
        // After the wind-up, the beam always lasts 5 s, wherever the target is.
        float laserBeamDuration = 5;

        base.Anim_SetTriggerState("_useLaser", true);
        ShootLaser(true);
        // Each frame the wait comes first, then time is added and the boss re-aims and holds
        // still, so aiming continues through the whole beam.
        while (currentTime <= laserBeamDuration)
        {
            yield return null;

            currentTime += Time.deltaTime;
            LookAtTarget();
            _baseCreep._pathFindCtrl._disablePathing = true;
        }
        ShootLaser(false);


        _currentActionBuffer = 0;
        _currentAction = GeistLordAction.IDLE;
        _baseCreep._pathFindCtrl._disablePathing = false;

        yield break;
    }
    public void ShootLaser(bool _isTrue)
    {
        _laserBeamProjectile.SetActive(_isTrue);
    }

    public void Init_LaserBeamExecution()
    {
        _baseCreep._pathFindCtrl._disablePathing = true;
        base.Anim_SetBoolState("_isWalking", false);
        LookAtTarget();
        StartCoroutine(GeistLord_LaserBeam());
    }
}
