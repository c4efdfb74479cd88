/*
 * Adds wall kicks and a dash long jump to player movement while the skill is active. Init raises
 * the jump cap to 3 + _maxJumpModifier and turns off natural regen, the air-control timer and
 * landing on the shared PlayerMove and StatusEntity. End_SkillBehavior and OnDestroy both put back
 * two jumps and the other defaults, so their lists must stay in step. Update starts a wall-kick
 * coroutine on each jump press and a long-jump coroutine on each dash press. Both spend
 * _staminaCostForKick, install a gravity lambda on _pMove._jumpGravityModAction and clear their
 * temporary flags after a wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mirror;

public class SkillBehavior_agileTechnique : SkillObjectBehavior
{
    public StatusEntity _statusEntity;
    public PlayerMove _pMove;
    public PlayerVisual _pVisual;
    public PlayerTargeting _pTargeting;

    [Header("Agile Technique Skill")]
    public int _maxJumpModifier;

    [Space]

    [SerializeField] public float _wallKickDetection;
    [SerializeField] public float _wallKickJumpForce;
    [SerializeField] public float _wallKickForwardForce;
    [SerializeField] public float _wallKickSlopeDetection;
    [SerializeField] public float _wallKickGravityMod;
    [SerializeField] public float _timeBeforeWallkick;
    [SerializeField] public float _jumpPressTimeNeeded;
    [SerializeField] public int _staminaCostForKick;
    [SerializeField] public bool _enableWallKick;
    [SerializeField] public bool _lockControlWhileWallKick;

    public float _jumpPresses;
    public int _currentWallKicks;
    public bool _isKicking;

    [Space]

    [SerializeField] public float _dashJumpForce;
    [SerializeField] public float _dashJumpForwardForce;
    [SerializeField] public float _dashJumpGravityMod;

    [SerializeField] public float _timeBeforeDashLongJump;
    [SerializeField] public bool _enableDashLongjump;

    public bool _isDashJumping;
    public int _dashPresses;

    public override void Init_SkillBehavior()
    {
        _pMove._airControlTimerActive = false;
        _pMove._maxJumps = 3 + _maxJumpModifier;
        _statusEntity._applyNaturalRegen = false;
        _pMove._disableEntityLanding = true;
    }
    public override void End_SkillBehavior()
    {
        _pMove._airControlTimerActive = true;
        _pMove._maxJumps = 2;
        _pMove._jumpGravityModAction = null;
        _statusEntity._applyNaturalRegen = true;
        _pMove._disableEntityLanding = false;

        _isInitializing = false;
    }
    /// <summary>
    /// Repeats the End_SkillBehavior restore, except for _isInitializing, so destroying the object
    /// also returns movement to its defaults.
    /// </summary>
    public void OnDestroy()
    {
        _pMove._airControlTimerActive = true;
        _pMove._maxJumps = 2;
        _pMove._jumpGravityModAction = null;
        _statusEntity._applyNaturalRegen = true;
        _pMove._disableEntityLanding = false;
    }
    public override void Update_SkillBehavior()
    {
        if (Input.GetKeyDown(_pInputManager._jump))
        {
            if (_enableWallKick)
                StartCoroutine(Init_WallKick());
        }

        if(Input.GetKeyDown(_pInputManager._dash))
        {
            if (_enableDashLongjump)
                StartCoroutine(Init_DashLongJump());
        }
    }
    /// <summary>
    /// Runs on every jump press. A wall kick needs enough stamina, an airborne player and a hit
    /// from any of four horizontal rays of length _wallKickDetection against _pMove._wallLayers.
    /// With too little stamina it falls back to an ordinary _jumpForce jump plus dust; when the
    /// player is airborne but no wall is hit, nothing happens.
    /// </summary>
    public IEnumerator Init_WallKick()
    {
        // Counts presses up to _jumpPressTimeNeeded; the press after that resets the count to zero
        // and clears _isKicking. With 2 needed, the count runs 1, 2, 0, 1.
        if (_jumpPresses < _jumpPressTimeNeeded)
        {
            _jumpPresses++;
        }
        else
        {
            _jumpPresses = 0;
            _isKicking = false;
        }

        if (_statusEntity._currentStamina >= _staminaCostForKick)
        {
            int _angle = 90;

            // Debug rays appear only in the editor, lasting _timeBeforeWallkick seconds; they play
            // no part in detection.
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward * _angle) * _wallKickDetection, Color.red, _timeBeforeWallkick);
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.back * _angle) * _wallKickDetection, Color.red, _timeBeforeWallkick);
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.right * _angle) * _wallKickDetection, Color.red, _timeBeforeWallkick);
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.left * _angle) * _wallKickDetection, Color.red, _timeBeforeWallkick);

            RaycastHit __hit;
            LayerMask __wallMask = _pMove._wallLayers;
            // __hit is overwritten by each cast, so only the four bools are used.
            bool _isWall = Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out __hit, _wallKickDetection, __wallMask);
            bool _isWall_Back = Physics.Raycast(transform.position, transform.TransformDirection(Vector3.back), out __hit, _wallKickDetection, __wallMask);
            bool _isWall_Right = Physics.Raycast(transform.position, transform.TransformDirection(Vector3.right), out __hit, _wallKickDetection, __wallMask);
            bool _isWall_Left = Physics.Raycast(transform.position, transform.TransformDirection(Vector3.left), out __hit, _wallKickDetection, __wallMask);

            // True when the player is not grounded, which the kick requires.
            var __isAirborne = !_pMove._playerController.isGrounded;

            if ((_isWall || _isWall_Back || _isWall_Right || _isWall_Left) && __isAirborne)
            {
                var __slopeDetection = _wallKickSlopeDetection;
                // Random push added to the velocity: x and z fall within plus or minus
                // _wallKickSlopeDetection and y between 2 and that value, so a value of 5 gives y
                // from 2 to 5.
                var __slopeDetectionRange = new Vector3(Random.Range(-__slopeDetection, __slopeDetection), Random.Range(2f, __slopeDetection), Random.Range(-__slopeDetection, __slopeDetection));

                _statusEntity.CmdModifyEntityStates("stamina", _staminaCostForKick, false);

                _isKicking = true;

                _p?._pSound.Cmd_PlaySound("Walljump", SoundType.VARYING);

                _pVisual.Cmd_CrossFadeAnim("jump", 0.1f, 0);
                _pMove._isUpright = true;
                _pMove._jumpGravityModAction = null;
                _pMove._disableForceGroundCheck = true;
                _pMove.Server_QuickMoveReset();
                // The new velocity is the current velocity scaled by _wallKickForwardForce plus
                // the random push, sent before the jump impulse of _wallKickJumpForce + 1.
                _pMove.CmdProvideVelocity(_pMove._playerController.velocity * _wallKickForwardForce + __slopeDetectionRange);
                _pMove.Init_Jump(_wallKickJumpForce + 1, 0f, _pMove._baseGravityMultiplier);

                if (_lockControlWhileWallKick)
                    _pMove._airControlTimerActive = false;

                var __kickgrav = _wallKickGravityMod;

                // The lambda captures the gravity value at kick time: with _wallKickGravityMod 2
                // it sets _jumpMods.y to -1 - 2 = -3.
                _pMove._jumpGravityModAction = () =>
                {
                    _pMove._jumpMods = new Vector3(0, -1 - __kickgrav, 0);
                };
                _currentWallKicks++;

                var __angDifference = 0;

                // With __angDifference at 0, the model's y angle is the player's height times 12,
                // so y 3 gives 36.
                _pMove.Cmd_ModifyPlayerModel(new Vector3(0, (transform.position.y + __angDifference) * 12, 0));

                // After the wait, _isKicking clears and, if control was locked, air control
                // returns.
                yield return new WaitForSeconds(_timeBeforeWallkick);

                _isKicking = false;

                if (_lockControlWhileWallKick)
                    _pMove._airControlTimerActive = true;
            }
        }
        else
        {
            _pMove.Init_Jump(_pMove._jumpForce, 0f, _pMove._baseGravityMultiplier);
            SpawnStartVfx(_wallSlideDust, transform.position, Vector3.zero, Mathf.NegativeInfinity, true);
        }
    }
    /// <summary>
    /// Fires on each dash press. A press counts only while dash is held, no long jump is running,
    /// no keyboard direction key or alternate axis is in use, and OverlapCheck_withinPositional
    /// passes for _pMove._targetDir at 1.5. Two qualifying presses take the count to 1 and then 2,
    /// which launches if stamina allows. If stamina is short at 2, the next qualifying press resets
    /// the count to 0.
    /// </summary>
    public IEnumerator Init_DashLongJump()
    {
        var __dashButtonHeld = Input.GetKey(_pInputManager._dash);

        float __horizFloat = _pInputManager.altHoriz_input;
        float __vertFloat = _pInputManager.altVert_input;

        bool __keyboardCheck = !Input.GetKey(_pInputManager._up) && !Input.GetKey(_pInputManager._down) && !Input.GetKey(_pInputManager._left) && !Input.GetKey(_pInputManager._right);
        bool __alternateCheck = __horizFloat == 0 && __vertFloat == 0;

        if (__dashButtonHeld && !_isDashJumping && __alternateCheck && __keyboardCheck && GameManager.OverlapCheck_withinPositional(transform.position, _pMove._targetDir, 1.5f))
        {
            if (_dashPresses < 2)
            {
                _dashPresses++;
            }
            else
            {
                _dashPresses = 0;
                _isDashJumping = false;
            }
        }

        // Shares _staminaCostForKick with the wall kick.
        if (_dashPresses >= 2 && !_isDashJumping && _statusEntity._currentStamina >= _staminaCostForKick)
        {
            _isDashJumping = true;

            _statusEntity.CmdModifyEntityStates("stamina", _staminaCostForKick, false);

            var __kickgrav = _dashJumpGravityMod;

            _pMove.Server_QuickMoveReset();
            _pMove._airControlTimerActive = false;
            _pMove._jumpGravityModAction = () =>
            {
                _pMove._jumpMods = new Vector3(0, -1 - __kickgrav, 0);
            };

            // Re-sends the current velocity, adds _dashJumpForwardForce along the facing
            // direction, then jumps with _dashJumpForce + 1.
            _pMove.CmdProvideVelocity(_pMove._playerController.velocity);
            _pMove.CmdProcessMidAirMovement(transform.forward * _dashJumpForwardForce);
            _pMove.Init_Jump(_dashJumpForce + 1, 0f, _pMove._baseGravityMultiplier);
            _pVisual.Cmd_CrossFadeAnim("jump", 0.1f, 0);

            SpawnStartVfx(_dashTrailEffect, transform.position, Vector3.zero, 3, false);
            _p?._pSound.Cmd_PlaySound("Dash", SoundType.VARYING);

            // For _timeBeforeDashLongJump seconds no further long jump can start and air control
            // stays off; afterwards the counter returns to 0.
            yield return new WaitForSeconds(_timeBeforeDashLongJump);

            _isDashJumping = false;
            _dashPresses = 0;
            _pMove._airControlTimerActive = true;
        }
    }
}
