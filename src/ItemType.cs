/// <summary>
/// Item categories stored as a byte: GEAR 0, CONSUMABLE 1, TRADE 2.
/// </summary>
public enum ItemType : byte
{
    GEAR,
    CONSUMABLE,
    TRADE,
    None
}
