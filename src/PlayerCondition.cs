/// <summary>
/// Player lifecycle states stored as a byte, with CONNECTING as the zero default.
/// </summary>
public enum PlayerCondition : byte
{
    CONNECTING,
    SPAWNING,
    ACTIVE,
    DEAD
}
