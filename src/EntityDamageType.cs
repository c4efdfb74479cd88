/// <summary>
/// Byte-backed kind of damaged entity, with NULL as the zero default.
/// </summary>
public enum EntityDamageType : byte
{
	NULL,
	PLAYER,
	CREEP
}
