/// <summary>
/// Portal kinds stored as a byte: NORMAL 0, DUNGEON 1, ARENA 2.
/// </summary>
public enum PortalType : byte
{
    NORMAL,
    DUNGEON,
    ARENA
}
