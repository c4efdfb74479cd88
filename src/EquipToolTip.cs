/*
 * Fills an equipment tooltip from a ScriptableEquipment and optional ItemData, and keeps the panel
 * at the mouse cursor. Apply_EquipStats shows the panel and builds the name from any stat modifier
 * found by tag. It shows weapon damage type, element, class and level requirements, merges the
 * modifier into the base StatStruct, shows one cell per stat that is set, and prices the item.
 * Null item data is treated as a loot drop: no modifier and no rarity price multiplier. The gamble
 * flag must be set before Apply_EquipStats, which reads it for the price.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipToolTip : TooltipElement {
    /// <summary>
    /// Equipment last shown; set only at the end of Apply_EquipStats.
    /// </summary>
    [HideInInspector] public ScriptableEquipment _setScriptEquip;
    /// <summary>
    /// Last non-null equipment and its item data passed to Apply_EquipStats; left unchanged when
    /// the equipment passed is null.
    /// </summary>
    public ScriptableEquipment _cachedCompareEquip;
    public ItemData _cachedCompareItemData;

    [Header("Equip ToolTip")]
    public ItemData _setItemData;
    public StatStruct _statStruct;
    [SerializeField] public Sprite _gambleIco_gear;
    [SerializeField] public Image _equipIconBackground;
    [SerializeField] public Image _equippedIcon;
    [SerializeField] public Image _errorIcon;
    [SerializeField] public Text _equipToolTipType;
    
    [SerializeField] public Text _equipWeaponDamageType;
    [SerializeField] public Text _equipElementText;

    [SerializeField] public Image _damageTypeIcon;
    [SerializeField] public Image _equipElementalTypeIcon;

    [SerializeField] public Text _equipClassRequirement;
    [SerializeField] public Image _classRequirementIcon;
    [SerializeField] public Text _equipLevelRequirement;

    [SerializeField] public Text _equipStatsDisplay;

    [Space]
    [SerializeField] public GameObject _lvlRequirementTab;
    [SerializeField] public GameObject _weaponDamageTypeTab;
    [SerializeField] public GameObject _classRequirementTab;
    [SerializeField] public GameObject _compareEquipTextTab;

    [Header("Equip Stat Display")]
    [SerializeField] public GameObject _statDisplayTab;
    [SerializeField] public GameObject _attackPowerCell;
    [SerializeField] public GameObject _dexPowerCell;
    [SerializeField] public GameObject _magicPowerCell;
    [SerializeField] public GameObject _criticalCell;
    [SerializeField] public GameObject _mgkCritCell;
    [SerializeField] public GameObject _maxHealthCell;
    [SerializeField] public GameObject _maxManaCell;
    [SerializeField] public GameObject _maxStaminaCell;
    [SerializeField] public GameObject _evasionCell;
    [SerializeField] public GameObject _defenseCell;
    [SerializeField] public GameObject _mgkDefenseCell;

    [SerializeField] public Text _attackPowerTag;
    [SerializeField] public Text _attackPowerCounter;
    [SerializeField] public Text _dexPowerTag;
    [SerializeField] public Text _dexPowerCounter;
    [SerializeField] public Text _magicPowerTag;
    [SerializeField] public Text _magicPowerCounter;
    [SerializeField] public Text _criticalTag;
    [SerializeField] public Text _criticalCounter;
    [SerializeField] public Text _magicCriticalTag;
    [SerializeField] public Text _magicCriticalCounter;
    [SerializeField] public Text _maxHealthTag;
    [SerializeField] public Text _maxHealthCounter;
    [SerializeField] public Text _maxManaTag;
    [SerializeField] public Text _maxManaCounter;
    [SerializeField] public Text _maxStaminaTag;
    [SerializeField] public Text _maxStaminaCounter;
    [SerializeField] public Text _evasionTag;
    [SerializeField] public Text _evasionCounter;
    [SerializeField] public Text _defenseTag;
    [SerializeField] public Text _defenseCounter;
    [SerializeField] public Text _magicDefenseTag;
    [SerializeField] public Text _magicDefenseCounter;

    [Space]
    [SerializeField] public GameObject _vendorValueTab;
    [SerializeField] public Text _vendorValueCounter;

    /// <summary>
    /// Read by Apply_EquipStats to cut the shown vendor price to a tenth; ToolTipManager sets it
    /// before each call.
    /// </summary>
    public bool _isGambleItem;
    public int _vendorValue;

    #region - UPDATE TOOLTIP ELEMENT with ITEM DATA -

    /// <summary>
    /// Runs every frame, so the panel follows the mouse at the _toolTipAnchorCursor offset.
    /// </summary>
    public override void Update() {
        Set_TooltipAnchorPos(Input.mousePosition + _toolTipAnchorCursor);
    }

    public override void Disable_ToolTip() {
        // Stopping coroutines cancels a pending Init_TooltipDisplay, so the panel cannot reappear
        // after being hidden; the stored data is then reset to GameManager's placeholders.
        StopAllCoroutines();

        _setItemData = GameManager._current._nullItemData;
        _statStruct = GameManager._current._nullStatStruct;

        _toolTipMenuElement.EnableElement(false);
    }

    /// <summary>
    /// _scriptEquip must not be null, because the lines after the modifier lookup read its fields
    /// without a check. With null _itemData no modifier is looked up.
    /// </summary>
    public void Apply_EquipStats(ScriptableEquipment _scriptEquip, ItemData _itemData) {
        if(_scriptEquip != null){
            if(_cachedCompareEquip != _scriptEquip || _cachedCompareItemData != _itemData) {
                _cachedCompareEquip = _scriptEquip;
                _cachedCompareItemData = _itemData;
            }
        }
        
        _toolTipMenuElement.EnableElement(true);

        //Apply Primary Tooltip Display Elements
        ItemRarity _itemRarity;
        string _modifierTag;
        // A modifier is looked up only when item data exists and carries a nonempty modifier tag;
        // otherwise it is null and the base stats are shown unchanged.
        ScriptableStatModifier _modifier = _itemData == null || string.IsNullOrEmpty(_itemData._modifierTag) ? null : GameManager._current.LocateStatModifier(_itemData._modifierTag);
        // Weapons give their combat element, shields their element type, any other equipment none;
        // the element drives the element text, the icon and the colour of the magic stat labels.
        ScriptableCombatElement _element = _scriptEquip is ScriptableWeapon _elementWeapon ? _elementWeapon._combatElement : _scriptEquip is ScriptableShield _elementShield ? _elementShield._elementType : null;

        //Assume this is a Loot Drop
        if(_itemData == null) {
            _itemRarity = _scriptEquip._itemRarity;
            _modifierTag = "";
        } else {
            //Assume this is actually an inventory item, refer rarity / nametag to its Item ID
            _itemRarity = _scriptEquip._itemRarity;
            // The modifier tag gets a trailing space, so a tag "Sharp" on an item "Sword" shows
            // "Sharp Sword"; with no modifier the name stands alone.
            _modifierTag = _modifier == null ? "" : _modifier._modifierTag + " ";
        }

        _toolTipIcon.sprite = _scriptEquip._itemIcon;
        // The rarity enum value indexes the colour array, so that array needs an entry for each
        // rarity.
        _equipIconBackground.color = GameManager._current._statLogics._itemRarityColors[(int)_itemRarity];

        _toolTipName.text = _modifierTag + _scriptEquip._itemName;
        _toolTipSubName.text = _scriptEquip._subName;
        _equipToolTipType.text = _scriptEquip._equipType.ToString();

        _toolTipDescription.text = _scriptEquip._itemDescription;

        //Apply Weapon Damage Type and Element Type
        if(!(_scriptEquip is ScriptableWeapon)) {
            _weaponDamageTypeTab.SetActive(false);
        } else {
            _weaponDamageTypeTab.SetActive(true);
        }

        // For weapons, item data with _useDamageTypeOverride set replaces the weapon type's damage
        // type; non-weapons get empty text, their tab being hidden above.
        _equipWeaponDamageType.text = _scriptEquip is ScriptableWeapon _weapon ? (_itemData != null && _itemData._useDamageTypeOverride ? _itemData._damageTypeOverride : _weapon.weaponType.weaponDamageType).ToString() : "";
        _damageTypeIcon.sprite = null;

        _equipElementText.text = _element == null ? "" : _element._elementName;
        _equipElementalTypeIcon.sprite = _element == null ? null : _element._elementIcon;

        //Apply Class Requirement and Level Requirements
        if(_scriptEquip._classRequirement == null) {
            _classRequirementTab.SetActive(false);
        } else {
            _classRequirementTab.SetActive(true);
        }

        // The " Only" suffix is written even with no class requirement; the tab holding it is
        // hidden in that case.
        _equipClassRequirement.text = (_scriptEquip._classRequirement == null ? "" : _scriptEquip._classRequirement._className) + " Only";
        _classRequirementIcon.sprite = _scriptEquip._classRequirement == null ? null : _scriptEquip._classRequirement._classIcon;
        _equipLevelRequirement.text = "dLvl " + _scriptEquip._equipmentLevel.ToString();

        //Store Stat Base Modifiers and Item Modifer
        _statStruct = _scriptEquip._statArray;


        //Check the loaded _itemData modifiers
        if(_itemData != null) {
            // StatStruct.Combine merges the modifier's stats into the base array using the
            // modifier's percentage; without item data or a modifier the base stats stand.
            if(_modifier != null) _statStruct = StatStruct.Combine(_statStruct, _modifier._modifierStatStruct, _modifier._modifierPercentage);
        }
        
        //Apply Stat Display based on the cached _statStruct
        if(_statStruct._attackPower >= 1) {
            _attackPowerCell.SetActive(true);
            _attackPowerTag.text = "Attack Power";
            // The counter is written as a range with the same value at both ends, e.g. 12 - 12.
            _attackPowerCounter.text = _statStruct._attackPower.ToString() + " - " + _statStruct._attackPower.ToString();
        } else {
            _attackPowerCell.SetActive(false);
        }
        
        if(_statStruct._criticalRate > 0) {
            _criticalCell.SetActive(true);
            _criticalTag.text = "Critical";
            _criticalCounter.text = _statStruct._criticalRate.ToString();
        } else {
            _criticalCell.SetActive(false);
        }

        if(_statStruct._magicPower >= 1) {
            _magicPowerCell.SetActive(true);
            Color mgkPowerColor = GameManager._current.Get_CalculatedElementColor(_element);
            // Magic labels are tinted with the element's colour through a rich-text color tag
            // built from the colour's RGB hex.
            _magicPowerTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkPowerColor) + ">Magic Power</color>";
            _magicPowerCounter.text = _statStruct._magicPower.ToString() + " - " + _statStruct._magicPower.ToString();
        } else {
            _magicPowerCell.SetActive(false);
        }

        if(_statStruct._magicCriticalRate > 0) {
           _mgkCritCell.SetActive(true);
            Color mgkCritColor = GameManager._current.Get_CalculatedElementColor(_element);
            _magicCriticalTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkCritColor) + ">Magic Critical</color>";
            _magicCriticalCounter.text = _statStruct._magicCriticalRate.ToString();            
        } else {
            _mgkCritCell.SetActive(false);
        }

        if(_statStruct._evasion > 0) {
            _evasionCell.SetActive(true);
            _evasionTag.text = "Evasion";
            _evasionCounter.text = "+" + _statStruct._evasion.ToString();
        } else {
            _evasionCell.SetActive(false);
        }
        
        if(_statStruct._defense >= 1) {
            _defenseCell.SetActive(true);
            _defenseTag.text = "Defense";
            _defenseCounter.text = "+" + _statStruct._defense.ToString();
        } else {
            _defenseCell.SetActive(false);
        }

        if(_statStruct._magicDefense >= 1) {
            _mgkDefenseCell.SetActive(true);
            Color mgkDefColor = GameManager._current.Get_CalculatedElementColor(_element);
            _magicDefenseTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkDefColor) + ">Magic Defense</color>";
            _magicDefenseCounter.text = _statStruct._magicDefense.ToString();
        } else {
            _mgkDefenseCell.SetActive(false);
        }

        if(_statStruct._maxHealth >= 1) {
            _maxHealthCell.SetActive(true);
            _maxHealthTag.text = "Max Health";
            _maxHealthCounter.text = "+" + _statStruct._maxHealth.ToString();
        } else {
            _maxHealthCell.SetActive(false);
        }

        if(_statStruct._maxMana >= 1) {
            _maxManaCell.SetActive(true);
            _maxManaTag.text = "Max Mana";
            _maxManaCounter.text = "+" + _statStruct._maxMana.ToString();
        } else {
            _maxManaCell.SetActive(false);
        }

        if(_statStruct._maxStamina >= 1) {
            _maxStaminaCell.SetActive(true);
            _maxStaminaTag.text = "Max Stamina";
            _maxStaminaCounter.text = "+" + _statStruct._maxStamina.ToString();
        } else {
            _maxStaminaCell.SetActive(false);
        }

        //Calculate Item Vendor value based on Item Level Multiplier
        _vendorValue = _scriptEquip._vendorCost;

        #region Calculate Item Rarity and adjust Vendor value
        // Rarity multipliers apply only with item data: Common x10, Rare x18, any other rarity
        // x1000; e.g. vendor cost 5 on a Rare item gives 90. Without item data the base cost is
        // kept.
        if(_itemData != null) {
            if(_scriptEquip._itemRarity == ItemRarity.Common) {
                _vendorValue *= 10;
            } else if(_scriptEquip._itemRarity == ItemRarity.Rare) {
                _vendorValue *= 18;
            } else {
                _vendorValue *= 1000;
            }
        }
        #endregion

        if(_isGambleItem) {
            // Gamble items show a tenth of the value, rounded with Mathf.Round: 90 becomes 9, 123
            // becomes 12.3 and then 12.
            _vendorValue = (int)Mathf.Round(_vendorValue * 0.1f);
        }

        _vendorValueCounter.text = _vendorValue.ToString();

        // Stored last, so _setScriptEquip names equipment only once its display is complete.
        _setScriptEquip = _scriptEquip;
    }
    #endregion
}
