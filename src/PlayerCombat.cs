using System;
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class PlayerCombat : NetworkBehaviour
{
    public Player _player;
    public PlayerMove _pMove;
    public PlayerInventory _pInventory;
    public PlayerCasting _pCasting;
    public PlayerEquipment _pEquipment;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;
    public PlayerStats _pStats;
    public StatusEntity _statusEntity;

    [Header("Weapon Sheathing")][SyncVar(hook = "OnWeaponSheatheChange")]
    public WeaponSheatheCondition _currentSheathCondition;
    [SerializeField]
    public float _commandBufferTimer, _quickSwapBufferTimer;
    public float _switchWeaponBuffer, _currentCommandTimer;
    public bool _commandBuffer;

    [Header("Player Combat Params")]
    public ScriptableWeaponType _currentScriptableWeaponType;
    public ScriptableWeaponType _unarmedScriptableWeaponType;
    public WeaponTypeCombatParams _setWepTypeCombatParams;

    [Space]
    public int _currentSwingState;
    public float _lastClickedTime, _focusWindowBuffer, _lockControlBuffer, _attackControlBuffer;
    public float _currentAttackConditionBuffer;
    public int _maxSwingState;

    [Header("Equipped Weaponry")]
    public ScriptableWeapon _equippedWeapon;
    public ScriptableShield _equippedShield;
    [SyncVar]
    public bool _isUsingAltWeapon;
    public bool _isDisarmed, _isUnarmed;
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
    public float _blockControlBuffer, _attackBlockBuffer, _jumpAttackBlockBuffer, _parryChanceBuffer, _parryChanceModifier, _staminaReductionRate;

    public bool _weaponSwapQueued, _withinAttackQueue;

    

    #region Attack/Weapon Util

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


    public void Awake()
    {
        _setWepTypeCombatParams = _currentScriptableWeaponType._wepTypeCombatParams;
        _lastClickedTime = Time.time;
        _commandBufferTimer = 0.3f;
    }

    public void Update()
    {
        Handle_EquippedWeaponry();

        if (!isLocalPlayer)
        {
            return;
        }

        _lastClickedTime += Time.deltaTime;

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


        if (_player._pController.JumpInput() && _jumpAttackBuffer <= 0 && _switchWeaponBuffer <= 0 &&
            CanJumpAttack())
        {
            Init_Attack();
            return;
        }


        if (_player._pController.JumpInput() && _jumpAttackBuffer <= 0 && _switchWeaponBuffer <= 0 &&
            CanDetectGroundFromJump())
        {
            _player._pCameraController.Handle_FreezeCamRotation(false, _jumpAttackBuffer, false);
            _player._pAnimController.Set_TriggerBool("_jumpTrig");
            _player._pAnimController.Set_TriggerBool("_forceRefreshLocomotion");
            _player._pController.Request_JumpExecution();
            _jumpAttackBuffer = 0.5f;
        }


        // Attack Handling
        if (_player._pController.AttackInput())
        {
            Init_Attack();
        }

        if (_player._pController.BlockInput())
        {
            if (_equippedWeapon == null || _equippedWeapon._blockEquipType == ScriptableWeapon.BlockEquipType.NONE)
            {
                return;
            }

            if (!_isBlocking && _blockControlBuffer <= 0 && _player._pMove.CanBlock() && !_player._pStats.HasStamina() ||
                _isBlocking && _blockControlBuffer <= 0)
            {
                if (!_isBlocking)
                {
                    if (_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
                    {
                        Cmd_SheatheWeapon(WeaponSheatheCondition.SHEATHED);
                    }

                    if (!_withinAttackQueue)
                    {
                        _pVisual.Reset_AttackTriggers();
                        _currentSwingState = 0;
                        _player._pController._attackAndBlockInputResetBuffer = 0.5f;
                    }
                }

                _blockControlBuffer = 0.25f;
                _player._pAnimController.Set_BoolAnimation(!_isBlocking, "isBlocking");
                Cmd_ApplyBlockCondition(!_isBlocking);

                if (_isBlocking)
                {
                    Ability abil = new Ability
                    {
                        _disableServerMode = false,
                        _guardParry = true,
                        _isInterruptable = false,
                        _spawnOnSource = true,
                        _persistCastFacingDirection = true,
                        _visualizeRangeOnCast = true,
                        _useRayDetection = false,
                        _doNotSnapOnTag = false,
                        _initOnSelf = true,
                        _setInterruptedManuallyOnCancel = true,
                        _holdComponentDelayTimer = 0.45f,
                        _spawnableComponents = new List<ScriptableSpawnableComponent>(),
                        _eventRelays = new List<AbilityHitboxRelay>(),
                        _scriptToAttach = new List<MonoBehaviour>(),
                        _startupDelay = 0,
                        _castingBuffer = 0,
                        _castingLockDuration = 0.45f,
                        _stoppedMovementSpeed = 0,
                        _castingMovementSpeed = 1,
                        _abilityMovementSlowMultiplier = 1
                    };

                    _player._pAnimController.Set_IntAnimation(0, "_blockingParryEntry");

                    _player._pCasting.CreateAbilityParams(abil);
                    _player._pCasting.Init_Cast(null);
                }
            }
            else
            {
                _localBlockingInput = false;

                if (_isBlocking && _blockControlBuffer <= 0 || !_player._pMove.CanBlock() &&
                    _isBlocking)
                {
                    _blockControlBuffer = 0.25f;
                    _player._pAnimController.Set_BoolAnimation(!_isBlocking, "isBlocking");
                    Cmd_ApplyBlockCondition(!_isBlocking);

                    if (!_isChargingWeapon && _player._pController._attackAndBlockInputResetBuffer <= 0 &&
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

    public bool CanUnsheathWeapon()
    {
        if (_currentSheathCondition == WeaponSheatheCondition.SHEATHED && !_isBlocking &&
            !_weaponSwapQueued || _equippedWeapon == null)
        {
            return false;
        }

        return true;
    }

    public void Handle_EquippedWeaponry()
    {
        if (isLocalPlayer &&
            (_equippedWeapon != null) && (!_isUsingAltWeapon && _foundWeaponEquip != null ||
                                          _isUsingAltWeapon && _foundAltWeaponEquip != null ||
                                          _foundShieldEquip != null))
        {
            // Handles Normal Weaponry Equips
            if (_foundShieldEquip == null)
            {
                if (!_isUsingAltWeapon && _foundWeaponEquip._itemData._itemSlot != null)
                {
                    if (!_pEquipment._equips.ContainsKey(_foundWeaponEquip._itemData._itemSlot._slotName) ||
                        _foundWeaponEquip._itemData._itemSlot._slotName == "RH")
                    {
                        _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundWeaponEquip._itemData._itemSlot._slotAlias);
                        return;
                    }
                }
                else if (_isUsingAltWeapon)
                {
                    if (!_pEquipment._equips.ContainsKey(_foundAltWeaponEquip._itemData._itemSlot._slotName) ||
                        _foundAltWeaponEquip._itemData._itemSlot._slotName == "LH")
                    {
                        _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundAltWeaponEquip._itemData._itemSlot._slotAlias);
                    }
                }
            }
            // Shield
            else
            {
                if (!_pEquipment._equips.ContainsKey(_foundShieldEquip._itemData._itemSlot._slotName) ||
                    _foundShieldEquip._itemData._itemSlot._slotName == "LH")
                {
                    _pEquipment.Cmd_QueryEquipChange_VanityCheck(_foundShieldEquip._itemData._itemSlot._slotAlias);
                }
            }
        }
    }

    #endregion

    #region Server-End Combat Calls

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

    [ClientCallback]
    public void Client_InitAttackAction(float _buffer)
    {
        _withinAttackQueue = true;
        _attackControlBuffer = _buffer;
        _attackBlockBuffer = _buffer;
    }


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

    [ClientCallback]
    public void Client_Handle_QuickSwapWeaponControl()
    {
        if (_equippedWeapon == null || _equippedWeapon._useAltWeaponType == false ||
            _switchWeaponBuffer > 0 || _isChargingWeapon || _isBlocking)
        {
            return;
        }

        _quickSwapBufferTimer -= Time.deltaTime;

        if (!CanQuickSwapWeapon(_player._pController.SwitchWeaponInput()))
        {
            return;
        }

        if (_player._pController.SwitchWeaponInput() && _quickSwapBufferTimer <= 0 || CanQuickSwapWeapon(false) &&
            _quickSwapBufferTimer <= 0 && !_weaponSwapQueued)
        {
            _quickSwapBufferTimer = 0.99f;
            Init_QuickSwapWeapon();
        }
    }

    public bool CanQuickSwapWeapon(bool _hasInput)
    {
        if (!_hasInput && _withinAttackQueue || !_hasInput ||
            _commandBuffer || _weaponSwapQueued)
        {
            return false;
        }

        return true;
    }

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
            StopCoroutine("Queue_WeaponSwap");
            StartCoroutine("Queue_WeaponSwap");
            return;
        }

        if (_currentSheathCondition == WeaponSheatheCondition.UNSHEATHED)
        {
            _currentCommandTimer = _player._pController._switchWeaponCommandBuffer;
            _commandBufferTimer = 0.3f;
            _commandBuffer = true;
        }
        else
        {
            _isUsingAltWeapon = !_isUsingAltWeapon;
            Cmd_QuickSwapWeapon();
        }
    }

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

        _isUsingAltWeapon = !_isUsingAltWeapon;
        Cmd_QuickSwapWeapon();
    }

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

    [Command]
    public void Cmd_SheatheWeapon(WeaponSheatheCondition _sheatheType)
    {
        _currentSheathCondition = _sheatheType;
        Server_DisableHitboxObjects();
    }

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

    [ClientCallback]
    public void Client_Handle_WeaponSheatheControl()
    {
        if (_player._pController.SwitchWeaponInput() && CanUnsheathWeapon() &&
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

    [ServerCallback]
    public void Server_InterruptCombat(bool _resetAnimation)
    {
        _withinAttackQueue = false;

        if (_equippedWeapon._useAltWeaponType == false)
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

    public void Init_CombatInterruption(bool _resetAnimation)
    {
        if (_resetAnimation)
        {
            CombatInterrupt();
        }

        if (_equippedWeapon._useAltWeaponType == false)
        {
            _isUsingAltWeapon = false;
            _pVisual.Set_WeaponEquipSide(_isUsingAltWeapon);
        }

        Cmd_SheatheWeapon(WeaponSheatheCondition.UNSHEATHED);
    }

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

    [ClientCallback]
    public void Client_Handle_CombatControl()
    {
        // Charge Weapon Combat System
        if (_equippedWeapon == null ||
            (_equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon._weaponType == ScriptableWeaponType.WeaponType.MELEE &&
             _equippedWeapon._meleeEquipType != ScriptableWeaponType.MeleeEquipType.STRAIGHTSWORD ||
             _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
             _setWepTypeCombatParams._rangeAttack._weaponConformIndex != 2))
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
             _equippedWeapon._weaponType == ScriptableWeaponType.WeaponType.MELEE &&
             _equippedWeapon._meleeEquipType == ScriptableWeaponType.MeleeEquipType.STRAIGHTSWORD ||
             _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
             _equippedWeapon._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
             _setWepTypeCombatParams._rangeAttack._weaponConformIndex == 2) &&
            _player._pController.AttackInput())
        {
            if (_isBlocking || _weaponSwapQueued || _switchWeaponBuffer > 0 || _currentSheathCondition == WeaponSheatheCondition.SHEATHED ||
                _equippedWeapon._anim_attackType == ScriptableWeapon.AttackAnimationType.MELEE &&
                _equippedWeapon._weaponType == ScriptableWeaponType.WeaponType.RANGED &&
                _setWepTypeCombatParams._rangeAttack._weaponConformIndex == 2)
            {
                _isChargingWeapon = false;

                _pVisual._rightTrail.SetActive(false);
                _pVisual._leftTrail.SetActive(false);
                _pVisual._isTrailEnabled = false;
                StopCoroutine("Init_AttackQueue");
                return;
            }

            float _chargeBuff = _player._pController._atkAndSwitchBuffer;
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

                if (_currentChargeBuffer >= _chargeBuff && _player._pStats._staminaCost <= 0)
                {
                    Release_WeaponCharge();
                }
            }

            if (_currentChargeBuffer < _chargeBuff)
            {
                _isChargingWeapon = true;

                if (_player._pStats._staminaCost <= 0)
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
            if (_isChargingWeapon == true)
            {
                if (_currentChargeBuffer >= _player._pController._atkAndSwitchBuffer || _isBlocking)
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
                    _player._pAnimController.Set_IntAnimation(0, _player._pPlayerCombat._currentSheathCondition == WeaponSheatheCondition.SHEATHED
                        ? "Sheath"
                        : "Unsheath");

                    Cmd_SheatheWeapon(WeaponSheatheCondition.SHEATHED);
                    _player._pController._walkSlow = true;
                    _player._pController._walkSlowBuffer = 0.45f;

                    _attackControlBuffer = 0;
                    _withinAttackQueue = false;
                }
            }
            else
            {
                if (_player._pController._switchWeaponBuffer <= 0 &&
                    !_player._pController._block_swingAttackCondition)
                {
                    _currentChargeBuffer = 0;
                }
            }
        }
    } // --- End of Combat Control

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
        _pVisual.Handle_BarrierState();
    }

    [Command]
    public void Cmd_ApplyBlockCondition(bool _isTrue)
    {
        _isBlocking = _isTrue;
        Server_DisableHitboxObjects();
    }


    [TargetRpc]
    public void Target_CancelBlock()
    {
        _player._pController.Init_AttackInterruption();
        _player._pPlayerCombat.Cmd_ApplyBlockCondition(false);
    }

    #endregion

    #region Jump Attacking

    [ClientCallback]
    public bool CanJumpAttack()
    {
        if (!_player._pMove._jumpAttackReady ||
            _player._pMove.CanMove() && !_player._pMove.IsJumping() || _player._pMove._isJumpActive ||
            _player._pController.JumpInput() && _player._pMove.IsJumping() ||
             _player._pPlayerCombat._isBlocking ||
            _isBlocking ||
            _equippedWeapon == null)
        {
            return false;
        }

        return true;
    }


    [ClientCallback]
    public void Init_Attack()
    {
        if (_player._pAnimController.Get_AnimStateInfo(0, "Resting")
                .IsName("Resting") &&
            !_player._pAnimController.IsTransitioning(0) ||
            _player._pAnimController.Get_AnimStateInfo(0, "Block")
                .IsName("Block") ||
            _player._pAnimController.Get_AnimStateInfo(0, "BlockTo")
                .IsName("BlockTo") ||
            _player._pAnimController.Get_AnimStateInfo(0, "BlockReceiveHit")
                .IsName("BlockReceiveHit") ||
            _player._pAnimController.Get_AnimStateInfo(0, "ParryComplete")
                .IsName("ParryComplete") ||
            _player._pAnimController.Get_AnimStateInfo(0, "BlockETo")
                .IsName("BlockETo") ||
            _player._pCasting._isCasting)
        {
            return;
        }

        Client_InitAttackAction(_player._pController._atkAndSwitchBuffer);
    }


    [ClientCallback]
    public void Init_PlayerJump()
    {
        _player._pMove._debugLongJump = false;
        _player._pCameraController.Handle_FreezeCamRotation(false, _jumpAttackBuffer, false);
        _player._pAnimController.Set_TriggerBool("_jumpTrig");
        _player._pAnimController.Set_TriggerBool("_forceRefreshLocomotion");
        _player._pController.Request_JumpExecution();
    }

    public IEnumerator Init_AirAttack()
    {
        yield return null;
    }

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
            _player._pCameraController.Handle_FreezeCamRotation(true, _jumpAttackBuffer, false);

            _player._pAnimController.Set_SlowAnimation(_player._pController._isUsingSpecialWalk == true ? 0.2f : 0.35f,
                0.5f);
        }
    }

    #endregion

    #region Interruption

    [ClientCallback]
    public void Init_Interrupt()
    {
        _player._pMove._isRunningQueued = false;
        _player._pMove._isJumpForward = false;
        _player._pMove._isLongJump = false;
        _player._pMove._forceJumpInterrupt = false;

        _player._pAnimController.Set_TriggerBool("_damageTrig");
        _player._pAnimController.Set_IntAnimation(0, "_interruptType");
        _player._pAnimController.Set_BoolAnimation(true, "_forceRefreshLocomotion");
    }

    #endregion

    #region Charge Weapon

    [Command]
    public void Cmd_WeaponChargeDisplay(int _value)
    {
        Rpc_WeaponChargeDisplay(_value);
    }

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

    [ClientCallback]
    public void Release_WeaponCharge()
    {
        _pSound.Handle_AtkSfx((int)PlayerSound.WeaponAtkType.CHARGED);
        _pVisual.Init_WeaponTrail(true);
        Cmd_WeaponChargeDisplay(2);
        if (_player._pStats._staminaCost <= 0)
        {
            _currentChargeInterval = _maxChargeInterval;
        }
        _pVisual._chargeVisual.Stop();
        _isChargingWeapon = false;
    }

    public void Init_ChargeAttackRotationLock()
    {
        if (!_isChargingWeapon)
        {
            return;
        }
        else
        {
            _player._pCameraController.Handle_FreezeCamRotation(true, 0.1f, false);
        }
    }

    #endregion

    #region Weapon Shooting

    // Area of Effect : Normal, Wide, AOE, Unique - On Collision AOE Point + AOE Damage - Source & Target Support
    public void Init_ShootProjectile(int _swingState)
    {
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

        Transform _bulletTransform =
            _setWepTypeCombatParams._rangeAttack._attacks[_swingState]
                ._spawnProjectileOnVisualizeTime
                ? _pVisual._visualizeMarker.transform
                : _rangeWeaponBulletPos;

        AbilityStruct _newAttackProperty = new AbilityStruct
        {
            _projectile = _setWepTypeCombatParams._rangeAttack._attacks[_swingState]._projectilePrefab,
            _createOnClientEnd = false,
            _obj = gameObject,
            _skillCast = null,
            _causeOwnStunToBreak = false,
            _useCollisionCallback = true,
            _collisionAOE = 0,
            _collisionAOEDamage = 0,
            _alwaysResetCollPos = false,
            _transform = _bulletTransform,
            _pos = _bulletTransform.position,
            _dir = _bulletTransform.forward,
            _rot = transform.rotation,
            _projectileSpeed = _setWepTypeCombatParams._rangeAttack._attacks[_swingState]
                ._rangeWeaponBulletSpeed,
            _projectileTravelTime = _setWepTypeCombatParams._rangeAttack._attacks[_swingState]
                ._rangeWeaponBulletTravelTime,
            _projectilePersistsOnOwner = false,
            _order = _swingState,
            _projectileCooldown = 0,
            _percentageBasedTakeDown = false,
            _assignSkillJson = null,
            _projectileChargeTimeUp = false,
            _useRayDetection = true,
            _useMouseAccuracy = false,
            _useCollisionDamage = true,
            _overrideDamageType = true,
            _stoppedMovementSpeed = 1f,
            _castingMovementSpeed = 1f,
            _abilityMovementSlowMultiplier = 1f,
            _directionBack = false,
            _projectileShield = null
        };

        _player._pCasting.CreateAbility(_newAttackProperty);
        _player._pCasting.Init_Cast(null);
    }

    #endregion
}
