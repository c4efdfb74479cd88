/*
 * A UI list entry for one inventory item that links its data, slot widget and owners. The equipped
 * state is read from the item data, and the slot index comes from the owning inventory, which
 * gives -1 when the item is absent.
 */
using UnityEngine;

public class ItemListDataEntry : ListDataEntry
{
    [Header("Item List Data Entry")]
    public ItemListEntryType _entryType;
    public ItemData _itemData;
    public ItemSlotUI _itemSlot;
    public int _tabValue;
    public int _rewardIntReq;

    [Header("Owner")]
    public PlayerInventory _inventory;
    public PlayerEquipment _playerEquipment;

    public bool _isEquipped => _itemData._isEquipped;
    public int _slotIndex => _inventory.Find_ItemSlot(_itemData);
}
