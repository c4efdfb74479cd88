/// <summary>
/// Byte-sized world index with a single value.
/// </summary>
public enum WorldIndex : byte
{
    INIT_WORLD
}
