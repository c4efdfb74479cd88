/// <summary>
/// Movement states stored as a byte, numbered from IDLE at 0 to LEDGEGRAB at 7.
/// </summary>
public enum MovementAction : byte
{
    IDLE,
    MOVE,
    JUMP,
    DASH,
    JUMPDASH,
    FALL,
    CLIMB,
    LEDGEGRAB,
    ATTACKFORCE
}
