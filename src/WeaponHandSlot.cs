/// <summary>
/// Byte-sized hand choice: right hand or left hand.
/// </summary>
public enum WeaponHandSlot : byte
{
    Right_Hand,
    Left_Hand
}
