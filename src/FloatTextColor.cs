/// <summary>
/// Int-backed categories that select floating text color, with MISS as zero.
/// </summary>
public enum FloatTextColor
{
	MISS,
	PHYSICAL_DAMAGE,
	TAKE_DAMAGE,
	CRITICAL,
	EXPERIENCE,
	HEAL,
	MAGICAL_DAMAGE,
	DEX_DAMAGE
}
