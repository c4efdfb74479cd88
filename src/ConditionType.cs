/// <summary>
/// Byte-backed category of status condition, with BOON as the zero default.
/// </summary>
public enum ConditionType : byte
{
	BOON,
	BLEED,
	CURE,
	CURSE,
	POISON,
	SNARE,
	STUN
}
