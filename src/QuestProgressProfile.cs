/// <summary>
/// Holds per-quest progress entries and an array of finished quest strings.
/// </summary>
[System.Serializable]
public class QuestProgressProfile
{
    public QuestProgressStruct[] _questProgressStructs;
    public string[] _finishedQuests;
}
