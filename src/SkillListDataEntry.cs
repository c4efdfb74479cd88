using UnityEngine;

public class SkillListDataEntry : ListDataEntry
{
    [Header("Skill List Data Entry")]
    public SkillTier _currentTab;
    public ScriptableSkill _mentionedScriptSkill;
    public SkillListSlot _pSkillSlot;

    public void Init_ListData()
    {
        _dataNameText.text = _mentionedScriptSkill._skillName;
        _pSkillSlot._skillIcon.sprite = _mentionedScriptSkill._skillIcon;
    }
}
