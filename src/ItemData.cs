/*
 * Stores one item instance: stack count and cap, slot, modifier tag, an optional damage-type
 * override, and equip state.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
    public string _itemName;
    public int _quantity;
    public int _maxQuantity;
    public int _slotNumber;

    [Space]
    public string _modifierTag;
    public DamageType _damageTypeOverride;
    public bool _useDamageTypeOverride;

    [Space]
    public bool _isEquipped;
    public bool _isAltWeapon;
    public bool _isLootable;

    public ItemType _itemType => GameManager._current.LocateItem(_itemName)._itemType;
    public bool _isConsumable => _itemType == ItemType.CONSUMABLE;
    public ItemListDataEntry _itemListEntry => PlayerInventory._current._itemUIList.Find(x => x._itemData == this);

    public void Use_Item()
    {
        PlayerInventory._current.Cmd_UseItem(PlayerInventory._current.Find_ItemSlot(this));
    }

    public void Drop_Item(int _dropQuantity)
    {
        PlayerInventory._current.Cmd_DropItem(PlayerInventory._current.Find_ItemSlot(this), _dropQuantity);
    }

    public void Apply_DataToItemListDataEntry(ItemListDataEntry _listEntry)
    {
        _listEntry._dataNameText.text = _itemName;
        _listEntry._itemSlot.Set_QuestItemSlot(this);
    }
}
