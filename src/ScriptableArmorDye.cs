/*
 * Consumable dye that sets all four armour dye slots of the user's appearance at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "dyeConsumable_", menuName = "ScriptableObjects/Item/Consumables/Armor Dye", order = 1)]
public partial class ScriptableArmorDye : ScriptableConsumable
{
    [Header("Scriptable Armor Dye")]
    public ColorAdjustShader_Profile _dyeParams;

    /// <summary>
    /// Only the level requirement is checked.
    /// </summary>
    public override bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt)
    {
        return _statusEntity._pStats._currentLevel >= _levelRequirement;
    }

    // APPLY PROPERTIES...
    public override void Use_Consumable(StatusEntity _statusEntity)
    {
        // the armour worn takes this dye, by its place among the game's dyes, on every client
        int _dyeIndex = System.Array.IndexOf(GameManager._current._statLogics._armorDyes, this);
        PlayerVisual _visual = _statusEntity._player._pVisual;
        // The index is this asset's place in the game's dye list; an asset missing from that list
        // gives -1, and all four slots then get -1.
        _visual._playerAppearanceStruct._helmDyeIndex = _visual._playerAppearanceStruct._chestDyeIndex = _dyeIndex;
        _visual._playerAppearanceStruct._legsDyeIndex = _visual._playerAppearanceStruct._capeDyeIndex = _dyeIndex;
        // Redraws the character display so the new indices take effect.
        _visual.Apply_NetworkedCharacterDisplay();
	}
}
