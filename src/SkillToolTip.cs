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
        _toolTipMenuElement.EnableElement(true);

        Apply_SkillDecriptorInfo(0);

        //Check _scriptSkill for Scale value, determines if the Skill is MGK or Weapon strength
        _scaleTypeText.text = "";

        #region Apply Skill Scale Type and its _statScalingType (ex. DMG (Statpoint) Scaling)
        if(_scriptSkill._skillScaleType.ToString() == "Physical") {

            _scaleTypeText.text = "Physical Infusion";
            _scaleTypeIcon.color = Color.white;

        } else if(_scriptSkill._skillScaleType.ToString() == "Magic") {

            Color _skillMagicColor = ScriptableModifier._current.Get_ElementalColor(_scriptSkill._elementalType);
            _scaleTypeText.text = "<color=#" + ColorUtility.ToHtmlStringRGB(_skillMagicColor) + ">Magic Infusion</color>";
            _scaleTypeIcon.color = _skillMagicColor;

        } else if(_scriptSkill._skillScaleType.ToString() == "Physical_Plus") {

            _scaleTypeText.text = "Multiple Infusion";
            _scaleTypeIcon.color = Color.white;
        }
        #endregion
        #region Apply Skill Stronger Damage (DMG (StatPoint)) Scaling
        if(_scriptSkill._statScalingType.ToString() == "AttackPower") {
            _scaleTypeText.text += " (Strength)";
        } else if(_scriptSkill._statScalingType.ToString() == "DexPower") {
            _scaleTypeText.text += " (Dexterity)";
        } else if(_scriptSkill._statScalingType.ToString() == "MagicPower") {
            _scaleTypeText.text += " (Intelligence)";
        }
        #endregion

        //Apply appropriate costs for the Skill
        #region - Assign Skill Cost / Cast Time Values -
        if(_skillStruct._manaCost == 0) {
            _manaCostTabObject.SetActive(false);
        } else {
            _manaCostTabObject.SetActive(true);
            _manaCost.text = _skillStruct._manaCost.ToString() + " Mana";
        }

        if(_skillStruct._healthCost == 0) {
            _healthCostTabObject.SetActive(false);
        } else {
            _healthCostTabObject.SetActive(true);
            _healthCost.text = _skillStruct._healthCost.ToString() + " HP";
        }

        if(_skillStruct._staminaCost == 0) {
            _staminaCostTabObject.SetActive(false);
        } else {
            _staminaCostTabObject.SetActive(true);
            _staminaCost.text = _skillStruct._staminaCost.ToString() + " ST";
        }

        if(_skillStruct._itemObjCost == null && _skillStruct._itemCost == 0) {
            _itemCostTabObject.SetActive(false);
        } else {
            _itemCostTabObject.SetActive(true);
            //Assume player has enough items
            ItemToolTip _itemToolTip = ToolTipManager._current._itemToolTip;
            _itemToolTip._scriptItem = ScriptableItem._current.Get_ScriptableItemByID(_skillStruct._itemIDRef);
            _itemIcon.sprite = _itemToolTip._scriptItem._itemIcon;

            _itemCost.text = _skillStruct._itemCost.ToString();
        }
        #endregion

        //Apply the Skill's Cast / Cooldown Time
        _castTime.text = "Cast Time: " + _skillStruct._castTime.ToString() + "s";
        _coolDown.text = _skillStruct._coolDown.ToString() + "s Cooldown";

        #region Apply / Display the Skill's Required Conditions
        //Index the Skill's required conditions in _skillConditionsListing
        _skillConditionsListing.text = "";

        int _searchConditionIDTag = ScriptableSkill._current.Get_ConditionArrayIndex(_scriptSkill._skillIDTag);

        if(_searchConditionIDTag > -1) {
            if(_scriptSkill._skillConditions._weaponType != 0) {
                _skillConditionsListing.text += " 1-Handed Weapon / Shield Only\n";

            } else if(_scriptSkill._skillConditions._weapon2HType != 0) {
                _skillConditionsListing.text += " Valid 2-Handed Weapon\n";

            } else if(_scriptSkill._skillConditions._needsTwinWield) {
                _skillConditionsListing.text += " Valid Twin Wield Setup\n";

            } else if(_scriptSkill._skillConditions._needsShield) {
                _skillConditionsListing.text += " Valid Shield\n";

            }
        }
        #endregion

    }

    public void Apply_SkillDecriptorInfo(int _rank) {
    }

    public void Apply_ConditionRankInfo(int _rank) {
    }
    #endregion
}
