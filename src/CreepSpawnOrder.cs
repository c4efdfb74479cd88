/// <summary>
/// Byte-backed spawn ordering choice, which defaults to RANDOM when left unset.
/// </summary>
public enum CreepSpawnOrder : byte
{
	RANDOM,
	IN_ORDER,
	REVERSE_ORDER
}
