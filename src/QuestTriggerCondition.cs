/// <summary>
/// When a quest trigger is enabled relative to its quest, stored in one byte.
/// </summary>
public enum QuestTriggerCondition : byte
{
    ENABLE_BEFORE_QUEST,
    ENABLE_DURING_QUEST,
    ENABLE_AFTER_COMPLETED_QUEST,
    ENABLE_DURING_AND_AFTER_QUEST
}
