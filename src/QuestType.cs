/// <summary>
/// Whether a quest runs once or repeats, stored in one byte.
/// </summary>
public enum QuestType : byte
{
    SINGLE,
    REPEATABLE
}
