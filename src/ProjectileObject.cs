/*
 * Drives a Rigidbody projectile through its flight. Awake caches the body and the child
 * CombatColliders, and points each collider back at this projectile. Every enable then resets the
 * lifetime, the speed and the stop flags. After an optional start delay, FixedUpdate sets the
 * velocity on each physics step, and Update counts the lifetime down until the object is
 * destroyed. A trigger contact with a StatusEntity, or with any other non-trigger collider, can
 * stop the projectile; stopping zeroes its velocity and can also turn off damage and end it at
 * once.
 */
using UnityEngine;

using Mirror;
using MilkShake;
using TMPro;

// ---------------------------------------------------------------------------------------
// [System : ProjectileObject]
// - Mostly used for spawning projectile objects from weapons(bows, staffs), but technically can be used on anything with Rigidbody component to serve as a projectile.
// ---------------------------------------------------------------------------------------



[RequireComponent(typeof(Rigidbody))]
public class ProjectileObject : MonoBehaviour
{
    public Rigidbody _rb;
    public CombatCollider[] _dmgColliders;
    /// <summary>
    /// True only when there is at least one damage collider and the first one's _isParentPlayer is
    /// set. The length test comes first, so an empty array gives false instead of an index error.
    /// </summary>
    public bool _isPlayerProjectile => _dmgColliders.Length > 0 && _dmgColliders[0]._isParentPlayer != null;

    [Header("Spawn Conditions")]
    public DelaySpawn[] _delaySpawns;
    [SerializeField]                    public bool _delaySpawnsOnAwake;
    [SerializeField]                    public bool _delaySpawnsOnStop;
    [SerializeField]                    public bool _delaySpawnsOnGroundCollide;
    [SerializeField]                    public bool _endSpawnsOnStop;
    public bool _delaySpawnsCallback;

    [Header("Projectile Transform")]
    public Transform _parentTransform;
    public Transform _targetTransform;
    public Vector3 _offsetPosition;
    public float _forwardPosMod;
    public bool _applyPositionToParent;
    public bool _applyRotationToParent;
    public bool _ignoreYAxisRotation;
    public bool _canReflect;

    [Header("Projectile Speed")]
    [SerializeField]                    public float _projectileForwardSpeed;
    [SerializeField]                    public float _forwardSpeedModifyOnCollide;
    [SerializeField]                    public float _timeBeforeMovement;
    [SerializeField]                    public bool _stackSpeedModify;
    [SerializeField]                    public bool _alwaysKinematic;
    /// <summary>
    /// Copied from _projectileForwardSpeed on every enable; Init_Movement reads this copy, not the
    /// serialized value.
    /// </summary>
    public float _currentProjectileForwardSpeed;
    public bool _speedModfied;
    /// <summary>
    /// Once set by Init_StopProjectile, FixedUpdate stops driving the velocity and OnTriggerEnter
    /// ignores all contacts until the next enable clears it.
    /// </summary>
    public bool _isStopped;
    /// <summary>
    /// Makes sure the launch velocity, with its upward push, is applied on the first moving step
    /// only.
    /// </summary>
    public bool _initMovement;

    [Header("Projectile Gravity")]
    [SerializeField]                    public float _gravity;
    [SerializeField]                    public float _projectileUpwardsForce;

    [Header("Projectile Bounce")]
    [SerializeField]                    public float _bounceVelocity;

    [Header("Projectile Lifetime")]
    [SerializeField]                    public float _projectileLifetime;
    [SerializeField]                    public float _lifeTimeModifyOnCollide;
    [SerializeField]                    public float _returnToObjectPoolTime;
    [SerializeField]                    public float _targetTransformTime;
    [SerializeField]                    public bool _stackLifeTimeModify;
    [SerializeField]                    public bool _destroyOnStop;
    public float _currentLifetimeValue;
    public float _currentTargetTransformBuffer;
    public bool _lifeTimeModified;

    [Header("Raycast Directory")]
    [SerializeField]                    public bool _useRaycastPrediction;
    [SerializeField]                    public float _raycastLength;
    [SerializeField]                    public Vector3 _rayHitPoint;

    [Header("Boomerang Effect")]
    [SerializeField]                    public bool _returnToParent;
    [SerializeField]                    public float _timeBeforeReturnToParent;
    [SerializeField]                    public float _returnSpeed;
    [SerializeField]                    public float _returnDistDetection;

    [Header("Projectile Collision Callback")]
    [SerializeField]                    public bool _stopOnGroundCollide;
    [SerializeField]                    public bool _stopOnEntityCollide;
    [SerializeField]                    public bool _disableDamageColliderOnStop;
    [SerializeField]                    public bool _stopIfOnSeperateScene;
    [SerializeField]                    public bool _stopVelocityOnEntityCollide;

    [Header("Projectile Visual")]
    [SerializeField]                    public GameObject _projectileVisual;
    public Transform[] _cachedVisualObjects;
    [Space]
    [SerializeField]                    public MeshFilter _meshFilter;
    [SerializeField]                    public MeshRenderer _meshRenderer;
    [SerializeField]                    public bool _useWeaponMesh;
    [Space]
    [SerializeField]                    public Animator _projectileAnim;
    [SerializeField]                    public ParticleSystem _projectileOnStopEffect;
    [SerializeField]                    public bool _collisionAnimation;
    [Space]
    [SerializeField]                    public GameObject[] _visualsToHideOnStopped;
    public ParticleSystem[] _particleCache;

