using Mirror;
using UnityEngine;
using UnityEngine.AI;

public abstract class CreepBehavior : MonoBehaviour
{
    [HideInInspector] public Creep _baseCreep;
    [HideInInspector] public StatusEntity _statusEntity;
    [HideInInspector] public ScriptableCreep _scriptCreep;

    public Collider[] _creepTriggerColliders;
    public CombatCollider[] _creepCombatColliders;

    [Header("General Behavior Params")]
    public float _resetBehaviorOnSpawnTime;
    public bool _attackAnimSmoothReset;

    [Space]
    [Header("Dashing")]
    [SerializeField] public float _distanceToDash;
    [SerializeField] public bool _dashIfNearTarget;

    [Header("Projectiles")]
    [SerializeField] public Transform _projectileAimerPos;
    [SerializeField] public GameObject[] _setProjectiles;

    public bool IsBehaviorServer()
    {
        if (NetworkServer.active)
        {
            return true;
        } else
        {
            return false;
        }
    }

    public virtual void Awake()
    {
        return;
    }

    public virtual void Update()
    {
        switch (_baseCreep._creepActionState)
        {
            case 2:
            case 3:

            if (_baseCreep._unspawnTimer > -1)
            {
                _baseCreep._unspawnTimer -= Time.deltaTime;
            }

            if (IsBehaviorServer() && _baseCreep._unspawnTimer <= 0f)
            {
                if (_baseCreep._creepAI == CreepAIStyle.Boss)
                {
                    Destroy(this.gameObject);
                } else
                    {
                        _baseCreep.OnUnspawn();
                    }
            }

            break;

            case 4:
            // Creep is taunting another entity.

            // Halt movement while taunting.
            Stop_Movement();
            break;
        }

        void Stop_Movement()
        {
            _baseCreep._statusEntity.Get_CreepAI.Stop_Movement();
        }
    }

    public void FixedUpdate()
    {
        if (_baseCreep._creepTauntTimer > -1)
        {
            _baseCreep._creepTauntTimer -= Time.fixedDeltaTime;
        }

        // Reset creep state back to normal after set time limit.
        if (_baseCreep._attackStateTime >= 0)
        {
            _baseCreep._attackStateTime -= Time.fixedDeltaTime;
        }
        else
        {
            _baseCreep._creepActionState = 0;
        }
    }

    public void Play_CreepAttackSound(int _value)
    {
        _baseCreep._svBase._creepAnimator.SetInteger("GenAutoAtkValue", _value);
        _baseCreep._creepAudio.PlayFromLibrary("atk_swoosh", false, 0.85f, 0.95f);
    }

    public virtual void Server_Behavior_OnSpawn()
    {
        return;
    }

    public abstract void Behavior_OnHurt();

    public void VelocityDash_Forward(float _velocityAmount)
    {
        Vector3 _dashForce = transform.forward * _velocityAmount;
        _baseCreep._rb.AddForce(_dashForce, ForceMode.VelocityChange);
    }

    public void Generate_Projectile(int _index)
    {
        for (int i = 0; i < _setProjectiles.Length; i++)
        {
            if (i == _index)
            {
                Instantiate(_setProjectiles[i], _projectileAimerPos.position, transform.rotation);
            }
        }
    }

    public abstract void Behavior_OnFixedUpdate();
    public abstract void Behavior_OnUpdate();

    public abstract void Reset_Behavior();
}
