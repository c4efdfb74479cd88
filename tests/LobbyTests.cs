/*
 * Drives the lobby screens and network joins through the running program, then checks the Steam
 * lobby data, the Mirror network state and the menu state that result. Each case begins with
 * Start_Game and goes on through Play, both taking short command strings, and afterwards reads the
 * managers' static _current instances. Listed_Rows turns the browser's rows into plain strings, so
 * whole lists compare at once. Where a join needs a server to reach, the case starts one itself
 * through NetworkManager.
 */
using System.Collections.Generic;
using System.Linq;
using Mirror;
using Steamworks;
using UnityEngine;
using Xunit;

// Lobbies and joining, played through the program's start; other Steam users' lobbies are made on their machines.
public class LobbyTests : GameDriver
{
    static LobbyListManager Lobbies => LobbyListManager._current;
    static CSteamID Me => SteamUser.GetSteamID();

    /// <summary>
    /// Each row reads as its name text, a space and its player-count text, for example "Ann's Raid
    /// 1/4".
    /// </summary>
    static string[] Listed_Rows() => Lobbies._lobbyListEntries.Select(_row => _row.GetComponent<LobbyDataEntry>())
        .Select(_entry => _entry._lobbyNameText.text + " " + _entry._lobbyPlayerCountText.text).ToArray();

    [Fact]
    public void HostLobby_RunsTheServer_AndPublishesTheForm()
    {
        // The form is filled while the host window is open. After it closes and two frames run,
        // the server must be up, the slider's 6 must be the connection limit, and the typed
        // password must be kept on the network manager.
        Start_Game("call LobbyListManager.Enable_LobbyHostWindow", "type _lobbyNameInput Friday Raid", "type _lobbyPasswordInput ember",
            "type _lobbyTypeDropdown Public", "type _lobbyFocusDropdown Boss", "type _lobbyMaxConnectionSlider 6",
            "call LobbyListManager.Disable_LobbyHostWindow", "frames 2");

        // The lobby id comes from SteamLobby, and the lobby data below is compared key by key in
        // the order of the two arrays. HostAddress carries the host's own Steam id.
        CSteamID _lobby = new CSteamID(SteamLobby._current._currentLobbyID);
        Assert.True(NetworkServer.active);
        Assert.Equal(6, NetworkManager.singleton.maxConnections);
        Assert.Equal("ember", AtlyssNetworkManager._current._serverPassword);
        // the lobby's data tells only that it asks a password, never the password
        Assert.Equal(new[] { Me.ToString(), "Friday Raid", "Boss", "Public", "6", "1" },
            new[] { "HostAddress", "LobbyName", "LobbyFocus", "LobbyType", "LobbyMaxPlayers", "LobbyPassword" }.Select(_key => SteamMatchmaking.GetLobbyData(_lobby, _key)));
    }

    [Fact]
    public void BrowseLobbies_OneRowEach_FilteredAndNotDuplicated_OwnNotListed()
    {
        // Each lobby step gives the owner, the focus, the password ("-" where there is none) and
        // the lobby name. The first lobby is owned under the current user's persona name, so it
        // must not be listed.
        Start_Game("lobby " + SteamFriends.GetPersonaName() + " Party - Mine", "lobby Ann Boss - Ann's Raid", "lobby Cy Party - Cy's Party");

        // The list is refreshed twice before the check, and it must still have two rows, not four,
        // with two child objects under the list content. A refresh therefore replaces the rows
        // instead of adding to them.
        Play("call LobbyListManager.Init_RefreshLobbyList", "frames 2", "call LobbyListManager.Init_RefreshLobbyList", "frames 2");
        Assert.Equal(new[] { "Ann's Raid 1/4", "Cy's Party 1/4" }, Listed_Rows().OrderBy(_row => _row));
        Assert.Equal(2, Lobbies._lobbyListContent.transform.childCount);

        // Filter value 1 keeps only Ann's Raid, the one lobby with the Boss focus.
        Lobbies.dropDown_lobbyListFilter.value = 1;
        Play("call LobbyListManager.Init_RefreshLobbyList", "frames 2");
        Assert.Equal(new[] { "Ann's Raid 1/4" }, Listed_Rows());

        // a search that finds none leaves no row of the one before
        Lobbies.dropDown_lobbyListFilter.value = 3;
        Play("call LobbyListManager.Init_RefreshLobbyList", "frames 2");
        // Both the row list and the content's children must be empty, so old rows are destroyed as
        // well as dropped from the list.
        Assert.Empty(Listed_Rows());
        Assert.Equal(0, Lobbies._lobbyListContent.transform.childCount);
    }

