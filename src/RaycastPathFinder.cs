using UnityEngine;

using Mirror;

// *************************************
// [System : RaycastPathFinder]
// - AI pathfinding and movement for NPCs and Enemies.
// *************************************


[RequireComponent (typeof (Rigidbody))]
public class RaycastPathFinder : NetworkBehaviour
{
                                                        public Creep _creep;                    // Referenced creep for adjusting values.
    public Rigidbody _rb;                                                                       // Rigidbody for gravity and collision.

    [Header("Raycast Pathfinder")]
    public Transform _target;                                                                   // The enemy target for pathfinding.

    public Collider _pushCollider;

    [Header("Pathfinding")]
    public Transform _blockRayCaster;
    public float marginCollision =0.5f;

    [SerializeField]                                        public LayerMask _layer;            // Mask for when to avoid target.
    [Space]
    public bool _disablePathing;
    public bool _canJump;

    [SyncVar]                                               public bool _dontLookAtTarget = false;  // Disables pathfinding and only lets this object go straight at the target and work its way around objects.

    public bool _blocked;
    public static Vector3 XZ = new Vector3(1, 0, 1);
    public Vector3 blockDirection;                                                              // The direction path for the object that is blocking the NPC.
    public Vector3 escapeDirection;                                                             // Argument -Enabled-. Direction to escape from Raycast block.
    public float _blockedTime;                                                                  // Argument || Timebuffer until the block direction resets & disables escape state.
    public RaycastHit _hit;                                                                     // Raycast recognition object that is blocking pathway.


    [Header("Pathing Nodes")]
    public Transform[] _pathFindNodes;                                                          // Array of nodes for NPC to route to & from upkeeping a patrol or PatrolAndHome route.
    public float _timeBetweenNodes;                                                             // Argument || define time between standing on a node before moving to the next.
    public float _currentTimeBetweenNodes;                                                      // Argument || The current delay time until initializing path to get to next node.
    public bool _canPatrolNodes;                                                                // Argument || Enable or Disable nodes without removing from the array.
    public int _currentNodeIndex;
    public int CurrentNodeIndex { get { return _currentNodeIndex; } set { _currentNodeIndex = value; } }   // Argument || The current index along the Node Array.


    [Header("Movement Params")]
    public float _baseMovSpeed;                                                                 // The base moveSpeed for this npc defined at awake.
    public float _currentMovSpeed;                                                              // The current moveSpeed for this npc based on other conditions. This modifies directly.
    public float _turnSpeed;


    [Header("Gravity")]
    public float gravityScale = 50f;
    public float _gravityBuffer;
    public bool _disableGravity;

    [Space]
    public float _groundDetection;                                                              // Ray detection physics distance.
    public bool _isGrounded;                                                                    // Returns true if this object is on terrain.
    public Vector3 _gravity;                                                                    // Disables X and Z movement but fluctuates Y.


    [Header("Target Stopping Distance")]
    public float _targetStoppingDistance;                                                       // The distance to target that will stop this NPGO from pursuing.
    public float _distanceToTarget;                                                             // Returns the current distance to targets transform.
    public bool _isStoppedAndNearTarget = false;                                                // Boolean return if the Target is within the stopping distance.



    // DASH ---
    public bool _initDash;
    public float _dashVelocity;
    // --------



    public void Awake ()
    {
        _rb = GetComponent<Rigidbody>();
        _creep = GetComponent<Creep>();
    }


    [ServerCallback]
    public void Update ()
    {

    }
    [ServerCallback]
    public void FixedUpdate ()
    {
        // a creep moves while it lives
        if (!_disablePathing && _target != null && (_creep == null || _creep._currentCreepCondition == CreepCondition.ACTIVE))
            Handle_FollowTarget();
        else if (_creep != null)
        {
            // the path finder stops the motion it gave, and a dead creep stands; a behaviour's own motion is its own
            if (_creep._isMoving || _creep._currentCreepCondition != CreepCondition.ACTIVE)
                _rb.velocity = new Vector3(0f, _rb.velocity.y, 0f);
            _creep._isMoving = false;
        }

        Handle_Gravity();
    }


    // --- Pathfind logic for the npc ---
    [ServerCallback]
    public void Handle_FollowTarget ()
    {
        // straight toward the target on the ground plane, facing it, until within the stopping distance
        Vector3 _toTarget = Vector3.Scale(_target.position - transform.position, XZ);
        _distanceToTarget = _toTarget.magnitude;
        _isStoppedAndNearTarget = _distanceToTarget <= _targetStoppingDistance;

        if (!_dontLookAtTarget && _toTarget != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(_toTarget);

        Vector3 _move = _isStoppedAndNearTarget ? Vector3.zero : _toTarget.normalized * _currentMovSpeed;
        _rb.velocity = new Vector3(_move.x, _rb.velocity.y, _move.z);
        _creep._isMoving = !_isStoppedAndNearTarget;
    }


    // --- Moving NPO physically and exerting force ---
    [ServerCallback]
    public void OnCollisionStay(Collision _collision)
    {
       
    }


    // --- Dash refresh ---
    [ServerCallback]
    public void Refresh_Dash ()
    {

    }
    

    // --- Velocity Dash forward ---
    [ServerCallback]
    public void VelocityDash_Forward (float _velocityAmount)
    {
        _rb.velocity += transform.forward * _velocityAmount;
    }


    // --- Enables Pathfinding after stow ---
    [ServerCallback]
    public void ReEnable_Pathfinding ()
    {
        _disablePathing = false;
    }

    // --- Enables rotation towards target after this mover refuses to aim at target ---
    [ServerCallback]
    public void ReEnable_LookRotation ()
    {
        _dontLookAtTarget = false;
    }


    // --- Disables Pathfinding but keeps system awake ---
    [ServerCallback]
    public void Disable_Pathfinding (float _timer)
    {
        _disablePathing = true;
        _rb.velocity = new Vector3(0f, _rb.velocity.y, 0f);
        CancelInvoke(nameof(ReEnable_Pathfinding));
        Invoke(nameof(ReEnable_Pathfinding), _timer);
    }

    // --- Disables rotation towards target after this mover refuses to aim at target ---
    [ServerCallback]
    public void Disable_LookRotation (float _timer)
    {
        _dontLookAtTarget = true;
        CancelInvoke(nameof(ReEnable_LookRotation));
        Invoke(nameof(ReEnable_LookRotation), _timer);
    }



    // --- Adds gravitational pull towards bottom of map ---
    [ServerCallback]
    public void Handle_Gravity ()
    {
        _isGrounded = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.2f + _groundDetection, _layer);
        if (!_disableGravity && !_isGrounded)
            _rb.velocity += Vector3.down * gravityScale * Time.fixedDeltaTime;
    }



}
