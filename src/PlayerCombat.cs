/*
 * Runs a player's melee, ranged, blocking, charge and weapon-swap behaviour over Mirror
 * networking. The owning client reads input in Update and turns it into Commands. The server sets
 * the synced flags for sheath state, block state and which hand is wielded, and opens or closes
 * hitboxes. ClientRpc calls replay interruptions and charge effects on every client. Every
 * instance rebuilds its wielded weapon each frame from the PlayerEquipment slot dictionary, so
 * equipping and hand swaps take effect through that dictionary and the synced alternate-hand flag.
 * Many float fields are countdown buffers: Update drains them by frame time, and other methods arm
 * them with fixed values to gate the next action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class PlayerCombat : NetworkBehaviour
{
    /// <summary>
    /// Sibling components of the same player. None is assigned in this class, and the handlers
    /// dereference them without null checks.
    /// </summary>
    public Player _player;
    public PlayerMove _pMove;
    public PlayerInventory _pInventory;
    public PlayerCasting _pCasting;
    public PlayerEquipment _pEquipment;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;
    public PlayerStats _pStats;
    public StatusEntity _statusEntity;

    /// <summary>
    /// Owned by the server. Clients change it only through Cmd_SheatheWeapon, and
    /// OnWeaponSheatheChange runs when a new value arrives.
    /// </summary>
    [Header("Weapon Sheathing")][SyncVar(hook = "OnWeaponSheatheChange")]
    public WeaponSheatheCondition _currentSheathCondition;
    /// <summary>
    /// While _commandBuffer is set, _commandBufferTimer is the window in which a buffered sheathe
    /// command may still fire. It drains at half frame time, so the 0.3 set in Awake lasts 0.6 s.
    /// _quickSwapBufferTimer is the cooldown between quick swaps.
    /// </summary>
    [SerializeField]
    public float _commandBufferTimer, _quickSwapBufferTimer;
    /// <summary>
    /// _currentCommandTimer is the delay before a buffered command fires and drains at full frame
    /// time. _switchWeaponBuffer is only read in this class, as a gate on jumps, swaps, buffered
    /// commands and charging.
    /// </summary>
    public float _switchWeaponBuffer, _currentCommandTimer;
    public bool _commandBuffer;

    [Header("Player Combat Params")]
    public ScriptableWeaponType _currentScriptableWeaponType;
    public ScriptableWeaponType _unarmedScriptableWeaponType;
    /// <summary>
    /// Combat params of the current weapon type, refreshed every frame by Handle_EquippedWeaponry.
    /// Its _staminaCost gates starting a block and filling a charge.
    /// </summary>
    public WeaponTypeCombatParams _setWepTypeCombatParams;

    [Space]
    public int _currentSwingState;
    public float _lastClickedTime, _focusWindowBuffer, _lockControlBuffer, _attackControlBuffer;
    public float _currentAttackConditionBuffer;
    public int _maxSwingState;

    [Header("Equipped Weaponry")]
    public ScriptableWeapon _equippedWeapon;
    public ScriptableShield _equippedShield;
    /// <summary>
    /// True when the LH slot's weapon is the one in hand. Only the server's value spreads;
    /// Cmd_QuickSwapWeapon flips it, and an interruption clears it when the weapon has no alternate
    /// type.
    /// </summary>
    [SyncVar]
    public bool _isUsingAltWeapon;
    /// <summary>
    /// _isUnarmed is recomputed every frame as having no wielded weapon.
    /// </summary>
    public bool _isDisarmed, _isUnarmed;
    /// <summary>
    /// Copies of the RH, LH and Shield entries of PlayerEquipment._equips, overwritten every frame
    /// by Handle_EquippedWeaponry.
    /// </summary>
    [Space][HideInInspector]
    public EquipData _foundWeaponEquip;
    [HideInInspector]
    public EquipData _foundAltWeaponEquip;
    [HideInInspector]
    public EquipData _foundShieldEquip;

    [Header("Hitbox Params")]
    [SyncVar]
    public DamageType _damageTypeOverride;
    [SyncVar]
    public bool _useDamageTypeOverride;
    [Space]
    public BoxCollider _meleeHitBox;
    public BoxCollider _meleeJumpHitBox, _meleeJumpLandHitBox, _meleeChargeHitBox;
    [Space]
    public CombatCollider _meleeDamageCollider;
    public CombatCollider _meleeJumpDamageCollider, _meleeJumpLandDamageCollider, _meleeChargeCollider;

    [Header("Ranged Weapon Params")]
    public Transform _rangeWeaponBulletPos;

    [Header("Jump Attacking")]
    public Transform _airAttackCastPos;
    public bool _allowComboResetBuffer;
    public float _attackSwingCooldown, _maxComboResetBuffer, _currentComboResetBuffer, _currentAttackCommandBuffer, _airAttackLock;
    public bool _isAirAttacked, _localAirAttackInput, _detectGroundFromAirAttack;
    public float _jumpAttackBuffer;

    [Header("Charge Attacking")]
    public float _maxChargeInputBuffer;
    public float _chargeAttackCooldown;
    public bool _isChargingWeapon;
    public float _currentChargeBuffer;
    public int _currentChargeInterval, _maxChargeInterval;

    [Header("Blocking")]
    [SyncVar(hook = "OnBlockingChange")]
    public bool _isBlocking;
    [SyncVar]
    public bool _inParryWindow;
    public bool _localBlockingInput;
    /// <summary>
    /// _blockControlBuffer keeps block toggles at least 0.25 s apart. The server fills
    /// _staminaReductionRate and _parryChanceModifier in Cmd_ReloadCurrentWeaponBlockData.
    /// </summary>
    public float _blockControlBuffer, _attackBlockBuffer, _jumpAttackBlockBuffer, _parryChanceBuffer, _parryChanceModifier, _staminaReductionRate;

    /// <summary>
    /// _weaponSwapQueued marks a swap waiting for the weapon to finish sheathing.
    /// _withinAttackQueue marks an attack in progress: while it is set, entering a block keeps the
    /// combo and a dropped block does not unsheathe.
    /// </summary>
    public bool _weaponSwapQueued, _withinAttackQueue;

    [Header("Targeting / Aim")]
    public Transform _projectileAim;
    public SphereCollider _maxAttackRange;

    [Header("Skill Modifiers")]
    public bool _bulwarkFuncEnabled;
    public float _lifeTapModifier = 1;
    public int _lifeTapDivideMaxHealth;
    public string[] _projLargeDetection;

    [Header("Spirit / Healing Buffer")]
    public GameObject _spiritDrone;
    public float _healingBufferClock;
    public bool _healingBufferCheck;

    

    #region Attack/Weapon Util

    /// <summary>
    /// Only the owned player reacts. Losing focus while an alternate-type weapon is in hand starts
    /// a quick swap directly, skipping the input checks of the swap-key handler.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (!_player.isOwned)
        {
            return;
        }

        if (!focus && _equippedWeapon != null && _equippedWeapon._useAltWeaponType && !_isUnarmed)
        {
            Init_QuickSwapWeapon();
        }
    }


    /// <summary>
    /// _currentScriptableWeaponType must already be assigned here, or this throws before the first
    /// Update. The command window starts at the same 0.3 that Init_QuickSwapWeapon arms.
    /// </summary>
    public void Awake()
    {
        _setWepTypeCombatParams = _currentScriptableWeaponType._wepTypeCombatParams;
        _lastClickedTime = Time.time;
        _commandBufferTimer = 0.3f;
    }

    public void Update()
    {
        // Runs on every instance, so remote players' hands and weapon types follow the synced
        // equipment too. Everything after the check handles input for the local player only.
        Handle_EquippedWeaponry();

        if (!isLocalPlayer)
        {
            return;
        }

        _lastClickedTime += Time.deltaTime;

        // the swap key swaps the main and alternate weapons, sheathing the one put away
        Client_Handle_QuickSwapWeaponControl();
        Client_Handle_WeaponSheatheControl();

        // Block/Parry Curretn Duration ; if stam reduces over time  & on interrupt of hitbox
        if (_jumpAttackBlockBuffer > 0)
        {
            _jumpAttackBlockBuffer -= Time.deltaTime;
        }

        // Handles Melee & Jump Attack Buffer
        if (_jumpAttackBuffer > 0)
        {
            _jumpAttackBuffer -= Time.deltaTime;
        }


        // Handles Block Input Buffer
        if (_blockControlBuffer > 0)
        {
            _blockControlBuffer -= Time.deltaTime;
        }


        // Handles Attack Input Buffer
        if (_attackBlockBuffer > 0)
        {
            _attackBlockBuffer -= Time.deltaTime;
        }



        // Handles Parry Input Buffer
        if (_parryChanceBuffer > 0)
        {
            _parryChanceBuffer -= Time.deltaTime;
        }

        // Handles jump attack input
        if (_jumpAttackBuffer > 0)
        {
            _jumpAttackBuffer -= Time.deltaTime;
        }


        // A jump press first tries a jump attack. If CanJumpAttack allows it, the attack replaces
        // the jump and the rest of this frame's attack and block input is skipped.
        if (_pMove.JumpInput() && _jumpAttackBuffer <= 0 && _switchWeaponBuffer <= 0 &&
            CanJumpAttack())
        {
            Init_Attack();
            return;
        }


        // Otherwise a press while not jumping starts a normal jump. Setting _jumpAttackBuffer to
        // 0.5 shuts both jump branches until that buffer drains.
        if (_pMove.JumpInput() && _jumpAttackBuffer <= 0 && _switchWeaponBuffer <= 0 &&
            CanDetectGroundFromJump())
        {
            CameraFunction._current.Handle_FreezeCamRotation(false, _jumpAttackBuffer, false);
            _pVisual._visualAnimator.SetTrigger("_jumpTrig");
            _pVisual._visualAnimator.SetTrigger("_forceRefreshLocomotion");
            _pMove.JumpPress();
            _jumpAttackBuffer = 0.5f;
        }


        // Attack Handling
        if (_pMove.AttackInput())
        {
            // Init_Attack may still refuse the press because of the animator state or casting.
            Init_Attack();
        }

        // Block input toggles the block. The unarmed case, and weapons whose block equip type is
        // NONE, ignore it.
        if (_pMove.BlockInput())
        {
            if (_equippedWeapon == null || _equippedWeapon._blockEquipType == ScriptableWeapon.BlockEquipType.NONE)
            {
                return;
            }

            // Because && binds tighter than ||, this reads as follows. A block starts when the
            // 0.25 s buffer has drained, CanBlock allows it and stamina covers the type's cost. An
            // existing block ends as soon as the buffer has drained. Example: with _staminaCost 10
            // and 8 stamina a block cannot start, but a running one can still be dropped.
            if (!_isBlocking && _blockControlBuffer <= 0 && _player._pMove.CanBlock() && _statusEntity._currentStamina >= _setWepTypeCombatParams._staminaCost ||
                _isBlocking && _blockControlBuffer <= 0)
            {
                if (!_isBlocking)
                {
                    // Starting a block sheathes an unsheathed weapon. Outside an attack queue it
                    // also clears pending attack triggers and the combo, and sets the movement
                    // reset buffer to 0.5 s, which the later auto-unsheathe waits on.
                    if (_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
                    {
                        Cmd_SheatheWeapon(WeaponSheatheCondition.SHEATHED);
                    }

                    if (!_withinAttackQueue)
                    {
                        _pVisual.Reset_AttackTriggers();
                        _currentSwingState = 0;
                        _pMove._attackAndBlockInputResetBuffer = 0.5f;
                    }
                }

                _blockControlBuffer = 0.25f;
                // The animator shows the requested state locally before the server confirms it.
                _pVisual._visualAnimator.SetBool("isBlocking", !_isBlocking);
                // read before the command: a client's synced value changes only later, the host's at once
                bool _isEnteringBlock = !_isBlocking;
                Cmd_ApplyBlockCondition(!_isBlocking);

                if (_isEnteringBlock)
                {

                    _pVisual._visualAnimator.SetInteger("_blockingParryEntry", 0);
                }
            }
            else
            {
                // Reached when a block press cannot toggle now, for instance while the 0.25 s
                // buffer runs or stamina is short.
                _localBlockingInput = false;

                // The branch above already took any block whose buffer had drained. So this drops
                // a block that CanBlock no longer allows, even while the buffer is still running.
                if (_isBlocking && _blockControlBuffer <= 0 || !_player._pMove.CanBlock() &&
                    _isBlocking)
                {
                    _blockControlBuffer = 0.25f;
                    _pVisual._visualAnimator.SetBool("isBlocking", !_isBlocking);
                    Cmd_ApplyBlockCondition(!_isBlocking);

                    // After such a drop the weapon is unsheathed again only when no charge, attack
                    // queue, attack buffer or attack/block reset buffer is pending.
                    if (!_isChargingWeapon && _pMove._attackAndBlockInputResetBuffer <= 0 &&
                        !_withinAttackQueue && _attackControlBuffer <= 0)
                    {
                        Cmd_SheatheWeapon(WeaponSheatheCondition.UNSHEATHED);
                    }
                }
            }
        }
    }

    #endregion /Player Combat

    #region Weaponry & Combat Initialization

    /// <summary>
    /// With &amp;&amp; binding first, this is false when there is no weapon, or when the weapon is
    /// sheathed during a block with no swap queued. A queued swap lets the sheathe toggle run even
    /// while blocking.
    /// </summary>
    public bool CanUnsheathWeapon()
    {
        if (_currentSheathCondition == WeaponSheatheCondition.SHEATHED && _isBlocking &&
            !_weaponSwapQueued || _equippedWeapon == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The slot keys RH, LH and Shield match the strings that PlayerEquipment.Get_EquipSlotKey
    /// produces. An entry whose _scriptableEquip is not a ScriptableWeapon, such as the empty entry
    /// a vanity-only piece creates, leaves the player unarmed, and the unarmed type's params apply.
    /// </summary>
    public void Handle_EquippedWeaponry()
    {
        // The weapon in hand, the main or the alternate one (none is unarmed), its type's combat params, and the shield.
        _foundWeaponEquip = _pEquipment._equips.TryGetValue("RH", out EquipData _mainEquip) ? _mainEquip : null;
        _foundAltWeaponEquip = _pEquipment._equips.TryGetValue("LH", out EquipData _altEquip) ? _altEquip : null;
        _foundShieldEquip = _pEquipment._equips.TryGetValue("Shield", out EquipData _shieldEquip) ? _shieldEquip : null;
        _equippedShield = _foundShieldEquip == null ? null : _foundShieldEquip._scriptableEquip as ScriptableShield;
        EquipData _wieldedEquip = _isUsingAltWeapon ? _foundAltWeaponEquip : _foundWeaponEquip;
        _equippedWeapon = _wieldedEquip == null ? null : _wieldedEquip._scriptableEquip as ScriptableWeapon;
        _isUnarmed = _equippedWeapon == null;
        ScriptableWeaponType _heldWeaponType = _isUnarmed ? _unarmedScriptableWeaponType : _equippedWeapon.weaponType;
        // the passive skills follow the weapon in hand
        if (_heldWeaponType != _currentScriptableWeaponType && isLocalPlayer)
            _pCasting.Init_QuerySkillStructs();
        _currentScriptableWeaponType = _heldWeaponType;
        _setWepTypeCombatParams = _currentScriptableWeaponType._wepTypeCombatParams;

        // For the local player, this compares the wielded item's equip-type string with the slot
        // keys. When it equals the hand's key, or names a key missing from the dictionary, it
        // sends Cmd_QueryEquipChange_VanityCheck for that key. Update calls this every frame, so
        // the command repeats on every frame the test holds.
        if (isLocalPlayer &&
            (_equippedWeapon != null) && (!_isUsingAltWeapon && _foundWeaponEquip != null ||
                                          _isUsingAltWeapon && _foundAltWeaponEquip != null ||
                                          _foundShieldEquip != null))
        {
            // Handles Normal Weaponry Equips
            if (_foundShieldEquip == null)
            {
                if (!_isUsingAltWeapon && _foundWeaponEquip._scriptableEquip != null)
                {
                    if (!_pEquipment._equips.ContainsKey(_foundWeaponEquip._scriptableEquip._equipType.ToString()) ||
                        _foundWeaponEquip._scriptableEquip._equipType.ToString() == "RH")
                    {
                        _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundWeaponEquip._scriptableEquip._equipType.ToString());
                        return;
                    }
                }
                else if (_isUsingAltWeapon)
                {
                    if (!_pEquipment._equips.ContainsKey(_foundAltWeaponEquip._scriptableEquip._equipType.ToString()) ||
                        _foundAltWeaponEquip._scriptableEquip._equipType.ToString() == "LH")
                    {
                        _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundAltWeaponEquip._scriptableEquip._equipType.ToString());
                    }
                }
            }
            // Shield
            else
            {
                // With a shield equipped, the shield's entry is checked instead of the weapon's,
                // against the LH key.
                if (!_pEquipment._equips.ContainsKey(_foundShieldEquip._scriptableEquip._equipType.ToString()) ||
                    _foundShieldEquip._scriptableEquip._equipType.ToString() == "LH")
                {
                    _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundShieldEquip._scriptableEquip._equipType.ToString());
                }
            }
        }
    }

    #endregion

    #region Server-End Combat Calls

    /// <summary>
    /// Server only. When no weapon is wielded, each of the four damage colliders still marked
    /// enabled is switched off together with its BoxCollider. With a weapon in hand it changes
    /// nothing.
    /// </summary>
    [ServerCallback]
    public void Server_HitBoxConditions()
    {
        {
            if (_equippedWeapon == null)
            {
                if (_meleeDamageCollider._enabled)
                {
                    _meleeDamageCollider._enabled = false;
                    _meleeHitBox.enabled = false;
                }

                if (_meleeJumpDamageCollider._enabled)
                {
                    _meleeJumpDamageCollider._enabled = false;
                    _meleeJumpHitBox.enabled = false;
                }

                if (_meleeJumpLandDamageCollider._enabled)
                {
                    _meleeJumpLandDamageCollider._enabled = false;
                    _meleeJumpLandHitBox.enabled = false;
                }

                if (_meleeChargeCollider._enabled)
                {
                    _meleeChargeCollider._enabled = false;
                    _meleeChargeHitBox.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Grouped by precedence, this closes the main melee hitbox in two cases: its BoxCollider is
    /// enabled, whatever the weapon; or its damage collider is enabled and the weapon is absent or
    /// melee-animated. The jump, landing and charge hitboxes are left alone.
    /// </summary>
    [Command]
    public void Cmd_ResetHitboxes()
    {
        if ((_equippedWeapon == null ||
             _equippedWeapon != null && _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE)
            && _meleeDamageCollider._enabled || _meleeHitBox.enabled)
        {
            _meleeDamageCollider._enabled = false;
            _meleeHitBox.enabled = false;
        }
    }

    /// <summary>
    /// Deactivates the GameObjects of all four hitboxes, not just their components.
    /// Cmd_SheatheWeapon and Cmd_ApplyBlockCondition both run it, so a swing still open is cut off
    /// by either change.
    /// </summary>
    [ServerCallback]
    public void Server_DisableHitboxObjects()
    {
        _meleeHitBox.gameObject.SetActive(false);
        _meleeJumpHitBox.gameObject.SetActive(false);
        _meleeJumpLandHitBox.gameObject.SetActive(false);
        _meleeChargeHitBox.gameObject.SetActive(false);
    }

    #endregion

    #region New Quick Swap Weapon

    /// <summary>
    /// Marks the attack locally and arms the attack-control and attack-block buffers. The server
    /// receives the same duration and uses it for the melee hitbox. Example: Init_Attack passes
    /// _pMove._atkAndSwitchBuffer, so with 0.4 the server hands 0.4 to Open_ForTime.
    /// </summary>
    [ClientCallback]
    public void Client_InitAttackAction(float _buffer)
    {
        _withinAttackQueue = true;
        _attackControlBuffer = _buffer;
        _attackBlockBuffer = _buffer;
        Cmd_InitAttackAction(_buffer);
    }

    // The attack on the server: a ranged weapon shoots its projectile, any other swing opens the melee hitbox for the
    // swing's time.
    [Command]
    public void Cmd_InitAttackAction(float _buffer)
    {
        // Ranged shots fired from here always use entry 0 of the weapon's projectile set.
        if (_equippedWeapon != null && _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.RANGED)
            Init_ShootProjectile(0);
        else
            StartCoroutine(_meleeDamageCollider.Open_ForTime(_buffer));
    }


    /// <summary>
    /// Consumes a buffered command only while unarmed, by running the quick-swap control and then
    /// an attack with the current _attackControlBuffer. While armed with a live buffered command it
    /// returns before the timer code, so the window does not drain here. Otherwise
    /// _commandBufferTimer drains at half frame time, so 0.3 lasts 0.6 s, and the buffer is dropped
    /// once it runs out.
    /// </summary>
    [ClientCallback]
    public void Client_BufferingParams()
    {
        if (_commandBuffer && _commandBufferTimer > 0 && _currentCommandTimer <= 0)
        {
            if (_isUnarmed && _switchWeaponBuffer <= 0)
            {
                _commandBuffer = false;
                Client_Handle_QuickSwapWeaponControl();
                Client_InitAttackAction(_attackControlBuffer);
                _focusWindowBuffer = 0;
            }
            else
            {
                return;
            }
        }

        _commandBufferTimer -= Time.deltaTime / 2;
        if (_commandBufferTimer <= 0)
        {
            _commandBuffer = false;
        }
    }

    #endregion

    #region Old Quick Swap Weapon

    /// <summary>
    /// Local swap-key handler, called each frame from Update. The swap cooldown drains only on
    /// frames that pass the first guard, so blocking, charging or a running _switchWeaponBuffer
    /// pauses it.
    /// </summary>
    [ClientCallback]
    public void Client_Handle_QuickSwapWeaponControl()
    {
        // an empty alternate hand swaps back to the main weapon
        if (_equippedWeapon == null && !_isUsingAltWeapon || _equippedWeapon != null && _equippedWeapon._useAltWeaponType == false ||
            _switchWeaponBuffer > 0 || _isChargingWeapon || _isBlocking)
        {
            return;
        }

        _quickSwapBufferTimer -= Time.deltaTime;

        if (!CanQuickSwapWeapon(_pMove.SwitchWeaponInput()))
        {
            return;
        }

        // CanQuickSwapWeapon(false) is always false, so a swap needs the swap input, a drained
        // cooldown, and no buffered command or queued swap. Each swap re-arms the cooldown at 0.99
        // s.
        if (_pMove.SwitchWeaponInput() && _quickSwapBufferTimer <= 0 || CanQuickSwapWeapon(false) &&
            _quickSwapBufferTimer <= 0 && !_weaponSwapQueued)
        {
            _quickSwapBufferTimer = 0.99f;
            Init_QuickSwapWeapon();
        }
    }

    /// <summary>
    /// True only when input is given and neither a buffered command nor a queued swap is pending.
    /// The _withinAttackQueue clause is already covered by the plain !_hasInput test.
    /// </summary>
    public bool CanQuickSwapWeapon(bool _hasInput)
    {
        if (!_hasInput && _withinAttackQueue || !_hasInput ||
            _commandBuffer || _weaponSwapQueued)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Weapon markers are cleared before any guard, so even a refused swap clears them. An already
    /// queued swap, or a call on a non-local instance, restarts Queue_WeaponSwap. Otherwise an
    /// unsheathed weapon only arms the command buffer, using _switchWeaponCommandBuffer as the
    /// delay and 0.3 as the window. A sheathed weapon swaps hands at once through the server.
    /// </summary>
    [ClientCallback]
    public void Init_QuickSwapWeapon()
    {
        _pVisual.Clear_WeaponMarkers();

        if (_switchWeaponBuffer > 0)
        {
            return;
        }

        if (_weaponSwapQueued || !isLocalPlayer)
        {
            // Stopping by name before starting by name keeps at most one Queue_WeaponSwap running,
            // since Unity stops string-started coroutines by that string.
            StopCoroutine("Queue_WeaponSwap");
            StartCoroutine("Queue_WeaponSwap");
            return;
        }

        if (_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
        {
            _currentCommandTimer = _pMove._switchWeaponCommandBuffer;
            _commandBufferTimer = 0.3f;
            _commandBuffer = true;
        }
        else
        {
            Cmd_QuickSwapWeapon();
        }
    }

    /// <summary>
    /// Sheathes if needed, then waits frame by frame until the synced state reads SHEATHED; on a
    /// remote client that needs the server's update to arrive. Then it asks the server to swap. If
    /// the sheathe never lands, the coroutine keeps waiting and _weaponSwapQueued stays set.
    /// </summary>
    public IEnumerator Queue_WeaponSwap()
    {
        _weaponSwapQueued = true;
        if (_currentSheathCondition != WeaponSheatheCondition.SHEATHED)
        {
            _currentAttackConditionBuffer = 0.95f;
            Cmd_SheatheWeapon(WeaponSheatheCondition.SHEATHED);
        }

        while (_currentSheathCondition != WeaponSheatheCondition.SHEATHED)
        {
            yield return null;
        }

        Cmd_QuickSwapWeapon();
    }

    /// <summary>
    /// Flipping the synced _isUsingAltWeapon is what makes each instance's Handle_EquippedWeaponry
    /// pick the other hand. _weaponSwapQueued is a plain field, so this clears only the server's
    /// copy. isLocalPlayer is true here only when the server is also this player, and only then
    /// does the automatic unsheathe follow.
    /// </summary>
    [Command]
    public void Cmd_QuickSwapWeapon()
    {
        _isUsingAltWeapon = !_isUsingAltWeapon;
        _weaponSwapQueued = false;
        if (isLocalPlayer)
        {
            Cmd_SheatheWeapon(WeaponSheatheCondition.UNSHEATHED);
        }
    }

    /// <summary>
    /// The server sets the synced state and closes all hitboxes; clients see the change through
    /// OnWeaponSheatheChange.
    /// </summary>
    [Command]
    public void Cmd_SheatheWeapon(WeaponSheatheCondition _sheatheType)
    {
        _currentSheathCondition = _sheatheType;
        Server_DisableHitboxObjects();
    }

    /// <summary>
    /// Only sheathing with a weapon in hand hides the trails. Unsheathing, or a change with no
    /// weapon, leaves them as they are.
    /// </summary>
    public void OnWeaponSheatheChange(WeaponSheatheCondition _oldValue, WeaponSheatheCondition _newValue)
    {
        if (_newValue == WeaponSheatheCondition.SHEATHED && _equippedWeapon != null)
        {
            if (_pVisual._rightTrail.activeInHierarchy)
            {
                _pVisual._rightTrail.SetActive(false);
            }

            if (_pVisual._leftTrail.activeInHierarchy)
            {
                _pVisual._leftTrail.SetActive(false);
            }
        }
    }

    #endregion

    #region Sheathe/Unsheathe Weapons

    /// <summary>
    /// Shares the swap key with Client_Handle_QuickSwapWeaponControl, which Update runs just before
    /// it. A press toggles sheathing. The exception is a sheathed weapon with a swap queued: there
    /// it sets the attack-condition buffer to 0.95 and restarts the Queue_WeaponSheatheCondition
    /// coroutine by name.
    /// </summary>
    [ClientCallback]
    public void Client_Handle_WeaponSheatheControl()
    {
        if (_pMove.SwitchWeaponInput() && CanUnsheathWeapon() &&
            _equippedWeapon != null)
        {
            {
                // Sheathed & Weapon Queued
                if (_currentSheathCondition == WeaponSheatheCondition.SHEATHED && _weaponSwapQueued == true)
                {
                    _currentAttackConditionBuffer = 0.95f;
                    StopCoroutine("Queue_WeaponSheatheCondition");
                    StartCoroutine("Queue_WeaponSheatheCondition");
                }
                // Default
                else
                {
                    if (_equippedWeapon)
                    {
                        Cmd_SheatheWeapon(_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED
                            ? WeaponSheatheCondition.SHEATHED
                            : WeaponSheatheCondition.UNSHEATHED);
                    }
                }
            }
        }

        // Commands
        if (_commandBuffer && _commandBufferTimer > 0 && _currentCommandTimer <= 0)
        {
            _commandBuffer = false;
            Cmd_SheatheWeapon(_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED
                ? WeaponSheatheCondition.SHEATHED
                : WeaponSheatheCondition.UNSHEATHED);
            _focusWindowBuffer = 0;
        }

        _currentCommandTimer -= Time.deltaTime;
        _commandBufferTimer -= Time.deltaTime / 2;
        if (_commandBufferTimer <= 0)
        {
            _commandBuffer = false;
        }
    }

    /// <summary>
    /// Resets combat on the server, then replays the interruption on every client through the Rpc.
    /// Clearing the attack triggers and combo here happens only when the server is also this
    /// player.
    /// </summary>
    [Command]
    public void Cmd_InterruptCombat(bool _resetAnimation)
    {
        Server_InterruptCombat(_resetAnimation);
        Rpc_InterruptCombat(_resetAnimation);
        if (isLocalPlayer)
        {
            _pVisual.Reset_AttackTriggers();
            _currentSwingState = 0;
        }
    }

    /// <summary>
    /// Server half of an interruption. It clears the attack, block and charge state; because
    /// _isBlocking is synced, dropping it here ends the block on every client. The alternate hand
    /// is kept only when the current weapon has an alternate type. A forced jump interrupt also
    /// stops the combo reset and clears the attack-block buffer.
    /// </summary>
    [ServerCallback]
    public void Server_InterruptCombat(bool _resetAnimation)
    {
        _withinAttackQueue = false;

        if (_equippedWeapon == null || _equippedWeapon._useAltWeaponType == false)
        {
            _isUsingAltWeapon = false;
        }

        _isBlocking = false;
        _isChargingWeapon = false;
        _attackSwingCooldown = 0;
        _currentChargeInterval = 0;

        if (_pMove._forceJumpInterrupt)
        {
            _allowComboResetBuffer = false;
            _attackBlockBuffer = 0;
        }
    }

    [ClientRpc]
    public void Rpc_InterruptCombat(bool _resetAnimation)
    {
        Init_CombatInterruption(_resetAnimation);
    }

    /// <summary>
    /// Client half of an interruption. It does the optional animation reset, applies the same
    /// alternate-hand rule as the server with the weapon side updated visually, then requests an
    /// unsheathe.
    /// </summary>
    public void Init_CombatInterruption(bool _resetAnimation)
    {
        if (_resetAnimation)
        {
            CombatInterrupt();
        }

        if (_equippedWeapon == null || _equippedWeapon._useAltWeaponType == false)
        {
            _isUsingAltWeapon = false;
            _pVisual.Set_WeaponEquipSide(_isUsingAltWeapon);
        }

        Cmd_SheatheWeapon(WeaponSheatheCondition.UNSHEATHED);
    }

    /// <summary>
    /// Steps the combo back by one, never below 0; for example, swing state 2 becomes 1. A running
    /// charge gets Init_WeaponTrail called with false and then true before both trails are hidden.
    /// It also sets the movement code's forced jump interrupt.
    /// </summary>
    public void CombatInterrupt()
    {
        if (_isChargingWeapon)
        {
            _pVisual.Init_WeaponTrail(false);
            _pVisual.Init_WeaponTrail(true);
        }

        if (_currentSwingState > 0)
        {
            _currentSwingState--;
        }

        _withinAttackQueue = false;
        _pMove._forceJumpInterrupt = true;
        _lockControlBuffer = 0;
        _isChargingWeapon = false;

        _chargeAttackCooldown = 0;

        _pVisual._rightTrail.SetActive(false);
        _pVisual._leftTrail.SetActive(false);
    }

    /// <summary>
    /// Per-frame charge-attack handler. Weapons that cannot charge, and the unarmed case, cancel
    /// any charge and trail and return at once. While attack input is held and stamina covers the
    /// cost, _currentChargeBuffer grows by frame time up to _pMove._atkAndSwitchBuffer; with 0.5,
    /// that takes about 0.5 s. Letting go early cancels and sheathes, while letting go at full or
    /// running short of stamina releases the charge.
    /// </summary>
    [ClientCallback]
    public void Client_Handle_CombatControl()
    {
        // Charge Weapon Combat System
        if (_equippedWeapon == null ||
            (_equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon.weaponType._weaponType == ScriptableWeaponType.WeaponType.MELEE &&
             _equippedWeapon.weaponType._meleeEquipType != ScriptableWeaponType.MeleeEquipType.STRAIGHTSWORD ||
             _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon.weaponType._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
             !_setWepTypeCombatParams._allowChargeAttack))
        {
            _isChargingWeapon = false;

            _pVisual._rightTrail.SetActive(false);
            _pVisual._leftTrail.SetActive(false);
            _pVisual._isTrailEnabled = false;
            StopCoroutine("Init_AttackQueue");
            return;
        }


        if (_equippedWeapon != null &&
            (_equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon.weaponType._weaponType == ScriptableWeaponType.WeaponType.MELEE &&
             _equippedWeapon.weaponType._meleeEquipType == ScriptableWeaponType.MeleeEquipType.STRAIGHTSWORD ||
             _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon.weaponType._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
             _setWepTypeCombatParams._allowChargeAttack) &&
            _pMove.AttackInput())
        {
            // The last clause repeats the ranged-charge case of the test above. So those weapons
            // stop here, and only straightswords go on to charge.
            if (_isBlocking || _weaponSwapQueued || _switchWeaponBuffer > 0 || _currentSheathCondition == WeaponSheatheCondition.SHEATHED ||
                _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
                _equippedWeapon.weaponType._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
                _setWepTypeCombatParams._allowChargeAttack)
            {
                _isChargingWeapon = false;

                _pVisual._rightTrail.SetActive(false);
                _pVisual._leftTrail.SetActive(false);
                _pVisual._isTrailEnabled = false;
                StopCoroutine("Init_AttackQueue");
                return;
            }

            float _chargeBuff = _pMove._atkAndSwitchBuffer;
            // A block has already returned above, so this branch runs when the charge is full. A
            // still-playing effect is stopped, the combo is set to 1 and the attack queue is
            // cleared; the release follows if stamina covers the cost.
            if (_currentChargeBuffer >= _chargeBuff || _isBlocking)
            {
                _isChargingWeapon = false;
                if (_pVisual._chargeVisual.isPlaying)
                {
                    _pVisual._chargeVisual.Stop();

                    _currentSwingState = 1;
                    _withinAttackQueue = false;

                    _pVisual._leftTrail.SetActive(false);
                    _pVisual._rightTrail.SetActive(false);
                    _pVisual._isTrailEnabled = false;
                    StopCoroutine("Init_AttackQueue");
                }

                if (_currentChargeBuffer >= _chargeBuff && _statusEntity._currentStamina >= _setWepTypeCombatParams._staminaCost)
                {
                    Release_WeaponCharge();
                }
            }

            // Below full, stamina short of the cost releases at once instead of filling further.
            // The effect starts on all clients only if it is not already playing locally.
            if (_currentChargeBuffer < _chargeBuff)
            {
                _isChargingWeapon = true;

                if (_statusEntity._currentStamina >= _setWepTypeCombatParams._staminaCost)
                {
                    _currentChargeBuffer += Time.deltaTime;
                }
                else
                {
                    Release_WeaponCharge();
                }

                if (!_pVisual._chargeVisual.isPlaying)
                {
                    Cmd_WeaponChargeDisplay(1);
                }
            }
        }
        else
        {
            // No attack input this frame. A running charge releases if it is full or a block is
            // on. Otherwise it is abandoned: the effect stops, the Sheath or Unsheath animator
            // integer is zeroed, the weapon is sheathed and walking slows for 0.45 s.
            if (_isChargingWeapon == true)
            {
                if (_currentChargeBuffer >= _pMove._atkAndSwitchBuffer || _isBlocking)
                {
                    Release_WeaponCharge();
                }
                else
                {
                    _isChargingWeapon = false;
                    Cmd_WeaponChargeDisplay(0);
                    _pVisual._rightTrail.SetActive(false);
                    _pVisual._leftTrail.SetActive(false);
                    _pVisual._isTrailEnabled = false;
                    _pVisual._visualAnimator.SetInteger(_player._pCombat._currentSheathCondition == WeaponSheatheCondition.SHEATHED
                        ? "Sheath"
                        : "Unsheath", 0);

                    Cmd_SheatheWeapon(WeaponSheatheCondition.SHEATHED);
                    _pMove._walkSlow = true;
                    _pMove._walkSlowBuffer = 0.45f;

                    _attackControlBuffer = 0;
                    _withinAttackQueue = false;
                }
            }
            else
            {
                // With no charge running, the fill is emptied only while neither the switch buffer
                // nor the swing-block condition holds; either one keeps it.
                if (_switchWeaponBuffer <= 0 &&
                    !_pMove._block_swingAttackCondition)
                {
                    _currentChargeBuffer = 0;
                }
            }
        }
    } // --- End of Combat Control

    /// <summary>
    /// Clears the attack queue at once and resets the combo one frame later.
    /// </summary>
    public IEnumerator Init_AttackQueue()
    {
        _withinAttackQueue = false;
        yield return null;
        _currentSwingState = 0;
    }

    #endregion / Weaponry & Combat Initialization

    #region Blocking

    public void OnBlockingChange(bool _oldBool, bool _newBool)
    {
    }

    [ServerCallback]
    public void Server_Handle_BlockCondition()
    {
        _localBlockingInput = false;
        _pVisual.Handle_BlockOrbEffects();
    }

    /// <summary>
    /// The server applies the requested block state and closes all hitboxes, so a swing cannot stay
    /// open across entering or leaving a block.
    /// </summary>
    [Command]
    public void Cmd_ApplyBlockCondition(bool _isTrue)
    {
        _isBlocking = _isTrue;
        Server_DisableHitboxObjects();
    }


    /// <summary>
    /// Fills server-side copies of the block stamina drain rate and the base parry modifier from
    /// the global stat logic. Neither field is synced.
    /// </summary>
    [Command]
    public void Cmd_ReloadCurrentWeaponBlockData()
    {
        _staminaReductionRate = GameManager._current._statLogics._blockStaminaReductionRate;
        _parryChanceModifier = GameManager._current._statLogics._baseParryChanceBuffer;
    }

    /// <summary>
    /// Runs on the owning client only. It plays the hit interruption, then asks the server to clear
    /// the block.
    /// </summary>
    [TargetRpc]
    public void Target_CancelBlock()
    {
        Init_Interrupt();
        _player._pCombat.Cmd_ApplyBlockCondition(false);
    }

    public void Spirit_CleanUp()
    {
        Destroy(_spiritDrone);
    }

    #endregion

    #region Jump Attacking

    /// <summary>
    /// True while not jumping; Update uses it to allow a fresh jump.
    /// </summary>
    public bool CanDetectGroundFromJump()
    {
        return !_pMove.IsJumping();
    }

    /// <summary>
    /// When JumpInput() reads true, as on the path from Update, the IsJumping clauses leave a true
    /// result only when the player is not jumping and CanMove() is false. The other conditions are
    /// that _jumpAttackReady is set, _isJumpInput is clear, no block is on and a weapon is in hand.
    /// </summary>
    [ClientCallback]
    public bool CanJumpAttack()
    {
        if (!_player._pMove._jumpAttackReady ||
            _player._pMove.CanMove() && !_player._pMove.IsJumping() || _player._pMove._isJumpInput ||
            _pMove.JumpInput() && _player._pMove.IsJumping() ||
             _player._pCombat._isBlocking ||
            _isBlocking ||
            _equippedWeapon == null)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Refuses the attack in three cases: layer 0 of the animator is settled in Resting, it is in
    /// any block or parry state, or a cast is running. A Resting state that is still transitioning
    /// does not refuse it. An accepted attack uses _pMove._atkAndSwitchBuffer as its duration.
    /// </summary>
    [ClientCallback]
    public void Init_Attack()
    {
        if (_pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("Resting") &&
            !_pVisual._visualAnimator.IsInTransition(0) ||
            _pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("Block") ||
            _pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("BlockTo") ||
            _pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("BlockReceiveHit") ||
            _pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("ParryComplete") ||
            _pVisual._visualAnimator.GetCurrentAnimatorStateInfo(0)
                .IsName("BlockETo") ||
            _player._pCasting._isCasting)
        {
            return;
        }

        Client_InitAttackAction(_pMove._atkAndSwitchBuffer);
    }


    /// <summary>
    /// Same jump start as the normal jump branch in Update, except it also clears the long-jump
    /// debug flag and does not arm _jumpAttackBuffer.
    /// </summary>
    [ClientCallback]
    public void Init_PlayerJump()
    {
        _player._pMove._debugLongJump = false;
        CameraFunction._current.Handle_FreezeCamRotation(false, _jumpAttackBuffer, false);
        _pVisual._visualAnimator.SetTrigger("_jumpTrig");
        _pVisual._visualAnimator.SetTrigger("_forceRefreshLocomotion");
        _pMove.JumpPress();
    }

    public IEnumerator Init_AirAttack()
    {
        yield return null;
    }

    /// <summary>
    /// Acts only while _isAirAttacked is false. It sets a 0.75 s swing cooldown, re-enables the
    /// combo reset and freezes camera rotation. It then eases PlaybackSpeed toward 0.2 with the
    /// special walk or 0.35 without, using Animator damping over 0.5 s.
    /// </summary>
    [ClientCallback]
    public void End_AirAttack()
    {
        if (!_isAirAttacked)
        {
            _localAirAttackInput = false;
            _isAirAttacked = false;
            _attackSwingCooldown = 0.75f;
            _currentComboResetBuffer = 0;

            _allowComboResetBuffer = true;
            _localAirAttackInput = false;
            CameraFunction._current.Handle_FreezeCamRotation(true, _jumpAttackBuffer, false);

            _pVisual._visualAnimator.SetFloat("PlaybackSpeed", _pMove._isUsingSpecialWalk == true ? 0.2f : 0.35f,
                0.5f, Time.deltaTime);
        }
    }

    #endregion

    #region Interruption

    /// <summary>
    /// Cancels queued runs, forward and long jumps and the forced jump interrupt, then plays the
    /// damage trigger with interrupt type 0.
    /// </summary>
    [ClientCallback]
    public void Init_Interrupt()
    {
        _player._pMove._isRunningQueued = false;
        _player._pMove._isJumpForward = false;
        _player._pMove._isLongJump = false;
        _player._pMove._forceJumpInterrupt = false;

        _pVisual._visualAnimator.SetTrigger("_damageTrig");
        _pVisual._visualAnimator.SetInteger("_interruptType", 0);
        _pVisual._visualAnimator.SetBool("_forceRefreshLocomotion", true);
    }

    #endregion

    #region Charge Weapon

    /// <summary>
    /// The Command relays the effect code to every client.
    /// </summary>
    [Command]
    public void Cmd_WeaponChargeDisplay(int _value)
    {
        Rpc_WeaponChargeDisplay(_value);
    }

    /// <summary>
    /// Effect codes: 1 restarts the charge effect; 2 stops it, hides both trails and clears it; any
    /// other value, such as the 0 sent by a cancelled charge, only stops it.
    /// </summary>
    [ClientRpc]
    public void Rpc_WeaponChargeDisplay(int _value)
    {
        _pVisual._chargeVisual.Stop();

        if (_value == 1) // Fast Startup
        {
            _pVisual._chargeVisual.Play();
        }
        else if (_value == 2) // Reset
        {
            _pVisual._rightTrail.SetActive(false);
            _pVisual._leftTrail.SetActive(false);
            _pVisual._chargeVisual.Clear();
        }
    }

    /// <summary>
    /// Plays the charged attack sound and trail locally and resets the effect on all clients. When
    /// stamina still covers the cost, it sets _currentChargeInterval to its maximum.
    /// _currentChargeBuffer stays full until Client_Handle_CombatControl empties it once input is
    /// gone.
    /// </summary>
    [ClientCallback]
    public void Release_WeaponCharge()
    {
        _pSound.Handle_AtkSfx((int)PlayerSound.WeaponAtkType.CHARGED);
        _pVisual.Init_WeaponTrail(true);
        Cmd_WeaponChargeDisplay(2);
        if (_statusEntity._currentStamina >= _setWepTypeCombatParams._staminaCost)
        {
            _currentChargeInterval = _maxChargeInterval;
        }
        _pVisual._chargeVisual.Stop();
        _isChargingWeapon = false;
    }

    /// <summary>
    /// Freezes camera rotation for 0.1 s, and only while a charge is running.
    /// </summary>
    public void Init_ChargeAttackRotationLock()
    {
        if (!_isChargingWeapon)
        {
            return;
        }
        else
        {
            CameraFunction._current.Handle_FreezeCamRotation(true, 0.1f, false);
        }
    }

    #endregion

    #region Weapon Shooting

    // Area of Effect : Normal, Wide, AOE, Unique - On Collision AOE Point + AOE Damage - Source & Target Support
    public void Init_ShootProjectile(int _swingState)
    {
        // Hides the hand-held ammunition visuals. Both sides are hidden when unarmed or when the
        // main hand fires; only the left side when the alternate hand of an alternate-type weapon
        // fires.
        if (_isUnarmed)
        {
            _pVisual._rightPalm.SetActive(false);
            _pVisual._leftPalm.SetActive(false);
            _pVisual._defaultRightArrow.SetActive(false);
            _pVisual._defaultLeftArrow.SetActive(false);
            _pVisual._defaultLeftCrossArrow.SetActive(false);
            _pVisual._defaultRightCrossArrow.SetActive(false);
        }
        else if (_equippedWeapon._useAltWeaponType == false || _isUsingAltWeapon == false)
        {
            _pVisual._rightPalm.SetActive(false);
            _pVisual._leftPalm.SetActive(false);

            _pVisual._defaultRightArrow.SetActive(false);
            _pVisual._defaultLeftArrow.SetActive(false);
            _pVisual._defaultLeftCrossArrow.SetActive(false);
            _pVisual._defaultRightCrossArrow.SetActive(false);
        }
        else
        {
            _pVisual._leftPalm.SetActive(false);
            _pVisual._defaultLeftArrow.SetActive(false);
            _pVisual._defaultLeftCrossArrow.SetActive(false);
        }

        // Needs a wielded weapon and a _swingState within its projectile list;
        // Cmd_InitAttackAction calls it only for ranged weapons, with index 0. Every
        // CombatCollider in the new object records this player as its parent.
        GameObject _projectile = Instantiate(_equippedWeapon._weaponProjectileSet._projectileObjects[_swingState], _rangeWeaponBulletPos.position, transform.rotation);
        foreach (CombatCollider _col in _projectile.GetComponentsInChildren<CombatCollider>())
            _col._parentObject = gameObject;
    }

    #endregion
}
