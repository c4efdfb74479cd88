/// <summary>
/// Links a creep asset to an integer kill count for a quest.
/// </summary>
[System.Serializable]
public class QuestCreepRequirement
{
    public ScriptableCreep _questCreep;
    public int _creepsKilled;
}
