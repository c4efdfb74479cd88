/*
 * Server-side party teleporter flags: starting a shortcut marks the party as inside only when the
 * level requirement is met, and a boss teleport clears it.
 */
using Mirror;
using UnityEngine;

public class Teleporter : NetworkBehaviour
{
    [Header("Teleporter")]
    public PartyShortcutEntry[] _shortcutTeleporters;

    [Space]
    public bool _partyIsInTeleporter;
    public bool _levelReqMet;

    [ServerCallback]
    public void Server_InitPartyShortcut()
    {
        _partyIsInTeleporter = _levelReqMet;
    }

    [ServerCallback]
    public void Server_BossTeleported()
    {
        _partyIsInTeleporter = false;
    }
}
