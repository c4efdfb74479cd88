/// <summary>
/// Byte-backed hit weight, with LIGHT as zero and the default for unset values.
/// </summary>
public enum DamageWeight : byte
{
	LIGHT,
	MEDIUM,
	HEAVY
}
