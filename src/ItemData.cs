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
}
