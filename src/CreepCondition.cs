/// <summary>
/// Byte-backed creep lifecycle state; the zero default is ACTIVE, not SPAWNING.
/// </summary>
public enum CreepCondition : byte
{
	ACTIVE,
	DEAD,
	SPAWNING
}
