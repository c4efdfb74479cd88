/// <summary>
/// Movement restriction levels as a byte: NONE 0, SOFT_LOCK 1, HARD_LOCK 2.
/// </summary>
public enum MovementLockType : byte
{
    NONE,
    SOFT_LOCK,
    HARD_LOCK
}
