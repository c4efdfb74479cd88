/*
 * Drives a boss slime creature's attacks on top of CreepBehavior. The per-frame and lifecycle
 * overrides are empty, so all action comes from the public attack methods and their coroutines.
 * Each attack reads shared state from _baseCreep: the idle player list, the chosen target,
 * ground contact and the navigation component. It steers the creature by switching the navigation
 * movement state and overriding the move target. Attacks only proceed while at least one idle
 * player is listed, and they spawn every effect through SpawnStartVfx.
 */
using Mirror;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepBehavior_slimeDiva : CreepBehavior
{
    [Header("Slime Diva Behavior")]
    [SerializeField] public float _bufferBeforeNextPosition;
    public bool _initBehavior;

    [Header("AOE Slime Spike")]
    [SerializeField] public GameObject _aoeAttackObject;

    [Header("Slime Orb")]
    [SerializeField] public GameObject _slimeOrbPrefab;
    [SerializeField] public Transform _slimeOrbSpawnpoint;

    [Header("Tit Bullets")]
    [SerializeField] public GameObject _titBulletPrefab;
    [SerializeField] public Transform _titBulletShooter_L;
    [SerializeField] public Transform _titBulletShooter_R;
    [SerializeField] public float _titBulletRate;
    [SerializeField] public int _titBulletAmount;

    [Header("Audio")]
    [SerializeField] public AudioSource _tittyBulletAsrc;
    [SerializeField] public AudioClip _laughClip;
    [SerializeField] public AudioClip _aoeAttackClip;

    public override void Behavior_OnFixedUpdate()
    {


    }
    public override void Server_Behavior_OnSpawn()
    {

    }
    public override void Behavior_OnHurt()
    {

    }
    public override void Behavior_OnUpdate()
    {
        // while it has a target: the spike for a player close by, then its volley or orb, one round at a time
        if (IsBehaviorServer() && IsTargetLocated() && !_initBehavior)
        {
            _initBehavior = true;
            SlimeDiva_AoeAttack();
            StartCoroutine(SlimeDiva_InitBehavior());
        }
    }
    public override void Reset_Behavior()
    {
        
    }
    public IEnumerator SlimeDiva_InitBehavior()
    {
        var __movement = _baseCreep._pathFindCtrl;

        if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Count > 0)
        {
            __movement.ReEnable_Pathfinding();

            // Integer Random.Range excludes its upper bound, so the first call gives 1 or 2 and
            // the second gives 2 to 5 before CorrectedRandomRange adjusts them. A result of 1
            // fires the volley, 2 fires the orb, and anything else fires neither. In every case
            // the wander target is reset after 5 seconds.
            var _attackRoll = GameManager._current.CorrectedRandomRange(Random.Range(1, 3));
            var _volleyCount = GameManager._current.CorrectedRandomRange(Random.Range(2, 6));

            // tit bullets
            if (_attackRoll == 1)
            {
                // Each StartCoroutine returns at once, so the volleys run in parallel rather than
                // in turn: with _volleyCount at 3, three left/right streams fire over the same span.
                for (int i = 0; i < _volleyCount; i++)
                    StartCoroutine(TitBullet_Shoot());
            }
            // orb attack
            if (_attackRoll == 2)
            {
                // The orb target is a random point up to 20 units from the flattened target
                // position. The creature is held stationary while its nav target is pinned there
                // for one second; then control is released and local movement resumes.
                var _gamePlanarPos = GameManager.FlattenVector3(_baseCreep._aggroedNetObj.transform.position);
                var _navSphereRandom = Random.insideUnitSphere * 20;
                var _navSpherePosNormal = _navSphereRandom + _gamePlanarPos;

                SpawnStartVfx(_slimeOrbPrefab, _slimeOrbSpawnpoint.position, Vector3.zero, float.NaN, false);

                __movement.Disable_Pathfinding(1f);

                _baseCreep._wanderBehavior.InitMoveTo(_navSpherePosNormal);

                yield return new WaitForSeconds(1);

                __movement._target = _baseCreep._aggroedNetObj != null ? _baseCreep._aggroedNetObj.transform : null;
                _baseCreep._wanderBehavior.Reset();

            }
            yield return new WaitForSeconds(5f);

            _baseCreep._wanderBehavior.Reset();

        }

        yield return new WaitForSeconds(_bufferBeforeNextPosition);
        _initBehavior = false;
    }
    /// <summary>
    /// Fires only when the first idle player is within 5 units and the creature touches ground; a
    /// farther player makes it return after only setting the approach state. On firing it spawns
    /// the AOE effect for 10 seconds, sets _tittyBulletAsrc pitch between 0.7 and 1 and plays
    /// _aoeAttackClip. It then freezes movement for 2 seconds and pins the nav target at an offset
    /// of -25 to 24 on x and z.
    /// </summary>
    public void Init_AoeAttackSwing()
    {
        var __movement = _baseCreep._pathFindCtrl;

        __movement.ReEnable_Pathfinding();

        if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Count > 0 && _baseCreep._pathFindCtrl._isGrounded)
        {
            var __xRange = Random.Range(-25, 25);
            var __zRange = Random.Range(-25, 25);
            var __checkDistance = Vector3.Distance(transform.position, _baseCreep._parentCreepSpawner._playersWithinSpawnerRadius[0].transform.position);

            __movement.ReEnable_Pathfinding();

            if (__checkDistance > 5)
            {
                return;
            }
            else
            {
                var __targetPos = new Vector3(transform.position.x + __xRange, transform.position.y, transform.position.z + __zRange);

                SpawnStartVfx(_aoeAttackObject, transform.position, Vector3.zero, 10, true);

                _tittyBulletAsrc.pitch = GameManager._current.CorrectedRandomRange(Random.Range(0.7f, 1f));
                _tittyBulletAsrc.PlayOneShot(_aoeAttackClip);

                // lock movements
                _baseCreep._pathFindCtrl.Disable_Pathfinding(2f);

                _baseCreep._wanderBehavior.InitMoveTo(__targetPos);
            }
        }
            
    }
    /// <summary>
    /// The same 5-unit distance test is repeated inside Init_AoeAttackSwing, so this guard only
    /// decides whether the call is made.
    /// </summary>
    public void SlimeDiva_AoeAttack()
    {
        if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Count > 0)
        {
            var __checkDistance = Vector3.Distance(transform.position, _baseCreep._parentCreepSpawner._playersWithinSpawnerRadius[0].transform.position);

            if (__checkDistance <= 5)
                Init_AoeAttackSwing();
        }
    }
    public void SpawnStartVfx(GameObject _prefab, Vector3 _position, Vector3 _eulerAngles, float _lifetime, bool _parentToCreep)
    {
        GameObject _vfx = Spawn_CreepObject(_prefab, _position, Quaternion.Euler(_eulerAngles));

        if (_parentToCreep)
            _vfx.transform.SetParent(transform, true);

        if (!float.IsNaN(_lifetime))
            Destroy(_vfx, _lifetime);
    }

    public void SlimeDiva_OrbAttack()
    {

    }
    public void SlimeDiva_TitBulletAttack()
    {
        StartCoroutine(TitBullet_Shoot());
    }
    /// <summary>
    /// Alternates the left and right shooters with a _titBulletRate wait after each shot. With
    /// _titBulletAmount 3 and a rate of 0.2, that is six projectiles over 1.2 seconds. It emits
    /// nothing when no idle player is listed.
    /// </summary>
    public IEnumerator TitBullet_Shoot()
    {
        if (_baseCreep._parentCreepSpawner._playersWithinSpawnerRadius.Count > 0)
        {
            for (int i = 0; i < _titBulletAmount; i++)
            {
                SpawnStartVfx(_titBulletPrefab, _titBulletShooter_L.position, _titBulletShooter_L.transform.rotation.eulerAngles, float.NaN, false);
                yield return new WaitForSeconds(_titBulletRate);
                SpawnStartVfx(_titBulletPrefab, _titBulletShooter_R.position, _titBulletShooter_R.transform.rotation.eulerAngles, float.NaN, false);
                yield return new WaitForSeconds(_titBulletRate);
            }
        }
    }
}
