/*
 * A networked creep whose stats, model, drops and pathfinding settings come from a ScriptableCreep
 * asset. Its stats can be scaled by a ScriptableStatModifier, loaded from Resources whenever the
 * _statModifierTag SyncVar changes. On the server it keeps a threat table that picks the aggro
 * target, steers ledge jumps and counts down respawn time, and with its CreepSpawner decides
 * whether a dead creep comes back or is destroyed; clients get blood, tint, jump, spawn-in and
 * animation effects through ClientRpcs and SyncVar hooks. Each frame, Update and FixedUpdate first
 * run the attached CreepBehavior on a networked instance, then the server-only timers. On server
 * start the order is Apply_BaseCreepData, then Reset_Creep, which refills health and builds the
 * model, then BaseCreep_OnSpawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;
using static Data.GenericData;

public class Creep : NetworkBehaviour
{
    /// <summary>
    /// Filled in Awake from this same object, so a StatusEntity must sit next to the creep.
    /// </summary>
    [HideInInspector]
    public StatusEntity _statusEntity;
    /// <summary>
    /// Receives the asset's item drops and the computed currency amount in Apply_BaseCreepData; its
    /// position is also where the gib effect is moved on spawn-in.
    /// </summary>
    public ItemDropEntity _itemDropEntity;
    /// <summary>
    /// Hidden on death, shown again in Reset_Creep, and destroyed together with the creep in
    /// OnDestroy.
    /// </summary>
    public CreepAwareness _creepAwareness;

    [Header("Base Creep Parameters")]
    [SyncVar] public string _creepDisplayName;
    [SyncVar] public string _creepNameID;
    /// <summary>
    /// Setting this on the server runs OnChangeStatModifier on every instance, which reloads the
    /// modifier asset of that name and reapplies the stats.
    /// </summary>
    [SyncVar(hook = nameof(OnChangeStatModifier))] public string _statModifierTag;

    [SyncVar] public bool _isTargetable;
    [SyncVar] public bool _disableTriggerColliders;

    /// <summary>
    /// Read without checks by Server_ApplySpawnConditions, Update_CreepObject and the jumping code,
    /// so it must be assigned before the creep starts on the server.
    /// </summary>
    public ScriptableCreep _scriptCreep;
    public CreepBehavior _creepBehavior;
    public ScriptableStatModifier _scriptStatModifier;

    /// <summary>
    /// The instantiated model under this object. Its name, the asset model's name plus "_Model",
    /// lets Spawn_CreepObject see that a respawned creep already wears it. Awake adds missing
    /// pathfinder and wander components to it, so it must exist before Awake.
    /// </summary>
    [Space]
    public GameObject _creepObject;
    public CreepSpawner _parentCreepSpawner;
    public Animator _creepAnim;
    public Material _glowMaterial;
    public SkinnedMeshRenderer[] _meshRends;
    public Renderer[] _otherMeshRends;
    /// <summary>
    /// Positions in _meshRends of the renderers that were given the glow material; entries are only
    /// appended.
    /// </summary>
    public readonly List<int> _glowMaterialIndexes = new List<int>();

    [Space]
    public CapsuleCollider _creepPushCollider;
    public CapsuleCollider _creepRigidbodyCollider;

    /// <summary>
    /// OnUnspawn only brings back creeps whose condition is not ACTIVE, and turns DEAD into
    /// SPAWNING.
    /// </summary>
    [Header("Base Creep Spawning Conditions")]
    [SyncVar] public CreepCondition _currentCreepCondition;

    public float _setRespawnBuffer;
    /// <summary>
    /// Seconds left until Server_OnDeathCondition runs; counted down on the server in fixed steps,
    /// and only while above zero.
    /// </summary>
    public float _respawnBuffer;
    public float _spawnInBuffer;
    public float _repositionBuffer;

    [Header("Creep Stats")]
    [SyncVar] public int _creepLevel;
    public ScriptableCombatElement _combatElement;
    public DamageType _creepDamageType;

    /// <summary>
    /// Copied from the asset and then scaled by the stat modifier, so with _scriptCreep set it
    /// always starts again from the asset's values.
    /// </summary>
    [SyncVar] public StatStruct _statStruct;

    /// <summary>
    /// Set on the server from the top threat slot, and dropped by Server_HandleBufferParams when
    /// the target leaves the creep's scene.
    /// </summary>
    [Header("Targeting / Aggro")]
    [SyncVar(hook = nameof(OnChangeAggroTarget))] public NetworkIdentity _aggroedNetObj;
    [SyncVar] public bool _ignoreAggroedTarget;

    public bool _disableAggro;

    [Space]
    public Player _playerTagged;
    /// <summary>
    /// One slot per NetworkIdentity; the slot with the most threat names the aggro target.
    /// </summary>
    public List<CreepThreatSlot> _creepThreatSlots;

    [Header("Runtime Conditions")]
    public float _parryBuffer;
    public float _knockbackBuffer;
    public float _attackActionBuffer;
    /// <summary>
    /// Cooldown that lets Server_AggroIcon send at most one icon Rpc per second.
    /// </summary>
    public float _aggroIconBuffer;
    public float _deathBuffer;

    public bool _isKnockedBack;
    public bool _isCreepMugged;

    [Space]
    [SyncVar] public bool _isMoving;
    [SyncVar] public bool _isParryStaggered;

    [Header("Pathfinding / Rigidbody")]
    public Rigidbody _creepRB;
    public RaycastPathFinder _pathFindCtrl;
    public WanderBehavior _wanderBehavior;
    public bool _suppressWandererBehavior;

    [Header("Ledge / Height Jumping")]
    [SerializeField] public Transform _ledgeJumpcaster;
    [SerializeField] public Transform _heightJumpCheckerPos;
    /// <summary>
    /// Length of the forward ray that triggers the jump effect; Awake sets it to 8, overriding any
    /// inspector value.
    /// </summary>
    [SerializeField] public float _heightJumpDetection;
    public float _heightJumpBuffer;

    [Header("Creep UI")]
    [SerializeField] public Transform _creepTagPos;
    [SerializeField] public Transform _aggroIconPos;
    [SerializeField] public Animator _aggroIconAnim;

    [Header("Base Creep Visuals")]
    [SerializeField] public ParticleSystem _spawnInEffect;
    [SerializeField] public ParticleSystem _bloodEffect;
    [SerializeField] public ParticleSystem _gibEffect;
    [SerializeField] public ParticleSystem _parryStaggerEffect;
    [SerializeField] public GameObject _shadowProjectionObject;
    public GameObject _dashEffect;

    public RenderModify _rendModify;

    [Header("Creep Audio")]
    public AudioSource _creepDynamicASrc;
    public AudioSource _creepAggroASrc;
    public AudioSource _creepJumpAsrc;
    public AudioSource _creepParryStaggerAsrc;
    public float _hurtRpcBuffer;

    /// <summary>
    /// Sources that Handle_AudioCache starts again when they are not playing.
    /// </summary>
    public AudioSource[] _aSrcCache;

    [Header("Behavior Params")]
    public string forceIdleAnimation_Param;
    public Vector3 _moveDirection;
    /// <summary>
    /// One byte shared by every caller of Set_Custom_Syncvar.
    /// </summary>
    [SyncVar] public byte _customSyncvar;

    //Awake is called when the script instance is being loaded.
    public void Awake()
    {
        _statusEntity = GetComponent<StatusEntity>();
        _heightJumpDetection = 8.0f;

        // Components missing from the inspector are added to the model object and then found with
        // GetComponentInChildren, which searches this object and its children.
        if (_pathFindCtrl == null)
        {
            _creepObject.AddComponent<RaycastPathFinder>();
            _pathFindCtrl = GetComponentInChildren<RaycastPathFinder>();
        }

        if (_wanderBehavior == null)
        {
            _creepObject.AddComponent<WanderBehavior>();
            _wanderBehavior = GetComponentInChildren<WanderBehavior>();

            // Only a wander component created here is initialised with this creep; an assigned one
            // is left as it is.
            if (_wanderBehavior != null)
                _wanderBehavior.InitWander2D(this);
        }
    }

    public override void OnStartServer()
    {
        base.OnStartServer();

        // Spawned by its spawner: the creep takes its asset's data and starts as a respawned creep does.
        Apply_BaseCreepData();
        // Apply_BaseCreepData looks up _creepBehavior, which Reset_Creep then calls into, so the
        // two must run in this order.
        Reset_Creep();
        BaseCreep_OnSpawn();
    }

    public override void OnStartClient()
    {
        // Clients, a host included, start with the shadow projection hidden.
        if (_shadowProjectionObject != null)
            _shadowProjectionObject.SetActive(false);
    }

    public void OnDestroy() 
    {

        // The awareness object is destroyed explicitly whenever the creep is.
        if (_creepAwareness != null)
            Destroy(_creepAwareness.gameObject);
    }

    public void OnChangeStatModifier(string _old, string _new)
    {
        // The old modifier object is destroyed before the new one is loaded; a tag with no
        // matching asset leaves the field null, and Apply_BaseCreepData then applies no scaling.
        Destroy(_scriptStatModifier);
        _scriptStatModifier = Resources.Load(_statModifierTag, typeof(ScriptableStatModifier)) as ScriptableStatModifier;

        // its stats follow the modifier, its health filled to the new most
        Apply_BaseCreepData();
        // Only the server fills health, up to the new maximum after scaling.
        if (isServer)
            _statusEntity.Server_HandleHPInitialize(_statStruct.Server_AssignMaxHealth());
    }

    public void OnChangeAggroTarget(NetworkIdentity _old, NetworkIdentity _new)
    {
        // Gaining a first target shows the aggro particle; losing the last one hides it and resets
        // wandering. A switch from one target straight to another takes neither branch.
        if (_old == null && _new != null)
        {
            if (_creepBehavior._hasAggroParticle)
            {
                _creepBehavior._aggroParticle.SetActive(true);
            }

        }
        else if (_old != null && _new == null)
        {
            _wanderBehavior.Reset();

            if (_creepBehavior._hasAggroParticle)
            {
                _creepBehavior._aggroParticle.SetActive(false);
            }
        }
    }

    public void Apply_BaseCreepData()
    {
        // With an asset set, every field is copied from it again before scaling, so repeated
        // calls, such as those from the stat modifier hook, never compound. Without an asset, each
        // call scales the current _statStruct once more.
        if (_scriptCreep != null)
        {
            _creepBehavior = GetComponentInChildren<CreepBehavior>();
            _creepBehavior._baseCreep = this;
            _creepBehavior._statusEntity = _statusEntity;
            _creepBehavior._scriptCreep = _scriptCreep;
            _statStruct = _scriptCreep._creepStatStruct;
            _creepDisplayName = _scriptCreep._creepName;
            _creepNameID = _scriptCreep._creepName;
            _creepLevel = _scriptCreep._creepLevel;
            _combatElement = _scriptCreep._combatElement;
            _creepDamageType = _scriptCreep._creepDamageType;
            _itemDropEntity._itemDrops = _scriptCreep._itemDrops;
            // Currency is the level curve's value truncated to an int, plus the asset's bonus: a
            // curve value of 12.7 at level 5 with a bonus of 3 gives 15.
            _itemDropEntity._currencyDrop = (int)GameManager._current._statLogics._currencyDropCurve.Evaluate(_creepLevel) + _scriptCreep._currencyDropBonus;
        }

        if (_scriptStatModifier != null)
        {
            // Percentages are fractions added to 1, and each product is truncated: attack 45 with
            // 0.1 gives 49.5, stored as 49. Experience and maximum health use their own
            // percentages, and the modifier may replace the damage type.
            float _statMod = 1f + _scriptStatModifier._creepStatModifierPercentage;
            _statStruct._attackPower = (int)(_statStruct._attackPower * _statMod);
            _statStruct._dexPower = (int)(_statStruct._dexPower * _statMod);
            _statStruct._magicPower = (int)(_statStruct._magicPower * _statMod);
            _statStruct._defense = (int)(_statStruct._defense * _statMod);
            _statStruct._magicDefense = (int)(_statStruct._magicDefense * _statMod);
            _statStruct._experience = (int)(_statStruct._experience * (1f + _scriptStatModifier._experiencePercentage));

            _statStruct._maxHealth = (int)(_statStruct._maxHealth * (1f + _scriptStatModifier._creepMaxHealthBoostPercentage));
            if (_scriptStatModifier._overrideDamageType) _creepDamageType = _scriptStatModifier._damageType;
        }
    }

    [ServerCallback]
    public void Server_SetPathFinderParameters()
    {
        // Movement speed sets both base and current speed. _canJump is reset from the asset here,
        // which re-enables a jump that the ledge check switched off.
        if (_pathFindCtrl != null && _scriptCreep != null)
        {           
            _pathFindCtrl._baseMovSpeed = _pathFindCtrl._currentMovSpeed = _scriptCreep._pathfindParams._movementSpeed;
            _pathFindCtrl._disableGravity = _scriptCreep._ignoreGravity;
            _pathFindCtrl._canJump = !_scriptCreep._pathfindParams._disableHeightJump;

            _pathFindCtrl._rb = _creepRB;
            _pathFindCtrl._creep = this;
            _pathFindCtrl._targetStoppingDistance = _scriptCreep._pathfindParams._stoppingDistance;
        }

    }

    public void Spawn_CreepObject()
    {
        // Creeps whose asset has no model get no renderer work at all, not even a RenderModify.
        if (_scriptCreep == null || _scriptCreep._model == null)
            return;

        if (_rendModify == null)
            _rendModify = gameObject.AddComponent<RenderModify>();

        // a respawn keeps the model its creep already wears
        if (_creepObject != null && _creepObject.name == _scriptCreep._model.name + "_Model")
            return;

        // The model becomes a child of this object; its Animator and every skinned renderer below
        // it are cached for animation, tinting and toggling.
        _creepObject = Instantiate(_scriptCreep._model, gameObject.transform);
        _creepObject.name = _scriptCreep._model.name + "_Model";

        _creepAnim = _creepObject.GetComponent<Animator>();
        _meshRends = _creepObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        if (_scriptCreep._glowMaterial != null)
        {
            _glowMaterial = _scriptCreep._glowMaterial;

            for (int i = 0; i < _meshRends.Length; i++)
            {
                // Each skinned renderer whose material name contains the asset's marker string
                // gets the glow material, and its index is recorded.
                bool _isContainsGlowMaterial = _meshRends[i].material.name.Contains(_scriptCreep._hasGlowString);

                if (_isContainsGlowMaterial)
                {
                    _meshRends[i].material = _glowMaterial;

                    _glowMaterialIndexes.Add(i);
                }
            }
        }
    }

    public void Update()
    {
        // a creep its spawner has not yet put on the network runs no behaviour
        if (_creepBehavior != null && (isServer || isClient))
            _creepBehavior.Behavior_OnUpdate();

        // The timers, aggro upkeep and particle rate below run only on the server.
        if (!isServer)
            return;

        Server_HandleBufferParams();
    }

    [ServerCallback]
    public void Server_HandleBufferParams()
    {
        float _deltaTime = Time.deltaTime;

        // a target that has left the creep's map is dropped, and the next in its threat table taken
        if (_aggroedNetObj != null && _aggroedNetObj.gameObject.scene != gameObject.scene)
        {
            // Every slot for the departed target is removed before the re-pick, so it cannot be
            // chosen again; if no slots remain, the creep is left without a target.
            _creepThreatSlots.RemoveAll(x => x._netObj == _aggroedNetObj);
            Reset_AggroParameters();
            _pathFindCtrl._target = null;
            Server_HandleAggroParams();
        }

        if (_creepBehavior != null)
        {
            if (_creepBehavior._hasAggroParticle && _aggroedNetObj != null)
            {
                ParticleSystem.EmissionModule _aggroPsys = _creepBehavior._aggroParticle.GetComponentInChildren<ParticleSystem>().emission;
                // The aggro particle emits two particles per second per unit of distance to the
                // target, so a target 5 units away gives 10.
                _aggroPsys.rateOverTime = Vector3.Distance(transform.position, _aggroedNetObj.transform.position) * 2;
            }
        }

        if (_aggroIconBuffer > 0)
        {
            _aggroIconBuffer -= _deltaTime;
        }
    }

    //FixedUpdate is called every fixed framerate frame.
    public void FixedUpdate()
    {
        if (_creepBehavior != null && (isServer || isClient))
            _creepBehavior.Behavior_OnFixedUpdate();

        if (!isServer)
            return;

        Server_FixedUpdateParams();
    }

    [ServerCallback]
    public void Server_FixedUpdateParams()
    {
        float _fixedDelta = Time.fixedDeltaTime;

        // Only creeps with a ledge caster check for jumps, and such creeps also need
        // _heightJumpCheckerPos.
        if (_ledgeJumpcaster != null)
        {
            Server_CreepPathfindJumping();
        }

        if (_respawnBuffer > 0)
        {
            // With a 10-second respawn time and a 0.02-second fixed step this takes 500 steps. The
            // value is clamped to 0, and Server_OnDeathCondition may arm it again.
            _respawnBuffer -= _fixedDelta;

            if (_respawnBuffer <= 0)
            {
                _respawnBuffer = 0;

                Server_OnDeathCondition();
            }
        }
    }

    [ServerCallback]
    public void Server_CreepPathfindJumping()
    {
        float _fixedDelta = Time.fixedDeltaTime;

        if (_heightJumpBuffer > 0)
        {
            _heightJumpBuffer  -= _fixedDelta;
        }

        PathfindingParams _creepPathfindParams = _scriptCreep._pathfindParams;
       
        float _ledgeJumpForce = _creepPathfindParams._ledgeJumpForce;
        float _ledgeJumpForwardForce = 1f;

        RaycastHit _ledgeJumpHit;
        // A hit within 3 units ahead, on the pathfinder's layer, while the rigidbody moves and the
        // creep counts as moving, starts one ledge jump. Jumping is switched off until
        // Server_SetPathFinderParameters runs again, and the creep is stopped first.
        if (Physics.Raycast(_ledgeJumpcaster.position, _ledgeJumpcaster.forward, out _ledgeJumpHit, 3f, _pathFindCtrl._layer))
        {
            if (_pathFindCtrl._canJump && _pathFindCtrl._rb.velocity.magnitude > 0)
            {
                if (_isMoving)
                {
                    _pathFindCtrl._canJump = false;
                    _pathFindCtrl._rb.velocity = Vector3.zero;

                    float _offsetValue = 3f;

                    // The two probe points lie 3 units above the caster and one unit to its right
                    // and to its left; rays aimed at them test for ground up and to either side.
                    Vector3 _localLeftRight3D = new Vector3(_ledgeJumpcaster.position.x, _ledgeJumpcaster.position.y + _offsetValue, _ledgeJumpcaster.position.z) + _ledgeJumpcaster.right.normalized;
                    Vector3 _localRightleft3D = new Vector3(_ledgeJumpcaster.position.x, _ledgeJumpcaster.position.y + _offsetValue, _ledgeJumpcaster.position.z) + -_ledgeJumpcaster.right.normalized;

                    RaycastHit _lNorHitCheck;
                    if (Physics.Raycast(_ledgeJumpcaster.position, _localLeftRight3D - _ledgeJumpcaster.position, out _lNorHitCheck, 3f, _pathFindCtrl._layer))
                    {
                        // A right-side hit nudges the creep one unit per second to the right and
                        // sets its upward speed to the ledge jump force; the left side mirrors
                        // this. When both hit, the sideways nudges cancel and only the jump
                        // remains; when neither hits, the creep simply stops.
                        _pathFindCtrl._rb.velocity += _ledgeJumpcaster.right * _ledgeJumpForwardForce;
                        _pathFindCtrl._rb.velocity = new Vector3(_pathFindCtrl._rb.velocity.x, _ledgeJumpForce, _pathFindCtrl._rb.velocity.z);
                    }

                    RaycastHit _rNorHitCheck;
                    if (Physics.Raycast(_ledgeJumpcaster.position, _localRightleft3D - _ledgeJumpcaster.position, out _rNorHitCheck, 3f, _pathFindCtrl._layer))
                    {
                        _pathFindCtrl._rb.velocity -= _ledgeJumpcaster.right * _ledgeJumpForwardForce;
                        _pathFindCtrl._rb.velocity = new Vector3(_pathFindCtrl._rb.velocity.x, _ledgeJumpForce, _pathFindCtrl._rb.velocity.z);
                    }
                }
            }
        }

        RaycastHit _frontHeightJumpHit;
        // In each fixed step where something lies within _heightJumpDetection in front of the
        // checker, the jump effect is sent to clients; this adds no force.
        if (Physics.Raycast(_heightJumpCheckerPos.position, _heightJumpCheckerPos.forward, out _frontHeightJumpHit, _heightJumpDetection, _pathFindCtrl._layer))
        {
            Rpc_PlayCreepJumpEffect();
        }
    }

    [ClientRpc]
    public void Rpc_PlayCreepJumpEffect()
    {
        if (_creepJumpAsrc == null)
            return;

        // Each call leaves the volume at 0.15 and picks a pitch between 0.8 and 1.15, and a clip
        // already playing is not restarted. The crossfade time is a fraction of the state's
        // length, and _creepAnim must already come from Spawn_CreepObject.
        _creepJumpAsrc.volume = 0f;

        _creepJumpAsrc.pitch = UnityEngine.Random.Range(0.8f, 1.15f);

        if (_creepJumpAsrc.volume < 1)
            _creepJumpAsrc.volume += 0.15f;

        if (!_creepJumpAsrc.isPlaying)
            _creepJumpAsrc.Play();

        _creepAnim.CrossFade("Jump", 0.8f);
    }

    [ServerCallback]
    public void Server_AggroIcon(int _value)
    {
        if (!isServer) return;

        // A call within one second of the last sent icon is dropped.
        if (_aggroIconBuffer <= 0)
        {
            _aggroIconBuffer = 1;
        }
        else
            return;

        Rpc_PlayAggroIcon(_value);
    }

    [ClientRpc]
    public void Rpc_PlayAggroIcon(int _value)
    {
        if (_aggroIconAnim == null)
            return;

        if (!isServer && !isClient) return;

        Init_AggroIcon(_value);
    }

    [ClientCallback]
    public void Init_AggroIcon(int _value)
    {
        // 0 plays the talking icon and 1 the interested one; any other value plays nothing.
        if (_value == 0)
        {
            _aggroIconAnim.Play("hostile_talking");
        }
        else if (_value == 1)
        {
            _aggroIconAnim.Play("hostile_interested");
        }

    }

    [ServerCallback]
    public void Server_AddThreat(NetworkIdentity _netObj, float _value) //Handles Adding Threat to the Creeps Threat Table.
    {
        if (_disableAggro)
            return;

        // A new slot is prepared but only added when the object has no slot yet; otherwise the
        // value goes onto its existing slot. Either way the target is picked again: with A at 10
        // threat, adding 15 to a new B makes B the target.
        CreepThreatSlot _getNewSlot = new CreepThreatSlot();
        _getNewSlot._netObj = _netObj;

        _getNewSlot._currentThreat += _value;

        for (int i = 0; i < _creepThreatSlots.Count; i++)
        {
            if (_creepThreatSlots[i]._netObj == _netObj)
            {
                _creepThreatSlots[i]._currentThreat = _creepThreatSlots[i]._currentThreat + _value;

                Server_HandleAggroParams();

                return;
            }
        }

        _creepThreatSlots.Add(_getNewSlot);
        Server_HandleAggroParams();
    }

    [ServerCallback]
    public void Server_HandleAggroParams()
    {
        if (_disableAggro)
            return;

        // OrderByDescending is a stable sort, so on a tie the earlier slot wins. An empty table,
        // or a top slot whose object is gone, leaves the current target in place.
        CreepThreatSlot _topTargetSlot = _creepThreatSlots.OrderByDescending(x => x._currentThreat).FirstOrDefault();

        if (_topTargetSlot != null && _topTargetSlot._netObj != null)
        {
            _aggroedNetObj = _topTargetSlot._netObj;
            _pathFindCtrl._target = _aggroedNetObj.transform;
        }
    }

    [ServerCallback]
    public void Reset_AggroParameters()
    {
        // Clears only the target and its ignore flag; the threat table and the pathfinder's target
        // are left to the caller.
        _aggroedNetObj = null;
        _ignoreAggroedTarget = false;
    }

    [ServerCallback]
    public void Reset_Creep()
    {
        // Order matters here. Aggro and threat are cleared, health and behaviours reset and
        // pathfinder parameters reapplied before Server_ApplySpawnConditions refills health, and
        // the model is built last.
        _creepRB.velocity = Vector3.zero;
        _creepRB.angularVelocity = Vector3.zero;

        _ignoreAggroedTarget = false;
        _aggroedNetObj = null;
        _statusEntity.Server_HandleReset();
        _isCreepMugged = false;
        _creepThreatSlots.Clear();

        _wanderBehavior.Reset();
        Server_SetPathFinderParameters();
        _creepBehavior.Reset_Behavior();

        if (_creepAwareness != null)
        {
            _creepAwareness.gameObject.SetActive(true);
        }

        Server_ApplySpawnConditions();

        Spawn_CreepObject();
    }

    public void BaseCreep_OnSpawn()
    {
        // The server always sends the spawn-in Rpc; other instances send it only once this
        // identity is in the server's spawned table.
        if (!NetworkServer.spawned.ContainsValue(netIdentity) && !isServer)
            return;

        Rpc_OnCreepSpawn();
    }

    [ServerCallback]
    public void Server_ApplySpawnConditions()
    {
        if (!isServer) return;

        _isTargetable = true;

        // A creep under gravity has only its rotation frozen; one that ignores gravity also has
        // its Y position frozen, so it holds its height.
        switch (!_scriptCreep._ignoreGravity)
        {
            case true:
                _creepRB.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                break;
            case false:
                _creepRB.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
                break;
        }

        // Health is refilled to the maximum taken from the scaled stats.
        _statusEntity.Server_HandleHPInitialize(_statStruct.Server_AssignMaxHealth());

        _wanderBehavior._disableWanderBehavior = _suppressWandererBehavior;

        Update_CreepObject();
    }

    [ClientRpc]
    public void Rpc_OnCreepSpawn()
    {
        StartCoroutine(Init_SpawnInEffect());
    }

    public IEnumerator Init_SpawnInEffect()
    {
        // The death check runs one frame after the call.
        yield return null;

        // a creep that has died shows no spawning in, and stays as its death left it
        if (_statusEntity._isDead)
            yield break;

        // The gib effect is moved to the item drop point, and a spawn-in effect is parented to the
        // creep while keeping its world position. Update_CreepObject then shows the creep again.
        _gibEffect.transform.position = _itemDropEntity.transform.position;

        ParticleSystem _spawnIn = Instantiate(_spawnInEffect, transform.position, Quaternion.identity);
        _spawnIn.transform.SetParent(this.transform, true);

        Update_CreepObject();
    }

    [ServerCallback]
    public void Server_BaseCreep_OnHurt()
    {
        if (!isServer) return;

        // Clients tint every renderer red and play blood at the creep, and the behaviour gets its
        // hurt callback on the server.
        Rpc_TintRender(Color.red);

        Rpc_PlayCreepHurtEffect();

        _creepBehavior.Behavior_OnHurt();
    }

    [ClientRpc]
    public void Rpc_PlayCreepHurtEffect()
    {
        Instantiate(_bloodEffect, transform.position, Quaternion.identity);
    }

    [ServerCallback]
    public virtual void BaseCreep_OnDeath()
    {
        // An awareness object is required here. On the server, the spawn-in coroutine stops at its
        // death check when the status entity is already dead; clients run the destroy routine with
        // the gib flag.
        _creepAwareness.gameObject.SetActive(false);

        StartCoroutine(Init_SpawnInEffect());

        Rpc_InitCreepDeathParams(_statusEntity._isGibbed);
    }

    public void SetDirection(Vector3 _direction)
    {
        _moveDirection = _direction;
    }

    public Vector3 GetDirection()
    {
        return _moveDirection;
    }

    public void ClosestTeleport(Transform _teleportTransform)
    {
        // Moves the transform directly, not through the rigidbody.
        transform.position = _teleportTransform.position;
    }

    public void Set_Custom_Syncvar(byte _value, string _syncvarName)
    {
        _customSyncvar = _value;
    }

    public byte Get_Custom_Syncvar()
    {
        return _customSyncvar;
    }

    [ServerCallback]
    public void OnUnspawn(bool _isForced = false)
    {
        // a creep that died, still held by its spawner, waits out the respawn time at its spawn point, then its spawner
        // brings it back; one the spawner let go of is gone
        if (!_isForced && _parentCreepSpawner != null && !_parentCreepSpawner._preventRespawning && _parentCreepSpawner._spawnedCreeps.Contains(this)
            && _currentCreepCondition != CreepCondition.ACTIVE)
        {
            // A dead creep becomes SPAWNING, gets the general respawn time, and is placed at a
            // spawn point chosen by its index in the spawner's list, wrapped by the number of
            // points: index 5 with 3 points uses point 2. A creep already SPAWNING returns
            // untouched.
            if (_currentCreepCondition == CreepCondition.DEAD)
            {
                _currentCreepCondition = CreepCondition.SPAWNING;
                _respawnBuffer = GameManager._current._statLogics._generalRespawnTime;
                Transform[] _spawnPositions = _parentCreepSpawner._spawnPositions;
                transform.position = _spawnPositions[Mathf.Max(_parentCreepSpawner._spawnedCreeps.IndexOf(this), 0) % _spawnPositions.Length].position;
            }
            return;
        }

        // Every other case (forced, no spawner, respawn prevented, not listed, or ACTIVE) drops
        // the creep from its spawner's list and destroys it across the network.
        if (_parentCreepSpawner != null)
            _parentCreepSpawner._spawnedCreeps.Remove(this);

        NetworkServer.Destroy(gameObject);
    }

    public IEnumerator DeleteEntityObject(float _time)
    {
        // After the wait a non-forced unspawn runs, so a listed dead creep is queued for respawn
        // instead of destroyed.
        yield return new WaitForSeconds(_time);

        OnUnspawn();
    }

    [ServerCallback]
    public void SetNetworkComponents(bool _isTrue)
    {
        // Shows the creep and, when asked, spawns it on the network if the server does not yet
        // know it.
        Update_CreepObject();

        if (_isTrue && !NetworkServer.spawned.ContainsValue(netIdentity))
            NetworkServer.Spawn(gameObject);
    }

    public IEnumerator Init_CreepAI()
    {
        // Pathfinding is re-enabled at once, and the coroutine ends in the same frame.
        _pathFindCtrl.ReEnable_Pathfinding();
        yield break;
    }

    [ServerCallback]
    public void Server_OnDeathCondition()
    {
        if (!isServer) return;

        // the spawner's chance to respawn is rolled each time the respawn time runs out
        if (_parentCreepSpawner != null && UnityEngine.Random.value > _parentCreepSpawner._chanceToRespawn)
        {
            // Random.value lies between 0 and 1, so with a chance of 0.3 about 70% of rolls land
            // here and try again after another full respawn time.
            _respawnBuffer = GameManager._current._statLogics._generalRespawnTime;
            return;
        }

        // After the reset, the rigidbody is stopped and the creep marked targetable before the
        // spawn-in Rpc and the spawner's respawn callback.
        Reset_Creep();

        _creepRB.velocity = Vector3.zero;
        _creepRB.angularVelocity = Vector3.zero;

        _isTargetable = true;

        BaseCreep_OnSpawn();
        if (_parentCreepSpawner != null)
            _parentCreepSpawner.Callback_RespawnCreep(this);
    }

    [ClientRpc]
    public void Rpc_InitCreepDeathParams(bool _isGibbed)
    {
        // Each client hands the effects to the status entity's destroy routine.
        StartCoroutine(_statusEntity.Init_DestroyCreep(_gibEffect, _bloodEffect, _spawnInEffect, _isGibbed));
    }

    public void Update_CreepObject()
    {
        // Runs on the server and on clients (from Init_SpawnInEffect). It repeats the spawn-time
        // rigidbody constraints, then re-enables the physics colliders and renderers.
        _isTargetable = true;

        switch (!_scriptCreep._ignoreGravity)
        {
            case true:
                _creepRB.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                break;
            case false:
                _creepRB.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
                break;
        }

        _wanderBehavior._disableWanderBehavior = _suppressWandererBehavior;

        if (_creepRigidbodyCollider != null)
        {
            _creepRigidbodyCollider.enabled = true;
        }

        if (_creepPushCollider != null)
        {
            _creepPushCollider.enabled = true;
        }

        Toggle_ModelRend(true);
    }

    //CreepTinting Function, to show effects etc
    [ClientRpc]
    public void Rpc_TintRender(Color _colorTint)
    {
        // Reading material gives each renderer its own material instance, so the tint affects only
        // this creep.
        if (_meshRends != null)
        {
            for (int i = 0; i < _meshRends.Length; i++)
            {
                _meshRends[i].material.color = _colorTint;
            }
        }

        if (_glowMaterial != null)
        {
            for (int i = 0; i < _glowMaterialIndexes.Count; i++)
            {
                _meshRends[_glowMaterialIndexes[i]].material.color = _colorTint;
            }
        }
    }

    //Toggle Function to Turn off renderer on object.
    [ClientCallback]
    public void Toggle_ModelRend(bool _isTrue)
    {
        // Both skinned and plain renderers follow the flag, and either array may be null.
        if (_meshRends != null)
        {
            for (int i = 0; i < _meshRends.Length; i++)
            {
                _meshRends[i].enabled = _isTrue;
            }
        }

        if (_otherMeshRends != null && _otherMeshRends.Length > 0)
        {
            for (int i = 0; i < _otherMeshRends.Length; i++)
            {
                _otherMeshRends[i].enabled = _isTrue;
            }
        }
    }

    //Handles Audio Caching for any audiosources to refresh their sound.
    [ClientCallback]
    public void Handle_AudioCache()
    {
        // Stops at the first null entry, leaving the sources after it alone; sources already
        // playing are not restarted.
        if (_aSrcCache.Length > 0)
        {
            for (int i = 0; i < _aSrcCache.Length; i++)
            {
                if (_aSrcCache[i] == null)
                    return;

                if (!_aSrcCache[i].isPlaying)
                {
                    _aSrcCache[i].Play();
                }
            }
        }
    }

    public void Update_CreepAnimation()
    {
        if (_creepAnim == null)
            return;

        // A pure client crossfades itself; the server, a host included, sends the Rpc instead.
        if (isClient && !isServer && !_isMoving)
        {
            _creepAnim.CrossFade("Idle1", 0.1f);
        }
        else if (isServer && !_isMoving)
        {
            Server_CrossFadeAnim("Idle1", 0.1f, 0);
        }

        if (isClient && !isServer && _isMoving)
        {
            _creepAnim.CrossFade("Walk", 0.1f);
        }
        else if (isServer && _isMoving)
        {
            Server_CrossFadeAnim("Walk", 0.1f, 0);
        }
    }

    [ServerCallback]
    public void Server_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer)
    {

        if (!isServer && !isClient) return;

        Rpc_CrossFadeAnim(_animName, _animFadeTime, _animLayer);
    }

    [ClientRpc]
    public void Rpc_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer)
    {
        // Instances that are both client and server return here, so on a host only remote clients
        // play crossfades sent by the server.
        if (_creepAnim == null || isClient && isServer) return;

        _creepAnim.CrossFade(_animName, _animFadeTime, _animLayer);
    }

    [ServerCallback]
    public void Server_CrossFadeAnimTimed(string _animName, float _animFadeTime, int _animLayer, float _delay)
    {
        if (!isServer && !isClient) return;

        Rpc_CrossFadeAnim_Timed(_animName, _animFadeTime, _animLayer, _delay);
    }

    [ClientRpc]
    public void Rpc_CrossFadeAnim_Timed(string _animName, float _animFadeTime, int _animLayer, float _delay)
    {
        if (_creepAnim == null || isClient && isServer) return;

        // The delayed variant starts a coroutine that crossfades after _delay seconds on each pure
        // client.
        StartCoroutine(CrossFadeAnim_Timed(_delay, _animName, _animFadeTime, _animLayer));
    }

    public IEnumerator CrossFadeAnim_Timed(float _time, string _animName, float _animFadeTime, int _animLayer)
    {
        yield return new WaitForSeconds(_time);

        _creepAnim.CrossFade(_animName, _animFadeTime, _animLayer);
    }

    [ClientCallback]
    public void Animation_Callback(string _animName)
    {
        // Only "ParryStagger" does work, and only on a pure client; every other instance returns
        // early and skips the animation refresh at the end. Any other name falls through to
        // Update_CreepAnimation.
        switch (_animName)
        {
            case "ParryStagger":

                if (isClient && !isServer)
                {
                    _creepAnim.CrossFade("ParryStagger", 0.15f);
                }
                else
                    return;

                if (isClient && !isServer)
                {
                    Rpc_CrossFadeAnim("Idle1", 0.2f, 1);
                }
                else if (isServer)
                {
                    Server_CrossFadeAnim("Idle1", 0.2f, 1);
                }

                if (_parryStaggerEffect != null)
                {
                    // A copy of the stagger effect is parented without keeping its world position,
                    // then played and destroyed after 3 seconds, while the template itself is
                    // stopped.
                    ParticleSystem _staggerEffectInstance = Instantiate(_parryStaggerEffect, _parryStaggerEffect.transform.position, Quaternion.identity);
                    _staggerEffectInstance.transform.SetParent(this.transform, false);

                    _staggerEffectInstance.Play();

                    _parryStaggerEffect.Stop();

                    Destroy(_staggerEffectInstance.gameObject, 3f);
                }

                _creepParryStaggerAsrc.pitch = Data.GenericData.alteredFloatFactor2(0.75f, 1.2f, 1);
                _creepParryStaggerAsrc.Play();

                break;
        }

        Update_CreepAnimation();
    }
}
