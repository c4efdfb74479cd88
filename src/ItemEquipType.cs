/// <summary>
/// Equipment slots, stored in one byte: ARMOR 0, MAINHAND 1, OFFHAND 2.
/// </summary>
public enum ItemEquipType : byte
{
    ARMOR,
    MAINHAND,
    OFFHAND
}
