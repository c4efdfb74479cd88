/*
 * Base for worn and wielded items, holding level and class requirements and the stats applied on
 * equip.
 */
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
	/// <summary>
	/// Checks the local player only, and level comes first: a level 4 player and a level 10 piece
	/// give just "Requires level 10.". A null class requirement allows any class, and the message
	/// shows only on a click prompt.
	/// </summary>
	public bool CanEquipItem(bool _isClickPrompt)
	{
		// the local player's level and class must meet the piece's
		PlayerStats _pStats = Player._mainPlayer._pStats;
		string _refusal = _pStats._currentLevel < _equipmentLevel ? "Requires level " + _equipmentLevel + "."
			: _classRequirement != null && _pStats._class != _classRequirement ? "Requires the " + _classRequirement._className + " class." : null;
		if (_refusal != null && _isClickPrompt)
			ErrorPromptTextManager.current.Init_ErrorPrompt(_refusal);
		return _refusal == null;
	}
}
