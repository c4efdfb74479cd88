/// <summary>
/// Player action states stored as a byte, with IDLE as the zero default.
/// </summary>
public enum PlayerAction : byte
{
    IDLE,
    ATTACKING,
    BLOCKING,
    CASTING,
    INCOMBAT,
    INSAFETY
}
