/// <summary>
/// Links an item asset to the number of that item needed.
/// </summary>
[System.Serializable]
public class QuestItemRequirement
{
    public ScriptableItem _questItem;
    public int _itemsNeeded;
}
