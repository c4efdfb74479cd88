/// <summary>
/// Quest categories stored as a byte, with NONE as the zero default.
/// </summary>
public enum QuestSubType : byte
{
    NONE,
    MAIN_QUEST,
    CLASS,
    MASTERY
}
