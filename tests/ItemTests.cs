/*
 * Exercises items in the hub and the dungeon through GameDriver. Enter spawns the host's player in
 * the hub and caches its inventory. Drops finds dropped objects in the scene, either by item name
 * or, given null, the currency drops. Pick_Up and Open_HubChest move the player next to a target
 * and press the interact key. The tests mix these helpers with direct server calls on the
 * inventory and equipment, then wait a few frames so synced state and visuals can catch up. Saving
 * is checked by disconnecting, hosting again and entering once more.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Items, played through the program's start: the hub's slime and chest drop loot, the interact key picks it up, and
// the inventory's items are equipped, used and dropped.
public class ItemTests : GameDriver
{
    /// <summary>
    /// Set by Enter, so every test calls Enter before using either field.
    /// </summary>
    Player _player;
    PlayerInventory _inventory;

    void Enter()
    {
        _player = Enter_Hub();
        _inventory = _player._pInventory;
    }

    /// <summary>
    /// Given a name, this matches the synced item name; given null, it matches drops with a
    /// positive currency amount, which keeps gold apart from item drops.
    /// </summary>
    static Net_ItemObject[] Drops(string _itemName) =>
        Object.FindObjectsOfType<Net_ItemObject>().Where(x => _itemName == null ? x._currencyDropAmount > 0 : x._syncItemData._itemName == _itemName).ToArray();

    // Stands on the drop and presses the interact key.
    void Pick_Up(Net_ItemObject _drop)
    {
        // Two frames let the pickup trigger register the player before E is pressed, and 30 more
        // let the pickup complete.
        _player.transform.position = _drop.transform.position;
        Play("frames 2", "key E", "frames 30");
    }

    [Fact]
    public void Loot_TheSlimesDeathDropsItsItemsAndGold_TaggedToItsKiller()
    {
        Enter();
        Kill_Slime(_player);

        // Single requires exactly one gel drop, so both gel come as one stack of 2.
        Net_ItemObject _gel = Assert.Single(Drops("Slime Gel"));
        Assert.Equal(2, _gel._syncItemData._quantity);
        Assert.Equal(_player.netIdentity, _gel._taggedID);
        Net_ItemObject[] _coins = Drops(null);
        Assert.Equal(2, _coins.Length);
        // The two coin drops together must hold the currency curve's value at 2 plus 5. The curve
        // is read live, so if it gives 10 at 2 the coins must sum to 15.
        Assert.Equal((int)GameManager._current._statLogics._currencyDropCurve.Evaluate(2) + 5, _coins.Sum(x => x._currencyDropAmount));
        Assert.All(_coins, x => Assert.Equal(_player.netIdentity, x._taggedID));

        // the hub's chest opens for the interact key and drops its table for its opener, once until it resets
        ItemDropEntity_Chest _chest = Open_HubChest();
        Assert.True(_chest._isChestOpen);
        // Calling the chest's trigger with the player's identity releases its drop table for that
        // player, and 30 frames let the drops spawn.
        _chest.GetComponent<NetTrigger>().Init_PickupItem(_player.netIdentity);
        Play("frames 30");
        Assert.Equal(_player.netIdentity, Assert.Single(Drops("Guardian Helm"))._taggedID);
        Assert.Single(Drops("Minor Health Potion"), x => x._taggedID == _player.netIdentity && x._syncItemData._quantity == 3);
        // The chest's gold is counted as the gold total now minus the slime's coins, which are
        // still lying on the ground.
        Assert.Equal(20, Drops(null).Sum(x => x._currencyDropAmount) - _coins.Sum(x => x._currencyDropAmount));
    }

    void Use(string _itemName)
    {
        // The slot is found from whatever stack Find_ItemByName returns for the name, and two
        // frames let the effect sync.
        _inventory.Cmd_UseItem(_inventory.Find_ItemSlot(_inventory.Find_ItemByName(_itemName)));
        Play("frames 2");
    }

    // Stands before the hub's chest and presses the interact key.
    ItemDropEntity_Chest Open_HubChest()
    {
        // Takes the first chest found in the scene, which works because the hub has a chest to
        // find.
        ItemDropEntity_Chest _chest = Object.FindObjectsOfType<ItemDropEntity_Chest>()[0];
        // Stands 1.5 units back on z, so the player is in front of the chest rather than inside
        // it.
        _player.transform.position = _chest.transform.position + new Vector3(0f, 0f, -1.5f);
        Play("frames 2", "key E", "frames 30");
        return _chest;
    }

    [Fact]
    public void InPlay_ANewCharacterGetsTheBowTomeScrollsTonicNoticeAndDye_FromTheChestTheCrateAndTheQuests_AndUsesEach()
    {
        Enter();
        // the hub's chest drops the short bow and the Guardian tome
        Open_HubChest();
        // The extra frames give the chest's drops time to spawn before they are searched for.
        Play("frames 30");
        Pick_Up(Drops("Short Bow")[0]);
        Pick_Up(Drops("Guardian Tome")[0]);

        // the bow's shot breaks the dungeon's crate for its tattered notice, which hands out Gel Gathering
        _player._pEquipment.CmdUse_EquipItem(_inventory.Find_ItemSlot(_inventory.Find_ItemByName("Short Bow")), 7);
        _player.Cmd_SceneTransport(GameStart._dungeonScene, "dungeonSpawn", ZoneDifficulty.EASY);
        // V swaps to the bow once the dungeon has loaded; 70 frames cover the swap, as in the
        // quick swap test.
        Play("frames 60", "key V", "frames 70");
        // Places the player 5 units back and half a unit below the first breakable object, so the
        // bow shot fired by Mouse0 hits it.
        _player.transform.position = Object.FindObjectsOfType<BreakableObject>()[0].transform.position + new Vector3(0f, -0.5f, -5f);
        Play("frames 2", "key Mouse0", "frames 60");
        Pick_Up(Drops("Tattered Notice")[0]);
        // Using the notice is what starts the quest checked next.
        Use("Tattered Notice");
        Assert.Contains(_player._pQuest._questProgressData, x => x._questTag == "Gel Gathering");

        // in the hub, Slime Cull pays the Ward scroll, the slime's gel Gathering's tonic and dye, the well two scrolls
        Play("key V", "frames 70", "call Player.Cmd_SceneTransport Hub hubMainSpawn 1", "frames 60");
        Visit(_player, "_slimeCullGiver");
        Kill_Slime(_player);
        Pick_Up(Drops("Slime Gel")[0]);
        Visit(_player, "_wellQuestGiver");
        Visit(_player, "_hubWell");
        Assert.NotNull(_inventory.Find_ItemByName("Scroll of Slash")); // a Human knows Slash already

        Use("Guardian Tome");
        // Using the tome changes the player's class, which the class-bound scrolls and the helm
        // then depend on.
        Assert.Equal("Guardian", _player._pStats._syncClass);
        Use("Scroll of Ward");
        Use("Scroll of Sword Mastery");
        // Skills are listed in the order they were learned: Slash was already known, then the two
        // scrolls in the order they were used.
        Assert.Equal(new[] { "Slash", "Ward", "Sword Mastery" }, _player._pCasting._playerSkillStructs.Select(x => x._skillName));
        Use("Blue Dye");
        // The dye applies to the chest piece as dye index 1.
        Assert.Equal(1, _player._pVisual._raceModelED._chestDyeIndex);
        Assert.Equal(200f, _player._pVisual._raceModelED._chestPieceMeshRender.material.GetFloat("_Hue")); // the shirt worn takes its hue
        Use("Fortifying Tonic");
        // The tonic adds exactly one condition to the player's status.
        Assert.Single(_player._statusEntity._conditionalData);
        // the HUD's condition list shows its entry with its duration, gone when it ends
        Play("frames 2");
        // Two frames after use, the single HUD entry reads 3.
        Assert.Equal("3", Assert.Single(InGameUI._current._conditionDataEntries)._dataNameText.text);
        // After 150 frames the condition has ended and the HUD list has been cleared.
        Play("frames 150");
        Assert.Empty(InGameUI._current._conditionDataEntries);
    }

    [Fact]
    public void PickUp_StacksTheItemAndPursesTheGold_RefusesAnotherPlayersDropAndAFullInventory()
    {
        Enter();
        Kill_Slime(_player);
        // A stack of 19 out of 20 gel is added by hand so the slime's 2 gel overflow it. 19 + 2 =
        // 21, which ends up as a full stack of 20 plus a new stack of 1.
        _inventory._inventorySlots.Add(new ItemData { _itemName = "Slime Gel", _quantity = 19, _maxQuantity = 20 });

        Pick_Up(Drops("Slime Gel")[0]);
        // QuickSlot_ItemSearch totals the quantity across every gel stack.
        Assert.Equal(21, _inventory.QuickSlot_ItemSearch(GameManager._current.LocateItem("Slime Gel")));
        Assert.Equal(new[] { 20, 1 }, _inventory._inventorySlots.Where(x => x._itemName == "Slime Gel").Select(x => x._quantity));
        Assert.Empty(Drops("Slime Gel"));

        Net_ItemObject[] _coins = Drops(null);
        foreach (Net_ItemObject _coin in _coins)
            Pick_Up(_coin);
        // Picking up each coin adds its amount to the held currency, which started at 0.
        Assert.Equal(_coins.Sum(x => x._currencyDropAmount), _inventory._heldCurrency);

        // gel tagged to someone else stays; with the trade slots full it stays too
        GameManager._current.Server_SpawnNetItemObject(_player.gameObject, new ItemData { _itemName = "Slime Gel", _quantity = 1, _maxQuantity = 20 },
            _player.netIdentity, _player.transform.position, 0, _player.gameObject.scene);
        Play("frames 40");
        Net_ItemObject _gel = Drops("Slime Gel")[0];
        // Retagging the drop to the map instance's identity makes it belong to someone else, so
        // the pickup is refused.
        _gel._taggedID = Object.FindObjectsOfType<MapInstance>()[0].netIdentity;
        Pick_Up(_gel);
        Assert.False(_gel._isPickedUp);
        _gel._taggedID = _player.netIdentity;
        // Filling the 1-gel stack to 20 and capping trade slots at 2 leaves no room: both stacks
        // are full at 20 + 20 = 40, so the pickup is refused and the count stays at 40.
        _inventory._inventorySlots.Find(x => x._itemName == "Slime Gel" && x._quantity == 1)._quantity = 20;
        GameManager._current._statLogics._maxInventorySlotStruct._maxTradeItemSlots = 2;
        Pick_Up(_gel);
        Assert.False(_gel._isPickedUp);
        Assert.Equal(40, _inventory.QuickSlot_ItemSearch(GameManager._current.LocateItem("Slime Gel")));
    }

    [Fact]
    public void Equip_FillsTheSlotShowsOnTheModelAndAddsItsStats_TheHideToggleHidesIt_RemovingReturnsIt_RefusedBelowItsLevelOrWithoutItsClass()
    {
        Enter();
        PlayerEquipment _equipment = _player._pEquipment;
        _inventory.Server_AddItem(new ItemData { _itemName = "Guardian Helm", _quantity = 1 });
        int _slot = _inventory._inventorySlots.FindIndex(x => x._itemName == "Guardian Helm");
        StatStruct _bare = _player._pStats._statStruct;

        // The first equip fails below the helm's level; the second, at level 2, still fails
        // because the player lacks the helm's class, so there is no Helm entry.
        _equipment.CmdUse_EquipItem(_slot, 2);
        _player._pStats._currentLevel = 2;
        _equipment.CmdUse_EquipItem(_slot, 2);
        Play("frames 2");
        Assert.False(_equipment._equips.ContainsKey("Helm"));

        _inventory.Server_AddItem(new ItemData { _itemName = "Guardian Tome", _quantity = 1 });
        // The tome gives the class the helm needs before the third equip attempt.
        _inventory.Cmd_UseItem(_inventory._inventorySlots.FindIndex(x => x._itemName == "Guardian Tome"));
        Play("frames 2");
        // The baseline is taken again after the class change, so the helm's +3 defense is measured
        // against stats that already include the class.
        _bare = _player._pStats._statStruct;
        _equipment.CmdUse_EquipItem(_slot, 2);
        Play("frames 2");
        // Loadout index 2 holds the helm, which matches the slot number passed when equipping.
        Assert.Equal("Guardian Helm", _equipment._equipLoadout[2]._itemName);
        Assert.True(_player._pVisual._raceModelED._helmMesh.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(_bare._defense + 3, _player._pStats._statStruct._defense);
        // the item menu's hide helm toggle hides it on the model, and clicked again shows it
        Play("key I", "frames 2", "click _hideHelmToggle", "frames 2");
        Assert.False(_player._pVisual._raceModelED._helmMesh.GetComponent<MeshRenderer>().enabled);
        Play("click _hideHelmToggle", "frames 2");
        Assert.True(_player._pVisual._raceModelED._helmMesh.GetComponent<MeshRenderer>().enabled);

        // Removing by loadout index 2 hides the mesh, restores the stat struct exactly and clears
        // the inventory stack's equipped flag.
        _equipment.CmdUse_RemoveEquip(2);
        Play("frames 2");
        Assert.Null(_equipment._equipLoadout[2]);
        Assert.False(_player._pVisual._raceModelED._helmMesh.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(_bare, _player._pStats._statStruct);
        Assert.False(_inventory._inventorySlots[_slot]._isEquipped);
    }

    [Fact]
    public void VanityAndTransmog_APieceShowsOverTheWornOne_KeptInTheFile_TheTransmogUsesItsPieceUp()
    {
        Enter();
        Open_HubChest();
        Play("frames 30");
        Pick_Up(Drops("Guardian Helm")[0]);
        Pick_Up(Drops("Leather Cap")[0]);
        // Local helpers: Slot finds an item's inventory index by name, and Mesh_Of reads a helm's
        // override mesh from its scriptable item.
        int Slot(string _itemName) => _inventory.Find_ItemSlot(_inventory.Find_ItemByName(_itemName));
        Mesh Mesh_Of(string _itemName) => ((ScriptableHelm)GameManager._current.LocateItem(_itemName))._helmOverrideMesh;
        // The call goes through the driver as a string, so the slot index is inserted into the
        // command text.
        Play("call PlayerEquipment.CmdUse_EquipItem " + Slot("Leather Cap") + " 2", "frames 2");

        // the Guardian Helm transmogged over the worn cap: used up, shown, the cap still worn
        Play("call PlayerEquipment.CmdUse_TransmogItem " + Slot("Guardian Helm") + " 2", "frames 2");
        // The transmog uses up the helm's inventory stack but leaves the worn cap in its equip
        // slot.
        Assert.Null(_inventory.Find_ItemByName("Guardian Helm"));
        Assert.Equal("Leather Cap", _player._pEquipment._equipLoadout[2]._itemName);
        Assert.Equal("Guardian Helm", _player._pEquipment._vanityLoadout[2]._itemName);
        Assert.Same(Mesh_Of("Guardian Helm"), _player._pVisual._raceModelED._helmMesh.mesh);

        // entered again from the file, it shows again; the cap equipped as vanity takes its place
        Play("call InGameUI.Disconnect_Game", "frames 60", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        _player = Player._mainPlayer;
        _inventory = _player._pInventory;
        Assert.Same(Mesh_Of("Guardian Helm"), _player._pVisual._raceModelED._helmMesh.mesh);
        // the cap taken off, the helm still shows; worn again under it, it is worn
        Play("call PlayerEquipment.CmdUse_RemoveEquip 2", "frames 2", "call PlayerEquipment.CmdUse_EquipItem " + Slot("Leather Cap") + " 2", "frames 2");
        // The worn helm tag and the loadout show the cap, but the visible mesh stays the vanity
        // helm's.
        Assert.Equal("Leather Cap", _player._pEquipment._equipSyncStruct._helmTag);
        Assert.Equal("Leather Cap", _player._pEquipment._equipLoadout[2]._itemName);
        Assert.Same(Mesh_Of("Guardian Helm"), _player._pVisual._raceModelED._helmMesh.mesh);
        // The cap equipped as vanity replaces the Guardian Helm's mesh with its own.
        Play("call PlayerEquipment.CmdUse_EquipVanityItem " + Slot("Leather Cap") + " true", "frames 2");
        Assert.Equal("Leather Cap", _player._pEquipment._vanityLoadout[2]._itemName);
        Assert.Same(Mesh_Of("Leather Cap"), _player._pVisual._raceModelED._helmMesh.mesh);
    }

    [Fact]
    public void UsePotion_RestoresHealthShrinksTheStackStartsTheCooldown_RefusedDuringIt()
    {
        Enter();
        _inventory.Server_AddItem(new ItemData { _itemName = "Minor Health Potion", _quantity = 3 });
        ItemData _potions = _inventory.Find_ItemByName("Minor Health Potion");
        // Natural regen is turned off so the potion is the only thing that changes health: 10 + 30
        // = 40.
        _player._statusEntity._applyNaturalRegen = false;
        _player._statusEntity._currentHealth = 10;

        _inventory.Cmd_UseItem(_inventory.Find_ItemSlot(_potions));
        Assert.Equal(40, _player._statusEntity._currentHealth);
        Assert.Equal(2, _potions._quantity);
        // Using the potion starts a cooldown of 5, and the second use below is refused while it
        // runs.
        Assert.Equal(5f, _inventory._itemCooling);

        _inventory.Cmd_UseItem(_inventory.Find_ItemSlot(_potions));
        Assert.Equal(40, _player._statusEntity._currentHealth);
        Assert.Equal(2, _potions._quantity);
    }

    [Fact]
    public void Drop_PutsTheQuantityOnTheGround_AndTheGold_TakingThemFromTheInventory()
    {
        Enter();
        _inventory.Server_AddItem(new ItemData { _itemName = "Slime Gel", _quantity = 5 });
        _inventory._heldCurrency = 30;

        // Drops 2 of the 5 gel and 12 of the 30 gold, leaving 3 gel and 18 gold.
        _inventory.Cmd_DropItem(_inventory.Find_ItemSlot(_inventory.Find_ItemByName("Slime Gel")), 2);
        _inventory.Cmd_DropCurrency(12);
        Assert.Equal(3, _inventory.Find_ItemByName("Slime Gel")._quantity);
        Assert.Equal(2, Assert.Single(Drops("Slime Gel"))._syncItemData._quantity);
        Assert.Equal(18, _inventory._heldCurrency);
        Assert.Equal(12, Assert.Single(Drops(null))._currencyDropAmount);

        // what is dropped can be picked up again
        Play("frames 40");
        Pick_Up(Drops("Slime Gel")[0]);
        // The picked-up gel joins the remaining stack again, bringing it back to 5.
        Assert.Equal(5, _inventory.Find_ItemByName("Slime Gel")._quantity);

        // dropped from the item menu: part of the stack keeps its row, the whole of it takes the row away
        ItemMenuCell _menu = _player.GetComponentInChildren<ItemMenuCell>();
        // Tab 2 is the trade tab, which is the list checked below. Dropping 1 through the quantity
        // prompt takes the stack from 5 down to 4.
        Play("key I", "frames 2", "call ItemMenuCell.Init_InventoryTab 2", "call ItemMenuCell.Init_ItemPromptWindow _itemListEntry(Clone)",
            "call ItemMenuCell.Enable_QuantityPrompt", "type _itemCell_quantityDropInputField 1", "call ItemMenuCell.PromptButton_DropItem", "frames 2");
        Assert.Equal(4, _inventory.Find_ItemByName("Slime Gel")._quantity);
        Assert.Equal("Slime Gel", Assert.Single(_menu._itemCell_tradeContent.GetComponentsInChildren<ItemListDataEntry>())._dataNameText.text);
        // No quantity is typed this time, and the whole remaining stack of 4 is dropped, which
        // removes its row.
        Play("call ItemMenuCell.Init_ItemPromptWindow _itemListEntry(Clone)", "call ItemMenuCell.Enable_QuantityPrompt", "call ItemMenuCell.PromptButton_DropItem", "frames 2");
        Assert.Null(_inventory.Find_ItemByName("Slime Gel"));
        Assert.Empty(_menu._itemCell_tradeContent.GetComponentsInChildren<ItemListDataEntry>());
    }

    [Fact]
    public void QuickSwap_TheSwapKeySwapsTheMainAndAlternateWeapons()
    {
        Enter();
        _inventory.Server_AddItem(new ItemData { _itemName = "Short Bow", _quantity = 1 });
        // Equipping the bow into the alternate slot 7 leaves the sword as the active weapon until
        // V is pressed.
        _player._pEquipment.CmdUse_EquipItem(_inventory.Find_ItemSlot(_inventory.Find_ItemByName("Short Bow")), 7);
        Play("frames 2");
        Assert.Equal("Wooden Sword", _player._pCombat._equippedWeapon._itemName);

        // Each swap needs 70 frames to finish before the equipped weapon changes.
        Play("key V", "frames 70");
        Assert.Equal("Short Bow", _player._pCombat._equippedWeapon._itemName);
        Play("key V", "frames 70");
        Assert.Equal("Wooden Sword", _player._pCombat._equippedWeapon._itemName);
    }

    [Fact]
    public void QuickSlot_APotionDraggedFromTheItemMenu_ItsKeyUsesIt_AndItIsKeptAfterEnteringAgain()
    {
        Enter();
        Open_HubChest();
        Play("frames 30");
        Pick_Up(Drops("Minor Health Potion")[0]);
        // Tab 1 lists consumables. The potion row is dragged by pointing, holding Mouse0, moving
        // to the second quick slot and releasing it there.
        Play("key I", "frames 2", "call ItemMenuCell.Init_InventoryTab 1", "point _itemListEntry(Clone)", "hold Mouse0",
            "point _quickItemSlot1", "release Mouse0", "frames 2", "key I");
        // Quick slot index 1 is the second slot, so its hotkey label is F2.
        QuickItemSlot _slot = QuickItemActionBarGUI._current._quickItemSlots[1];
        Assert.Equal("Minor Health Potion", _slot._setItemName);
        Assert.Equal("F2", _slot._hotkeyTag.text);

        Play("key F2", "frames 2");
        // The chest gave 3 potions, so one use through F2 leaves 2 and starts the item cooldown.
        Assert.Equal(2, _inventory.Find_ItemByName("Minor Health Potion")._quantity);
        Assert.True(_inventory._itemCooling > 0f);

        Play("call InGameUI.Disconnect_Game", "frames 60", "call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        Assert.Equal("Minor Health Potion", QuickItemActionBarGUI._current._quickItemSlots[1]._setItemName);
        // After entering again, the slot keeps its item and shows the saved count as "x2".
        Assert.Equal("x2", QuickItemActionBarGUI._current._quickItemSlots[1]._quantityCounter.text);
    }

    [Fact]
    public void Saved_TheInventoryGoldAndEquipment_ComeBackAfterLeavingAndEnteringAgain()
    {
        Enter();
        _inventory.Server_AddItem(new ItemData { _itemName = "Slime Gel", _quantity = 7 });
        _inventory.Server_AddItem(new ItemData { _itemName = "Short Bow", _quantity = 1 });
        _player._pEquipment.CmdUse_EquipItem(_inventory.Find_ItemSlot(_inventory.Find_ItemByName("Short Bow")), 7);
        // Loadout index 4 is the chest piece, as the empty chest tag and the unequipped Cloth
        // Shirt below show.
        _player._pEquipment.CmdUse_RemoveEquip(4);
        _inventory._heldCurrency = 42;
        Play("frames 2", "call InGameUI.Disconnect_Game", "frames 60");

        Play("call MainMenuManager.Set_HostMode 0");
        Enter_Game();
        PlayerInventory _again = Player._mainPlayer._pInventory;
        Assert.Equal(7, _again.Find_ItemByName("Slime Gel")._quantity);
        Assert.Equal(42, _again._heldCurrency);
        Assert.Equal("Short Bow", _again._pEquipment._equipSyncStruct._altWeaponTag);
        Assert.Equal("", _again._pEquipment._equipSyncStruct._chestTag);
        Assert.False(_again.Find_ItemByName("Cloth Shirt")._isEquipped);
        // After re-entering, the quick slots are bound to the new player's inventory rather than
        // the old one.
        Assert.Equal(_again, QuickItemActionBarGUI._current._quickItemSlots[0]._pInventory);
    }

    [Fact]
    public void InventoryMenu_ListsTheHeldItemsByTabWithTheirCounts_TheTooltipShowsStatsAndValue()
    {
        Enter();
        _inventory.Server_AddItem(new ItemData { _itemName = "Minor Health Potion", _quantity = 3 });
        _inventory.Server_AddItem(new ItemData { _itemName = "Guardian Helm", _quantity = 1 });
        Play("key I", "frames 2");

        ItemMenuCell _menu = _player.GetComponentInChildren<ItemMenuCell>();
        Assert.True(_menu.GetComponent<MenuElement>().isEnabled);
        ItemListDataEntry _potionRow = Assert.Single(_menu._itemCell_consumableContent.GetComponentsInChildren<ItemListDataEntry>());
        Assert.Equal("Minor Health Potion", _potionRow._dataNameText.text);
        // Item counts are shown with an "x" before the number.
        Assert.Equal("x3", _potionRow._itemSlot._quantityText.text);
        Assert.Contains(_menu._itemCell_gearContent.GetComponentsInChildren<ItemListDataEntry>(), x => x._dataNameText.text == "Guardian Helm");
        Assert.Empty(_menu._itemCell_tradeContent.GetComponentsInChildren<ItemListDataEntry>());

        // pointing at a row shows its item's tooltip
        Play("call ItemMenuCell.Init_InventoryTab 1", "point _itemListEntry(Clone)");
        Assert.Equal("Minor Health Potion", ToolTipManager._current._itemToolTip._toolTipName.text);
        // The tooltip shows the potion's vendor value as "30".
        Assert.Equal("30", ToolTipManager._current._itemToolTip._vendorValueCounter.text);
        Play("call ItemMenuCell.Init_InventoryTab 0");
        // The "#" selector counts from 1, so the sword's zero-based row index is raised by one.
        int _swordRow = System.Array.FindIndex(_menu._itemCell_gearContent.GetComponentsInChildren<ItemListDataEntry>(), x => x._dataNameText.text == "Wooden Sword");
        Play("point _itemListEntry(Clone)#" + (_swordRow + 1));
        Assert.Equal("Wooden Sword", ToolTipManager._current._equipToolTip._toolTipName.text);
        // Pointing at gear shows the equip tooltip while the item tooltip stays hidden.
        Assert.False(ToolTipManager._current._itemToolTip._toolTipMenuElement.isEnabled);

        Play("key I", "frames 2");
        Assert.False(_menu.GetComponent<MenuElement>().isEnabled);
    }

    [Fact]
    public void DungeonKey_PickingItUpCountsItForTheInstance_AndTheHudShowsIt()
    {
        Enter();
        Play("call Player.Cmd_SceneTransport Dungeon dungeonSpawn 1", "frames 60");
        DungeonKey _key = Object.FindObjectsOfType<DungeonKey>()[0];
        // The counter shows keys acquired over keys needed, here 0 of 1 on arrival.
        Assert.Equal("x0 / 1", InGameUI._current._dungeonKeyCounter.text);

        _player.transform.position = _key.transform.position;
        Play("frames 2", "key E", "frames 2");
        // The key's count is kept on its dungeon instance; picking it up also hides the key's
        // visual mesh.
        Assert.Equal(1, _key._dungeonInstance._dungeonKeysAquired);
        Assert.False(_key._keyVisualMesh.activeSelf);
        Assert.Equal("x1 / 1", InGameUI._current._dungeonKeyCounter.text);
    }
}
