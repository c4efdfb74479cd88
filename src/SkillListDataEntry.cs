/*
 * Shows a skill list row: the skill's name, the player's rank in it if they have it, and its icon
 * on the linked slot.
 */
using UnityEngine;

public class SkillListDataEntry : ListDataEntry
{
    [Header("Skill List Data Entry")]
    public SkillTier _currentTab;
    public ScriptableSkill _mentionedScriptSkill;
    public SkillListSlot _pSkillSlot;

    public void Init_ListData()
    {
        // the skill's name with the rank the player has of it
        SkillStruct _skillStruct = _pSkillSlot._pCasting._playerSkillStructs.Find(x => x._skillName == _mentionedScriptSkill._skillName);
        // A player without the skill gets the bare name, e.g. "Fireball" rather than "Fireball
        // (Rank 3)".
        _dataNameText.text = _mentionedScriptSkill._skillName + (_skillStruct != null ? " (Rank " + _skillStruct._rank + ")" : "");
        _pSkillSlot._skillIcon.sprite = _mentionedScriptSkill._skillIcon;
    }
}
