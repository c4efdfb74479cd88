/// <summary>
/// Item rarity tiers stored as a byte, from Common at 0 up to Cosmetic at 4.
/// </summary>
public enum ItemRarity : byte
{
    Common,
    Rare,
    Exotic,
    Legendary,
    Cosmetic
}
