/*
 * Serializable save record for one character slot. It combines nickname, version string and
 * currency with nested appearance, stats, skills, quest, inventory and vanity equipment profiles.
 */
using System;

[Serializable]
public class CharacterFile
{
	public string _nickName;

	public string _version;

	public int _currency;

	public PlayerAppearance_Profile _appearanceProfile;

	public PlayerStats_Profile _statsProfile;

	public PlayerCasting_SkillsProfile _skillsProfile;

	public QuestProgressProfile _questProgressProfile;

	public ItemData[] _inventoryProfile;

	public EquipSyncStruct _vanityStruct;

	/// <summary>
	/// The slot, dialog intro and waypoint lists are plain string arrays, which Unity's serializer
	/// can store directly.
	/// </summary>
	public string[] _quickItemSlotProfile;

	public string[] _dialogIntroProfile;

	public string[] _waypointAttunementProfile;

	public bool _isAltWeaponEquipped;

	public bool _isEmptySlot;

	public bool _isNewCharacter;
}
