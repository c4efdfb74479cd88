/*
 * Runs host console commands on the server. HostConsole passes a parsed name and argument; kick
 * and ban resolve their target by row in HostConsole's peer list. Bans go into the network
 * manager's list and are saved to the host settings profile. HostConsole.Init_Shutdown arms
 * _isEmittingShutdown and the countdown, and Update counts it down, then calls
 * HostConsole.Init_ServerDisconnect.
 */
using Mirror;
using UnityEngine;

public class ConsoleCommandManager : MonoBehaviour
{
    public HostConsole _hostConsole;

    /// <summary>
    /// Set with a 5-second countdown by HostConsole.Init_Shutdown.
    /// </summary>
    public bool _isEmittingShutdown;
    public float _shutdownCountdown;

    public void Awake()
    {
        _hostConsole = GetComponent<HostConsole>();
    }

    public void Update()
    {
        // the shutdown's countdown
        if (!_isEmittingShutdown)
            return;

        _shutdownCountdown -= Time.deltaTime;
        if (_shutdownCountdown <= 0)
        {
            // The flag is cleared before disconnecting, so the disconnect runs once.
            _isEmittingShutdown = false;
            _hostConsole.Init_ServerDisconnect();
        }
    }

    /// Console Commands.
    // A command by its name; the argument of kick and ban is the peer's row in the peer list.
    public void Init_ConsoleCommand(string _name, string _argument)
    {
        switch (_name)
        {
            case "kick":
            case "ban":
                // The argument must parse as an int inside the list. For example, "/kick 2" with
                // three rows picks row 2, while "x", -1 or 3 is logged and ignored.
                if (!int.TryParse(_argument, out int _index) || _index < 0 || _index >= _hostConsole._peerListEntries.Count)
                {
                    _hostConsole.New_LogMessage("No peer at \"" + _argument + "\".");
                    return;
                }
                // A row's _dataID is the connection id it was built with. The kick and ban methods
                // look that id up in NetworkServer.connections.
                if (_name == "kick")
                    Init_KickClient(_index, _hostConsole._peerListEntries[_index]._dataID);
                else
                    Init_BanClient(_index, _hostConsole._peerListEntries[_index]._dataID);
                break;

            case "clearbans":
                Init_ClearBanList();
                break;

            case "shutdown":
                _hostConsole.Init_Shutdown();
                break;

            default:
                _hostConsole.New_LogMessage("Unknown command \"" + _name + "\".");
                break;
        }
    }

    public void Init_ClearBanList()
    {
        _hostConsole._nM._bannedClientList.Clear();
        // Saved, so the empty list replaces the stored one in the host settings.
        Save_BanList();
        _hostConsole.New_LogMessage("Ban list cleared.");
    }

    // The peer is banned by its address and name, kept in the host settings file, then disconnected.
    public void Init_BanClient(int _peerEntryIndex, int _conID)
    {
        Player _peer = _hostConsole._peerListEntries[_peerEntryIndex]._peerPlayer;
        NetworkConnectionToClient _conn = NetworkServer.connections[_conID];

        // Records nickname, Steam ID and address. ProfileDataSender refuses any later connection
        // whose address is in this list. The list is saved before the connection is dropped.
        _hostConsole._nM._bannedClientList.Add(new BannedClientParameter { _characterNickname = _peer._nickname, _steamID = _peer._steamID, _address = _conn.address });
        Save_BanList();
        _hostConsole.New_LogMessage("Banned " + _peer._nickname + ".");
        _conn.Disconnect();
    }

    public void Init_KickClient(int _peerEntryIndex, int _conID)
    {
        _hostConsole.New_LogMessage("Kicked " + _hostConsole._peerListEntries[_peerEntryIndex]._peerPlayer._nickname + ".");
        NetworkServer.connections[_conID].Disconnect();
    }

    private void Save_BanList()
    {
        // The whole list is copied into the profile as an array and written to the host settings
        // data.
        ProfileDataManager._current._hostSettingsProfile._banList = _hostConsole._nM._bannedClientList.ToArray();
        ProfileDataManager._current.Save_HostSettingsData();
    }
    ///
}
