using UnityEngine;
using Mirror;

public class PlayerClimbing : NetworkBehaviour
{
    public CharacterController _playerController;
    public Player _player;
    public PlayerMove _pMove;
    public PlayerVisual _pVisual;
    public PlayerCombat _pCombat;
    public StatusEntity _statusEntity;

    #region Rope Climbing
    [Header("Rope / Ladder Climbing")]
    [SerializeField]
    public float _climbSpeed;
    [SerializeField]
    public float _distanceToLadderDetect;
    [SerializeField]
    public float _turnSpeed;
    public bool _isClimbing;
    public bool _isGoingDown;
    public bool _onRope;
    [Space]
    [SerializeField]
    public float _climbInitBuffer;
    public float _ledgeGrabBuffer;
    public float _climbAttachBuffer;
    [Space]
    public Transform _ropeParent;
    public LadderEndCap[] _ladderParentEndCaps;
    public bool _isMovingOnRope;
    #endregion

    #region Ledge Climbing
    [Header("Ledge Climbing")]
    [SerializeField]
    public Transform _ledgeClimbCastChestPos;
    [SerializeField]
    public Transform _ledgeClimbCastNormalPos;
    [SerializeField]
    public Vector2 _allowedLedgeGrabNormalThreshold;
    [SerializeField]
    public float _airTimeNeededToLedgeClimb;
    [SerializeField]
    public float _ledgeClimbCastLength;
    [SerializeField]
    public float _ledgeForwardCastLength;
    [SerializeField]
    public float _ledgeJumpUpForce;
    [SerializeField]
    public float _ledgeJumpForwardForce;

    public float _ledgePlayerPositionOffset;
    public GroundType _parentGroundTypeObject;

    public bool _onLedge;
    public RaycastHit _hit;

    public enum CHARACTERSTATE
    {
        Standing,
        Vaulting
    }
    #endregion

    public void Awake()
    {
        _playerController = GetComponent<CharacterController>();
        _player = GetComponent<Player>();
        _pMove = GetComponent<PlayerMove>();
        _pVisual = GetComponent<PlayerVisual>();
        _pCombat = GetComponent<PlayerCombat>();
        _statusEntity = GetComponent<StatusEntity>();
    }

