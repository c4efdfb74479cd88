/// <summary>
/// Kind of force a hit applies, passed when a DamageStruct is built.
/// </summary>
public enum DamageForce : byte
{
	None
}
