/*
 * Consumable that grants a class at a given tier, leaving both the check and the change to
 * PlayerStats.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "classTome_", menuName = "ScriptableObjects/Item/Consumables/Class Tome", order = 0)]
public partial class ScriptableClassTome : ScriptableConsumable
{
    [Header("Class Tome Consumable")]
    public ScriptablePlayerBaseClass _scriptableClass;
    public int _classTierApply;

    /// <summary>
    /// Passes the class name, tier and prompt flag to PlayerStats, and returns its answer as it is.
    /// </summary>
    public override bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt)
    {
        return _statusEntity._pStats.Check_RequestForClass(_scriptableClass._className, _classTierApply, _isButtonPrompt);
    }

    // APPLY PROPERTIES...
    public override void Use_Consumable(StatusEntity _statusEntity)
    {
        // APPLY SKILLS TO SKILLBOARD...
        Apply_ClassTomeConsumable(_statusEntity._pStats);
    }

    /// <summary>
    /// Hands this tome and the stats object to PlayerStats in one call.
    /// </summary>
    public void Apply_ClassTomeConsumable(PlayerStats _pStats)
    {
        _pStats.Cmd_ClassTomeConsume(this, _pStats);
    }
}
