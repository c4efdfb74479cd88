/*
 * Standard melee creep AI, driven mostly on the server. Update adds speed when a Player target is
 * beyond the dash distance, and rolls each frame for a distance attack while the target is within
 * the distance-attack radius. Behavior_OnUpdate attacks at _attackRate whenever the target is
 * within the creep's stopping distance, opening the combat colliders for the attack's duration. A
 * started distance attack also attacks every frame; when its timer runs out it ends, unless a
 * living player stays in the spawner's radius, in which case the rest of the update is skipped.
 * Each attack picks a swing value, plays its sound, can halt movement and sets the creep's action
 * buffer.
 */
using Mirror;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CreepBehavior_StandardCreep : CreepBehavior
{
    [Header("Standard Creep")]
    [SerializeField] public float _attackRate;
    /// <summary>
    /// Swing value sent to the animator; it is randomized to 1–3 when enabled and reset to 0 once
    /// the attack timer runs out.
    /// </summary>
    [SerializeField] public int _currentSwingState;
    [SerializeField] public bool _randomizeSwingState;
    [SerializeField] public bool _stopMovementWhileAttacking;
    [SerializeField] public bool _freezeRotationWhileAttacking;
    [SerializeField] public float _freezeRotationTimer;
    [SerializeField] public float _freezeMovementTimer;
    [SerializeField] public float _timeBeforeFreeze;
    [SerializeField] public bool _isPassiveCreep;
    /// <summary>
    /// Counts down to the next attack; -1 marks it as ready.
    /// </summary>
    public float _currentAttackRateBuffer;

    [Header("Distance Attack")]
    [SerializeField] public bool _canDistanceAttack;
    [SerializeField] public float _distanceAttackRadius;
    [SerializeField] public float _distanceAttackRate;
    [SerializeField][Range(0f, 1f)] public float _chanceToDistanceAttack;
    [SerializeField] public float _distanceAttackTimeBeforeFreeze;
    public bool _initDistanceAttack;
    public float _distanceAttackChanceBuffer;

    [Header("Projectiles")]
    [SerializeField] public Transform _projectileAimer;
    [SerializeField] public GameObject[] _projectiles;

    public override void Server_Behavior_OnSpawn()
    {
        StartCoroutine(_baseCreep.Init_CreepAI());
    }

    /// <summary>
    /// On the server, while the creep is moving after a Player target, this adjusts speed and rolls
    /// for a distance attack.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (IsBehaviorServer())
        {
            if (_baseCreep._pathFindCtrl == null)
            {
                return;
            }

            if (_baseCreep._isMoving)
            {
                Player _playerAggroTarget = _baseCreep._aggroedNetObj != null ? _baseCreep._aggroedNetObj.GetComponent<Player>() : null;

                if (_playerAggroTarget != null)
                {
                    // Distances are taken on the horizontal plane, so differences in height don't
                    // count.
                    Vector3 _playerPos = new Vector3(_playerAggroTarget.transform.position.x, 0f, _playerAggroTarget.transform.position.z);
                    Vector3 _creepPos = new Vector3(transform.position.x, 0f, transform.position.z);
                    float _distanceToPlayerTarget = Vector3.Distance(_creepPos, _playerPos);

                    // Beyond _distanceToDash, speed is the base plus 5.5, so a base of 4 becomes
                    // 9.5; within that distance, speed falls back to the base.
                    if (_distanceToPlayerTarget > _distanceToDash && _dashIfNearTarget)
                    {
                        // Distance Dash To Target. 
                        // (Until movement can be locked in fully while attacking, this only works with default creep AI.)
                        _baseCreep._pathFindCtrl._currentMovSpeed = _baseCreep._pathFindCtrl._baseMovSpeed + 5.5f;
                    } else
                    {
                        // Reset speed mod to normal if not dashing to target.
                        if (_baseCreep._pathFindCtrl._currentMovSpeed != _baseCreep._pathFindCtrl._baseMovSpeed)
                        {
                            _baseCreep._pathFindCtrl._currentMovSpeed = _baseCreep._pathFindCtrl._baseMovSpeed;
                        }
                    }

                    if (_canDistanceAttack && !_initDistanceAttack)
                    {
                        // Distance Attack check.

                        float _randAttackChance = Random.Range(0f, 1f);

                        // The roll repeats on every frame the target is in range: a 0.1 chance at
                        // 60 frames a second fails for a whole second only about 0.2% of the time.
                        if (_distanceToPlayerTarget <= _distanceAttackRadius && _randAttackChance <= _chanceToDistanceAttack)
                        {
                            // First roll chance.
                            _distanceAttackChanceBuffer = _distanceAttackRate;
                            _initDistanceAttack = true;

                            Debug.Log("Creep is running a distance attack check.");
                        }
                    }
                }
            }
        }
    }

    public void StandardCreep_OnAttack()
    {
        switch (_randomizeSwingState)
        {
            case false:
                break;

            case true:
                // Int Random.Range excludes its upper bound, giving 1, 2 or 3.
                int _randomSwingIndex = Random.Range(1, 4);
                _currentSwingState = _randomSwingIndex;
                break;
        }

        if (IsBehaviorServer())
        {
            // The sound and the animator value are set only on the server.
            Play_CreepAttackSound(_currentSwingState);

            if (_stopMovementWhileAttacking)
            {
                Stop_Movement();
            }

            switch (_attackAnimSmoothReset)
            {
                case false:
                    // Without smooth reset, the action buffer is the current base-layer state's
                    // length plus 0.05 s, so 0.8 s becomes 0.85 s; with smooth reset it is a flat
                    // 0.6 s.
                    _baseCreep._attackActionBuffer = _baseCreep._creepAnim.GetCurrentAnimatorStateInfo(0).length + 0.05f;
                    break;

                case true:
                    _baseCreep._attackActionBuffer = 0.6f;
                    break;
            }
        }
    }

    /// <summary>
    /// Zeroes the rigidbody's velocity and pauses pathfinding for _attackRate seconds.
    /// </summary>
    public void Stop_Movement()
    {
        _baseCreep._creepRB.velocity = new Vector3(0, 0, 0);
        _baseCreep._pathFindCtrl.Disable_Pathfinding(_attackRate);
    }

    public void Init_FreezeTransforms()
    {
        _freezeMovementTimer = _attackRate;
        _freezeRotationTimer = _attackRate;

        _baseCreep._pathFindCtrl.Disable_Pathfinding(_attackRate);
    }

    public override void Behavior_OnHurt()
    {
    }

    public override void Reset_Behavior()
    {
        _baseCreep._creepAnim.SetInteger("GenAutoAtkValue", 0);

        // Reset Attack State/Anim On Spawn
        _baseCreep._attackActionBuffer = 0;

        // A reset creep waits a full attack period before its first attack.
        _currentAttackRateBuffer = _attackRate;
        _freezeRotationTimer = 0;
        _freezeMovementTimer = 0;
    }

    public override void Behavior_OnFixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void Behavior_OnUpdate()
    {
        base.Update();

        if (_initDistanceAttack)
        {
            // While a distance attack is active, StandardCreep_OnAttack runs every frame: it
            // re-rolls the swing and, on the server, replays the sound and resets the action
            // buffer.
            StandardCreep_OnAttack();

            NetworkIdentity _aggroedCreepTarget = _baseCreep._aggroedNetObj;
            if (_aggroedCreepTarget != null)
            {
                // LookAt on the full transform lets the creep tilt toward a target above or below
                // it.
                _baseCreep.transform.LookAt(_aggroedCreepTarget.transform);
            }

            if (_distanceAttackChanceBuffer > 0f)
            {
                _distanceAttackChanceBuffer -= Time.deltaTime;
            }
            else
            {
                _distanceAttackChanceBuffer = 0f;

                // Instance peers are turned into Players, and dead or disconnecting ones are
                // dropped; the loop walks backward so RemoveAt skips none.
                List<Player> _playerList = _baseCreep._parentCreepSpawner._mapInstance._peersInInstance.ConvertAll(_id => _id.GetComponent<Player>());

                for (int i = _playerList.Count - 1; i >= 0; i--)
                {
                    Player _player = _playerList[i];

                    if (_player.isDisconnecting || _player.isDead)
                    {
                        _playerList.RemoveAt(i);
                    }
                }

                if (_playerList.Count > 0)
                {
                    foreach (Player _player in _playerList)
                    {
                        if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Contains(_player))
                        {
                            // A living player in the spawner's radius keeps the distance attack
                            // going, and this return also skips the normal attack and the freeze
                            // timers for the frame.
                            return;
                        }
                    }
                }

                // With no such player, the distance attack ends and the action buffer is cleared.
                _initDistanceAttack = false;
                _baseCreep._attackActionBuffer = 0;
            }
        }

        // A dead creep that stops to attack only has its freeze timers zeroed and skips the attack
        // logic.
        if (_baseCreep._currentCreepCondition == CreepCondition.DEAD && _stopMovementWhileAttacking)
        {
            _freezeRotationTimer = 0;
            _freezeMovementTimer = 0;
        }
        else
        {
            if (IsBehaviorServer())
            {
                if (_stopMovementWhileAttacking)
                {
                    // Pathfinding is re-enabled on every server update for living creeps that stop
                    // while attacking.
                    _baseCreep._pathFindCtrl.ReEnable_Pathfinding();
                }


                if (_currentAttackRateBuffer > 0f)
                {
                    _currentAttackRateBuffer -= Time.deltaTime;
                }
                else
                {
                    // At or below zero, the swing value goes back to 0 and the buffer parks at -1,
                    // ready for the next attack.
                    _currentSwingState = 0;
                    _currentAttackRateBuffer = -1f;
                }

                // In reach of its target it attacks at its attack rate; the attack opens its combat colliders for the
                // attack's time.
                if (_currentAttackRateBuffer <= 0f && !_isPassiveCreep && IsTargetLocated() && GetDistance() <= _scriptCreep._pathfindParams._stoppingDistance)
                {
                    // Restarting the buffer at _attackRate spaces attacks out: with a rate of 1.5,
                    // the next attack comes 1.5 s later at the soonest.
                    _currentAttackRateBuffer = _attackRate;
                    LookAtTarget();
                    StandardCreep_OnAttack();

                    // The colliders open for the action buffer that StandardCreep_OnAttack just
                    // set, so that call must come first.
                    foreach (CombatCollider _combatCollider in _creepCombatColliders)
                        StartCoroutine(_combatCollider.Open_ForTime(_baseCreep._attackActionBuffer));
                }

                // Both freeze timers count down and settle at 0.
                if (_freezeRotationTimer > 0)
                {
                    _freezeRotationTimer -= Time.deltaTime;
                }
                else
                {
                    _freezeRotationTimer = 0;
                }

                if (_freezeMovementTimer > 0)
                {
                    _freezeMovementTimer -= Time.deltaTime;
                }
                else
                {
                    _freezeMovementTimer = 0;
                }
            }
        }
    }

  
    public void CombatCreep_ShootProjectile(int _index)
    {
        Init_CreepProjectile(_index, false);
    }

    public void CombatCreep_ShootProjectile_NoYAxis(int _index)
    {
        Init_CreepProjectile(_index, true);
    }

    /// <summary>
    /// Acts only on the server: instantiates the prefab at _index at the aimer with this object's
    /// rotation, credits every damage collider to the base creep and sets the Y-axis flag; any
    /// other index spawns nothing.
    /// </summary>
    public void Init_CreepProjectile(int _index, bool _ignoreYAxis)
    {
        for (int i = 0; i < _projectiles.Length; i++)
        {
            if (i == _index)
            {
                if (IsBehaviorServer())
                {
                    var _obj = Instantiate(_projectiles[i], _projectileAimer.position, transform.rotation);
                    var _projComp = _obj.GetComponent<ProjectileObject>();
                    foreach (CombatCollider _col in _projComp._dmgColliders) _col._parentObject = this._baseCreep.gameObject;
                    _projComp._ignoreYAxisRotation = _ignoreYAxis;
                }
            }
        }
    }
}