    [Fact]
    public void JoinLobby_ByItsRow_WithItsPassword_ReachesCharacterSelect_ThenKickedByItsOwner()
    {
        Start_Game("lobby Ann Party - Ann's Raid", "lobby Cy Party ember Cy's Vault", "call LobbyListManager.Init_RefreshLobbyList", "frames 2");
        Assert.Equal(new[] { "Ann's Raid 1/4", "Cy's Vault 1/4" }, Listed_Rows());

        // Click steps number rows from 1, so "#2" picks Cy's Vault, the row with a password.
        // Clicking it opens the password window and does not join.
        Play("click _lobbyListEntry(Clone)#2");
        Assert.True(Lobbies.passwordWindow_element.isEnabled);
        Play("type _joinLobbyPasswordInput ember", "click _joinPasswordLobbyButton", "frames 2");
        // The client's network address is the host's Steam id as text, not an IP, and the typed
        // password is kept as the one to send.
        Assert.Equal(SteamUser.IdOf("Cy").ToString(), NetworkManager.singleton.networkAddress);
        Assert.Equal("ember", AtlyssNetworkManager._current._sentPassword);
        // the host's server comes up on its machine while the client waits to connect
        NetworkManager.singleton.StartServer();
        Play("frames 15");
        Assert.True(NetworkClient.isConnected);
        Assert.Equal(MainMenuCondition.CharacterSelect, MainMenuManager._current._mainMenuCondition);

        // After the kick, the error prompt shows its fixed message at full alpha, the main menu
        // canvas is back on and the secondary panel is off.
        Play("kick", "frames 1");
        Assert.Equal("You were kicked from the lobby. Please respect the rules!", ErrorPromptTextManager.current.errorPromptText.text);
        Assert.Equal(1f, ErrorPromptTextManager.current.errorPromptGroup.alpha);
        Assert.True(MainMenuManager._current._mainMenuCanvasObject.GetComponent<MenuElement>().isEnabled);
        Assert.False(MainMenuManager._current._uiPanel_SecondaryMenu.GetComponent<MenuElement>().isEnabled);
    }

    [Fact]
    public void PasswordLobby_NoneTypedOrCancelReturnsToTheMenu_ATypedOneGoesToItsHost()
    {
        Start_Game("lobby Ann Party ember Ann's Vault", "call LobbyListManager.Init_RefreshLobbyList", "frames 2", "click _lobbyListEntry(Clone)");
        Assert.True(Lobbies.passwordWindow_element.isEnabled);
        // Joining with the password field still empty closes the window without joining: no lobby
        // id is kept (0) and no client starts.
        Play("call LobbyListManager.Join_PasswordLobby", "frames 2");
        Assert.False(Lobbies.passwordWindow_element.isEnabled);
        Assert.Equal(0UL, SteamLobby._current._currentLobbyID);
        Assert.False(NetworkClient.active);

        Play("click _lobbyListEntry(Clone)", "call LobbyListManager.Cancel_JoinPasswordLobby", "frames 2");
        Assert.Equal(MainMenuCondition.MainMenu, MainMenuManager._current._mainMenuCondition);
        Assert.False(Lobbies.passwordWindow_element.isEnabled);

        // the host's server checks it (a wrong one is refused there)
        Play("click _lobbyListEntry(Clone)", "type _joinLobbyPasswordInput ash", "call LobbyListManager.Join_PasswordLobby", "frames 2");
        Assert.Equal(SteamUser.IdOf("Ann").ToString(), NetworkManager.singleton.networkAddress);
        Assert.Equal("ash", AtlyssNetworkManager._current._sentPassword);
    }

