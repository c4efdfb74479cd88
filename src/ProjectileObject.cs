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
    public float _currentProjectileForwardSpeed;
    public bool _speedModfied;
    public bool _isStopped;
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

    }


    public virtual void OnEnable ()
    {

    }

    public void Init_OnEnableFunction ()
    {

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

    }

    public void Handle_ProjectileLifetime ()
    {

    }

    public void Handle_ProjectileHostDisplay ()
    {

    }
    
    public virtual void FixedUpdate ()
    {

    }

    public void Init_Movement ()
    {

    }

    public virtual void OnTriggerEnter (Collider _other)
    {

    }

    public void Projectile_EntityCollideCallback ()
    {

    }

    public void Modify_ProjectileLifeTime ()
    {

    }

    public void Modify_ProjectileSpeed ()
    {

    }

    public void Init_StopProjectile ()
    {

    }

    public void ReturnObjectToPool ()
    {

    }

}
