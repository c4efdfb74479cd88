/// <summary>
/// Byte-sized stat keys: None or WeaponMastery.
/// </summary>
public enum StatKey : byte
{
    None,
    WeaponMastery
}
