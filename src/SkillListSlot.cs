/*
 * A skill slot holds a skill only by name; the skill asset is looked up from GameManager each time
 * it is needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillListSlot : MonoBehaviour
{
    [Header("Skill Slot")]
    public PlayerCasting _pCasting;
    public string _skillName;
    public Image _skillIcon;

    public void Set_NetworkSkillSlot(string _setSkillName)
    {
        _skillName = _setSkillName;
    }

    public ScriptableSkill Obtain_ScriptSkill()
    {
        return GameManager._current.LocateSkill(_skillName);
    }
}
