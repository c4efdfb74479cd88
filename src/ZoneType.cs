/// <summary>
/// Byte-backed enum of zone kinds: safe, field, dungeon, or arena.
/// </summary>
public enum ZoneType : byte
{
    Safe,
    Field,
    Dungeon,
    Arena,
}
