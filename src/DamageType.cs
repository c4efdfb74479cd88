/// <summary>
/// Byte-backed damage category; unset fields read as Strength, the zero value.
/// </summary>
public enum DamageType : byte
{
	Strength,
	Dexterity,
	Mind,
	Pure,
	TRUE,
	STATUS
}