    [Fact]
    public void PasswordLobby_AfterAWrongPasswordEndsTheConnection_TheRightOneJoins()
    {
        // The wrong password "emberz" is sent and refused. Fifteen frames later the client is
        // inactive and the lobby id is back to 0, so the same row can be tried again.
        Start_Game("lobby Dara Boss ember Dara's Vault", "call LobbyListManager.Init_RefreshLobbyList", "frames 2",
            "click _lobbyListEntry(Clone)", "type _joinLobbyPasswordInput emberz", "click _joinPasswordLobbyButton", "frames 15");
        Assert.False(NetworkClient.active);
        Assert.Equal(0UL, SteamLobby._current._currentLobbyID);

        // The second try needs one frame to set the sent password and a lobby id equal to the one
        // stored on the row's LobbyDataEntry.
        Play("click _lobbyListEntry(Clone)", "type _joinLobbyPasswordInput ember", "click _joinPasswordLobbyButton", "frames 1");
        Assert.Equal("ember", AtlyssNetworkManager._current._sentPassword);
        Assert.Equal(Lobbies._lobbyListEntries[0].GetComponent<LobbyDataEntry>().lobbyID.m_SteamID, SteamLobby._current._currentLobbyID);
        Play("kick", "frames 1");
        Assert.Equal("You were kicked from the lobby. Please respect the rules!", ErrorPromptTextManager.current.errorPromptText.text);
    }

    [Fact]
    public void SecondPeer_JoinsTheRunningHost_WithItsCharacter()
    {
        Start_Game();
        Create_Character("Mira");
        // Menu condition 0 and host mode 1 are set before Enter_Game, and a running server is
        // needed for NetworkServer.ConnectPeer below.
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 1");
        Enter_Game();

        CharacterFile _file = ProfileDataManager._current._characterFiles[0];
        // ConnectPeer adds a second connection to this server. Its profile message reuses the
        // first save file's appearance, stats, skills and inventory, with another nickname and the
        // game's own version.
        NetworkConnectionToClient _peer = NetworkServer.ConnectPeer();
        _peer.SendToServer(new PlayerProfileDataMessage
        {
            _nickName = "Tomas", _version = GlobalStats._version, _appearanceProfile = _file._appearanceProfile,
            _statsProfile = _file._statsProfile, _skillsProfile = _file._skillsProfile, _inventoryProfile = _file._inventoryProfile,
        });
        Play("frames 5");

        // Within five frames the server must have spawned a Player for that connection: named
        // Tomas, not local, in the hub scene, two Players in all.
        Player _peerPlayer = _peer.identity.GetComponent<Player>();
        Assert.Equal("Tomas", _peerPlayer._nickname);
        Assert.False(_peerPlayer.isLocalPlayer);
        Assert.Equal(GameStart._hubScene, _peerPlayer.gameObject.scene.name);
        Assert.Equal(2, Object.FindObjectsOfType<Player>().Length);
    }

    [Fact]
    public void JoinByAddress_NoServerThere_BackToTheMenuWithTheMessage()
    {
        // The typed address and password are set on the network manager at once, before any frame
        // runs.
        Start_Game("type _ipAddressField 127.0.0.1", "type _passwordField ember", "call MainMenuManager.Connect_ToServer");
        Assert.Equal("127.0.0.1", NetworkManager.singleton.networkAddress);
        Assert.Equal("ember", AtlyssNetworkManager._current._sentPassword);

        // Nothing answers at 127.0.0.1. Within three frames the client stops, the menu returns to
        // MainMenu and the prompt names the address that failed.
        Play("frames 3");
        Assert.False(NetworkClient.active);
        Assert.Equal(MainMenuCondition.MainMenu, MainMenuManager._current._mainMenuCondition);
        Assert.Equal("Could not connect to 127.0.0.1.", ErrorPromptTextManager.current.errorPromptText.text);
    }
}
