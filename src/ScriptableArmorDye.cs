using UnityEngine;

[CreateAssetMenu(fileName = "dyeConsumable_", menuName = "ScriptableObjects/Item/Consumables/Armor Dye", order = 1)]
public partial class ScriptableArmorDye : ScriptableConsumable
{
    [Header("Scriptable Armor Dye")]
    public ColorAdjustShader_Profile _dyeParams;

    public override bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt)
    {
        return _statusEntity._pStats._currentLevel >= _levelRequirement;
    }

    // APPLY PROPERTIES...
    public override void Use_Consumable(StatusEntity _statusEntity)
    {
        
	}
}
