/*
 * Consumable that teaches one skill, refused once a skill of the same name is already known.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SKILLSCROLL_", menuName = "ScriptableObjects/Item/Consumables/Skill Scroll", order = 0)]
public partial class ScriptableSkillScroll : ScriptableConsumable
{
    [Header("Skill Scroll Consumable")]
    public ScriptableSkill _scriptableSkill;

    /// <summary>
    /// Known skills are matched by name, not by asset, so a different asset with the same name also
    /// blocks the scroll.
    /// </summary>
    public override bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt)
    {
        return _statusEntity._pStats._currentLevel >= _levelRequirement
            && !_statusEntity._pCasting._playerSkillStructs.Exists(_skill => _skill._skillName == _scriptableSkill._skillName);
    }

    // APPLY PROPERTIES...
    public override void Use_Consumable(StatusEntity _statusEntity)
    {
        Apply_SkillScroll(_statusEntity);
    }

    /// <summary>
    /// The learning itself goes through one PlayerStats call that carries this scroll.
    /// </summary>
    public void Apply_SkillScroll(StatusEntity _statusEntity)
    {
        // GET PLAYER SKILLBOARD...
        _statusEntity._pStats.Cmd_SkillScrollConsume(this, _statusEntity._pStats);
    }
}
