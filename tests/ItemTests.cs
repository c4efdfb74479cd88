using System.Linq;
using UnityEngine;
using Xunit;

// Items, played through the program's start: the hub's slime and chest drop loot, the interact key picks it up, and
// the inventory's items are equipped, used and dropped.
public class ItemTests : GameDriver
{
    Player _player;
    PlayerInventory _inventory;

    void Enter()
    {
        _player = Enter_Hub();
        _inventory = _player._pInventory;
    }

    // The player kills the hub's slime with its sword, then waits for the drops to settle.
    Creep Kill_Slime()
    {
        Creep _slime = Object.FindObjectsOfType<Creep>()[0];
        _player.transform.position = _slime.transform.position - new Vector3(0f, 0f, 1.5f);
        Play("frames 2");
        for (int i = 0; i < 3 && !_slime._statusEntity._isDead; i++)
            Play("key Mouse0", "frames 20");
        Play("frames 60");
        return _slime;
    }

    static Net_ItemObject[] Drops(string _itemName) =>
        Object.FindObjectsOfType<Net_ItemObject>().Where(x => _itemName == null ? x._currencyDropAmount > 0 : x._syncItemData._itemName == _itemName).ToArray();

    // Stands on the drop and presses the interact key.
    void Pick_Up(Net_ItemObject _drop)
    {
        _player.transform.position = _drop.transform.position;
        Play("frames 2", "key E", "frames 30");
    }

    [Fact]
    public void Loot_TheSlimesDeathDropsItsItemsAndGold_TaggedToItsKiller()
    {
        Enter();
        Kill_Slime();

        Net_ItemObject _gel = Assert.Single(Drops("Slime Gel"));
        Assert.Equal(2, _gel._syncItemData._quantity);
        Assert.Equal(_player.netIdentity, _gel._taggedID);
        Net_ItemObject[] _coins = Drops(null);
        Assert.Equal(2, _coins.Length);
        Assert.Equal((int)GameManager._current._statLogics._currencyDropCurve.Evaluate(2) + 5, _coins.Sum(x => x._currencyDropAmount));
        Assert.All(_coins, x => Assert.Equal(_player.netIdentity, x._taggedID));

        // the hub's chest opens for the interact key and drops its table for its opener, once until it resets
        ItemDropEntity_Chest _chest = Object.FindObjectsOfType<ItemDropEntity_Chest>()[0];
        _player.transform.position = _chest.transform.position + new Vector3(0f, 0f, -1.5f);
        Play("frames 2", "key E", "frames 30");
        Assert.True(_chest._isChestOpen);
        _chest.GetComponent<NetTrigger>().Init_PickupItem(_player.netIdentity);
        Play("frames 30");
        Assert.Equal(_player.netIdentity, Assert.Single(Drops("Guardian Helm"))._taggedID);
        Assert.Single(Drops("Minor Health Potion"), x => x._taggedID == _player.netIdentity && x._syncItemData._quantity == 3);
        Assert.Equal(20, Drops(null).Sum(x => x._currencyDropAmount) - _coins.Sum(x => x._currencyDropAmount));
    }

    [Fact]
    public void PickUp_StacksTheItemAndPursesTheGold_RefusesAnotherPlayersDropAndAFullInventory()
    {
        Enter();
        Kill_Slime();
        _inventory._inventorySlots.Add(new ItemData { _itemName = "Slime Gel", _quantity = 19, _maxQuantity = 20 });

        Pick_Up(Drops("Slime Gel")[0]);
        Assert.Equal(21, _inventory.QuickSlot_ItemSearch(GameManager._current.LocateItem("Slime Gel")));
        Assert.Equal(new[] { 20, 1 }, _inventory._inventorySlots.Where(x => x._itemName == "Slime Gel").Select(x => x._quantity));
        Assert.Empty(Drops("Slime Gel"));

        Net_ItemObject[] _coins = Drops(null);
        foreach (Net_ItemObject _coin in _coins)
            Pick_Up(_coin);
        Assert.Equal(_coins.Sum(x => x._currencyDropAmount), _inventory._heldCurrency);

        // gel tagged to someone else stays; with the trade slots full it stays too
        GameManager._current.Server_SpawnNetItemObject(_player.gameObject, new ItemData { _itemName = "Slime Gel", _quantity = 1, _maxQuantity = 20 },
            _player.netIdentity, _player.transform.position, 0, _player.gameObject.scene);
        Play("frames 40");
        Net_ItemObject _gel = Drops("Slime Gel")[0];
        _gel._taggedID = Object.FindObjectsOfType<MapInstance>()[0].netIdentity;
        Pick_Up(_gel);
        Assert.False(_gel._isPickedUp);
        _gel._taggedID = _player.netIdentity;
        _inventory._inventorySlots.Find(x => x._itemName == "Slime Gel" && x._quantity == 1)._quantity = 20;
        GameManager._current._statLogics._maxInventorySlotStruct._maxTradeItemSlots = 2;
        Pick_Up(_gel);
        Assert.False(_gel._isPickedUp);
        Assert.Equal(40, _inventory.QuickSlot_ItemSearch(GameManager._current.LocateItem("Slime Gel")));
    }
}
