/// <summary>
/// A serializable value type holding slot caps for equipment, consumable and trade items;
/// assignment copies it.
/// </summary>
[System.Serializable]
public struct MaxInventorySlotStruct
{
    public int _maxEquipmentSlots;
    public int _maxConsumableItemSlots;
    public int _maxTradeItemSlots;
}
