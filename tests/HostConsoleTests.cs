/*
 * Drives the host console through GameDriver's scripted steps. Each test first calls
 * Host_WithPeer, which makes three characters, hosts a named multiplayer game from the first slot
 * and connects one peer. The test then uses the console by key, row clicks, typed commands or
 * direct calls. Afterwards it checks the server's connection table, the saved host settings, chat
 * and the console's text. Peers are found by the address the driver gives them: "peer 1" connects
 * as "peer1" and "peer 2" as "peer2". Console_ and Peer read live objects, so both are only valid
 * after Host_WithPeer has run.
 */
using System.IO;
using System.Linq;
using Mirror;
using Steamworks;
using UnityEngine;
using Xunit;

// The host console, played through the program's start with a host and a second peer.
public class HostConsoleTests : GameDriver
{
    /// <summary>
    /// Reads the singleton on every access rather than caching it, so it returns whichever console
    /// exists once the game scene is loaded.
    /// </summary>
    static HostConsole Console_ => HostConsole._current;

    // Mira hosts for others; Tomas, of the second save slot, joins from another machine.
    void Host_WithPeer()
    {
        Start_Game();
        Create_Character("Mira");
        Create_Character("Tomas");
        Create_Character("Ash");
        // Menu condition 0 opens character select and host mode 1 hosts a multiplayer game. The
        // server name typed here is the text the console later shows.
        Play("call MainMenuManager.Set_MenuCondition 0", "type _serverNameInput Fireside", "call MainMenuManager.Set_HostMode 1");
        Enter_Game();
        // Two frames let the first peer's connection and player settle before the tests read them.
        Play("peer 1", "frames 2");
    }

    /// <summary>
    /// First throws if no connection has this address, so this only works while the first peer is
    /// still connected.
    /// </summary>
    static NetworkConnectionToClient Peer => NetworkServer.connections.Values.First(_conn => _conn.address == "peer1");
    static string[] Peer_Rows() => Console_._peerListEntries.Select(_row => _row._dataNameText.text).ToArray();

    [Fact]
    public void Open_ShowsTheServerInfo_PeersAndInstances()
    {
        Host_WithPeer();
        Play("key F12", "frames 1");

        Assert.True(Console_._isOpen);
        Assert.Equal("Fireside", Console_._serverNameText.text);
        // Two connections, the host and one peer, out of a maximum of 4; the max connections field
        // was never typed in Host_WithPeer.
        Assert.Equal("2/4", Console_._serverConnectionsText.text);
        // Each row shows a connection id and a nickname, and the host's own row uses id 0.
        Assert.Equal(new[] { "0: Mira", Peer.connectionId + ": Tomas" }, Peer_Rows());
        Assert.Equal(new[] { "Hub (2)" }, Console_._instanceListEntries.Select(_row => _row._dataNameText.text));

        Play("key F12", "frames 1");
        Assert.False(Console_._isOpen);
    }

    [Fact]
    public void Kick_SelectedPeersRow_ThatPeerAloneIsGone()
    {
        Host_WithPeer();
        // Init_HostConsole is called after the second peer joins so that the lists include it; row
        // #3 is that peer, after the host and the first peer.
        Play("peer 2", "frames 2", "call InGameUI.Init_HostConsole");
        NetworkConnectionToClient _peer = NetworkServer.connections.Values.First(_conn => _conn.address == "peer2");
        GameObject _peerPlayer = _peer.identity.gameObject;

        Play("click _peerListEntry(Clone)#3", "click _kickPeerButton", "frames 1");
        Assert.False(NetworkServer.connections.ContainsKey(_peer.connectionId));
        // A destroyed Unity object compares equal to null, which is how the test sees that the
        // kicked peer's player was removed.
        Assert.True(_peerPlayer == null);
        Assert.Equal(new[] { "0: Mira", Peer.connectionId + ": Tomas" }, Peer_Rows());
        Assert.Contains("Kicked Ash.", Console_._consoleTextField.text);
    }

