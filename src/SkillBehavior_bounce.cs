/*
 * Turns a held skill input into a drill that knocks the player back off walls, and a later
 * input-free frame into a long forward bounce jump. Update branches on whether _skillInput_d or
 * _skillInput_s is active. Holding sets a 0.2 hold buffer and checks for a wall; the no-input
 * branch launches the bounce when grounded. The bounce sets jump gravity, grounding and
 * air-control flags on PlayerMove and zeroes PlayerCasting's jumps, and Init_BounceFunction
 * restores them after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class SkillBehavior_bounce : SkillObjectBehavior
{
    public PlayerMove _pMove;
    public PlayerCombat _pCombat;
    public PlayerCasting _pCasting;
    public PlayerVisual _pVisual;
    public PlayerTargeting _pTargeting;
    public StatusEntity _pStatus;

    [Header("Bounce Skill Function")]
    [SerializeField] public GameObject _bounceCollideVisual;
    [SerializeField] public float _initBounceJumpForce;
    [SerializeField] public float _initBounceJumpForwardForce;
    [SerializeField] public float _initBounceJumpGravityMod;
    [SerializeField] public float _lockControlBuffer;

    public bool _isBouncing;
    public bool _initAimBounce;
    public bool _initAirLock;
    public float _inputHoldBuffer;
    public float _hitwallCooldownBuffer;
    public override void End_SkillBehavior()
    {
        _isInitializing = false;
    }
    public override void Init_SkillBehavior()
    {

    }
    public override void Update_SkillBehavior()
    {
        // a wall hit's cooldown runs out
        if (_hitwallCooldownBuffer > 0)
            _hitwallCooldownBuffer -= Time.deltaTime;

        if (_skillInput_d != 0 || _skillInput_s)
        {
            // While the player is sprinting, held input does nothing.
            if (!_p._pVisual._visualAnimator.GetBool("sprint"))
            {
                _inputHoldBuffer = 0.2f;
                _p?._pVisual.Cmd_CrossFadeAnim("BounceSkill", 0.1f, 0);

                // The wall check runs only while _hitwallCooldownBuffer is zero or below; a hit
                // sets it to 0.6.
                if (_hitwallCooldownBuffer <= 0)
                {
                    _hitwallCooldownBuffer = 0;

                    var _bounceDir = transform.TransformDirection(Vector3.forward);

                    // The segment ends 3 units ahead along the facing direction and 1 unit lower,
                    // so anything on _projLargeDetection in that reach counts as a hit.
                    Vector3 _endpos = new Vector3(transform.position.x + _bounceDir.x * 3, transform.position.y - 1, transform.position.z + _bounceDir.z * 3);
                    LayerMask _layerMask = LayerMask.GetMask(_pCombat._projLargeDetection);

                    SpawnStartVfx(_bounceCollideVisual, transform.position, Vector3.zero, Mathf.NegativeInfinity, false);

                    _p?._pSound.Cmd_PlaySound("Drill", SoundType.VARYING);

                    if (Physics.Linecast(transform.position, _endpos, _layerMask))
                    {
                        _pMove.CmdProvideVelocity(_pMove._playerController.velocity);
                        // Knockback is a momentum of 25 opposite the facing direction, applied on
                        // top of the re-sent current velocity.
                        _pMove.CmdProcessMomentum(-_bounceDir * 25);
                        _hitwallCooldownBuffer = 0.6f;
                    }

                    _pMove._airControlTimerActive = true;
                }
            }
        }
        else
        {
            // The first input-free frame after holding only clears the buffer, so the bounce
            // starts on the next frame at the earliest.
            if (_inputHoldBuffer > 0)
            {
                _inputHoldBuffer = 0;
            }
            else
            {
                // An airborne player loses air control instead of bouncing.
                if (!_pMove._playerController.isGrounded)
                    _pMove._airControlTimerActive = false;
                else
                {
                    _p?._pSound.Cmd_PlaySound("BounceJump", SoundType.VARYING);

                    _pVisual.Cmd_CrossFadeAnim("jump", 0.1f, 0);

                    _isBouncing = true;

                    _pMove.Server_QuickMoveReset();

                    _pMove.Init_Jump(_initBounceJumpForce + 1, 0f, _pMove._baseGravityMultiplier);

                    // The forward push follows _pMove._viewVector's forward rather than this
                    // transform's: a force of 10 adds 10 units along that view.
                    Vector3 _jumpDir = _pMove._viewVector.transform.forward * _initBounceJumpForwardForce;

                    _pMove.CmdProvideVelocity(_pMove._playerController.velocity);
                    _pMove.CmdProcessMidAirMovement(_jumpDir);

                    // With _initBounceJumpGravityMod 1.5, the lambda sets _jumpMods.y to -2.5.
                    _pMove._jumpGravityModAction = () =>
                    {
                        _pMove._jumpMods = new Vector3(0, -1 - _initBounceJumpGravityMod, 0);
                    };

                    _pMove._isGrounded = false;
                    _pMove._isGravityApplied = false;
                    _pMove._disableForceGroundCheck = true;
                    _pMove._airControlTimerActive = false;

                    // Zeroing the jumps blocks extra jumps until Init_BounceFunction resets them.
                    _pMove._maxJumps = 0;

                    _pMove.Cmd_ModifyPlayerModel(new Vector3(-12, 0, 0));
                    StartCoroutine(Init_BounceFunction());
                }
            }
        }
    }
    public IEnumerator Init_BounceFunction()
    {
        yield return new WaitForSeconds(1.5f);

        // Restores 3 minus _maximumJumpsModifier, so a modifier of 1 leaves 2 jumps.
        _pMove._maxJumps = 3 - _pCasting._maximumJumpsModifier;
        _isBouncing = false;
        _hitwallCooldownBuffer = 0;

        _pMove._airControlTimerActive = true;
    }
}
