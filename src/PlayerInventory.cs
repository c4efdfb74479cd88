/*
 * Holds a player's item slots and currency and carries out pickups, item use and drops on the
 * server. The local player's Update reads the interact key, picks an interactable trigger in range
 * and sends its identity in a command. The server then either hands the call to a chest-like
 * interactable or takes a networked drop, adding its currency directly or its item through
 * Server_AddItem. Use and drop commands take a slot index into _inventorySlots and end in
 * Server_RemoveItem. Item types, stack limits and slot caps all come from GameManager's item
 * lookup and stat logic.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class PlayerInventory : NetworkBehaviour
{
    /// <summary>
    /// Set only on the local player's instance, so other players' copies never overwrite it.
    /// </summary>
    public static PlayerInventory _current;

    public Player _player;
    public PlayerEquipment _pEquipment;
    public PlayerCombat _pCombat;
    public PlayerQuesting _pQuest;
    public StatusEntity _statusEntity;

    [Header("Inventory")]
    public List<ItemData> _inventorySlots = new List<ItemData>();
    public List<ItemListDataEntry> _itemUIList = new List<ItemListDataEntry>();
    public ItemListDataEntry _itemListDataEntry;
    /// <summary>
    /// SyncVar: changed on the server inside commands and copied out to clients.
    /// </summary>
    [SyncVar] public int _heldCurrency;
    public float _interactRadius = 2.5f;
    public EquipData _query_Equipment;

    [Header("Consumable Cooldown")]
    public float _itemCooling;
    /// <summary>
    /// Full length of the last cooldown started, kept while _itemCooling counts down.
    /// </summary>
    public float _itemCooldownOuput;

    /// <summary>
    /// Looked up from the equipped weapon tags on every read, not cached.
    /// </summary>
    public ScriptableItem _weaponQuickSwapItem => GameManager._current.LocateItem(_pEquipment._equipSyncStruct._weaponTag);
    public ScriptableItem _weaponAltSwapItem => GameManager._current.LocateItem(_pEquipment._equipSyncStruct._altWeaponTag);

    public void Awake()
    {
        _player = GetComponent<Player>();
        _pEquipment = GetComponent<PlayerEquipment>();
        _pCombat = GetComponent<PlayerCombat>();
        _pQuest = GetComponent<PlayerQuesting>();
        _statusEntity = GetComponent<StatusEntity>();
    }

    public void Start()
    {
        if (isLocalPlayer) _current = this;
    }

    public void Update()
    {
        // Counts down on every copy; the server copy's value is what Cmd_UseItem checks.
        if (_itemCooling > 0) _itemCooling -= Time.deltaTime;
        if (isLocalPlayer && !_player._inChat && !_player._inUI && Input.GetKeyDown(InputControlManager.current._interact))
            Init_Interact();
    }

    // The interact key reaches the nearest interactable volume in reach: a drop that can be picked up, a trigger, a chest.
    public void Init_Interact()
    {
        NetworkIdentity _nearest = null;
        float _nearestDistance = float.MaxValue;
        foreach (Collider _collider in Physics.OverlapSphere(transform.position, _interactRadius))
        {
            IInteractable _interactable = _collider.GetComponentInParent<IInteractable>();
            NetworkIdentity _interactID = _collider.GetComponentInParent<NetworkIdentity>();
            // Distance is measured to the collider's transform, not its nearest surface point.
            float _distance = Vector3.Distance(transform.position, _collider.transform.position);
            // Skips solid colliders, anything lacking either an interactable or a network
            // identity, the player's own identity, pickups not yet pickable, and anything no
            // nearer than the best so far. On a tie, the first one found stays.
            if (!_collider.isTrigger || _interactable == null || _interactID == null || _interactID == netIdentity || _distance >= _nearestDistance
                || _interactable is ItemObject _itemObject && !_itemObject._canPickUp)
                continue;
            _nearest = _interactID;
            _nearestDistance = _distance;
        }
        // With nothing in range, no command is sent.
        if (_nearest != null) Cmd_Interact(_nearest);
    }

    [Command]
    public void Cmd_Interact(NetworkIdentity _interactID)
    {
        Net_ItemObject _netItem = _interactID.GetComponent<Net_ItemObject>();
        if (_netItem == null)
        {
            // a child's behaviour, as an arena's chest, goes by its networked parent's identity
            _interactID.GetComponentInChildren<IInteractable>().Init_PickupItem(netIdentity);
            return;
        }

        // a drop tagged to another player, or one that does not fit, stays where it is
        if (_netItem._isPickedUp || _netItem._taggedID != null && _netItem._taggedID != netIdentity) return;
        // Currency takes precedence over item data, and the total is capped at the stat logic's
        // maximum. For example, holding 950 with a maximum of 1000 and picking up 80 ends at 1000,
        // and the rest is lost.
        if (_netItem._currencyDropAmount > 0)
            _heldCurrency = Mathf.Min(_heldCurrency + _netItem._currencyDropAmount, GameManager._current._statLogics._maxCurrency);
        else if (!Server_AddItem(_netItem._syncItemData)) return;
        // The flag stops a second pickup of the same drop.
        _netItem._isPickedUp = true;
        _netItem.Rpc_NetItemObjectPickup(netIdentity);
    }

    // Adds to the stacks held of the item first, then to new slots of its type; refused whole when it does not fit.
    public bool Server_AddItem(ItemData _itemData)
    {
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemData._itemName);
        MaxInventorySlotStruct _maxSlots = GameManager._current._statLogics._maxInventorySlotStruct;
        // A max stack of zero or less is treated as 1, so each unit takes its own slot.
        int _stackMax = Mathf.Max(_scriptItem._maxStackAmount, 1);
        // Only partial stacks with the same name and modifier tag can take more.
        List<ItemData> _stacks = _inventorySlots.FindAll(x => x._itemName == _itemData._itemName && x._modifierTag == _itemData._modifierTag && x._quantity < _stackMax);
        // Free slots are the cap for the item's type (gear, consumable, or trade for any other
        // type) minus the slots of that type already held.
        int _freeSlots = (_scriptItem._itemType == ItemType.GEAR ? _maxSlots._maxEquipmentSlots : _scriptItem._itemType == ItemType.CONSUMABLE ? _maxSlots._maxConsumableItemSlots : _maxSlots._maxTradeItemSlots)
            - Obtain_InventorySlotCollection(_scriptItem._itemType).Length;
        // Room counts free slots at full stack plus the gap in each partial stack. With a max
        // stack of 10, partial stacks of 7 and 9, and a cap of 5 with 3 used, room is 2×10 + 3 + 1
        // = 24.
        int _room = _freeSlots * _stackMax;
        foreach (ItemData _stack in _stacks) _room += _stackMax - _stack._quantity;
        if (_room < _itemData._quantity) return false;

        int _quantity = _itemData._quantity;
        // Partial stacks fill in list order first: adding 15 in the example tops them up by 3 and
        // 1, leaving 11.
        foreach (ItemData _stack in _stacks)
        {
            int _added = Mathf.Min(_quantity, _stackMax - _stack._quantity);
            _stack._quantity += _added;
            _quantity -= _added;
        }
        // The remainder opens new slots of up to a full stack each, so 11 becomes 10 and 1.
        for (; _quantity > 0; _quantity -= _stackMax)
            _inventorySlots.Add(new ItemData { _itemName = _itemData._itemName, _quantity = Mathf.Min(_quantity, _stackMax), _maxQuantity = _stackMax, _modifierTag = _itemData._modifierTag });
        // Quest progress is applied once per successful add, whatever the quantity.
        _pQuest.Apply_QuestItemProgress(_scriptItem);
        return true;
    }

    public void Clear_TransparentQuestNPCSprite()
    {
    }

    /// <summary>
    /// Totals every slot with the item's name, across all modifier tags and stacks.
    /// </summary>
    public int QuickSlot_ItemSearch(ScriptableItem _scriptItem)
    {
        int _count = 0;
        foreach (ItemData _itemData in _inventorySlots)
            if (_itemData._itemName == _scriptItem._itemName) _count += _itemData._quantity;
        return _count;
    }

    public ItemData Find_ItemByName(string _itemName)
    {
        return _inventorySlots.Find(x => x._itemName == _itemName);
    }

    /// <summary>
    /// Returns -1 when the entry is not in the list.
    /// </summary>
    public int Find_ItemSlot(ItemData _itemData)
    {
        return _inventorySlots.IndexOf(_itemData);
    }

    public ItemData[] Obtain_InventorySlotCollection(ItemType _itemType)
    {
        // Resolves each slot's item by name to read its type, so the cost grows with the slot
        // count.
        return _inventorySlots.FindAll(x => GameManager._current.LocateItem(x._itemName)._itemType == _itemType).ToArray();
    }

    public void PopulateItemUIList(ItemListDataEntry _listEntry)
    {
        _itemUIList.Add(_listEntry);
    }

    [Command]
    public void Cmd_UseItem(int _slot)
    {
        ItemData _itemData = _inventorySlots[_slot];
        ScriptableConsumable _consumable = GameManager._current.LocateItem(_itemData._itemName) as ScriptableConsumable;
        // Use is gated by the server's cooldown and the consumable's own check; a non-consumable
        // in the slot does nothing.
        if (_consumable == null || _itemCooling > 0 || !_consumable.CanUseConsumable(_statusEntity, false)) return;

        _consumable.Use_Consumable(_statusEntity);
        _consumable.QuestTrigger_OnUse(_player._pQuest);
        // Both the running timer and the recorded full length are set to the consumable's
        // cooldown.
        _itemCooling = _itemCooldownOuput = _consumable._consumableCooldown;
        // Exactly one unit is used, and the slot disappears if that was the last.
        Server_RemoveItem(_itemData, 1);
    }

    [Command]
    public void Cmd_DropItem(int _slot, int _quantity)
    {
        ItemData _itemData = _inventorySlots[_slot];
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemData._itemName);
        // The drop is capped at the stack size, so asking for 10 from a stack of 4 drops 4.
        _quantity = Mathf.Min(_quantity, _itemData._quantity);
        // Items marked destroy-on-drop are still removed, but nothing is spawned. Otherwise a copy
        // lands one unit in front, tagged with the dropper's identity and no currency.
        if (!_scriptItem._destroyOnDrop)
            GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = _itemData._itemName, _quantity = _quantity, _maxQuantity = _itemData._maxQuantity, _modifierTag = _itemData._modifierTag }, netIdentity, transform.position + transform.forward, 0, gameObject.scene);
        Server_RemoveItem(_itemData, _quantity);
    }

    [Command]
    public void Cmd_DropCurrency(int _amount)
    {
        // Capped to the held amount; nothing happens when the result is zero or less.
        _amount = Mathf.Min(_amount, _heldCurrency);
        if (_amount <= 0) return;
        _heldCurrency -= _amount;
        // The amount rides on the drop's currency argument and is later picked up through the
        // currency branch of Cmd_Interact.
        GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = "" }, netIdentity, transform.position + transform.forward, _amount, gameObject.scene);
    }

    [Command]
    public void Handle_RemoveClaimItemTag(NetworkIdentity _itemIdentity)
    {
        // given an item's own identity, its claim is cleared; a drop's tag (a player, or no one) holds none
        Net_ItemObject _netItem = _itemIdentity == null ? null : _itemIdentity.GetComponent<Net_ItemObject>();
        if (_netItem != null) _netItem._taggedID = null;
    }

    public void Server_RemoveItem(ItemData _itemData, int _quantity)
    {
        _itemData._quantity -= _quantity;
        // At zero or below the entry is removed, so later slot indices shift down by one.
        if (_itemData._quantity <= 0) _inventorySlots.Remove(_itemData);
    }
}
