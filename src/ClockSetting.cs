/// <summary>
/// Byte-backed half-day marker for a twelve-hour clock, with AM as the zero default.
/// </summary>
public enum ClockSetting : byte
{
	AM,
	PM
}
