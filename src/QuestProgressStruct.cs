/// <summary>
/// A reference type tracking one quest's progress: count arrays for each requirement kind, plus a
/// completion flag.
/// </summary>
[System.Serializable]
public class QuestProgressStruct
{
    public string _questTag;
    public int[] _itemProgressValues;
    public int[] _creepKillProgressValues;
    public int[] _triggerProgressValues;
    public bool _questComplete;
    [System.NonSerialized] public ScriptableQuest _scriptableQuest;

    public int _questProgressCount => System.Linq.Enumerable.Sum(_itemProgressValues) + System.Linq.Enumerable.Sum(_creepKillProgressValues) + System.Linq.Enumerable.Sum(_triggerProgressValues);
}
