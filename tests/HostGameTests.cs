/*
 * Plays the path from the main menu into the world as host. The driver starts the game, a
 * character is created, the menu is set to character select and a host mode is chosen. Enter_Game
 * then spawns the local player. The tests compare the spawned player with its saved character file
 * and check that the host form's fields are stored and restored on the next Start_Game. They also
 * check that a profile message with the wrong password drops its connection, that progress
 * survives a restart, and that leaving stops the server while allowing hosting again.
 */
using System.IO;
using System.Linq;
using Mirror;
using UnityEngine;
using Xunit;

// Hosting a game and entering the world with a saved character, played through the program's start.
public class HostGameTests : GameDriver
{
    static MainMenuManager Menu => MainMenuManager._current;

    [Fact]
    public void HostSingleplayer_SpawnsTheSavedCharacterInTheHub()
    {
        Start_Game();
        Create_Character("Mira");
        // Host mode 0 hosts a single player game, which starts from character select.
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 0");
        Assert.Equal(MainMenuCondition.CharacterSelect, Menu._mainMenuCondition);

        // No slot picked yet: entering does nothing.
        Play("call CharacterSelectManager.Send_CharacterFile", "frames 120");
        // After 120 frames there is still no local player, so the send had no effect.
        Assert.Null(NetworkClient.localPlayer);

        Enter_Game();
        Player _player = Player._mainPlayer;
        CharacterFile _file = ProfileDataManager._current._characterFiles[0];
        Assert.True(_player.isLocalPlayer);
        Assert.Equal("Mira", _player._nickname);
        Assert.Equal(1, _player._pStats._currentLevel);
        // These four attribute values are what a newly made level 1 character is expected to
        // carry.
        Assert.Equal(new[] { 7, 5, 5, 5 }, _player._pStats._syncAttributes.Select(_a => _a._attributeValue));
        Assert.Equal(_file._currency, _player._pInventory._heldCurrency);
        Assert.Equal(_file._appearanceProfile, _player._pVisual._playerAppearanceStruct);
        // The file's hair style id has to be passed on to the race model's hair index, not just
        // kept in the appearance struct.
        Assert.Equal(_file._appearanceProfile._hairStyleID, _player._pVisual._playerRaceModel._setHairIndex);
        Assert.Equal("Cloth Shirt", _player._pVisual._raceModelED._cachedChestpiece._itemName);
        Assert.Equal("Wooden Sword", _player._pEquipment._equips["RH"]._scriptableEquip._itemName);
        Assert.Equal(GameStart._hubScene, _player.gameObject.scene.name);
        // The player is placed exactly on the instance's first spawn point.
        Assert.Equal(_player._playerMapInstance._instanceSpawnPoints[0].transform.position, _player.transform.position);
        Assert.False(Menu._mainMenuParentObject.activeInHierarchy);
        Assert.True(Menu._inGameUIObject.activeInHierarchy);
    }

    [Fact]
    public void HostMultiplayer_TakesTheHostForm_KeptForTheNextStart()
    {
        Start_Game();
        Create_Character("Mira");
        Play("call MainMenuManager.Set_MenuCondition 0", "type _serverNameInput Fireside", "type _serverPasswordInput ember",
            "type _serverMaxConnectionsInput 6", "call MainMenuManager.Set_HostMode 1");
        Enter_Game();

        Assert.Equal(NetworkInitCondition.Host_Multiplayer, Menu._networkInitCondition);
        Assert.Equal("Fireside", AtlyssNetworkManager._current._serverName);
        Assert.Equal("ember", AtlyssNetworkManager._current._serverPassword);
        // The typed "6" is parsed into the network manager's maxConnections.
        Assert.Equal(6, NetworkManager.singleton.maxConnections);
        Assert.NotNull(Player._mainPlayer);

        Start_Game();
        // Start_Game runs again and fills the host form's inputs back from the saved values, so
        // the count comes back as the string "6".
        Assert.Equal(new[] { "Fireside", "ember", "6" }, new[] { Menu._serverNameInput.text, Menu._serverPasswordInput.text, Menu._serverMaxConnectionsInput.text });

        // a max connections entry that is no number keeps the count saved before
        Play("type _serverMaxConnectionsInput abc", "call MainMenuManager.Set_HostMode 1");
        // Hosting still goes ahead even though the max connections entry is invalid.
        Assert.True(NetworkServer.active);
        Assert.Equal(6, NetworkManager.singleton.maxConnections);
        Assert.Equal("6", Menu._serverMaxConnectionsInput.text);
    }

    [Fact]
    public void ProfileMessage_WrongPassword_IsRefused()
    {
        Start_Game();
        Play("type _serverPasswordInput ember", "call MainMenuManager.Set_HostMode 1");
        // A bare connection with no character is made so that a profile message can be sent
        // directly.
        NetworkConnectionToClient _peer = NetworkServer.ConnectPeer();

        // The password "ash" does not match the hosted password "ember", so the server drops the
        // connection and spawns no player for it.
        _peer.SendToServer(new PlayerProfileDataMessage { _nickName = "Intruder", _password = "ash" });
        Assert.False(NetworkServer.connections.ContainsKey(_peer.connectionId));
        Assert.Null(_peer.identity);
    }

    [Fact]
    public void Save_ProgressInTheWorld_IsInTheSlotFileAfterARestart()
    {
        Start_Game();
        Create_Character("Mira");
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        // These values are set directly on the player; only the save made on leaving can carry
        // them into the slot file.
        Player._mainPlayer._pInventory._heldCurrency = 42;
        Player._mainPlayer._pStats._currentLevel = 3;
        // Sixty frames give the disconnect time to save and stop the server.
        Play("call InGameUI.Disconnect_Game", "frames 60");

        Start_Game("call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        Assert.Equal(42, Player._mainPlayer._pInventory._heldCurrency);
        Assert.Equal(3, Player._mainPlayer._pStats._currentLevel);
    }

    [Fact]
    public void Leave_StopsTheServer_ShowsTheMenu_AndHostsAgain()
    {
        Start_Game();
        Create_Character("Mira");
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        GameObject _playerObject = Player._mainPlayer.gameObject;

        Play("call InGameUI.Disconnect_Game", "frames 60");
        Assert.False(NetworkServer.active);
        // A destroyed Unity object compares equal to null, so this shows the player object was
        // removed.
        Assert.True(_playerObject == null);
        Assert.True(Menu._mainMenuParentObject.activeInHierarchy);
        Assert.False(Menu._inGameUIObject.activeInHierarchy);

        // Hosts again straight from the menu that is showing, without setting the menu condition
        // first.
        Play("call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        Assert.Equal("Mira", Player._mainPlayer._nickname);
        Assert.Equal(GameStart._hubScene, Player._mainPlayer.gameObject.scene.name);
    }
}
