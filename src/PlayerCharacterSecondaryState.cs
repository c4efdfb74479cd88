/// <summary>
/// Byte-backed secondary character state: none, or the first skill.
/// </summary>
public enum PlayerCharacterSecondaryState : byte
{
    None,
    Skill_01
}
