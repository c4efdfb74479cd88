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
        
    }

    public void Awake ()
    {

    }

    public void Update ()
    {
 
    }


    // --- The client handling the control of the pushblock ---
    // Pushblocks -> Pushblock Control
    [ClientCallback]
    public void Handle_PushblockControl ()
    {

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
    
    }


    // --- [COMMAND] Gets the control parameters from the parent player ---
    // Local Player --> Command
    [Command(requiresAuthority = false)]
    public void Request_PushBlockAction (Vector3 _dir, int _animIndex, bool _isPull)
    {

    }


    // --- [SERVER ONLY] ---
    // Command ("Request_PushBlockAction") -> Invoke
    [ServerCallback]
    public void Locate_PushblockPosition (Vector3 _dir, int _animIndex)
    {

    }
}
