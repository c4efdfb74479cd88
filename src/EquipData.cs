/*
 * Serializable equipment slot state: the equipped asset, the vanity asset and the held item data.
 */
using System;

[Serializable]
public class EquipData
{
	public ScriptableEquipment _scriptableEquip;

	public ScriptableEquipment _vanityEquip;

	public ItemData _heldItem;
}