    public void Update()
    {
        if (!isLocalPlayer)
            return;

        // the ground below it, for the ledge checks
        if (Physics.Raycast(transform.position + transform.up, -Vector3.up, out RaycastHit _groundHit, float.PositiveInfinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            _parentGroundTypeObject = _groundHit.collider.GetComponentInParent<GroundType>();

        // on a rope or ladder it climbs; in the air it looks for a ledge
        if (_onRope)
            Handle_RopeClimbControl();
        else if (!_playerController.isGrounded)
            Handle_LedgeClimbControl();
    }

    // for ledge climbing off of surface planes
    #region Ledge Climb Controls

    // test for condition
    [ClientCallback]
    public void Handle_LedgeClimbControl()
    {
        // initial raycasting down for ground reference
        Debug.DrawRay((transform.position + transform.up) + -transform.up, -Vector3.up * 0.5f);
        Debug.DrawRay((_ledgeClimbCastChestPos.position) +-transform.up, _ledgeClimbCastChestPos.transform.forward * _ledgeClimbCastLength);
        Debug.DrawRay((_ledgeClimbCastNormalPos.position) +-transform.up, _ledgeClimbCastNormalPos.transform.forward * _ledgeClimbCastLength);
        Debug.DrawRay(_ledgeClimbCastChestPos.position, _ledgeClimbCastChestPos.transform.forward * _ledgeForwardCastLength);

        if (Physics.Raycast((transform.position + transform.up), -Vector3.up, 0.5f))
        {
            return;
        }
        else
        {
            // ignore special conditions
            if(_ledgePlayerPositionOffset >= 2 && false)
            {
                return;
            }
        }

        // check valid surface contact
        if (Physics.Raycast((transform.position + transform.up) + -transform.up, -Vector3.up, 0.5f))
        {
            // player is grounded
            // make sure the grounded is something we can stand on
            if (_parentGroundTypeObject != null && _parentGroundTypeObject._canLedgeClimb)
            {
                return;
            }
        }
        else
        {
            // clear the current object when we leave the surface and hit an edge
            _parentGroundTypeObject = null;

            _ledgePlayerPositionOffset = 0;

            // do nothing at this time
        }

        if (_airTimeNeededToLedgeClimb == 0)
            return;

        // on ledge detection, must check chest level if its clear to proceed keep ignoring surface contact and proceed to ground hit area detection
        if (Physics.Raycast(_ledgeClimbCastChestPos.position + -transform.up, _ledgeClimbCastChestPos.transform.forward, out _hit,
            _ledgeClimbCastLength))
        {
            if (Physics.Raycast(_ledgeClimbCastNormalPos.position, _ledgeClimbCastNormalPos.transform.forward, out _hit, _ledgeClimbCastLength))
            {
                if (!Input.GetKey(KeyCode.Space))
                {
                    if (_statusEntity._characterState == CHARACTERSTATE.Vaulting)
                    {
                        // set the state interruption check to ensure we don't overlap standing states
                        // vault onto surface
                        _statusEntity._characterState = CHARACTERSTATE.Standing;
                        _pVisual.FaceTarget_Horizontal(_hit.point - transform.position);
                        _pVisual._visualAnimator.SetTrigger("LedgeClimb");
                    }
                }

                // hit the ledge correctly now init the release of space
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    // punish the quick vaults to avoid quick vaults
                    if(_airTimeNeededToLedgeClimb >= _pMove._airTime )
                    {
                        // force the player momentum back and reset climb state system
                        _statusEntity._characterState = CHARACTERSTATE.Standing;

                        Init_JumpOffLedgeGrab(_ledgeJumpUpForce, -_ledgeJumpForwardForce, 0);
                    }
                    else
                    {
                        // look at the grab surface
                        _pVisual.FaceTarget_Horizontal(_hit.point - transform.position);
                        _statusEntity._characterState = CHARACTERSTATE.Vaulting;
                        // stop current moving persist
                        _pMove.Stop_ForceFromRoll();
                        // vault test air tiem
                        _airTimeNeededToLedgeClimb = _pMove._airTime- 0.5f;
                    }
                }
            }
            else
            {
                // release 
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    Init_JumpOffLedgeGrab(_ledgeJumpUpForce, _ledgeJumpForwardForce, 0.5f);
                }
            }
        }
        else
        {
            // release to cancel out climb, dont force vault
            if (Input.GetKeyUp(KeyCode.Space))
            {
                Init_JumpOffLedgeGrab(_ledgeJumpUpForce, _ledgeJumpForwardForce, 0.5f);
            }

            // dont check the ledge without a proper forward hit
        }
    }

    [ClientCallback]
    public void Init_JumpOffLedgeGrab(float _force, float _fowardForce, float _altGravity)
    {
        // allow physics so player can collide with ground
        _playerController.enabled = false;
        // jump up and kick back
        _pMove.Init_Jump(_force, _fowardForce, _altGravity);
    }

    #endregion

    #region Rope Climb Controls

