/// <summary>
/// A trigger requirement: trigger tag, prefix and suffix strings, and the number of emits needed.
/// </summary>
[System.Serializable]
public class QuestTriggerRequirement
{
    public string _questTriggerTag;
    public string _prefix;
    public string _suffix;
    public int _triggerEmitsNeeded;
}
