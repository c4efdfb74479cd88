/// <summary>
/// Groups one objective's item, creep and trigger requirement arrays.
/// </summary>
[System.Serializable]
public class QuestObjective
{
    public QuestItemRequirement[] _questItemRequirements;
    public QuestCreepRequirement[] _questCreepRequirements;
    public QuestTriggerRequirement[] _questTriggerRequirements;
}
