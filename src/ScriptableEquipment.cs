using UnityEngine;

public abstract class ScriptableEquipment : ScriptableItem
{
    [Header("Scriptable Equipment")]
    public int _equipmentLevel;
    public ScriptablePlayerBaseClass _classRequirement;
    [HideInInspector] public ItemEquipType _equipType;
    
    [Header("Equip Stat Application")]
    public StatStruct _statArray;
    public ScriptableStatModifierTable _statModifierTable;
    public StatModifierCost _statModifierCost;

    // VALIDATION MAGIC
    public virtual void OnValidate()
    {
        
    }
	public bool CanEquipItem(bool _isClickPrompt)
	{
		return true;
	}
}
