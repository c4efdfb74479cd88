/// <summary>
/// Shop tabs stored as a byte, with BUYBACK at 3 after the three item categories.
/// </summary>
public enum ShopTab : byte
{
    GEAR,
    CONSUMABLE,
    TRADE,
    BUYBACK
}
