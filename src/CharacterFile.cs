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

	public PlayerAppearanceStruct _appearanceProfile;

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

	public CharacterFile Init_ApplyBaseStats()
	{
		_isNewCharacter = true;
		_statsProfile = new PlayerStats_Profile { _currentLevel = 1, _attributes = new AttributeStruct[4] };
		for (int i = 0; i < _statsProfile._attributes.Length; i++)
		{
			_statsProfile._attributes[i]._attributeID = i;
			_statsProfile._attributes[i]._attributeValue = 5;
		}
		return this;
	}

	public CharacterFile Init_InitalizePassiveSkills()
	{
		ScriptableSkill[] _racialSkills = GameManager._current.LocateRace(_appearanceProfile._setRaceTag)._racialSkills;
		_skillsProfile = new PlayerCasting_SkillsProfile { _setSkillsProfile = new SkillStruct[_racialSkills.Length] };
		for (int i = 0; i < _racialSkills.Length; i++)
			_skillsProfile._setSkillsProfile[i] = new SkillStruct { _skillName = _racialSkills[i]._skillName, _rank = 1 };
		return this;
	}
}
