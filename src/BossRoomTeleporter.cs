/*
 * Gates the way into a boss room by party level. On the server, instance players standing in the
 * trigger are listed, and each frame while enabled their parties' floored average level is checked
 * against the difficulty's requirement; a pass sets the synced flag and gives the shortcut
 * teleporter one entry per listed player. Once the shortcut teleporter reports the party inside,
 * Init_Teleport moves every leader and its party to the first teleport point, and two flags hold
 * off further teleports until the list empties or the teleporter is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class BossRoomTeleporter : NetworkBehaviour
{
    [Header("Boss Room Teleporter")]
    public PatternInstanceManager _patternInstanceManager;
    /// <summary>
    /// Filled only on the server by OnTriggerStay, each player once; Server_BossTeleporter prunes
    /// dead, disconnecting or departed players, and OnTriggerExit removes players who leave.
    /// </summary>
    public List<Player> _playersWithinRadius;

    public int _levelReq_normal;
    public int _levelReq_hard;

    [Space]
    [SerializeField] public GameObject _visualContainer;
    [SerializeField] public Transform[] _teleportPoints;

    /// <summary>
    /// Set by the server and synced; while true, Update calls the shortcut teleporter's party init
    /// every frame.
    /// </summary>
    [SyncVar] public bool _allPlayersInTeleporter;
    [SyncVar] public bool _isEnabled;

    [SerializeField] public Teleporter _shortcutTeleporter;

    /// <summary>
    /// Once a teleport has run, OnTriggerExit stops removing players; Update clears it along with
    /// the buffer when the list is empty.
    /// </summary>
    public bool _wentThroughTeleporter;
    /// <summary>
    /// Set after a leader's group is moved; Init_Teleport does nothing while it stays set.
    /// </summary>
    public bool _teleportBuffer;

    /// <summary>
    /// Runs on every peer. Server_BossTeleporter acts only on the server, and Init_Teleport and
    /// Reset_TeleportBuffer act only on clients, because their Mirror callback attributes return
    /// early elsewhere.
    /// </summary>
    public void Update()
    {
        if (_isEnabled)
        {
            if (!_visualContainer.activeSelf)
            {
                _visualContainer.SetActive(true);
            }

            if (_playersWithinRadius.Count > 0)
            {
                Server_BossTeleporter();
            }

            if (_shortcutTeleporter._partyIsInTeleporter)
            {
                Init_Teleport();
            }

            if (_wentThroughTeleporter && _playersWithinRadius.Count <= 0)
            {
                Reset_TeleportBuffer();
            }
        } else
            {
                // Disabling clears a pending buffer so the next enable starts without one.
                if (_teleportBuffer)
                {
                    Reset_TeleportBuffer();
                }

                if (_visualContainer.activeSelf)
                {
                    _visualContainer.SetActive(false);
                }
            }

        // Runs whether or not the teleporter is enabled. Without the flag, the shortcut's party
        // flag is cleared and its level requirement is reported as met on every frame.
        if (_allPlayersInTeleporter)
        {
            _shortcutTeleporter.Server_InitPartyShortcut();
        } else
            {
                _shortcutTeleporter._partyIsInTeleporter = false;
                _shortcutTeleporter._levelReqMet = true;
            }
    }

    [ServerCallback]
    public void Server_BossTeleporter()
    {
        int partySumLevel = 0;
        int partySize = 0;

        for (int i = 0; i < _playersWithinRadius.Count; i++)
        {
            Player _player = _playersWithinRadius[i];

            if (_player.isDead || _player.isDisconnecting || !_patternInstanceManager._mapInstance._peersInInstance.Contains(_player.netIdentity))
            {
                // RemoveAt with i-- keeps the index on the player that slid into the removed slot.
                _playersWithinRadius.RemoveAt(i--);
                continue;
            }

            if (_player._partyObject != null)
            {
                if (_playersWithinRadius.FindIndex(_p => _p._partyObject == _player._partyObject) < i)
                    continue; // its party is counted once, with its first member here

                // Every peer of the party counts, whether inside the teleporter or not: members at
                // levels 10, 20 and 31 add 61 to the sum and 3 to the size.
                for (int j = 0; j < _player._partyObject._syncPartyPeers.Count; j++)
                {
                    partySumLevel += _player._partyObject._syncPartyPeers[j]._pStats._currentLevel;
                    partySize += 1;
                }
            } else
                {
                    // A player in no party counts its own level.
                    partySumLevel += _player._pStats._currentLevel;
                    partySize += 1;
                }
        }

        // Check party average level requirement for teleport based of difficulty.
        if (partySize == 0)
            return; // no living player is left in it

        // Average is floored and capped at 100.
        int _minRequirement = 0;
        int _maxRequirement = 0;

        // Easy and normal share the normal requirement; any other difficulty leaves the minimum at
        // 0.
        switch (_patternInstanceManager._setDungeonDifficulty)
        {
            case ZoneDifficulty.EASY:
                _minRequirement = _levelReq_normal;
                _maxRequirement = 1000;
                break;

            case ZoneDifficulty.NORMAL:
                _minRequirement = _levelReq_normal;
                _maxRequirement = 1000;
                break;

            case ZoneDifficulty.HARD:
                _minRequirement = _levelReq_hard;
                _maxRequirement = 1000;
                break;
        }

        // Integer division floors before the clamp: 61 over 3 gives 20, and an average of 0
        // becomes 1.
        float partyAverageLevel = Mathf.Clamp(partySumLevel / partySize, 1f, 100f);

        if (partyAverageLevel >= _minRequirement && partyAverageLevel <= _maxRequirement)
        {
            if (partyAverageLevel >= 1f && partyAverageLevel <= 100f)
            {
                // Only a pass sets the flag; OnTriggerExit is what clears it.
                _allPlayersInTeleporter = true;

                // the players in the teleporter go, each party with its leader
                _shortcutTeleporter._shortcutTeleporters = _playersWithinRadius.ConvertAll(_p => new PartyShortcutEntry { _playerObject = _p.gameObject,
                    _isPartyLeader = _p._partyObject == null || _p._partyObject._partyLeaderPlayer == _p }).ToArray();
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        Player _playerObject = other.GetComponentInParent<Player>();

        if (isServer)
        {
            if (_playerObject != null)
            {
                if (_patternInstanceManager._mapInstance._peersInInstance.Contains(_playerObject.netIdentity))
                {
                    if (!_playersWithinRadius.Contains(_playerObject))
                    {
                        _playersWithinRadius.Add(_playerObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Before a teleport, leaving removes the player and clears the flag, so the level check reruns
    /// with those who remain; after a teleport, the list is left as is.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        Player _playerObject = other.GetComponentInParent<Player>();

        if (isServer)
        {
            if (_playerObject != null)
            {
                if (_patternInstanceManager._mapInstance._peersInInstance.Contains(_playerObject.netIdentity))
                {
                    if (!_wentThroughTeleporter)
                    {
                        if (_playersWithinRadius.Contains(_playerObject))
                        {
                            _playersWithinRadius.Remove(_playerObject);
                            _allPlayersInTeleporter = false;
                        }
                    }
                }
            }
        }
    }

    [ServerCallback]
    public void Invoke_PortalRuntime()
    {
        // Takes _allArenasBeaten as it stands at the moment of the call; it isn't re-read each
        // frame.
        _isEnabled = _patternInstanceManager._allArenasBeaten;
    }

    [ClientCallback]
    public void Reset_TeleportBuffer()
    {
        _teleportBuffer = false;
        _wentThroughTeleporter = false;
        _shortcutTeleporter.Server_BossTeleported();
    }

    [ClientCallback]
    public void Init_Teleport()
    {
        if (!_teleportBuffer)
        {
            _wentThroughTeleporter = true;

            // One call moves every group. Each leader entry moves its own player and every
            // non-leader entry that shares that player's party object; a solo player is its own
            // leader. The buffer is set without stopping the loop.
            for (int i = 0; i < _shortcutTeleporter._shortcutTeleporters.Length; i++)
            {
                PartyShortcutEntry _shortcutEntry = _shortcutTeleporter._shortcutTeleporters[i];

                if (_shortcutEntry._isPartyLeader)
                {
                    GameObject _leaderObject = _shortcutEntry._playerObject;
                    Player _leaderPlayerObj = _leaderObject.GetComponent<Player>();

                    _leaderPlayerObj.Move_Player(_teleportPoints[0].position);

                    foreach (PartyShortcutEntry _memberEntry in _shortcutTeleporter._shortcutTeleporters)
                    {
                        Player _member = _memberEntry._playerObject.GetComponent<Player>();
                        if (!_memberEntry._isPartyLeader && _member._partyObject == _leaderPlayerObj._partyObject)
                            _member.Move_Player(_teleportPoints[0].position);
                    }

                    _teleportBuffer = true;
                }
            }
        }
    }
}
