using UnityEngine;
using Mirror;

public class PlayerPvp : NetworkBehaviour
{
    public Player _player;

    public PlayerSound _pSound;

    public ChatBehaviour _cB;

    [Header("PvP / PvE Flagging")]
    [SyncVar(hook = nameof(OnVersusConditionChange))]
    public VersusCondition _currentVersusCondition; // Versus enum flag

    [SerializeField]
    public SpriteRenderer _pvpIcon;

    [SerializeField]
    public float _maxPvpToggleBuffer = 12f; // Max buffer time

    public float _pvpToggleBuffer; // Cycles time

    public void OnVersusConditionChange(VersusCondition _oldCondition, VersusCondition _newCondition)
    {
        // Sync Icon State
        if (_newCondition == VersusCondition.PVE)
        {
            _pvpIcon.color = new Color(1f, 1f, 1f, 0);
        }
        else
        {
            _pvpIcon.color = new Color(1f, 1f, 1f, 0.66f);
        }
    }

    [Header("Arena Flagging Conditions")]
    [SerializeField]
    public int _arena_setAutoFlagTimer = 28; // Base Timer

    [SyncVar]
    public int _arena_autoFlagTimer; // Cycles time

    [Space]
    [SerializeField]
    public float _arena_setAutoFlagBuffer = 4f; // Set Starter value

    public float _arena_autoFlagBuffer; // Cycles time

    public void Awake()
    {
        _player = GetComponent<Player>();
        _pSound = GetComponent<PlayerSound>();
        _cB = GetComponent<ChatBehaviour>();
    }

    // Update is called once per frame
    public void Update()
    {
        Server_HandleConditions();
        Handle_LocalPvPControl();
    }

    [ServerCallback]
    public void Server_HandleConditions()
    {
        if (_player._playerZoneType == ZoneType.Safe)
        {
            _currentVersusCondition = VersusCondition.PVE;
        }
    }

    [Command]
    public void Cmd_FlagPvp(bool _isTrue)
    {
        // If Global_PvP is enabled, server only allows versus to be made on players. (when false player can not pvp Ever!)
        if (_player._playerZoneType != ZoneType.Safe)
        {
            if (_isTrue)
            {
                _arena_autoFlagBuffer = _arena_setAutoFlagBuffer;
                _currentVersusCondition = VersusCondition.PVP;
                _arena_autoFlagTimer = _arena_setAutoFlagTimer;
            }
            else
            {
                if (_player._playerZoneType != ZoneType.Safe)
                {
                    if (VersusCondition.PVE != _currentVersusCondition)
                    {
                        _currentVersusCondition = VersusCondition.DECAY;
                        _pvpToggleBuffer = _maxPvpToggleBuffer;
                    }
                }
            }
        }
    }

    // The local player's flag key and each copy's icon; the server alone keeps the flag's timers and changes its condition
    public void Handle_LocalPvPControl()
    {
        // The flag key turns the flag on, or lets it decay
        if (isLocalPlayer && !_player._inChat && Input.GetKeyDown(InputControlManager.current._flagPvp))
            Cmd_FlagPvp(_currentVersusCondition != VersusCondition.PVP);

        // Arena Timer Counter with automatic begin at set buffer
        if (isServer)
        {
            if (_arena_autoFlagBuffer == 0)
            { // the server keeps its own times and counter
                if (VersusCondition.PVP == _currentVersusCondition)
                {
                    _arena_autoFlagTimer -= 1;
                    _arena_autoFlagBuffer = -3;
                }
            }
            else if (_arena_autoFlagBuffer > 0)
            {
                _arena_autoFlagBuffer -= 1 * Time.deltaTime;
            }

            // If autoFlagTimer0 runs out, set DecayTimer and Apply
            if (_arena_autoFlagTimer <= 0)
            {
                if (VersusCondition.PVP == _currentVersusCondition)
                {
                    _currentVersusCondition = VersusCondition.DECAY;
                    _pvpToggleBuffer = _maxPvpToggleBuffer;
                }
            }
        }

        // Control PvP Icon Display
        if (_currentVersusCondition != VersusCondition.PVP)
        {
            _pvpIcon.color = new Color(1f, 1f, 1f, 0);
        }
        else
        {
            _pvpIcon.color = new Color(1f, 1f, 1f, 0.66f);
        }

        // Reset pvp Decay Params when not in use
        if (isServer)
        {
            if (_pvpToggleBuffer >= 0)
            {
                _pvpToggleBuffer -= 1f * Time.deltaTime;
            }
            else if (VersusCondition.DECAY == _currentVersusCondition)
            {
                _currentVersusCondition = VersusCondition.PVE;
                _arena_autoFlagBuffer = 0;
                _arena_autoFlagTimer = 0;
            }
        }
    }
}
