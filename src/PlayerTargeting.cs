/*
 * Gives the local player an aim point for projectiles and lets it lock onto other entities. Each
 * frame, the aim point is placed ahead of the camera, and all StatusEntity instances except the
 * player's own are scanned for living bosses or creeps while no target is held. Client_TargetFind
 * needs a targeting input, a clear line of sight and a target within range; it then marks the
 * target locally and sends it to the server through Cmd_TargetSyncCreep. Client_EndTarget drops
 * the target once it is too far away or the player's health reaches zero. camFunc is read from
 * CameraFunction._current in Awake, so the camera has to exist by then.
 */
using NeoFPS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class PlayerTargeting : NetworkBehaviour {
    // Required Components
    public Player _player;
    public PlayerMove _pMove;
    public PlayerCombat _pCombat;
    public PlayerSound _pSound;
    public StatusEntity _playerStatus;
    public CameraFunction camFunc;

    [Header("Entity Targeting")]
    [SerializeField] public float _targeterCastLength;

    [Header("Camera Parameters")]
    [SerializeField] public float _clampCameraTargeting_low;
    [SerializeField] public float _clampCameraTargeting_high;
    [SerializeField] public float _cameraTargetingSmooth;
    [SerializeField] public float _aimAdjust;
    public Vector3 _hitPoint;

    [Header("Targeted Entity Params")]
    [SyncVar] public NetworkIdentity _syncSelectedEntity;
    public StatusEntity _foundEntity;
    public StatusEntity _targetedEntity;
    public bool _isTargetingEntity;
    public float _targetDistance;
    public bool tabTargetBuffer;

    [Header("Lockon Reticle")]
    [SerializeField] public Transform _lockonReticleTransform;
    [SerializeField] public Transform _lockonArrowTransform;

    public void Awake()
    {
        // Required Components
        _player = GetComponent<Player>();
        _pMove = GetComponent<PlayerMove>();
        _pCombat = GetComponent<PlayerCombat>();
        _pSound = GetComponent<PlayerSound>();
        _playerStatus = GetComponent<StatusEntity>();
        camFunc = CameraFunction._current;
    }

	public void Start() {
        // Input Buffers
        StartCoroutine(InputBuffer());
    }
	public void Update() {
        // Return if not the local player
        if (!isLocalPlayer) return;

        Client_EntityTargeting();
        Client_ProjectileAimRotation();
    }

    void FixedUpdate()
    {

    }

    #region TargetingLock
    [ClientCallback]
    public void Client_ProjectileAimRotation()
    {
        // Adjusts byproduct object that adjusts player character to look at it.
        float _camAdjust = _aimAdjust + (camFunc._cache_playerCamAdjust / 20);
        _hitPoint = new Vector3(transform.position.x,
            camFunc.transform.position.y - _camAdjust,
            transform.position.z) +
            camFunc.transform.forward * _targeterCastLength;
        // The combat code aims projectiles at this transform.
        _player._pCombat._projectileAim.position = _hitPoint;
    }
    [Command]
    public void Cmd_TargetSyncCreep(NetworkIdentity nId)
    {
        _syncSelectedEntity = nId;
    }

    // Entity Targeting System Logic
    [ClientCallback]
    public void Client_EntityTargeting()
    {
        // Return if player is moving
        if (Input.GetButton("Jump") || Input.GetAxis("Vertical") != 0 
            || (Input.GetAxis("Horizontal") != 0))
            return;

        // Check if TARGETED ENTITY is gone
        if (_syncSelectedEntity != null && _player != null)
            if ((_syncSelectedEntity.transform.position - camFunc.transform.position).magnitude
                > _player._pCombat._maxAttackRange.radius * camFunc._cam_screenshakeAvg
                || _playerStatus._currentHealth <= 0)
                Client_EndTarget();

        // Once a find sets _isTargetingEntity, all remaining entities are skipped, in this frame
        // and later ones, until Client_EndTarget clears it.
        foreach (StatusEntity _entity in StatusEntity.allStatusEntities)
        {
            // Make sure not to target yourself!
            if (_entity != _playerStatus)
            {
                // Set entity potentially found
                _foundEntity = _entity;

                // Find target in FIRST PRIORITY - BOSSES
                if (_foundEntity._hostility == StatusEntity.entityTypes.BOSS
                    && _foundEntity._currentHealth > 0 
                    && !_isTargetingEntity)
                    Client_TargetFind(_foundEntity);

                // Find target in FIRST PRIORITY
                if (_foundEntity._hostility == StatusEntity.entityTypes.CREEP
                    && _foundEntity._currentHealth > 0 
                    && !_isTargetingEntity)
                    Client_TargetFind(_foundEntity);
            }
        }
    }

    void Client_TargetFind(StatusEntity _singledEntity)
    {
        // Targeting starts on a middle-click press, while Fire2 is held, or when the bound target
        // key is pressed.
        bool _accessCheckBool = Input.GetMouseButtonDown(2);

        // Can only access when mouse is clicked
        if (Input.GetButton("Fire2"))
        {
            _accessCheckBool = true;
        }

        if (Input.GetKeyDown(InputControlManager.current._target))
            _accessCheckBool = true;

        if (_accessCheckBool && _player != null)
        {
            Vector3 _direction = (_singledEntity.transform.position - camFunc._cam.transform.position).normalized;
            _targetDistance = Vector3.Distance(_singledEntity.transform.position, camFunc._cam.transform.position);

            // Finds creep from distance
            // in view when the first solid thing the ray meets is an entity, no wall
            RaycastHit _hit;

            // Trigger colliders are ignored, and the check passes only when the first solid hit
            // belongs to something with a StatusEntity.
            if (Physics.Raycast(
                camFunc._cam.transform.position,
                _direction,
                out _hit, Mathf.Infinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)
                && _hit.collider.GetComponentInParent<StatusEntity>() != null)
            {
                // For example, an attack radius of 10 and a screenshake average of 1.2 allow
                // targets up to 12 units away.
                if (_targetDistance <= _player._pCombat._maxAttackRange.radius 
                    * camFunc._cam_screenshakeAvg)
                {

                    _isTargetingEntity = true;
                    _targetedEntity = _singledEntity;
                    _targetedEntity.Client_TargetStart();

                    // Only the NetworkIdentity is sent, since the server sets the SyncVar from it.
                    Cmd_TargetSyncCreep(_targetedEntity.netIdentity);
                }
            }
            else
            {
                // A blocked line of sight ends the current target, if there is one.
                Client_EndTarget();
                Debug.Log("NOT in view!");
            }
        }
    }

    [ClientCallback]
    public void Client_EndTarget()
    {
        // The entity is told its targeting ended before the reference is cleared.
        if (_targetedEntity != null)
            _targetedEntity.Client_TargetEnd();

        _foundEntity = null;
        _targetedEntity = null;
        _syncSelectedEntity = null;
        _isTargetingEntity = false;
    }

    IEnumerator InputBuffer()
    {
        while (true)
        {
            // Middle mouse is sampled once every 0.1 seconds, so tabTargetBuffer changes at most
            // that often.
            yield return new WaitForSeconds(0.1f);

            if (Input.GetMouseButtonDown(2))
                tabTargetBuffer = true;
            else
                tabTargetBuffer = false;
        }
    }
    #endregion
}
