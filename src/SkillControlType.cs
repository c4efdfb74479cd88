/// <summary>
/// How a skill is triggered, stored in one byte, with Standard as the zero default.
/// </summary>
public enum SkillControlType : byte
{
    Standard,
    HoldAndReleaseKey,
    Channel,
    Passive
}
