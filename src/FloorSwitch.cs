/*
 * A pressure switch that flips a NetTrigger once it has been held for a set time. On the server,
 * contact from the accepted layers sets the synced _isPressed, and its hook plays a pressed or
 * released sound. Update drives the animator and particles from that flag and, while pressed,
 * counts _playerStepBuffer down. When the count runs out it toggles the NetTrigger, passing
 * whether the dungeon-key rule allows it, and releases the switch. Leaving the trigger can release
 * it early when _unpressOnTriggerExit is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class FloorSwitch : NetworkBehaviour
{
    [Header("Dungeon Floor Switch")]
    [SerializeField]private NetTrigger _netTrigger;
    [SerializeField]private FloorSwitchType _floorSwitchType;
    [SerializeField]private Animator _floorSwitchAnim;
    [SerializeField]private ParticleSystem _switchParticle;
    [Space]
    [SerializeField]private float _setPlayerStepBuffer;
    [SerializeField]private float _resetTimer;
    [SyncVar (hook = nameof(OnFloorSwitchPressed))] public bool _isPressed;
    [SerializeField]private bool _unpressOnTriggerExit;
    public readonly List<Player> _peersOnSwitch = new List<Player>();
    /// <summary>
    /// _playerStepBuffer is the live countdown; Update refills it from _setPlayerStepBuffer on
    /// every frame the switch is up.
    /// </summary>
    public float _playerStepBuffer;

    [Header("Audio")]
    [SerializeField]private AudioSource _aSrc_unpressed;
    [SerializeField]private AudioSource _aSrc_pressed;

    private enum FloorSwitchType : byte { PLAYER_STEP,PUSHBLOCK_STEP, ANY_STEP }

    public void OnFloorSwitchPressed(bool _old, bool _new)
    {
        if (_new)
        {
            if(_aSrc_pressed != null)
            {
                // Pitch and volume each vary within 5% either way, so repeated presses sound
                // slightly different.
                _aSrc_pressed.pitch = Random.Range(0.95f, 1.05f);
                _aSrc_pressed.volume = Random.Range(0.95f, 1.05f);

                _aSrc_pressed.Play();
            }
        }
        else
        {
            if(_aSrc_unpressed != null)
            {
                _aSrc_unpressed.pitch = Random.Range(0.95f, 1.05f);
                _aSrc_unpressed.volume = Random.Range(0.95f, 1.05f);

                _aSrc_unpressed.Play();
            }
        }
    }

    public void Update()
    {
        _floorSwitchAnim.SetBool("isPressed", _isPressed);
        _switchParticle.gameObject.SetActive(_isPressed);

        // E.g. with a 0.5 s buffer the switch must stay pressed for half a second before the
        // trigger flips; an object still resting on it presses it again on a later trigger-stay,
        // so the trigger flips once per buffer period.
        if(_isPressed)
        {
            _playerStepBuffer -= Time.deltaTime;

            if(_playerStepBuffer <= 0)
            {
                // Passing the opposite of _isTriggered makes each completed press toggle the
                // trigger.
                if(_netTrigger._isTriggered)
                    _netTrigger.Server_TriggerSwitch(Server_CheckForUnlock(), false);
                else
                    _netTrigger.Server_TriggerSwitch(Server_CheckForUnlock(), true);


                _isPressed = false;
            }
        }
        else
        {
            _playerStepBuffer = _setPlayerStepBuffer;
        }
    }

    public bool Server_CheckForUnlock()
    {
        // With no key required the switch always unlocks; otherwise a PatternInstanceManager above
        // it must report at least one key, and finding none counts as locked.
        if (!_netTrigger._requireDungeonKey)
            return true;

        PatternInstanceManager _patternInstance = GetComponentInParent<PatternInstanceManager>();
        return _patternInstance != null && _patternInstance._dungeonKeysAquired > 0;
    }

    [ServerCallback]
    public void OnTriggerStay(Collider other)
    {
        // Only an unpressed switch reacts, so staying on it does not restart a running countdown.
        if (!_isPressed)
        {
            switch (_floorSwitchType)
            {
                case FloorSwitchType.PLAYER_STEP:
                    if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
                    {
                        _isPressed = true;
                    }
                    break;
                case FloorSwitchType.PUSHBLOCK_STEP:
                    if (other.gameObject.layer == LayerMask.NameToLayer("Interactable"))
                    {
                        _isPressed = true;
                    }
                    break;
                case FloorSwitchType.ANY_STEP:
                    if(other.gameObject.layer == LayerMask.NameToLayer("Player") || other.gameObject.layer == LayerMask.NameToLayer("Interactable"))
                    {
                        _isPressed = true;      
                    }
                    break;
                default:
                    break;
            }
        }
    }

    [ServerCallback]
    public void OnTriggerExit(Collider other)
    {
        // Release on exit uses the same layer rule as pressing and cancels the countdown, because
        // Update refills the buffer once _isPressed is false.
        if(_unpressOnTriggerExit)
        {
            if(_isPressed)
            {
                switch (_floorSwitchType)
                {
                    case FloorSwitchType.PLAYER_STEP:
                        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
                        {
                            _isPressed = false;
                        }
                        break;
                    case FloorSwitchType.PUSHBLOCK_STEP:
                        if (other.gameObject.layer == LayerMask.NameToLayer("Interactable"))
                        {
                            _isPressed = false;
                        }
                        break;
                    case FloorSwitchType.ANY_STEP:
                        if (other.gameObject.layer == LayerMask.NameToLayer("Player") || other.gameObject.layer == LayerMask.NameToLayer("Interactable"))
                        {
                            _isPressed = false;
                        }
                        break;
                    default:
                        break;
                }
            }         
        }
    }
}
