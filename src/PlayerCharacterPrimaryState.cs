/// <summary>
/// Byte-backed primary character state: none, or the first skill.
/// </summary>
public enum PlayerCharacterPrimaryState : byte
{
    None,
    Skill_01
}
