/*
 * Consumable that carries health, mana, stamina and experience amounts, reset flags and self
 * conditions, all handed to PlayerStats in one call.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "STATUSCONSUMABLE_", menuName = "ScriptableObjects/Item/Consumables/Status Consumable", order = 0)]
public partial class ScriptableStatusConsumable : ScriptableConsumable
{
    [Header("Status Consumable")]
    public int _healthApply;
    public int _manaApply;
    public int _staminaApply;
    public int _expGain;

    // OTHER STUFF:
    [Space]
    public bool _resetSkillPoints;
    public bool _resetAttributePoints;

    [Space]
    public ScriptableCondition[] _selfConditions;

    /// <summary>
    /// A dead entity can't use it; otherwise only the level requirement counts.
    /// </summary>
    public override bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt)
    {
        return !_statusEntity._isDead && _statusEntity._pStats._currentLevel >= _levelRequirement;
    }

    // APPLY PROPERTIES...
    public override void Use_Consumable(StatusEntity _statusEntity)
    {
        Apply_ConsumableCalculation(_statusEntity);
    }

    // CONSUME METHODS...
    public void Apply_ConsumableCalculation(StatusEntity _statusEntity)
    {
        // GET PLAYER SKILLBOARD...
        PlayerStats _pStats = _statusEntity._pStats;
        // The whole asset is passed along, so PlayerStats reads the amounts above, not this
        // method.
        _pStats.Cmd_StatusConsumableConsume(this, _pStats);
    }
}
