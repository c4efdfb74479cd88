/*
 * Enters maps through the program's start and drives players with script commands to check map
 * instances and what happens in them. It covers the world clock and its music, portals, zone
 * selection and waypoints, recall and respawn, dungeon patterns, the boss-room teleporter,
 * triggers, puzzles, crates and their loot, instance unloading and appearance edits. Small static
 * helpers find scene objects by name, read or set private fields through reflection, and carry
 * repeated steps such as picking up drops or reloading the dungeon to break its crate. Several
 * tests reach a new load of a map by going to the hub first, which relies on an emptied instance
 * unloading, as EmptyInstance checks.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Maps and the world, played through the program's start.
public class WorldTests : GameDriver
{
    /// <summary>
    /// Reads a private AudioSource field of the map by its name through reflection. A name that
    /// matches no field makes GetField return null, and the call then throws.
    /// </summary>
    static float Volume(MapInstance _map, string _music) => ((AudioSource)typeof(MapInstance).GetField(_music, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_map)).volume;

    [Fact]
    public void WorldTime_TheFieldsClockTurnsADegreeASecond_AndItsDayAndNightMusicFollow()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        MapInstance _field = _player._playerMapInstance;
        int _time = _field._instanceTime;
        // At one degree a second, 300 frames are about five seconds, so the test accepts a change
        // of 4 to 6, leaving room for a frame's drift either way.
        Play("frames 300");
        Assert.InRange(_field._instanceTime - _time, 4, 6);
        Assert.Equal(WorldTime.DAY, _field._instanceWorldTime);
        Assert.True(Volume(_field, "_daytimeMusic") > Volume(_field, "_nightMusic"));

        // Set to 340, the clock reaches about 345 after 300 frames. The map must then be at night,
        // with the night music the louder of the two.
        _field._instanceClockSetting._currentTime = 340f;
        Play("frames 300");
        Assert.Equal(WorldTime.NIGHT, _field._instanceWorldTime);
        Assert.True(Volume(_field, "_nightMusic") > Volume(_field, "_daytimeMusic"));
        // From 359.5, about one more degree crosses 360, so the time wraps to a value from 0 to 2.
        _field._instanceClockSetting._currentTime = 359.5f;
        Play("frames 60");
        Assert.InRange(_field._instanceTime, 0, 2);
    }

    /// <summary>
    /// Finds a portal by its GameObject name, or null when none matches.
    /// </summary>
    static Portal Portal(string _name) => System.Array.Find(Object.FindObjectsOfType<Portal>(), x => x.name == _name);

    [Fact]
    public void Portal_TheInteractKeyTakesPlayersToOneSharedMapAtItsSpawnPoint_ADungeonPortalKeepsToItsLevelWindow()
    {
        Player _player = Enter_WithPeer(out Player _peer);
        // The host stands on the field portal and presses E. On arrival it sits exactly on the
        // field's first spawn point, and the HUD title joins the map name and the zone type.
        _player.transform.position = Portal("_fieldPortal").transform.position;
        Play("frames 2", "key E", "frames 60");
        MapInstance _field = _player._playerMapInstance;
        Assert.Equal("Field", _field._mapName);
        Assert.Equal(_field._instanceSpawnPoints[0]._spawnTransform.position, _player.transform.position);
        InGameUI _hud = InGameUI._current;
        Assert.True(_hud._mapInstanceTitleGroup.gameObject.activeSelf);
        Assert.Equal("Field Field", _hud._mapNameText.text + " " + _hud._mapZoneTypeText.text);
        // The peer is sent through the same portal by calling its interaction with the peer's
        // identity. The peer must land in the host's instance, with only one Field instance
        // loaded.
        Portal("_fieldPortal").Init_PickupItem(_peer.netIdentity);
        Play("frames 60");
        Assert.Same(_field, _peer._playerMapInstance);
        Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<MapInstance>(), x => x._mapName == "Field"));

        _player.transform.position = Portal("_hubPortal").transform.position;
        Play("frames 2", "key E", "frames 60");
        Assert.Equal("Hub", _player._playerMapInstance._mapName);
        // On NORMAL the dungeon portal refuses the player with a level-range message. After
        // switching to EASY, the same press, still standing on the portal, goes through, and the
        // HUD shows the dungeon's zone type.
        _player._statusEntity._netZoneDifficulty = ZoneDifficulty.NORMAL;
        _player.transform.position = Portal("_dungeonPortal").transform.position;
        Play("frames 2", "key E", "frames 60");
        Assert.Equal("Hub", _player._playerMapInstance._mapName);
        Assert.Contains("You must be level 3 to 10", _player._cB._chatText.text);
        _player._statusEntity._netZoneDifficulty = ZoneDifficulty.EASY;
        Play("key E", "frames 60");
        Assert.Equal("Dungeon", _player._playerMapInstance._mapName);
        Assert.Equal("Dungeon", _hud._mapZoneTypeText.text);
    }

    [Fact]
    public void ZoneSelectionAndWaypoint_TheWorldPortalListsTheMaps_OnlyAnAttunedOneIsChosen_TouchingAWaypointAttunesItsMapAndIsSaved()
    {
        Player _player = Enter_Hub();
        ZoneSelectionManager _zones = ZoneSelectionManager._current;
        _player.transform.position = _zones._worldPortal._worldPortalCollider.transform.position;
        // E at the world portal opens the zone list: Field, Dungeon and two empty entries.
        Play("frames 2", "key E", "frames 30");
        Assert.True(_zones._zoneSelectElement.isEnabled);
        Assert.Equal(new[] { "Field", "Dungeon", "", "" }, _zones._zoneSelectPrefabs.ConvertAll(x => x.GetComponent<ZoneSelectionEntry>()._zoneTitleText.text));
        // With no attunement yet, choosing Field keeps the player in the hub and posts a message.
        Play("click _zoneEntry0", "frames 30");
        Assert.Equal("Hub", _player._playerMapInstance._mapName);
        Assert.Contains("Field is not attuned", _player._cB._gameMessageText.text);

        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 60");
        // Standing at Map_Point's (6, 0, 0) in the field for 30 frames attunes the field, recorded
        // as "field".
        _player.transform.position = Map_Point(_player, 6f, 0f, 0f);
        Play("frames 30");
        Assert.Equal(new[] { "field" }, _player._waypointAttunements);
        // The attunement survives disconnecting and entering again; after that, Field is accepted
        // and the zone list closes on travel.
        Play("call InGameUI.Disconnect_Game", "frames 60", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        _player = Player._mainPlayer;
        Assert.Equal(new[] { "field" }, _player._waypointAttunements);
        _player.transform.position = ZoneSelectionManager._current._worldPortal._worldPortalCollider.transform.position;
        Play("frames 2", "key E", "frames 30", "click _zoneEntry0", "frames 60");
        Assert.Equal("Field", _player._playerMapInstance._mapName);
        Assert.False(ZoneSelectionManager._current._zoneSelectElement.isEnabled);

        // the dungeon's waypoint attunes the dungeon, which the zone list then sends the player to
        _player.Cmd_SceneTransport(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        Play("frames 60");
        _player.transform.position = Map_Point(_player, -6f, 0f, -6f);
        // The trailing 0 is the difficulty argument to Cmd_SceneTransport. Attunements keep their
        // order, field then dungeon, so entry 1 sends the player to the dungeon.
        Play("frames 30", "call Player.Cmd_SceneTransport Hub hubMainSpawn 0", "frames 60");
        Assert.Equal(new[] { "field", "dungeon" }, _player._waypointAttunements);
        _player.transform.position = ZoneSelectionManager._current._worldPortal._worldPortalCollider.transform.position;
        Play("frames 2", "key E", "frames 30", "click _zoneEntry1", "frames 60");
        Assert.Equal("Dungeon", _player._playerMapInstance._mapName);
    }

    [Fact]
    public void Recall_TakesThePlayerToTownAndOpensTheRecallPortal_WhichReturnsItToWhereItRecalledFrom()
    {
        Player _player = Enter_Hub();
        RecallPortal _portal = Object.FindObjectsOfType<RecallPortal>()[0];
        Assert.False(_portal._isPortalOpen);
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        // Recalling from the field lands the player in the hub and opens the recall portal there,
        // which was shut before.
        Play("frames 30", "key R", "frames 150");
        Assert.Equal("Hub", _player._playerMapInstance._mapName);
        Assert.True(_portal._isPortalOpen);

        // Using the open portal returns the player to the field it recalled from, at the first
        // spawn point, and shuts the portal again.
        _player.transform.position = _portal.transform.position;
        Play("frames 2", "key E", "frames 60");
        Assert.Equal("Field", _player._playerMapInstance._mapName);
        Assert.Equal(_player._playerMapInstance._instanceSpawnPoints[0]._spawnTransform.position, _player.transform.position);
        Assert.False(_portal._isPortalOpen);
    }

    [Fact]
    public void Respawn_TheReleaseSoulButtonInTheFieldPutsThePlayerAtTheHubsRespawnPoint()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        // The test treats 500 damage as lethal here. The release button then brings the player to
        // the hub's spawn point tagged hubRespawn, active again.
        _player._statusEntity.Take_Damage(new DamageStruct { _damageValue = 500 });
        Play("frames 30", "click _releaseSoulButton", "frames 60");
        Assert.Equal("Hub", _player._playerMapInstance._mapName);
        Assert.Equal(_player._playerMapInstance._instanceSpawnPoints.Find(x => x._spawnTransformTag == "hubRespawn")._spawnTransform.position, _player.transform.position);
        Assert.Equal(PlayerCondition.ACTIVE, _player._currentPlayerCondition);
    }

    [Fact]
    public void Dungeon_AnInstanceTakesItsFirstPlayersDifficultyForItsPattern_ItsBossRoomTeleporterSendsAPlayerOfItsLevelOnly_ReachingTheBossRoomOnHardEarnsItsAchievement()
    {
        // The first player in a dungeon instance sets its difficulty, which picks the pattern
        // shown and the difficulty of its single creep arena.
        Player _player = Enter_Map(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.HARD);
        PatternInstanceManager _dungeon = _player._playerMapInstance.GetComponent<PatternInstanceManager>();
        Assert.Equal(ZoneDifficulty.HARD, _dungeon._setDungeonDifficulty);
        Assert.True(_dungeon._setInstancePattern._patternContainerObject.activeSelf);
        Assert.Equal(ZoneDifficulty.HARD, Assert.Single(_dungeon._setInstanceCreepArenas)._setDifficulty);

        // shut until the arenas are beaten; then a player below the hard requirement is refused, one at it is sent
        BossRoomTeleporter _teleporter = _dungeon._bossRoomTeleporter;
        // Standing on the pad does nothing while the arena is live. Once the arena is marked
        // complete and its session removed, the player at its starting level still stays, and at
        // level 5 it is moved to the first teleport point.
        _player.transform.position = _teleporter.transform.position;
        Play("frames 30");
        Assert.False(_teleporter._isEnabled);
        _dungeon._setInstanceCreepArenas[0]._arenaCompleted = true;
        _dungeon.Server_RemoveCreepArenaSession(_dungeon._setInstanceCreepArenas[0]);
        Play("frames 30");
        Assert.Equal(_teleporter.transform.position, _player.transform.position);
        _player._pStats._currentLevel = 5;
        Play("frames 30");
        Assert.Equal(_teleporter._teleportPoints[0].position, _player.transform.position);

        // reaching the boss room on hard earns its achievement and counts its stat, once
        Play("frames 60");
        Steamworks.SteamUserStats.GetAchievement("Battle_FoggyForge_Level3", out bool _earned);
        Steamworks.SteamUserStats.GetStat("STAT_GloomFrost_Deeps_Compelted", out int _runs);
        Assert.True(_earned);
        Assert.Equal(1, _runs);
    }

    // The field's golem sleeps until its player-only wake trigger goes off for a player standing in it.
    static CreepBehavior_kingGolem Golem_WokenBy(Player _player, string _setting, object _value)
    {
        // The "1" is the difficulty passed to Cmd_SceneTransport. After 120 frames the golem is
        // looked up only in the player's own scene, so a golem in another loaded field is never
        // picked.
        Play("call Player.Cmd_SceneTransport Field fieldSpawn 1", "frames 120");
        CreepBehavior_kingGolem _golem = System.Array.Find(Object.FindObjectsOfType<CreepBehavior_kingGolem>(), x => x.gameObject.scene == _player.gameObject.scene);
        NetTrigger _wake = _golem.GetComponentInChildren<NetTrigger>();
        // The named private field of the wake trigger is overwritten through reflection, and its
        // message is replaced by a known line, before the player is put 5 units along z from the
        // golem.
        typeof(NetTrigger).GetField(_setting, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_wake, _value);
        _wake._triggerMessage._triggerMessageArray = new[] { "The ground trembles." };
        _player.transform.position = _golem.transform.position + new Vector3(0f, 0f, 5f);
        Play("frames 30");
        return _golem;
    }

    [Fact]
    public void NetTrigger_APlayerOnlyTriggerGoesOffWithNoDelay_OrOnItsResetTimer_ItsMessageReachesThePlayersWhileAPeerHasNoneYet()
    {
        Player _player = Enter_WithPeer(out Player _peer);
        Mirror.NetworkServer.ConnectPeer("peer2"); // a client that has not sent its character yet: no player
        // With no delay, the golem wakes within the helper's 30 frames, and the message reaches
        // the player even with a connection that has no player.
        Assert.True(Golem_WokenBy(_player, "_timeBeforeEventInvoke", 0f)._wakeUpColliderTriggered);
        Assert.Equal("The ground trembles.", _player._cB._triggerMessageText.text);

        // in a new load of the field, a trigger with a reset timer of a second goes off after it
        Play("call Player.Cmd_SceneTransport Hub hubMainSpawn 1", "frames 60");
        // A reset timer of 1 keeps the golem asleep through the helper's 30 frames; after 60 more
        // it has woken.
        CreepBehavior_kingGolem _golem = Golem_WokenBy(_player, "_resetTimer", 1);
        Assert.False(_golem._wakeUpColliderTriggered);
        Play("frames 60");
        Assert.True(_golem._wakeUpColliderTriggered);
    }

    [Fact]
    public void BossRoomTeleporter_APartyCountsOnce_APlayerInNoPartyItsOwnLevel_ADeadOneNone()
    {
        // Three characters are created, and the host enters with two peers. The host invites a
        // peer and "peer 1" accepts, which forms the party of the host and the first peer.
        Start_Game();
        foreach (string _name in new[] { "Mira", "Tomas", "Ada" })
            Create_Character(_name);
        Play("call MainMenuManager.Set_MenuCondition 0", "call MainMenuManager.Set_HostMode 1");
        Enter_Game();
        Play("peer 1", "peer 2", "frames 2", "call Player.Cmd_InviteToParty _player(Clone)#2", "peer 1 call Player.Cmd_SetPartyInviteCondition accepted", "frames 2");
        Player _host = Player._mainPlayer;
        // Sorting the peers by connection address makes _peers[1] the one driven by the "peer 2"
        // commands below.
        Player[] _peers = Object.FindObjectsOfType<Player>().Where(x => x != _host).OrderBy(x => x.connectionToClient.address).ToArray();
        Play("call Player.Cmd_SceneTransport Dungeon dungeonSpawn HARD", "frames 60", "peer 1 call Player.Cmd_SceneTransport Dungeon dungeonSpawn HARD",
            "peer 2 call Player.Cmd_SceneTransport Dungeon dungeonSpawn HARD", "frames 60");
        PatternInstanceManager _dungeon = _host._playerMapInstance.GetComponent<PatternInstanceManager>();
        BossRoomTeleporter _teleporter = _dungeon._bossRoomTeleporter;

        // Ada, of level 13 and in no party, steps on the pad and leaves for the hub; Mira and Tomas, a party of level 1, stand
        // on it after her: they stay
        _peers[1]._pStats._currentLevel = 13;
        _peers[1].transform.position = _teleporter.transform.position;
        // She leaves for the hub two frames after stepping on, before the arena opens, so only the
        // party is on the pad when it opens.
        Play("frames 2", "peer 2 call Player.Cmd_SceneTransport Hub hubMainSpawn HARD", "frames 2");
        foreach (Player _p in new[] { _host, _peers[0] })
        {
            _p.transform.position = _teleporter.transform.position;
            Play("frames 2");
        }
        // Completing the arena opens the teleporter, but the level-1 party alone is not sent.
        _dungeon._setInstanceCreepArenas[0]._arenaCompleted = true;
        _dungeon.Server_RemoveCreepArenaSession(_dungeon._setInstanceCreepArenas[0]);
        Play("frames 30");
        Assert.Equal(_teleporter.transform.position, _host.transform.position);
        // back, she dies and lies on the pad: they stay
        Play("peer 2 call Player.Cmd_SceneTransport Dungeon dungeonSpawn HARD", "frames 60");
        // 5000 damage leaves her dead on the pad; a dead player adds no level, so the party still
        // stays.
        _peers[1]._statusEntity.Take_Damage(new DamageStruct { _damageValue = 5000 });
        _peers[1].transform.position = _teleporter.transform.position;
        Play("frames 30");
        Assert.Equal(_teleporter.transform.position, _host.transform.position);

        // alive again and back on the pad, she brings the three to level 5 on average (the party's two once, hers once): all go
        Play("peer 2 call Player.Cmd_Respawn", "frames 60", "peer 2 call Player.Cmd_SceneTransport Dungeon dungeonSpawn HARD", "frames 60");
        _peers[1].transform.position = _teleporter.transform.position;
        Play("frames 30");
        // Each of the three must end at the first teleport point.
        Assert.All(new[] { _host, _peers[0], _peers[1] }, x => Assert.Equal(_teleporter._teleportPoints[0].position, x.transform.position));
    }

    /// <summary>
    /// Finds the component of type T whose GameObject has the given name, or null when none does.
    /// </summary>
    static T Named<T>(string _name) where T : Component => System.Array.Find(Object.FindObjectsOfType<T>(), x => x.name == _name);

    [Fact]
    public void SwitchAndDoor_StandingOnTheFloorSwitchOpensTheDoor_PressingItAgainTurnsTheTriggerOffAndShutsIt()
    {
        Player _player = Enter_Map(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        DoorTrigger _door = Named<DoorTrigger>("_door");
        Vector3 _shut = _door.transform.position;
        // Standing on the floor switch at Map_Point's (-14, 0, 0) for 40 frames, then moving away
        // to the origin, leaves the door open, 3 units higher than it began.
        _player.transform.position = Map_Point(_player, -14f, 0f, 0f);
        Play("frames 40");
        _player.transform.position = Map_Point(_player, 0f, 0f, 0f);
        Play("frames 60");
        Assert.True(_door._isOpen);
        Assert.Equal(_shut + new Vector3(0f, 3f, 0f), _door.transform.position);

        // A second visit turns the trigger off, and the door returns exactly to its shut position.
        _player.transform.position = Map_Point(_player, -14f, 0f, 0f);
        Play("frames 40");
        _player.transform.position = Map_Point(_player, 0f, 0f, 0f);
        Play("frames 60");
        Assert.False(_door._isOpen);
        Assert.Equal(_shut, _door.transform.position);
    }

    [Fact]
    public void PushBlock_APushMovesItOneStepAway_OffTheLedgeItFalls_BesideTheSwitchItIsOff_PushedOntoItItOpensTheDoorForGood_OffItShutsIt()
    {
        Player _player = Enter_Map(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        PushBlock _block = Named<PushBlock>("_pushBlock");
        DoorTrigger _door = Named<DoorTrigger>("_door");
        // The block starts on the ledge at height 3, at x -20, and each push moves it 2 units.
        Assert.Equal(Map_Point(_player, -20f, 3f, 0f), _block.transform.position);
        Vector3 _shut = _door.transform.position, _onSwitch = Map_Point(_player, -14f, 1f, 0f);
        // east off the ledge and on, south, east to stop beside the switch (touching its side), then north onto it: the
        // door opens and stays open; south off it, a press again, shuts it, and north onto it opens it
        foreach ((string _key, Vector3 _dir, Vector3 _expected) in new[] { ("D", Vector3.right, Map_Point(_player, -18f, 1f, 0f)),
            ("D", Vector3.right, Map_Point(_player, -16f, 1f, 0f)), ("S", Vector3.back, Map_Point(_player, -16f, 1f, -2f)),
            ("D", Vector3.right, Map_Point(_player, -14f, 1f, -2f)), ("W", Vector3.forward, _onSwitch),
            ("S", Vector3.back, Map_Point(_player, -14f, 1f, -2f)), ("W", Vector3.forward, _onSwitch) })
        {
            // The player is put 1.8 units behind the block, against the push direction and at
            // ground height, and pushes by holding the key for 5 frames. It is then moved far off,
            // so it neither pushes again nor stands near the switch while 90 frames settle the
            // block. For example, the first D push takes the block from x -20 to -18 and, off the
            // ledge, from height 3 down to 1.
            _player.transform.position = new Vector3(_block.transform.position.x, 0f, _block.transform.position.z) - _dir * 1.8f;
            Play("frames 2", "hold " + _key, "frames 5", "release " + _key);
            _player.transform.position = Map_Point(_player, -30f, 0f, -10f);
            Play("frames 90");
            Assert.True(Vector3.Distance(_expected, _block.transform.position) < 0.01f);
            // The door must be open exactly when the block sits on the switch, and raised by 3
            // units then.
            Assert.Equal(_expected == _onSwitch, _door._isOpen);
            Assert.Equal(_door._isOpen ? _shut + new Vector3(0f, 3f, 0f) : _shut, _door.transform.position);
        }
    }

    [Fact]
    public void Crate_ACreepsHit_ASlashCast_AndAnArrowEachBreakItForItsLoot_OnceOnly_ItsItemAndGoldApart_APlayersForThatPlayer_ACreepsForAnyPlayer()
    {
        Player _player = Enter_Map(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        BreakableObject _crate = Named<BreakableObject>("_crate");
        string _item = _crate._scriptLootTable._itemDrops[0]._item._itemName;
        // A slime is spawned beside the crate and moved into the crate's scene. Its first combat
        // collider is switched on and off twice, 10 frames each way, which lands the two hits that
        // break the crate.
        GameObject _slime = Object.Instantiate(Resources.Load<GameObject>("_creep_Slime"), _crate.transform.position + new Vector3(0f, -0.5f, -1.25f), Quaternion.identity);
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(_slime, _crate.gameObject.scene);
        Collider _hitbox = _slime.GetComponent<CreepBehavior>()._creepCombatColliders[0].GetComponent<Collider>();
        for (int i = 0; i < 2; i++)
        {
            _hitbox.enabled = true;
            Play("frames 10");
            _hitbox.enabled = false;
            Play("frames 10");
        }
        Assert.True(_crate._isBroken);
        // a creep's break drops loot that is no one's: left lying past its timer, its local pickups go back to the pool
        Assert.Equal(2, ItemPickup.singleton._localItemObjects.Count);
        // Setting each local pickup's destroy timer to 0.5 lets 60 frames run it out; the list
        // must then be empty, with no exception printed.
        ItemPickup.singleton._localItemObjects.ForEach(x => x._currentDestroyObjectTimer = 0.5f);
        string _output = Output_Of(() => Play("frames 60"));
        Assert.Empty(ItemPickup.singleton._localItemObjects);
        Assert.DoesNotContain("Exception", _output);
        // and the player picks it up
        Pick_Up(_player, System.Array.FindAll(Object.FindObjectsOfType<Net_ItemObject>(), x => x.isServer && x._taggedID == null));
        Assert.Equal(5, _player._pInventory._heldCurrency);
        Assert.NotNull(_player._pInventory.Find_ItemByName(_item));

        // in a new load of the dungeon, Slash cast at it twice: its item and its gold lie apart, and both are picked up
        Net_ItemObject[] _drops = Break_CrateAnew(_player, "call PlayerCasting.CmdUpdate_AssignedSkill true Slash 0", "key Alpha1", "frames 200", "key Alpha1");
        // The second Slash waits 200 frames for the cooldown. Sorted, the drop names are the gold
        // drop's empty name and then the item, and the amounts are 0 for the item drop and 5 for
        // the gold.
        Assert.Equal(new[] { "", _item }, _drops.Select(x => x._syncItemData._itemName).OrderBy(x => x));
        Assert.Equal(new[] { 0, 5 }, _drops.Select(x => x._currencyDropAmount).OrderBy(x => x));
        Pick_Up(_player, _drops);
        // Picking both up leaves two stacks of the item and 10 gold in all.
        Assert.Equal(2, _player._pInventory._inventorySlots.Count(x => x._itemName == _item));
        Assert.Equal(10, _player._pInventory._heldCurrency);

        // in another, an arrow of the bow
        _player._pInventory.Server_AddItem(new ItemData { _itemName = "Short Bow", _quantity = 1 });
        // The bow is equipped into slot 8, and Mouse0 fires the arrow that breaks the crate for
        // two drops tagged to the player.
        _player._pEquipment.CmdUse_EquipItem(_player._pInventory.Find_ItemSlot(_player._pInventory.Find_ItemByName("Short Bow")), 8);
        Assert.Equal(2, Break_CrateAnew(_player, "key Mouse0").Length);
    }

    /// <summary>
    /// Expects exactly two drops, and walks onto each one, pressing E and waiting 30 frames per
    /// drop.
    /// </summary>
    static void Pick_Up(Player _player, Net_ItemObject[] _drops)
    {
        Assert.Equal(2, _drops.Length);
        foreach (Net_ItemObject _drop in _drops)
        {
            _player.transform.position = _drop.transform.position;
            Play("frames 2", "key E", "frames 30");
        }
    }

    // The player enters a new load of the dungeon and attacks its crate from 6 m south: it breaks for the player's loot.
    static Net_ItemObject[] Break_CrateAnew(Player _player, params string[] _attack)
    {
        // Going to the hub first empties the dungeon, so the return loads a fresh one with its
        // crate unbroken; the 120 frames give it time to load.
        Play("call Player.Cmd_SceneTransport Hub hubMainSpawn EASY", "frames 60", "call Player.Cmd_SceneTransport Dungeon dungeonSpawn EASY", "frames 120");
        BreakableObject _crate = Named<BreakableObject>("_crate");
        Assert.False(_crate._isBroken);
        _player.transform.position = Map_Point(_player, 8f, 0f, -12f);
        Play(_attack);
        Play("frames 60");
        Assert.True(_crate._isBroken);
        // Returns only the drops tagged with this player's identity, which leaves out any untagged
        // drops from a creep.
        return System.Array.FindAll(Object.FindObjectsOfType<Net_ItemObject>(), x => x._taggedID == _player.netIdentity);
    }

    [Fact]
    public void EmptyInstance_AMapItsLastPlayerLeftUnloads_AndLoadsAnewForTheNext()
    {
        Player _player = Enter_Map(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        MapInstance _field = _player._playerMapInstance;
        // The player was the field's only one, so leaving destroys the instance, which Unity's
        // overloaded == then reports as null, and removes it from the loaded list.
        _player.Cmd_SceneTransport(GameStart._hubScene, "hubMainSpawn", ZoneDifficulty.NORMAL);
        Play("frames 60");
        Assert.True(_field == null);
        Assert.DoesNotContain(MapInstancingManager._current._loadedInstances, x => x._mapName == "Field");

        // Coming back loads a new field, and the hub is then the only loaded instance with no
        // peers.
        _player.Cmd_SceneTransport(GameStart._fieldScene, "fieldSpawn", ZoneDifficulty.NORMAL);
        Play("frames 60");
        Assert.Equal("Field", _player._playerMapInstance._mapName);
        Assert.Equal("Hub", Assert.Single(MapInstancingManager._current._loadedInstances, x => x._peersInInstance.Count == 0)._mapName);
    }

    [Fact]
    public void VanityMirrorAndDye_TheMirrorOpensTheEditorOnThePlayer_ItsSavedLookIsThePlayersAndItsFiles_ADyeColoursTheArmour()
    {
        Player _player = Enter_Hub();
        VanityMirrorManager _editor = VanityMirrorManager._current;
        float _height = _player._pVisual._playerAppearanceStruct._heightWeight;
        // This point stands by the mirror; E opens the editor bound to the player's own visuals.
        _player.transform.position = new Vector3(-8f, 0f, 12f);
        Play("frames 2", "key E", "frames 30");
        Assert.True(_editor._isOpen);
        Assert.Same(_player._pVisual, _editor._pVisual);
        // Tab 1 shows the body tab alone, and the female preset sets the body flag checked below.
        Play("call VanityMirrorManager.Set_CustomizationTab 1", "call VanityMirrorManager.SelectBodyPreset_Female");
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { "_colorTab", "_bodyTab", "_headTab" }.Select(x => _editor.transform.Find(x).GetComponent<CanvasGroup>().alpha));
        Assert.True(_player._pVisual._playerAppearanceStruct._displayBoobs);

        // Sending the new look applies hair style 1 to the player and writes it to the character
        // file, leaving the height untouched.
        Play("call VanityMirrorManager.Apply_HairValue 1", "call VanityMirrorManager.Send_NewCharacterAppearance", "frames 2");
        Assert.Equal(1, _player._pVisual._playerAppearanceStruct._hairStyleID);
        Assert.Equal(_height, _player._pVisual._playerAppearanceStruct._heightWeight);
        Assert.Equal(1, ProfileDataManager._current._characterFile._appearanceProfile._hairStyleID);

        Assert.Equal(0, _player._pVisual._raceModelED._chestDyeIndex);
        // Using the dye consumes it and sets both the chest and leg dye indexes to 1, which the
        // re-entry below reads back.
        _player._pInventory.Server_AddItem(new ItemData { _itemName = "Blue Dye", _quantity = 1 });
        _player._pInventory.Cmd_UseItem(_player._pInventory._inventorySlots.FindIndex(x => x._itemName == "Blue Dye"));
        Play("frames 2");
        Assert.Equal(1, _player._pVisual._raceModelED._chestDyeIndex);
        Assert.Equal(1, _player._pVisual._raceModelED._legsDyeIndex);
        Assert.Null(_player._pInventory.Find_ItemByName("Blue Dye"));
        Play("call InGameUI.Disconnect_Game", "frames 60", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        Assert.Equal(1, Player._mainPlayer._pVisual._raceModelED._chestDyeIndex);
    }

    [Fact]
    public void PeersInInstance_HostAndPeerEnterTheFieldInTurn_ItListsBoth_TheHostLeavingSendsOneLeaveNotice()
    {
        Player _host = Enter_WithPeer(out Player _peer);
        // The host enters the field first and the peer second, and the instance lists them in that
        // order.
        Play("call Player.Cmd_SceneTransport Field fieldSpawn 1", "frames 60", "peer 1 call Player.Cmd_SceneTransport Field fieldSpawn 1", "frames 60");
        MapInstance _field = _host._playerMapInstance;
        Assert.Equal(new[] { _host.netIdentity, _peer.netIdentity }, _field._peersInInstance);

        // Notices are counted before and after, so earlier ones don't matter. The host leaving
        // adds exactly one notice and leaves the peer alone in the list.
        int _notices = _peer._cB._gameLogicMessages.Count(x => x == "Mira has left the area.");
        Play("call Player.Cmd_SceneTransport Hub hubMainSpawn 1", "frames 60");
        Assert.Equal(new[] { _peer.netIdentity }, _field._peersInInstance);
        Assert.Equal(_notices + 1, _peer._cB._gameLogicMessages.Count(x => x == "Mira has left the area."));
    }

    [Fact]
    public void MapsApart_TheHubsSlimeStaysInTheHubAndDropsATargetThatLeft_NeverStrikingItInTheField_AFieldSlimeStillAttacks()
    {
        Player _player = Enter_Hub();
        // The hub slime is faced and struck once, which makes it target the player.
        Creep _hubSlime = Face_Slime(_player);
        Swing(1);
        Assert.Equal(_player.netIdentity, _hubSlime._aggroedNetObj);
        Vector3 _slimeAt = _hubSlime.transform.position;

        Play("call Player.Cmd_SceneTransport Field fieldSpawn 1", "frames 60");
        // The player stands at the same coordinates in the field. Over 900 frames the hub slime
        // must drop the target that left, keep within 8 units of where it stood, and never hurt
        // the player.
        _player.transform.position = Map_Point(_player, _slimeAt.x, _slimeAt.y, _slimeAt.z);
        int _health = _player._statusEntity._currentHealth;
        Play("frames 900");
        Assert.Null(_hubSlime._aggroedNetObj);
        Assert.True(Vector3.Distance(_slimeAt, _hubSlime.transform.position) < 8f);
        Assert.Equal(_health, _player._statusEntity._currentHealth);

        // A field slime with the player 1.5 units from it must take the player as its target and
        // land damage within 240 frames.
        Creep _fieldSlime = System.Array.Find(Object.FindObjectsOfType<Creep>(), x => x.gameObject.scene == _player.gameObject.scene && x._scriptCreep.name == "Slime");
        _player.transform.position = _fieldSlime.transform.position + new Vector3(0f, 0f, -1.5f);
        Play("frames 240");
        Assert.Equal(_player.netIdentity, _fieldSlime._aggroedNetObj);
        Assert.True(_player._statusEntity._currentHealth < _health);
    }
}
