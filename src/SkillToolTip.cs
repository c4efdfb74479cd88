/*
 * Fills a skill tooltip from _scriptSkill and the rank in _skillStruct, both set by ToolTipManager
 * before Apply_SkillStats. It shows name, rank and description, a scaling label from the skill's
 * damage type, and the current rank's mana, health, stamina and item costs, with zero costs
 * hidden. It also shows cast and cooldown times and a weapon or shield requirement line. The item
 * cost borrows the shared ItemToolTip by writing the required item into it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkillToolTip : TooltipElement {

    [Header("Skill ToolTip")]
    public ScriptableSkill _scriptSkill;

    [Space]
    [SerializeField] public GameObject _skillScaleTypeTabObject;
    [SerializeField] public GameObject _passiveSkillTabObject;
    [SerializeField] public GameObject _manaCostTabObject;
    [SerializeField] public GameObject _healthCostTabObject;
    [SerializeField] public GameObject _staminaCostTabObject;
    [SerializeField] public GameObject _itemCostTabObject;
    [SerializeField] public GameObject _castTimeTabObject;
    [SerializeField] public GameObject _cooldownTabObject;

    [Space]
    [SerializeField] public Text _scaleTypeText;
    [SerializeField] public Image _scaleTypeIcon;
    [SerializeField] public Text _manaCost;
    [SerializeField] public Text _healthCost;
    [SerializeField] public Text _staminaCost;
    [SerializeField] public Image _itemIcon;
    [SerializeField] public Text _itemCost;

    [Space]
    [SerializeField] public Text _castTime;
    [SerializeField] public Text _coolDown;
    [SerializeField] public Text _skillConditionsListing;

    [Space]
    public bool _displayNextRankInfo;
    public SkillStruct _skillStruct;
    
    #region - UPDATE TOOLTIP DISPLAYS based on SKILL PARAMETERS -

    public override void Update() {
        Set_TooltipAnchorPos(Input.mousePosition + _toolTipAnchorCursor);
    }

    public override void Disable_ToolTip() {
        StopAllCoroutines();
        _toolTipMenuElement.EnableElement(false);
    }

    public void Apply_SkillStats() {
        // Shown immediately, without the Enable_ToolTip delay.
        _toolTipMenuElement.EnableElement(true);

        // Offset 0 describes the skill's current rank.
        Apply_SkillDecriptorInfo(0);

        //Check _scriptSkill for Scale value, determines if the Skill is MGK or Weapon strength
        _scaleTypeText.text = "";

        #region Apply Skill Scale Type and its _statScalingType (ex. DMG (Statpoint) Scaling)
        // Strength and Dexterity give a white Physical label, Mind a cyan Magic label, Pure a
        // white Multiple label; other types leave the text empty.
        if(_scriptSkill._skillDamageType == DamageType.Strength || _scriptSkill._skillDamageType == DamageType.Dexterity) {

            _scaleTypeText.text = "Physical Infusion";
            _scaleTypeIcon.color = Color.white;

        } else if(_scriptSkill._skillDamageType == DamageType.Mind) {

            Color _skillMagicColor = Color.cyan;
            _scaleTypeText.text = "<color=#" + ColorUtility.ToHtmlStringRGB(_skillMagicColor) + ">Magic Infusion</color>";
            _scaleTypeIcon.color = _skillMagicColor;

        } else if(_scriptSkill._skillDamageType == DamageType.Pure) {

            _scaleTypeText.text = "Multiple Infusion";
            _scaleTypeIcon.color = Color.white;
        }
        #endregion
        #region Apply Skill Stronger Damage (DMG (StatPoint)) Scaling
        // A suffix is added for Strength, Dexterity and Mind only, e.g. Physical Infusion
        // (Dexterity); Pure gets none.
        if(_scriptSkill._skillDamageType == DamageType.Strength) {
            _scaleTypeText.text += " (Strength)";
        } else if(_scriptSkill._skillDamageType == DamageType.Dexterity) {
            _scaleTypeText.text += " (Dexterity)";
        } else if(_scriptSkill._skillDamageType == DamageType.Mind) {
            _scaleTypeText.text += " (Intelligence)";
        }
        #endregion

        //Apply appropriate costs for the Skill
        #region - Assign Skill Cost / Cast Time Values -
        SkillRanking _rankParams = _scriptSkill._skillRanks[_skillStruct._rank];
        // _skillStruct._rank must be a valid index into _skillRanks. A zero cost hides its tab,
        // leaving its old text.
        if(_rankParams._manaCost == 0) {
            _manaCostTabObject.SetActive(false);
        } else {
            _manaCostTabObject.SetActive(true);
            _manaCost.text = _rankParams._manaCost.ToString() + " Mana";
        }

        if(_rankParams._healthCost == 0) {
            _healthCostTabObject.SetActive(false);
        } else {
            _healthCostTabObject.SetActive(true);
            _healthCost.text = _rankParams._healthCost.ToString() + " HP";
        }

        if(_rankParams._staminaCost == 0) {
            _staminaCostTabObject.SetActive(false);
        } else {
            _staminaCostTabObject.SetActive(true);
            _staminaCost.text = _rankParams._staminaCost.ToString() + " ST";
        }

        // The tab shows if either an item or a nonzero quantity is set; its icon is read from the
        // item, so a shown tab needs one.
        if(_rankParams._requiredItem == null && _rankParams._requiredItemQuantity == 0) {
            _itemCostTabObject.SetActive(false);
        } else {
            _itemCostTabObject.SetActive(true);
            //Assume player has enough items
            ItemToolTip _itemToolTip = ToolTipManager._current._itemToolTip;
            // Writes into the shared item tooltip, replacing whatever item it held.
            _itemToolTip._scriptItem = _rankParams._requiredItem;
            _itemIcon.sprite = _itemToolTip._scriptItem._itemIcon;

            _itemCost.text = _rankParams._requiredItemQuantity.ToString();
        }
        #endregion

        //Apply the Skill's Cast / Cooldown Time
        _castTime.text = "Cast Time: " + _rankParams._castTime.ToString() + "s";
        _coolDown.text = _rankParams._coolDown.ToString() + "s Cooldown";

        #region Apply / Display the Skill's Required Conditions
        //Index the Skill's required conditions in _skillConditionsListing
        _skillConditionsListing.text = "";

        // 0 when any weapon requirement or a shield is needed, -1 when there is nothing to list.
        int _searchConditionIDTag = _scriptSkill._weaponTypeRequirements.Length > 0 || _scriptSkill._requireShield ? 0 : -1;

        if(_searchConditionIDTag > -1) {
            // Only the first weapon requirement's two-handed flag picks the weapon line; the
            // shield line appears when no weapon types are listed but a shield is required. Each
            // line starts with a space and ends with a newline.
            if(_scriptSkill._weaponTypeRequirements.Length > 0 && !_scriptSkill._weaponTypeRequirements[0]._wepType._isTwoHanded) {
                _skillConditionsListing.text += " 1-Handed Weapon / Shield Only\n";

            } else if(_scriptSkill._weaponTypeRequirements.Length > 0 && _scriptSkill._weaponTypeRequirements[0]._wepType._isTwoHanded) {
                _skillConditionsListing.text += " Valid 2-Handed Weapon\n";

            } else if(_scriptSkill._weaponTypeRequirements.Length > 1) {
                _skillConditionsListing.text += " Valid Twin Wield Setup\n";

            } else if(_scriptSkill._requireShield) {
                _skillConditionsListing.text += " Valid Shield\n";

            }
        }
        #endregion

    }

    public void Apply_SkillDecriptorInfo(int _rank) {
        //Apply Skill Name, Rank and Description, with the description of the rank shown (_rank ranks past the skill's own)
        int _shownRank = _skillStruct._rank + _rank;
        SkillRanking _rankParams = _scriptSkill._skillRanks[_shownRank];
        _toolTipName.text = _scriptSkill._skillName;
        _toolTipSubName.text = "Rank " + _shownRank.ToString();
        _toolTipIcon.sprite = _scriptSkill._skillIcon;

        // Skill description and the shown rank's descriptor go on separate lines.
        _toolTipDescription.text = _scriptSkill._skillDescription + "\n" + _rankParams._rankDescriptor;
    }

    public void Apply_ConditionRankInfo(int _rank) {
    }
    #endregion
}