    [ClientCallback]
    // for ropes and ladders, climbing off of surface planes
    public void Handle_RopeClimbControl()
    {
        // climb down a ladder, dont compare within the 
        // manual check for enterring from top only
        // ignore ropes
        if (!_onRope && Input.GetAxis("Vertical") < 0)
        {
            _climbInitBuffer -= 0.01f * Time.deltaTime;
            if (_climbInitBuffer <= 0)
            {
                _onRope = true;
                _isClimbing = false;
                _isGoingDown = false;   
            }
        }
        else
        {
            // constant buffer refresh
            _climbInitBuffer = 5;
        }
        

        if (_onRope)
        {
            // reset any gravity persisting
            _pMove._gravMultiply = 0;
            if (!_isClimbing)
            {
                // pulled into the rope
                if (_climbInitBuffer > 0)
                {
                    // half the applied to translation value of base translation 
                    _climbInitBuffer -= (0.01f * Time.deltaTime);
                }
                else
                {
                    _isGoingDown = false;
                    _isClimbing = true;
                }

            }
           
            // move with the rope
            if(Input.GetAxis("Vertical") < 0)
            {
                _isGoingDown = true;
                _isClimbing = false;
            }
            
            if(Input.GetAxis("Vertical") > 0)
            {
                _isGoingDown = false;
                _isClimbing = true;
            }

            // head to the next pylon point
            _pMove._playerController.Move(transform.up * Input.GetAxis("Vertical") * _climbSpeed * Time.deltaTime);


            // jump off rope

            bool _canStepOffBottom = false;
            bool _canStepOffTop = true;
            for (int i = 0; i < _ladderParentEndCaps.Length; i++)
            {
                // is the player within distance of the end cap to allow a jump off
                if(_ladderParentEndCaps[i]._canJumpOff)
                {
                    // if this end is the bottom end cap, and the player is looking at the end cap
                    if(_ladderParentEndCaps[i]._bottomEndcap)
                    {
                        // the player can jump oiff the bottom with a "forward intent"
                        _canStepOffBottom = true;

                        if(Input.GetAxisRaw("Vertical") < 0)
                        {
                            _canStepOffTop = false;
                        }
                    }
                    else
                    {
                        // if the player is attepmting to jump off
                        if(Input.GetAxisRaw("Vertical") > 0)
                        {
                            _canStepOffBottom = false;
                        }
                    }
                }
            }

            if (_canStepOffTop || _canStepOffBottom)
            {
                if (Cursor.lockState == CursorLockMode.Locked)
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        Init_JumpOffRope(500, 500);
                    }
                }
            }
           
        }



        if(!_onRope)
            if (_ropeParent)
            {
                // when not on the rope
                // ignore
                _pVisual.Emit_RenderDisplay(true);
                // cancel out active ropes
                _ropeParent = null;
              
            }


    }

    [ClientCallback]
    public void Init_JumpOffRope(float _upwardsJumpForce,float _forwardsForce)
    {
        // have the player let go and bounce off, the controller keeps the ground under it
        _onRope = false;
        Client_EndClimb();
        _pMove.Init_Jump(_pMove._standardJumpForce, _pMove._standardJumpForce / 2f, _pMove._baseGravityMultiplier);
    }

    [ClientCallback]
    public void Client_EndClimb()
    {
        _ropeParent = null;
        _isClimbing = false;
        _isGoingDown = false;
        _pVisual.Emit_RenderDisplay(true);
    }

    [ClientCallback]
    public void OnTriggerEnter(Collider other)
    {
        // cache rope into current use
        if(other.tag == "Rope" || other.tag == "Ladder" )
        {
            // get a hold of the pylon the rope should be
            _ropeParent = other.GetComponentInParent<GroundType>().transform;
            _ladderParentEndCaps = _ropeParent.GetComponentsInChildren<LadderEndCap>();
            _onRope = true;
            _pVisual.Emit_RenderDisplay(false);
        }
    }

    [ClientCallback]
    public void OnTriggerExit(Collider other)
    {
        // cache rope into current use
        if (other.tag == "Rope" || other.tag == "Ladder" )
        {
            _ropeParent = null;
            _onRope = false;
            _isClimbing = false;
            _isGoingDown = false;
            _pVisual.Emit_RenderDisplay(true);
            _pMove.Reset_PlayerControllerParams();
            _pMove._gravMultiply = _pMove._baseGravityMultiplier;
        }
    }
    #endregion
}
