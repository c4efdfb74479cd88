/// <summary>
/// Skill tiers stored as a byte: NOVICE 0, CLASS 1, TIER2 2.
/// </summary>
public enum SkillTier : byte
{
    NOVICE,
    CLASS,
    TIER2
}
