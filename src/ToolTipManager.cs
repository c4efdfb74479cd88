/*
 * Holds the four tooltip panels and is the entry point for filling them. It sets data on the
 * skill, item or equipment tooltip and calls its Apply method, or writes text into the generic
 * one. The first instance becomes _current.
 */
using UnityEngine;

public class ToolTipManager : MonoBehaviour {
    public static ToolTipManager _current { get; set; }

    [Header("Tooltip Management")]
	public TooltipElement _genericToolTip;
	public SkillToolTip _skillToolTip;
    public ItemToolTip _itemToolTip;
    public EquipToolTip _equipToolTip;

    #region - BEGIN CORE SCRIPT FUNCTIONS -
    public void Awake() {
        if(_current == null) {
            _current = this;
        } else {
            // A second instance removes only this component, leaving its game object.
            Destroy(this);
        }
    }

    public void Update() {
    }

    public void Disable_AllTooltips() {
        // Each call cancels that tooltip's delayed show and hides it; for a plain TooltipElement
        // the call has no effect.
        _genericToolTip.Disable_ToolTip();
        _skillToolTip.Disable_ToolTip();
        _itemToolTip.Disable_ToolTip();
        _equipToolTip.Disable_ToolTip();
    }

    public void Apply_GenericToolTip(string _message) {
        _genericToolTip._toolTipName.text = _message;
        // The generic tooltip appears after its _tooltipTime delay.
        _genericToolTip.Enable_ToolTip();
    }

    public void Set_ToolTip(string _name, string _description, string _subName, string _line_01, string _line_02, string _line_03, string _line_04) {
        _genericToolTip._toolTipName.text = _name;
        _genericToolTip._toolTipSubName.text = _subName;
        // The four lines follow the description, each on its own line, and empty ones leave blank
        // lines. This method does not show the tooltip.
        _genericToolTip._toolTipDescription.text = _description + "\n" + _line_01 + "\n" + _line_02 + "\n" + _line_03 + "\n" + _line_04;
    }

    public void Apply_SkillDataToolTip(ScriptableSkill _scriptSkill, SkillStruct _skillStruct) {
        _skillToolTip._scriptSkill = _scriptSkill;
        _skillToolTip._skillStruct = _skillStruct;
        _skillToolTip.Apply_SkillStats();
    }

    public void Apply_ItemDataToolTip(ScriptableItem _scriptItem, bool _isGambleItem) {
        if(_isGambleItem) {
            // For gamble items, consumables and trade goods get their gamble backgrounds and other
            // types keep the previous sprite; non-gamble items take the error icon's sprite.
            if(_scriptItem._itemType == ItemType.CONSUMABLE) {
                _itemToolTip._itemIconBackground.sprite = _itemToolTip._gambleIco_Consumable;
            } else if(_scriptItem._itemType == ItemType.TRADE) {
                _itemToolTip._itemIconBackground.sprite = _itemToolTip._gambleIco_Trade;
            }
        } else {
            _itemToolTip._itemIconBackground.sprite = _itemToolTip._itemErrorIcon.sprite;
        }

        // The item quantity is not set here, so the price uses whatever quantity was stored
        // before.
        _itemToolTip._scriptItem = _scriptItem;
        _itemToolTip.Apply_ItemStats();
    }

    public void Apply_EquipDataToolTip(ScriptableEquipment _scriptEquip, bool _isGambleItem) {
        if(_isGambleItem) {
            _equipToolTip._equipIconBackground.sprite = _equipToolTip._gambleIco_gear;
        } else {
            _equipToolTip._equipIconBackground.sprite = _equipToolTip._equippedIcon.sprite;
        }

        // Set before Apply_EquipStats, which reads it for the price.
        _equipToolTip._isGambleItem = _isGambleItem;
        // Null item data: no modifier in the name or stats and no rarity price multiplier.
        _equipToolTip.Apply_EquipStats(_scriptEquip, null);
    }
    #endregion
}
