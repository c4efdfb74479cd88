using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class PlayerMove : NetworkBehaviour
{
    // @SECTION.addr: Variable Declaration

    public NetworkTransformUnreliable _netTransform;

    public float _returnToSpawnBuffer;

    public Player _player;

    public PlayerClimbing _pClimb;

    public PlayerTargeting _pTargeting;

    public PlayerCasting _pCasting;

    public PlayerVisual _pVisual;

    public PlayerCombat _pCombat;

    public PlayerWater _pWater;

    public PlayerSound _pSound;

    public StatusEntity _statusEntity;

    [Header("General Movement")]
    public CharacterController _playerController;

    public MovementAction _currentMovementAction;

    public Vector3 _worldSpaceInput;

    public Vector3 _cachedLastInput;

    public bool _strafeToggle;

    public bool _strafeToggleWasOn;

    [Space, SyncVar] public float _movSpeed;

    public float _currentRevUpSpeed;

    public float _attackMovementSpeedModifier;

    public float slopeForce;

    [Header("Movement Locking Conditions")]
    public MovementLockType _movementLockType;

    public float _freezeMovementBuffer;

    public float _lockControlBuffer;

    public float _disableStrafeBuffer;

    public bool _lockControl;

    public bool _lockControlMidair;

    public bool _castStrafeLock;

    public float _movLockBuffer;

    [Header("Gravity")]
    // How heavy the player is
    [SerializeField] public float gravityScale;

    // How to mulitply speed to pressing against ground
    [SerializeField] public float groundDetection;

    // The set default gravity scale
    [SerializeField] public float defaultGravScale;

    // Default step offset
    [SerializeField] public float defaultStepOffset;

    // Default max slope offset
    [SerializeField] public float defaultSlopeOffset;

    public float _underwaterGravityScaleMod;

    public Vector3 _gravity;

    [Space] public float _airTime = 0.0f; // Subtracts from gravity params in the air
    public float _airTimeLockBuffer; // Applies airtime default delay

    [SerializeField]
    public float _baseGravityMultiplier; // Base value that modifies after gravity multiplier conditions

    public float _gravMultiply;

    [Header("Jumping")]
    public float _jumpForce;

    public float _standardJumpForce;

    public float _underwaterJumpForce;

    public float _holdJumpAirTimeSubtract;

    public int _currentJumps;

    public int _maxJumps;

    public bool _isJumpInput;

    public bool _disableDoubleJumpAnim;

    public float _holdJumpBuffer; // Injumpinput delay so you can input your char jump boost

    public float _jumpVelocity; // The rise left from the last jump, spent by gravity


    [Space] // Jump Forward Currents / Vars
    public float _jumpForwardForce;

    public float _ctrlJumpForce; // Control Jump Forward amount

    public bool initJumpPress; // Used ot hold jump

    public bool _jumpToLandBuffer; // Used to delay double jump inputs 

    [Header("Skill Movement Mods")]
    public bool _airControlTimerActive = true;
    public bool _disableEntityLanding;
    public bool _disableForceGroundCheck;
    public bool _isUpright;
    public bool _isGrounded;
    public bool _isGravityApplied = true;
    public System.Action _jumpGravityModAction;
    public Vector3 _jumpMods;
    public Vector3 _targetDir;
    public Transform _viewVector;
    public LayerMask _wallLayers;

    [Header("Dash Dodge")]
    [SerializeField]
    public float dashSpeed; // float speed of dash

    [SerializeField]
    public float dashTime; // float duration of dash

    [SerializeField]
    public float dashCoolDown; // float cool down for next dash

    public float _dashCallbackTimer; // float cool down for next dash

    public bool _dashActionBuffer;

    public bool _dashCooldown;

    public Vector3 _dashDir;

    [Header("Slope Sliding")]
    [SerializeField]
    public float _slideVelocity;

    [SerializeField]
    public float _slopeDetectRadius;

    [SerializeField]
    public float _slopeDetectDistance;

    public Vector3 slopeSlideVelocity;

    public Vector3 _hitPointNormal;

    public bool _isSlidingOnSlope;

    [Header("Attack Force Params")]
    public float _attackForce; // Forward force when attacking, set by attack params

    public float _attackForceDampen; // Forward force epxterminator from set value

    public bool _inputDirectionAttackForce; // Determines whether or not attack force will be taken relative to local physical go, or character input stick direction

    public bool _isChargeAttackForced;

    public Vector3 _attackForceInput;

    [Header("Controller Input")]
    public float _attackAndBlockInputResetBuffer;
    public float _switchWeaponCommandBuffer;
    public float _atkAndSwitchBuffer;
    public float _walkSlowBuffer;
    public bool _walkSlow;
    public bool _block_swingAttackCondition;
    public bool _isUsingSpecialWalk;

    [Header("Jump Flags")]
    public bool _forceJumpInterrupt;
    public bool _debugLongJump;
    public bool _isRunningQueued;
    public bool _isJumpForward;
    public bool _isLongJump;
    public bool _jumpAttackReady;

    // @ENDSECTION

    // @SECTION: General Functions

    public void Awake()
    {
        // Jump force value
        _standardJumpForce = 8.0f;

        // Underwater Jump Force value
        _underwaterJumpForce = 5.0f;

        // Set Current Jump force
        _jumpForce = _standardJumpForce;

        // Set Max jumps
        _maxJumps = 2;

        // Mirror sync transform performance limiter
        _netTransform = GetComponent<NetworkTransformUnreliable>();
    }

    public void Start()
    {
        // the global base move speed
        if (isServer)
        {
            Reset_MoveSpeed();
            Add_MoveSpeed(GameManager._current._statLogics._baseMoveSpeed);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Check if client, only affect local gameobject
        if (isLocalPlayer)
        {
            Client_LocalPlayerControl();
        }

        Server_WorldPositioning();
    }

    // Safety Locks
    [ServerCallback]
    public void Server_WorldPositioning()
    {
        if (transform.position.y < -200f)
            _player.RpcHandleNewSpawnPoint(_player._cachedSpawnPointTag);
    }

    // Controller Input
    public bool AttackInput()
    {
        return !_player._inChat && !_player._inUI && Input.GetKeyDown(InputControlManager.current._attack);
    }

    public bool BlockInput()
    {
        return !_player._inChat && !_player._inUI && Input.GetKeyDown(InputControlManager.current._block);
    }

    public bool JumpInput()
    {
        return !_player._inChat && !_player._inUI && Input.GetKeyDown(InputControlManager.current._jump);
    }

    public bool SwitchWeaponInput()
    {
        return !_player._inChat && !_player._inUI && Input.GetKeyDown(InputControlManager.current._quickSwapWeapon);
    }

    public bool MovementInput()
    {
        return InputControlManager.current.horiz_input != 0 || InputControlManager.current.vert_input != 0;
    }

    public bool CanMove()
    {
        return !_lockControl && _freezeMovementBuffer <= 0;
    }

    public bool CanBlock()
    {
        return CanMove();
    }

    public bool IsJumping()
    {
        return !_playerController.isGrounded;
    }

    public bool On_WalkableSlope()
    {
        if (Physics.SphereCast(transform.position + Vector3.up, _slopeDetectRadius, Vector3.down, out RaycastHit _slopeHit, _slopeDetectDistance))
        {
            _hitPointNormal = _slopeHit.normal;

            // an incline that can be walked, not flat ground
            float _slopeAngle = Vector3.Angle(_hitPointNormal, Vector3.up);
            return _slopeAngle > 0.1f && _slopeAngle <= _playerController.slopeLimit;
        }

        return false;
    }

    public void Init_JumpForceControl(float _force)
    {
        _jumpForce = _force;
    }

    // Lock and Unlock Control
    [ClientCallback]
    public void Client_LocalPlayerMoveLockControl()
    {
        // Lock Control
        if (_lockControl)
        {
            _worldSpaceInput = Vector3.zero;
            _cachedLastInput = Vector3.zero;

            if (!_pVisual._visualAnimator.GetBool("isMoving"))
                _pVisual._visualAnimator.SetBool("isMoving", true);

            _pVisual._visualAnimator.SetFloat("moveX", 0, 50f * Time.deltaTime, Time.deltaTime);
            _pVisual._visualAnimator.SetFloat("moveY", 0, 50f * Time.deltaTime, Time.deltaTime);
            _pVisual._visualAnimator.SetBool("isMoving", false);
        }
    }

    // Clear move params and input
    [ClientCallback]
    public void Reset_PlayerControllerParams()
    {
        _currentMovementAction = MovementAction.IDLE;

        _worldSpaceInput = Vector3.zero;
        _cachedLastInput = Vector3.zero;

        if (!_pVisual._visualAnimator.GetBool("isMoving"))
            _pVisual._visualAnimator.SetBool("isMoving", true);

        _pVisual._visualAnimator.SetFloat("moveX", 0, 50f * Time.deltaTime, Time.deltaTime);
        _pVisual._visualAnimator.SetFloat("moveY", 0, 50f * Time.deltaTime, Time.deltaTime);

        _pVisual._visualAnimator.SetBool("isMoving", false);
    }

    // Move Parameters !!! Use this to set refs to change any speed variation locations across player continuum
    public void Send_MoveAnim()
    {
        float _modMoveSpeed = _movSpeed;

        _modMoveSpeed += _currentRevUpSpeed;

        _pVisual._visualAnimator.SetFloat("moveX", Mathf.Clamp(_worldSpaceInput.x, -1f, 1f) * _pVisual._playerRaceModel._baseMovementMultiplier * _modMoveSpeed, 0.05f, Time.fixedDeltaTime);

        _pVisual._visualAnimator.SetFloat("moveY", Mathf.Clamp(_worldSpaceInput.z, -1f, 1f) * _pVisual._playerRaceModel._baseMovementMultiplier * _modMoveSpeed, 0.05f, Time.fixedDeltaTime);

        if (_worldSpaceInput != Vector3.zero)
        {
            _pVisual._visualAnimator.SetBool("isMoving", true);
            _pSound.Cmd_PlaySound("FootStep", SoundType.VARYING);

        }
        else if (_worldSpaceInput == Vector3.zero && _pVisual._visualAnimator.GetBool("isMoving") == true && !_pCasting._isCasting && _currentMovementAction != MovementAction.DASH)
        {
            _pVisual._visualAnimator.SetBool("isMoving", false);
        }

        // In water Walk
        if (_pWater._inWater && _pWater._overWaterLevel && _pVisual._visualAnimator.GetBool("isMoving") == true)
        {
            _pVisual._visualAnimator.SetBool("isMoving", false);
        }
    }

    // Set Movement Action
    [ClientCallback]
    public void Set_MovementAction(MovementAction _movementAction)
    {
        _currentMovementAction = _movementAction;
    }


    [TargetRpc]
    public void Target_LockMovement(MovementLockType _lockType, float _timer)
    {
        Apply_MovementLockCondition(_lockType, _timer);
    }

    [TargetRpc]
    public void Target_LockLookRotationMidair()
    {
        if(!_netTransform.syncRotation)
        {
            _netTransform.syncRotation = true;
            _lockControlMidair = true;
        }
    }

    [ClientCallback]
    public void Apply_MovementLockCondition(MovementLockType _lockType, float _timer)
    {
        _freezeMovementBuffer = _timer;
        _movLockBuffer = _timer;

        // Handle Control Lock types so clients cannot input move
        _lockControlBuffer = _pClimb._onRope ? _timer : 0;

        if (_lockType == MovementLockType.HARD_LOCK)
            _lockControl = true;
    }

    [ServerCallback]
    public void Reset_MoveSpeed()
    {
        _movSpeed = 0;
    }

    [ServerCallback]
    public void Add_MoveSpeed(float _value)
    {
        _movSpeed += _value;
    }

    // Only Local Client, Aggregates Movement Controls inside
    [ClientCallback]
    public void Client_LocalPlayerControl()
    {
        Handle_MovementBuffers();

        // Synclock Controls
        if (_lockControl)
        {
            Client_LocalPlayerMoveLockControl();
            Handle_ControllerMove();
            return;
        }


        // Cannot Move, disable cursor cleanup
        if (_player._currentPlayerCondition == PlayerCondition.DEAD || _pVisual._sitMed || _pVisual._sitLounge)
        {
            Reset_PlayerControllerParams();
            _lockControl = true;
            return;
        }

        Handle_MovementControl();
        Handle_JumpParams();
        Handle_DashControl();
        Handle_AttackForceControl();
        Handle_ControllerMove();
    }

    // Counts down the lock, freeze and jump timers; a lock ends with its timer.
    [ClientCallback]
    public void Handle_MovementBuffers()
    {
        float _deltaTime = Time.deltaTime;

        _freezeMovementBuffer -= _deltaTime;
        _lockControlBuffer -= _deltaTime;
        _disableStrafeBuffer -= _deltaTime;
        _airTimeLockBuffer -= _deltaTime;
        _holdJumpBuffer -= _deltaTime;

        if (_movLockBuffer > 0)
        {
            _movLockBuffer -= _deltaTime;
            if (_movLockBuffer <= 0)
                _lockControl = false;
        }
        else if (_lockControlBuffer <= 0)
        {
            _lockControl = false;
        }
    }

    // The controller moves by the walk input at the move speed, by the rise a jump gave, and by gravity.
    [ClientCallback]
    public void Handle_ControllerMove()
    {
        Vector3 _move = _pClimb._onRope ? Vector3.zero : _worldSpaceInput * (_movSpeed + _currentRevUpSpeed) * _pVisual._playerRaceModel._baseMovementMultiplier;
        _move.y = _jumpVelocity;
        _jumpVelocity = Mathf.Max(0f, _jumpVelocity + Mathf.Min(0f, _gravity.y) * Time.deltaTime);

        _playerController.Move(_move * Time.deltaTime);
        Handle_Gravity();
    }

    // Player Input Control, layer movement here as well
    [ClientCallback]
    public void Handle_MovementControl()
    {
        // Fresh Cache
        _worldSpaceInput = Vector3.zero;

        // -- Strafe Toggling Input Controller
        if (_pCasting._isCasting)
        {
            if (_pCasting._currentCastSkill._strafeDirection)
            {
                _castStrafeLock = true;

                if (!_strafeToggle)
                {
                    _strafeToggle = true;
                    _strafeToggleWasOn = false; // Reset
                }
            }
            else
            {
                if (_castStrafeLock)
                {
                    _strafeToggle = false;
                    _strafeToggleWasOn = false; // Reset
                    _castStrafeLock = false;
                    _disableStrafeBuffer = 0;

                }
            }
        }
        else
        {
            if (_castStrafeLock)
            {
                _strafeToggle = false;
                _strafeToggleWasOn = false; // Reset
                _castStrafeLock = false;
                _disableStrafeBuffer = 0;
            }
        }

        // -- Target Look Rotation Lock
        if (_pTargeting._targetedEntity != null && _pTargeting._isTargetingEntity)
        {
            _netTransform.syncRotation = false;
        }
        else
        {
            if(!_lockControlMidair)
                _netTransform.syncRotation = true;
        }

        // Handle Input
        if (!_statusEntity._isStunned)
        {
            if (_pVisual._sitMed == false || _pVisual._sitLounge == false)
            {
                // Handle Gravity Independent
                if (!On_WalkableSlope())
                {
                    // Check if Off Ledge
                    if (_hitPointNormal != Vector3.up && _playerController.isGrounded)
                    {
                        // Set Slide Velocity
                        slopeSlideVelocity = Vector3.ProjectOnPlane(Vector3.up, _hitPointNormal);
                    }
                }
                else
                {
                    // Set Slide Velocity Cache
                    slopeSlideVelocity = _hitPointNormal;
                }

                // Movement Lock Check
                if (_freezeMovementBuffer <= 0)
                {
                    if (_playerController != null)
                    {
                        _worldSpaceInput = (transform.right * InputControlManager.current.horiz_input) +
                            (transform.forward * InputControlManager.current.vert_input);

                        _worldSpaceInput.Normalize();

                        // @Stops player from moving backwards while locking strafe state. Use this until animations added for backwards
                        if(_strafeToggle && InputControlManager.current.vert_input < 0)
                            _worldSpaceInput = transform.right * Vector3.Dot(_worldSpaceInput, transform.right);
                    }
                    else
                    {
                        _playerController = GetComponent<CharacterController>();
                    }
                }
                else
                {
                    // Momentum Lock Check
                    if (_pClimb._climbAttachBuffer != 0 && _freezeMovementBuffer > 0)
                    {
                        // Clear Movement force on immediate buffer frame
                        _freezeMovementBuffer = -0.1f;

                        _netTransform.Teleport(transform.position);
                    }

                    // Lock Movement State
                    _playerController.Move(Vector3.zero);
                }
            }
            else if (!_statusEntity._isStunned)
            {
                _worldSpaceInput = Vector3.zero;
            }
        }
        else
        {
            _worldSpaceInput = Vector3.zero;
        }

        // -- Animation Controller
        if (!_lockControl)
        {
            Send_MoveAnim();
        }
    }

    // Control Initial Player Jumps
    [ClientCallback]
    public void Handle_JumpParams()
    {
        // _airTime Handling
        if (_airTimeLockBuffer <= 0)
        {
            if (!_playerController.isGrounded && _airTime < ((-gravityScale / 2f) * 1.12f) && _pWater._inWater == false)
            {
                _airTime += _gravity.y * _gravMultiply * Time.deltaTime;
            }

            // _airTime Correction when landing
            if (_airTime >= 0 ||
                (_playerController.isGrounded && _airTime < 0) ||
                _player._pMove._playerController.collisionFlags == CollisionFlags.CollidedBelow)
            {
                _airTime = -0.5f;
            }
        }

        // Reset Jump Param if grounded or In Water
        if ((_playerController.isGrounded && _pWater._inWater == false) ||
            _player._pMove._playerController.collisionFlags == CollisionFlags.CollidedBelow)
        {
            // Reset Jump
            _currentJumps = 0;
            _isJumpInput = false;
            _jumpForce = _pWater._inWater ? _underwaterJumpForce : _standardJumpForce;
            _pVisual._visualAnimator.SetBool("isJumping", false);
        }
        else
        {
            // Check Airtime and Check for input to decrement airtime until float
            if (_airTime < 0 && _isJumpInput == true)
            {
                _airTime += _holdJumpAirTimeSubtract * Time.deltaTime;
            }
            else
            {
                _isJumpInput = false;
            }
        }

        // The jump key, on the ground or in the air
        if (JumpInput())
            JumpPress();

        // Handle Player Jump, always check for sit state
        if (_pVisual._sitMed == false || _pVisual._sitLounge == false || _pCombat._currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
        {
            Handle_JumpControl();
        }
    }

    // ---- Strafe lock condition
    [ClientCallback]
    public void Reset_CastStrafeLock()
    {
        if(!_pCasting._isCasting)
        {
            if(!_player._inChat)
            {
                _castStrafeLock = false;
                _strafeToggle = false;
                _strafeToggleWasOn = false;
            }
        }
    }

    [ClientCallback]
    public void Apply_CastStrafeLock()
    {
        if (!_pCasting._isCasting || _pCasting._currentCastSkill == null)
        {
            _strafeToggle = false;
            _castStrafeLock = false;
        }
        else
        {
            _castStrafeLock = true;
            _strafeToggle = true;
        }
    }

    // Player Gravity - check if isLocalPlayer is doing gravity upon all... it is
    [ClientCallback]
    public void Handle_Gravity()
    {
        // On underwater, increase gravity apply
        if (_pWater._inWater)
        {
            _gravity.y = (gravityScale * _underwaterGravityScaleMod) * _gravMultiply;
        }
        else
        {
            _gravity.y = gravityScale * _gravMultiply;
        }

        _playerController.Move(_gravity * Time.deltaTime);
    }

    // Control input from player for jumps
    [ClientCallback]
    public void Handle_JumpControl()
    {
        // Hold jump
        if (!_pWater._inWater && _playerController.isGrounded)
        {
            if (initJumpPress)
                Init_Jump(_jumpForce, _standardJumpForce / 2f, _baseGravityMultiplier); // Gravity multiply keeps gravity light for smooth jump path

            initJumpPress = false;
        }
        else
        {
            // Buffers for Jump Inputs and Check state until gravity active to inject hold jump input
            if (_pWater._inWater && _playerController.isGrounded)
            {
                _jumpToLandBuffer = false;
            }

            if (initJumpPress && !_jumpToLandBuffer && _jumpForce > 0)
            {
                if ((_currentJumps + 1) <= _maxJumps)
                {
                    if (_pWater._inWater)
                    {
                        _disableDoubleJumpAnim = true;
                        Init_Jump(_underwaterJumpForce, _standardJumpForce / 2f, _baseGravityMultiplier);
                    }
                    else
                    {
                        Init_Jump(_standardJumpForce, _standardJumpForce / 2f, _baseGravityMultiplier / 1.65f);
                    }

                    _currentJumps += 1;
                    initJumpPress = false;
                }
            }

            // Handle Double Jump Animation
            if (_pVisual._visualAnimator.GetBool("isJumping"))
            { // Break and set jump false to handle anim prompts
                if (_currentJumps > 1 && !_pWater._inWater)
                {
                    _currentJumps = 1;

                    // First Set Animations
                    _pVisual._visualAnimator.SetBool("isJumping", false);
                    _pVisual._visualAnimator.SetInteger("doubleJumps", 1);

                    Init_JumpForceControl(2.5f);
                    StartCoroutine(Init_DoubleJumpAnimPrompt());

                    // Push player forward based on ctrl force
                    if (_ctrlJumpForce > 0)
                    {
                        _attackForceInput = _worldSpaceInput;
                        Init_AttackForceApply(_ctrlJumpForce, 0.14f, 0.025f);
                    }
                }
            }


            // Check JumpForce after _standardJumpForce is 0
            if (initJumpPress == false && _jumpForce > 0)
            {
                if (_currentJumps > 1 || _pWater._inWater)
                {
                    _jumpForce = 0.0f;
                }
            }
        }

        // -- Handle animations for jump
        if (_playerController.isGrounded == false && !_pWater._inWater)
        {
            if (_pVisual._visualAnimator.GetBool("isJumping") == false)
            {
                _currentJumps = 1;

                _pVisual._visualAnimator.SetBool("isJumping", true);
                _isJumpInput = false;
            }
        }
        else if (_pWater._inWater)
        {
            if (_pVisual._visualAnimator.GetBool("isJumping") == true)
            {
                _currentJumps = 0;

                _pVisual._visualAnimator.SetBool("isJumping", false);
                _isJumpInput = false;
            }
        }
    }

    // @Init_Jump with Permissions
    [TargetRpc]
    public void Target_InitJump(float _force, float _forwardForce, float _gravityMultiply)
    {
        Init_Jump(_force, _forwardForce, _gravityMultiply);
    }


    public void Init_CastingMoveMod(float _speedDecrease)
    {
        _attackMovementSpeedModifier = _speedDecrease;
    }

    public void Server_QuickMoveReset()
    {
        _airTime = 0f;
        _jumpForwardForce = 0f;
    }

    [Command]
    public void CmdProvideVelocity(Vector3 _velocity)
    {
        _playerController.Move(_velocity * Time.deltaTime);
    }

    [Command]
    public void CmdProcessMidAirMovement(Vector3 _movement)
    {
        _playerController.Move(_movement * Time.deltaTime);
    }

    [Command]
    public void CmdProcessMomentum(Vector3 _momentum)
    {
        _playerController.Move(_momentum * Time.deltaTime);
    }

    [Command]
    public void Cmd_ModifyPlayerModel(Vector3 _eulerAngles)
    {
        _pVisual._raceModelObject.transform.localEulerAngles = _eulerAngles;
    }

    // Init_Jumping Where player can use added _forwardForce
    [ClientCallback]
    public void Init_Jump(float _force, float _forwardForce, float _gravityMultiply)
    {
        if (_player == null)
            return;

        if(_player._pCasting != null)
            if (_pCasting._isCasting)
               _pCasting.Cmd_InitCastInterrupt();


        _airTime = -0.5f;
        _jumpVelocity = _force;
        _isJumpInput = true;
        _holdJumpBuffer = 0;
        _gravMultiply = _gravityMultiply;

        // Forward progression Bonus added to set jump forward force(_ctrlJumpForce)
        _jumpForwardForce = _forwardForce;

        _jumpForce = _force;
    }

    // Jump Button Handler
    [ClientCallback]
    public void JumpPress()
    {
        if (!On_WalkableSlope())
        {
            if (_holdJumpBuffer <= 0 && _statusEntity._currentHealth > 0 && _lockControl == false
                && _pVisual._sitMed == false && _pVisual._sitLounge == false && !_pCasting._isCasting)
            {
                initJumpPress = true;
            }
        }
    }

    [ClientCallback]
    public void JumpToLandBuffer()
    {
        _jumpToLandBuffer = true;

        _gravMultiply = _baseGravityMultiplier;
    }

    public IEnumerator Init_DoubleJumpAnimPrompt()
    {
        yield return new WaitForEndOfFrame();

        if (_pWater._inWater == false)
            _pVisual._visualAnimator.SetBool("isJumping", false);
    }

    // Init_AttackForceApply -- Forward Force when attacking
    [ClientCallback]
    public void Init_AttackForceApply(float _applyForce, float _forceDampen, float _timeBefore)
    {
        StartCoroutine(Apply_AttackForceParams(_applyForce, _forceDampen, _timeBefore));
    }

    public void Stop_ForceFromRoll()
    {
        _attackForce = 0;
    }

    [ClientCallback]
    public IEnumerator Apply_AttackForceParams(float _applyForce, float _forceDampen, float _timeBefore)
    {
        // Setup
        _attackForce = _applyForce;
        _attackForceDampen = 0; // the last force's dampen, which would hold this one still

        // Ensure Expiry time between attack forces
        yield return new WaitForEndOfFrame();

        _attackForceDampen = _forceDampen;

        yield return new WaitForSeconds(_timeBefore);
    }

    // Handles attack force duration and Handles movement before locking as to stop current without effecting _attackForce
    [ClientCallback]
    public void Handle_AttackForceControl()
    {
        // Check for stored attack force
        if (_attackForce > 0)
        {
            _currentMovementAction = MovementAction.ATTACKFORCE;

            // If _inputDirectionAttackForce, force on where player is forwarding direction
            // -- Local interal
            // else
            // -- Direction orientation depending on camera layering
            if (!_inputDirectionAttackForce)
            {
                // Cache attack force direction lock
                _attackForceInput = (transform.right * InputControlManager.current.horiz_input) +
                    (transform.forward * InputControlManager.current.vert_input);
                _attackForceInput.Normalize();

                // Clear input direction and Danpen
                _inputDirectionAttackForce = true;
                _worldSpaceInput = Vector3.zero;
            }

            _pVisual._visualAnimator.SetBool("isMoving", true);

            // --  Attack Force Controller -- 
            Vector3 dashMove = new Vector3(_attackForceInput.x, 0, _attackForceInput.z).normalized;
            float speed = dashMove.magnitude / Time.deltaTime * _attackForce * (_movSpeed > 0 ? (_movSpeed / 3f) : (0.75f / 3f)) + (_movSpeed * 0.05f);

            Vector3 moveDirection = dashMove * speed * Time.deltaTime;

            // When Damp active, apply no force
            if (_attackForceDampen > 0)
            {
                moveDirection = Vector3.zero;
            }

            _playerController.Move(moveDirection);

            _attackForce -= _attackForceDampen * Time.deltaTime;

            // -- End Attack Force Controller--
        }
        else
        {
            // Check for attack energy, when 0, end force
            if (_currentMovementAction == MovementAction.ATTACKFORCE)
                _currentMovementAction = MovementAction.IDLE;

            // Clear Input Attack Dir
            _attackForceInput = Vector3.zero;

            // Enable input
            _inputDirectionAttackForce = false;
        }
    }

    // Dash Controller
    public void Init_DashAnim()
    {
        _pVisual._visualAnimator.SetInteger("dash", UnityEngine.Random.Range(0, 2));
        _pVisual._visualAnimator.SetTrigger("boosting");
    }

    [ClientCallback]
    public void Handle_DashControl()
    {
        // DASH
        if (Input.GetKeyDown(KeyCode.X)
            && !(_player._inChat || _player._inUI) && _dashCooldown == false
            && _statusEntity._currentHealth > 0
            && !_pClimb._onRope)
        {
            if (!_pCasting._isCasting)
            {
                _dashActionBuffer = false;

                // the facing direction, along the slope underfoot
                _dashDir = On_WalkableSlope() ? Vector3.ProjectOnPlane(transform.forward, _hitPointNormal).normalized : transform.forward;

                // Fix attack force
                _attackForce = 0;

                // Set Dash Anim
                Init_DashAnim();

                if (_pSound._aSrcFootstep != null)
                    _pSound._aSrcFootstep.Stop();

                _pSound.Cmd_PlaySound("DashDodge", SoundType.SPELL);
                _statusEntity.CmdModifyEntityStates("stamina", GameManager._current._statLogics._dashStaminaCost, false);

                StartCoroutine(DashEvent());
            }
            else
            {
                _dashActionBuffer = true;
                _pCasting.Cmd_InitCastInterrupt();
            }
        }

        // Call Dash
        if (_dashActionBuffer == true && !_pCasting._isCasting)
        {
            _pCasting.Cmd_InitCastInterrupt();

            _dashActionBuffer = false;
            _dashCooldown = false;
            _attackForce = 0;

            Init_DashAnim();

            StartCoroutine(DashEvent());

            if (_pSound._aSrcFootstep != null)
                _pSound._aSrcFootstep.Stop();

            _pSound.Cmd_PlaySound("DashDodge", SoundType.SPELL);
        }

        // Handle Dash Durations
        if (_dashCallbackTimer > 0)
        {
            _currentMovementAction = MovementAction.DASH;

            if (!_pVisual._visualAnimator.GetBool("sprint"))
                _pVisual._visualAnimator.SetBool("sprint", true);

            if (On_WalkableSlope() && !_pClimb._onRope)
            {
                _pClimb._onRope = false;
            }

            if (_pClimb._onRope)
            {
                _pClimb._onRope = false;
                _pClimb.Client_EndClimb();
                _dashCallbackTimer = 0;
                _currentMovementAction = MovementAction.IDLE;
                _netTransform.syncRotation = true;
                Apply_MovementLockCondition(MovementLockType.HARD_LOCK, _airTimeLockBuffer > 0 ? _airTimeLockBuffer : 0.5f);

            }

            _dashCallbackTimer -= Time.deltaTime;

            _playerController.Move((_dashDir.normalized * Time.deltaTime) * 40f);
        }
        else
        {
            if (_currentMovementAction == MovementAction.DASH)
                _currentMovementAction = MovementAction.IDLE;
        }
    }

    [ClientCallback]
    public IEnumerator DashEvent()
    {
        _dashCallbackTimer = dashTime;

        _dashCooldown = true;

        yield return new WaitForSeconds(dashCoolDown * 0.75f);

        _dashCooldown = false;
    }
}
