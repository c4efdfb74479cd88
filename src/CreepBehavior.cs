/*
 * Abstract base for creep AI that runs beside a Creep and its ScriptableCreep. Subclasses supply
 * the update, fixed-update, hurt and reset hooks, and use the helpers here for targeting the
 * creep's aggroed network object, turning, dashing, animation, attack sounds, threat and spawned
 * attack objects. Update counts the death buffer down while the creep is dead or spawning and, on
 * the server, unspawns it once the buffer runs out; FixedUpdate counts the attack-action buffer
 * down. All state is read from the linked Creep, so _baseCreep must be assigned before any of this
 * runs.
 */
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

    [Header("Aggro / Minions")]
    public bool _hasAggroParticle;
    public GameObject _aggroParticle;
    public bool _toggleMinionSummons;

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
        switch (_baseCreep._currentCreepCondition)
        {
            case CreepCondition.DEAD:
            case CreepCondition.SPAWNING:

            // Counting stops once the buffer is at or below -1. On the server, OnUnspawn is called
            // on every frame in which the creep is still dead or spawning with the buffer at or
            // below 0.
            if (_baseCreep._deathBuffer > -1)
            {
                _baseCreep._deathBuffer -= Time.deltaTime;
            }

            if (IsBehaviorServer() && _baseCreep._deathBuffer <= 0f)
            {
                        _baseCreep.OnUnspawn();
            }

            break;
        }
    }

    public void FixedUpdate()
    {
        // Reset creep state back to normal after set time limit.
        if (_baseCreep._attackActionBuffer >= 0)
        {
            // Counts down until the buffer goes negative, then leaves it there.
            _baseCreep._attackActionBuffer -= Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Sets the animator's attack value to _value, then plays one random attack clip at a pitch
    /// between 0.85 and 0.95; with no clips, only the animator changes.
    /// </summary>
    public void Play_CreepAttackSound(int _value)
    {
        _baseCreep._creepAnim.SetInteger("GenAutoAtkValue", _value);
        _baseCreep._creepDynamicASrc.pitch = Random.Range(0.85f, 0.95f);
        if (_scriptCreep._generalCreepAudio._attackSfx.Length > 0)
            _baseCreep._creepDynamicASrc.PlayOneShot(_scriptCreep._generalCreepAudio._attackSfx[Random.Range(0, _scriptCreep._generalCreepAudio._attackSfx.Length)]);
    }

    public virtual void Server_Behavior_OnSpawn()
    {
        return;
    }

    public abstract void Behavior_OnHurt();

    public void VelocityDash_Forward(float _velocityAmount)
    {
        Vector3 _dashForce = transform.forward * _velocityAmount;
        // VelocityChange ignores mass, so _velocityAmount is added straight onto the velocity
        // along the creep's facing.
        _baseCreep._creepRB.AddForce(_dashForce, ForceMode.VelocityChange);
    }

    public void Anim_SetBoolState(string _param, bool _value)
    {
        if (_baseCreep._creepAnim != null) _baseCreep._creepAnim.SetBool(_param, _value);
    }

    public void Anim_SetTriggerState(string _param, bool _value)
    {
        // A false _value skips the trigger rather than resetting it.
        if (_baseCreep._creepAnim != null && _value) _baseCreep._creepAnim.SetTrigger(_param);
    }

    public bool IsTargetLocated()
    {
        return _baseCreep._aggroedNetObj != null;
    }

    public float GetDistance()
    {
        // With no target, float.MaxValue makes every distance threshold check fail.
        return IsTargetLocated() ? Vector3.Distance(transform.position, _baseCreep._aggroedNetObj.transform.position) : float.MaxValue;
    }

    public Vector3 GetTargetDirection()
    {
        return IsTargetLocated() ? (_baseCreep._aggroedNetObj.transform.position - _baseCreep.transform.position).normalized : Vector3.zero;
    }

    public void LookAtTarget()
    {
        // Keeps the creep's own height so it turns only about the vertical axis.
        if (IsTargetLocated())
            _baseCreep.transform.LookAt(new Vector3(_baseCreep._aggroedNetObj.transform.position.x, _baseCreep.transform.position.y, _baseCreep._aggroedNetObj.transform.position.z));
    }

    public bool LookingAtTarget()
    {
        Vector3 _dir = GetTargetDirection();
        // Facing within 10 degrees of the flattened direction counts as looking; with no target
        // the result is false.
        return IsTargetLocated() && Vector3.Angle(_baseCreep.transform.forward, new Vector3(_dir.x, 0f, _dir.z)) < 10f;
    }

    public void Rotate_ToDirection(Vector3 _direction, float _speed)
    {
        // Turns at most _speed radians per second and keeps the vector's length.
        _baseCreep.transform.forward = Vector3.RotateTowards(_baseCreep.transform.forward, _direction, _speed * Time.deltaTime, 0f);
    }

    public void ResetDashAndRotationLocks()
    {
        _baseCreep._pathFindCtrl.Refresh_Dash();
        _baseCreep._pathFindCtrl.ReEnable_LookRotation();
    }

    public bool IsNotAtFloatingEdge()
    {
        // Casts down from one unit ahead of the creep; a hit on the path layer within ground
        // detection plus one unit means the ground continues in front.
        return Physics.Raycast(_baseCreep.transform.position + _baseCreep.transform.forward, Vector3.down, _baseCreep._pathFindCtrl._groundDetection + 1f, _baseCreep._pathFindCtrl._layer);
    }

    public void Ai_SpawnMinions()
    {
        foreach (CreepSpawner _spawner in _baseCreep._parentCreepSpawner._linkedSpawners)
            _spawner.Enable_Spawner();
    }

    public void Init_PlayerAwarenessEvent(Player _player)
    {
        if (!_scriptCreep._canAggro || _baseCreep._aggroedNetObj != null)
            return;

        // The gap counts in either direction: a level 12 player against a level 8 creep with a
        // limit of 3 is a gap of 4, so no threat is added.
        if (Mathf.Abs(_player._pStats._currentLevel - _baseCreep._creepLevel) > _scriptCreep._levelDifferenceToIgnore)
            return;

        // Random.Range(0, 100) yields 0 to 99, so an awareness chance of 30 passes on 30 of the
        // 100 values.
        if (Random.Range(0, 100) < _scriptCreep._awarenessChance)
            _baseCreep.Server_AddThreat(_player.netIdentity, 1f);
    }

    public void Init_CharacterAwarenessEvent(CreepBehavior _creepBehavior)
    {
        if (_scriptCreep._creepAssistType == CreepAssistType.NO_ASSISTANCE || _creepBehavior._baseCreep._aggroedNetObj == null)
            return;

        // For same-creep assist, the other creep must use this very ScriptableCreep asset.
        if (_scriptCreep._creepAssistType == CreepAssistType.ASSIST_SAME_CREEP && _creepBehavior._scriptCreep != _scriptCreep)
            return;

        _baseCreep.Server_AddThreat(_creepBehavior._baseCreep._aggroedNetObj, 1f);
    }

    public void Init_ProjectileObjectEvent(ProjectileObject _projectile)
    {
        // The owner comes from the first damage collider's parent object, and only that owner
        // gains threat.
        if (_projectile._dmgColliders.Length > 0 && _projectile._dmgColliders[0]._parentObject != null && _projectile._dmgColliders[0]._parentObject.TryGetComponent(out NetworkIdentity _ownerID))
            _baseCreep.Server_AddThreat(_ownerID, 1f);
    }

    public void Generate_Projectile(int _index)
    {
        // Only the prefab at _index is spawned; an index outside the array spawns nothing.
        for (int i = 0; i < _setProjectiles.Length; i++)
        {
            if (i == _index)
            {
                Instantiate(_setProjectiles[i], _projectileAimerPos.position, transform.rotation);
            }
        }
    }

    // An attack's object, spawned for the creep: its hitboxes strike as the creep's.
    public GameObject Spawn_CreepObject(GameObject _prefab, Vector3 _position, Quaternion _rotation)
    {
        GameObject _object = Instantiate(_prefab, _position, _rotation);
        foreach (CombatCollider _combatCollider in _object.GetComponentsInChildren<CombatCollider>())
            _combatCollider._parentObject = _baseCreep.gameObject;
        // The colliders are linked on the server before NetworkServer.Spawn puts the object live.
        NetworkServer.Spawn(_object);
        return _object;
    }

    public abstract void Behavior_OnFixedUpdate();
    public abstract void Behavior_OnUpdate();

    public abstract void Reset_Behavior();
}