    [Fact]
    public void Ban_KeptInTheHostSettings_RefusedUntilCleared()
    {
        Host_WithPeer();
        // Row #2 is the first peer, so the ban falls on that peer and not on the host.
        Play("call InGameUI.Init_HostConsole", "click _peerListEntry(Clone)#2", "click _banPeerButton", "frames 1");

        Assert.Single(NetworkServer.connections);
        BannedClientParameter _ban = Assert.Single(ProfileDataManager._current._hostSettingsProfile._banList);
        Assert.Equal(("Tomas", "peer1"), (_ban._characterNickname, _ban._address));
        // Checks the host settings file on disk as well, so the ban must be written out and not
        // only held in memory.
        Assert.Contains("\"_address\": \"peer1\"", File.ReadAllText(Path.Combine(_dataDir, "Profile_HostSettings.json.bin")));

        // Connecting again from the banned address is refused, which leaves the host's player as
        // the only one.
        Play("peer 1", "frames 1");
        Assert.Single(Object.FindObjectsOfType<Player>());

        // After /clearbans the same address can join again, which brings the player count back to
        // 2.
        Play("type _consoleInputField /clearbans", "peer 1", "frames 1");
        Assert.Equal(2, Object.FindObjectsOfType<Player>().Length);
    }

    [Fact]
    public void Broadcast_ReachesEveryPlayersChat()
    {
        Host_WithPeer();
        // Text typed without a leading slash is sent to chat as a broadcast instead of being read
        // as a command.
        Play("type _consoleInputField Welcome, travellers!");

        Assert.Contains("Welcome, travellers!", Player._mainPlayer._cB._chatMessages);
        // The peer has to receive a ServerMessage carrying the same text, not just the host's own
        // chat.
        Assert.Contains(Peer.received.OfType<ServerMessage>(), _message => _message.servMsg == "Welcome, travellers!");
    }

    [Fact]
    public void TypedCommands_FieldAndHeadlessConsole_UnknownAndBadIndexChangeNothing()
    {
        Host_WithPeer();
        // The same command parser is reached through the input field and through the driver's
        // console step. Index 7 has no peer, so neither line removes a connection.
        Play("call InGameUI.Init_HostConsole", "type _consoleInputField /dance", "console /kick 7", "frames 1");
        Assert.Contains("Unknown command \"dance\".", Console_._consoleTextField.text);
        Assert.Contains("No peer at \"7\".", Console_._consoleTextField.text);
        Assert.Equal(2, NetworkServer.connections.Count);

        // /ban 1 names the first peer. It removes that connection and also adds the address to the
        // network manager's _bannedClientList.
        Play("console /ban 1", "frames 1");
        Assert.Single(NetworkServer.connections);
        Assert.Single(AtlyssNetworkManager._current._bannedClientList);
    }

    [Fact]
    public void Shutdown_CountsDown_ThenStopsTheServer()
    {
        Host_WithPeer();
        NetworkConnectionToClient _peer = Peer;
        // Two hundred frames into the countdown the server is still up; the 60 frames that follow
        // end it.
        Play("call HostConsole.Init_Shutdown", "frames 200");
        Assert.True(NetworkServer.active);

        Play("frames 60");
        Assert.False(NetworkServer.active);
        Assert.False(NetworkServer.connections.ContainsKey(_peer.connectionId));
        // Stopping the server sends the menu back to its main condition.
        Assert.Equal(MainMenuCondition.MainMenu, MainMenuManager._current._mainMenuCondition);
    }

    [Fact]
    public void Achievements_SpawnIsCounted_AnEarnedOneKept()
    {
        Host_WithPeer();
        // Spawning once as host raises this stat to 1.
        SteamUserStats.GetStat("STAT_Player_Sluggin_it_Out", out int _spawns);
        Assert.Equal(1, _spawns);

        SteamAchievementManager.current.Init_EarnAchievement("Battle_FoggyForge_Level3");
        SteamUserStats.GetAchievement("Battle_FoggyForge_Level3", out bool _earned);
        Assert.True(_earned);
    }
}
