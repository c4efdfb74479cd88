/// <summary>
/// Byte-backed split of combat colliders into offensive or support, with offensive as the default.
/// </summary>
public enum CombatColliderType : byte
{
	OFFENSIVE,
	SUPPORT
}
