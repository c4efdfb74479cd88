using UnityEngine;

public abstract class ScriptableItem : ScriptableObject
{
	[HideInInspector] public ItemType _itemType;

	// --- GENERAL ITEM PARAMETERS
	[Header("General Item Parameters")]
	public string _itemName;
	public string _subName;
	public Sprite _itemIcon;
	public ItemRarity _itemRarity;
	[TextArea(1, 15)]
	public string _itemDescription;
    [Range(1, 999)]
    public int _maxStackAmount;

	// --- CHECK IF ITEM HAS QUEST, THEN GET THE TAG...
    public ScriptableQuest _scriptableQuest;
    public string _questTriggerTag;

    public bool _destroyOnDrop;

	// GENERAL
	[Space]
    public int _vendorCost;

    public void OnValidate()
    {
    }
}
