/// <summary>
/// Byte-sized sound kinds: VARYING or SPELL.
/// </summary>
public enum SoundType : byte
{
    VARYING,
    SPELL
}