    [Header("Camera Shake")]
    [SerializeField]                    public float _distanceToShakeCamera;
    [SerializeField]                    public ShakePreset _shakePreset;

    [Header("Projectile Audio")]
    [SerializeField]                    public AudioSource _aSrcOnStop;
    [SerializeField]                    public AudioSource _aSrcOnGroundCollide;
    [SerializeField]                    public AudioSource _aSrcOnEntityCollide;
    public AudioSource[] _aSrcCache;

    public float _returnToParentTimer;


    public void OnValidate ()
    {

    }

    public virtual void Awake ()
    {
        // Awake runs before OnEnable, so _rb is already cached when Init_OnEnableFunction sets
        // useGravity on it.
        _rb = GetComponent<Rigidbody>();
        _dmgColliders = GetComponentsInChildren<CombatCollider>();

        // Gives each damage collider a reference back to this projectile.
        foreach (CombatCollider _dmgCollider in _dmgColliders)
            _dmgCollider._projectileObject = this;
    }


    public virtual void OnEnable ()
    {
        Init_OnEnableFunction();
    }

    public void Init_OnEnableFunction ()
    {
        // Reset on each enable, so an object that is enabled again gets its full lifetime and
        // forward speed back.
        _currentLifetimeValue = _projectileLifetime;
        _currentProjectileForwardSpeed = _projectileForwardSpeed;
        _isStopped = false;
        _initMovement = false;
        // Built-in gravity is turned off because Init_Movement subtracts its own _gravity from the
        // vertical speed.
        _rb.useGravity = false;
    }

    public void Assign_ParentParameters ()
    {

    }

    public void Begin_AudioEffect ()
    {

    }

    public void Begin_ShakeEffect ()
    {

    }

    public void Init_DelaySpawns ()
    {

    }

    public virtual void Update ()
    {
        Handle_ProjectileLifetime();
    }

    // Its lifetime over, the projectile stops and is gone.
    public void Handle_ProjectileLifetime ()
    {
        // Frame-based countdown. For example, a lifetime of 3 at 60 frames per second ends after
        // about 180 frames; a lifetime of zero or less ends on the first Update.
        _currentLifetimeValue -= Time.deltaTime;

        if (_currentLifetimeValue <= 0)
            ReturnObjectToPool();
    }

    public void Handle_ProjectileHostDisplay ()
    {

    }
    
    public virtual void FixedUpdate ()
    {
        // The serialized field itself is counted down, and Init_OnEnableFunction does not restore
        // it. While it counts down, this method does not touch the velocity.
        if (_timeBeforeMovement > 0)
            _timeBeforeMovement -= Time.fixedDeltaTime;
        else if (!_isStopped)
            Init_Movement();
    }

    // Flies forward at its speed, falling by its gravity after the upward push it started with.
    public void Init_Movement ()
    {
        if (!_initMovement)
        {
            _initMovement = true;
            // Launch velocity: the full forward speed along transform.forward, including its
            // vertical part, plus the upward push. The next line then overwrites x and z but keeps
            // this y.
            _rb.velocity = transform.forward * _currentProjectileForwardSpeed + Vector3.up * _projectileUpwardsForce;
        }

        // Horizontal speed is recomputed from forward each step, while vertical speed loses
        // gravity times the step time. Example: a flat forward, an upward push of 5, gravity 10
        // and a 0.02 s step give a first y of 4.8, and y reaches zero after 25 steps (0.5 s).
        _rb.velocity = new Vector3(transform.forward.x * _currentProjectileForwardSpeed, _rb.velocity.y - _gravity * Time.fixedDeltaTime, transform.forward.z * _currentProjectileForwardSpeed);
    }

    public virtual void OnTriggerEnter (Collider _other)
    {
        // The && binds tighter than ||, so the _parentObject comparison only runs when at least
        // one damage collider exists. Trigger colliders never count as hits.
        if (_isStopped || _other.isTrigger || _dmgColliders.Length > 0 && _other.gameObject == _dmgColliders[0]._parentObject)
            return;

        // Any collider without a StatusEntity is treated as ground, whether or not it is terrain.
        if (_other.GetComponent<StatusEntity>() != null)
            Projectile_EntityCollideCallback();
        else if (_stopOnGroundCollide)
            Init_StopProjectile();
    }

    public void Projectile_EntityCollideCallback ()
    {
        if (_stopOnEntityCollide)
            Init_StopProjectile();
    }

    public void Modify_ProjectileLifeTime ()
    {

    }

    public void Modify_ProjectileSpeed ()
    {

    }

    public void Init_StopProjectile ()
    {
        _isStopped = true;
        // Only the current velocity is cleared. Since _isStopped is now set, FixedUpdate no longer
        // reapplies movement.
        _rb.velocity = Vector3.zero;

        if (_disableDamageColliderOnStop)
            foreach (CombatCollider _dmgCollider in _dmgColliders)
                _dmgCollider._collider.enabled = false;

        // Without _destroyOnStop, the stopped projectile stays in place until
        // Handle_ProjectileLifetime runs its lifetime out.
        if (_destroyOnStop)
            ReturnObjectToPool();
    }

    public void ReturnObjectToPool ()
    {
        Destroy(gameObject);
    }

}
