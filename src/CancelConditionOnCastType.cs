/// <summary>
/// Byte-backed rule for which casts cancel a condition; NONE is the zero default.
/// </summary>
public enum CancelConditionOnCastType : byte
{
	NONE,
	ANY,
	OFFENSIVE,
	SUPPORT
}
