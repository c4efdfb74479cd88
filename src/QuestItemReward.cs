/// <summary>
/// Pairs a reward item asset with preset ItemData for it.
/// </summary>
[System.Serializable]
public class QuestItemReward
{
    public ScriptableItem _scriptItem;
    public ItemData _setItemData;
}
