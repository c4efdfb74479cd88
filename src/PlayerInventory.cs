using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class PlayerInventory : NetworkBehaviour
{
    public static PlayerInventory _current;

    public Player _player;
    public PlayerEquipment _pEquipment;
    public PlayerCombat _pCombat;
    public PlayerQuesting _pQuest;
    public StatusEntity _statusEntity;

    [Header("Inventory")]
    public List<ItemData> _inventorySlots = new List<ItemData>();
    public List<ItemListDataEntry> _itemUIList = new List<ItemListDataEntry>();
    [SyncVar] public int _heldCurrency;
    public EquipData _query_Equipment;

    [Header("Consumable Cooldown")]
    public float _itemCooling;
    public float _itemCooldownOuput;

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
        if (_itemCooling > 0) _itemCooling -= Time.deltaTime;
    }

    public void Clear_TransparentQuestNPCSprite()
    {
    }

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

    public int Find_ItemSlot(ItemData _itemData)
    {
        return _inventorySlots.IndexOf(_itemData);
    }

    public ItemData[] Obtain_InventorySlotCollection(ItemType _itemType)
    {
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
        if (_consumable == null || _itemCooling > 0 || !_consumable.CanUseConsumable(_statusEntity, false)) return;

        _consumable.Use_Consumable(_statusEntity);
        _itemCooling = _itemCooldownOuput = _consumable._consumableCooldown;
        Server_RemoveItem(_itemData, 1);
    }

    [Command]
    public void Cmd_DropItem(int _slot, int _quantity)
    {
        ItemData _itemData = _inventorySlots[_slot];
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemData._itemName);
        _quantity = Mathf.Min(_quantity, _itemData._quantity);
        if (!_scriptItem._destroyOnDrop)
            GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = _itemData._itemName, _quantity = _quantity, _maxQuantity = _itemData._maxQuantity, _modifierTag = _itemData._modifierTag }, null, transform.position, 0, gameObject.scene);
        Server_RemoveItem(_itemData, _quantity);
    }

    [Command]
    public void Handle_RemoveClaimItemTag(NetworkIdentity _itemIdentity)
    {
        _itemIdentity.GetComponent<Net_ItemObject>()._taggedID = null;
    }

    public void Server_RemoveItem(ItemData _itemData, int _quantity)
    {
        _itemData._quantity -= _quantity;
        if (_itemData._quantity <= 0) _inventorySlots.Remove(_itemData);
    }
}
