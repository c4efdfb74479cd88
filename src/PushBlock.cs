using UnityEngine;

using Mirror;
using RotaryHeart.Lib.SerializableDictionary;

// ---------------------------------------------------------------------------------------
// [System : PushBlock]
// - Multiplayer control of blocks that players can push across terrain.
// ---------------------------------------------------------------------------------------


public class PushBlock : NetworkBehaviour
{
    public GroundType _groundType;                                          // Indicates ground type when walking.
    public Rigidbody _rb;                                                   // Rigidbody component.
    [Header("Pushblock Behaviour")]
    [SyncVar]                           public Player   _parentPlayer;                          // The parent player as the relation to the pushblock.

                                        public Transform    _pushblockCube;                     // The pushblock object.
    [SerializeField]                    public CombatCollider   _pushBlockGravityDmgCollider;   // Collider muted if the pushblock is in the air.
    [SerializeField]                    public ParticleSystem   _pushEffect;                    // Pushblock effect during "Push/Pull" routines. 

    [SerializeField]                    public float    _pushBlockRange;                        // Range for pushing and pulling the block.
    [SerializeField]                    public Vector3  _pushblockScale = new Vector3(2, 2, 2); // The rolled dimensions for the objects rendered scale.

    public float pushCommandBuffer =-1;                                                         // Client buffer for next available command to push the block.

    [Space]
    [SyncVar]                           public Vector3  _pushDestinationPosition;               // The destination that will be calculated from the origin to push/pull range.
    [SyncVar]                           public float    _pushBuffer = -1;                       // Time buffer between pull requests.
    [SerializeField]                    public float    _pushblockSpeed;                        // Speed of the block when moving.
    [SerializeField]                    public float    _elevationCheckAdjust = 2f;             // Value to adjust elevation checking along the move route, this is to reduce the amount of crossings in physics raycasts.

    public float    _timeBetweenPushes = 0.75f;                                                 // Time it takes for the movement cooldown to end.
    public bool     _isMoving;                                                                  // Returns if the pushblock is moving.

    [Space]
    [SerializeField]                    public float    _groundDetection = 0.2f;                // Detection origin points along colliders mesh.
    [SerializeField]                    public float    _groundPositionAdjust;                  // If the block has an object that has a differing origin point.
    [SyncVar]                           public bool     _isGrounded;                            // Indicates if the pushblock is on terrain.
    
    public float    _gravityAdd;                                                                // def=0, Gravity force currently added from a fall in Y movement.


    [Header("Pushblock Audio")]
    [SerializeField]                    public AudioSource  _aSrc_pushblockMove;                        // Track played when the pushblock moves.
    [SerializeField]                    public AudioSource  _aSrc_pushblockStop;                        // Track played when the pushblock stops.


    protected override void OnValidate ()
    {

    }

    public override void OnStartServer ()
    {
        _pushDestinationPosition = transform.position;
    }

    public void Awake ()
    {
        _rb = GetComponent<Rigidbody>();
    }

    public void Update ()
    {
        if (isClient)
            Handle_PushblockControl();

        if (isServer)
            Handle_PushblockPositioning();
    }


    // --- The client handling the control of the pushblock ---
    // Pushblocks -> Pushblock Control
    [ClientCallback]
    public void Handle_PushblockControl ()
    {
        if (pushCommandBuffer > 0)
        {
            pushCommandBuffer -= Time.deltaTime;
            return;
        }

        // the local player at a side of the block, walking into it, pushes it away from that side
        Player _player = Player._mainPlayer;
        if (_player == null || _isMoving)
            return;

        Vector3 _toBlock = Vector3.Scale(transform.position - _player.transform.position, new Vector3(1f, 0f, 1f));
        Vector3 _input = _player._pMove._worldSpaceInput;
        if (_toBlock.magnitude > _pushblockScale.x * 0.5f + 1f || _input.sqrMagnitude < 0.01f || Vector3.Dot(_input.normalized, _toBlock.normalized) < 0.7f)
            return;

        Vector3 _dir = Mathf.Abs(_toBlock.x) > Mathf.Abs(_toBlock.z) ? new Vector3(Mathf.Sign(_toBlock.x), 0f, 0f) : new Vector3(0f, 0f, Mathf.Sign(_toBlock.z));
        pushCommandBuffer = _timeBetweenPushes;
        Request_PushBlockAction(_dir, 0, false);
    }


    // --- Disable control of the pushblock ---
    // PushBlock -> Unlock Control.
    public void Init_UnlockControl ()
    {
  
    }


    // --- Removes "Parent Player" ---
    // All Peers -> PushBlock On AutoUnlock
    [Command(requiresAuthority = false)]
    public void Cmd_RemoveParentPlayer ()
    {

    }

    
    // --- Collides and pulls the cube towards its location ---
    // Pushblocks -> Update
    public void Handle_PushblockPositioning ()
    {
        if (_pushBuffer > 0)
            _pushBuffer -= Time.deltaTime;

        // on ground under its base (set on it when it lands), or falling faster the longer it falls
        float _height = _pushblockScale.y * 0.5f - _groundPositionAdjust;
        _isGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit _ground, _height + _groundDetection, ~(1 << gameObject.layer), QueryTriggerInteraction.Ignore);
        if (_isGrounded)
        {
            _gravityAdd = 0f;
            transform.position = _ground.point + Vector3.up * _height;
        }
        else
        {
            _gravityAdd += Physics.gravity.magnitude * Time.deltaTime;
            transform.position += Vector3.down * _gravityAdd * Time.deltaTime;
        }

        // a push carries it along the ground to its destination
        if (_isMoving)
        {
            Vector3 _target = new Vector3(_pushDestinationPosition.x, transform.position.y, _pushDestinationPosition.z);
            transform.position = Vector3.MoveTowards(transform.position, _target, _pushblockSpeed * Time.deltaTime);
            if (transform.position == _target)
            {
                _isMoving = false;
                _pushEffect.Stop();
                _aSrc_pushblockMove.Stop();
                _aSrc_pushblockStop.Play();
            }
        }
    }


    // --- [COMMAND] Gets the control parameters from the parent player ---
    // Local Player --> Command
    [Command(requiresAuthority = false)]
    public void Request_PushBlockAction (Vector3 _dir, int _animIndex, bool _isPull)
    {
        if (_pushBuffer > 0 || _isMoving || !_isGrounded)
            return;

        Locate_PushblockPosition(_isPull ? -_dir : _dir, _animIndex);
    }


    // --- [SERVER ONLY] ---
    // Command ("Request_PushBlockAction") -> Invoke
    [ServerCallback]
    public void Locate_PushblockPosition (Vector3 _dir, int _animIndex)
    {
        // one step of its size in the push direction, within its range, unless something stands in the way
        float _step = Mathf.Min(_pushblockScale.x, _pushBlockRange);
        if (Physics.Raycast(transform.position, _dir, _pushblockScale.x * 0.5f + _step, ~(1 << gameObject.layer), QueryTriggerInteraction.Ignore))
            return;

        _pushDestinationPosition = transform.position + _dir * _step;
        _pushBuffer = _timeBetweenPushes;
        _isMoving = true;
        _pushEffect.Play();
        _aSrc_pushblockMove.Play();
    }
}
