using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipToolTip : TooltipElement {
    [HideInInspector] public ScriptableEquipment _setScriptEquip;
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

    public bool _isGambleItem;
    public int _vendorValue;

    #region - UPDATE TOOLTIP ELEMENT with ITEM DATA -

    public override void Update() {
        Set_TooltipAnchorPos(Input.mousePosition + _toolTipAnchorCursor);
    }

    public override void Disable_ToolTip() {
        StopAllCoroutines();

        _setItemData = GameManager._current._nullItemData;
        _statStruct = GameManager._current._nullStatStruct;

        _toolTipMenuElement.EnableElement(false);
    }

    public void Apply_EquipStats(ScriptableEquipment _scriptEquip, ItemData _itemData) {
        if(_scriptEquip._itemEquipType != ScriptableEquipment.ItemEquipType.Misc){
            if(_cachedCompareEquip != _scriptEquip || _cachedCompareItemData != _itemData) {
                _cachedCompareEquip = _scriptEquip;
                _cachedCompareItemData = _itemData;
            }
        }
        
        _toolTipMenuElement.EnableElement(true);

        //Apply Primary Tooltip Display Elements
        ItemRarity _itemRarity;
        string _modifierTag;

        //Assume this is a Loot Drop
        if(_itemData == null) {
            _itemRarity = ScriptableModifier._current.Get_ModifierRarity(_scriptEquip.Get_BaseItemModifier());
            _modifierTag = ScriptableModifier._current.Get_ModifierNameTag(_scriptEquip.Get_BaseItemModifier());
        } else {
            //Assume this is actually an inventory item, refer rarity / nametag to its Item ID
            _itemRarity = ScriptableModifier._current.Get_ModifierRarity(_itemData.Get_EquipModifierID());
            _modifierTag = ScriptableModifier._current.Get_ModifierNameTag(_itemData.Get_EquipModifierID());
        }

        _toolTipIcon.sprite = _scriptEquip._itemIcon;
        _equipIconBackground.color = GameManager._current._itemRarityColors[(int)_itemRarity];

        _toolTipName.text = _modifierTag + _scriptEquip._itemName;
        _toolTipSubName.text = _scriptEquip._subName;
        _equipToolTipType.text = _scriptEquip._itemEquipType.ToString();

        _toolTipDescription.text = _scriptEquip._equipItemDescription;

        //Apply Weapon Damage Type and Element Type
        if(_scriptEquip._weaponDmgType == ScriptableEquipment.WeaponDamageType.None) {
            _weaponDamageTypeTab.SetActive(false);
        } else {
            _weaponDamageTypeTab.SetActive(true);
        }

        _equipWeaponDamageType.text = _scriptEquip._weaponDmgType.ToString();
        _damageTypeIcon.sprite = _scriptEquip.Get_DamageTypeIcon();

        _equipElementText.text = _scriptEquip._elementType.ToString();
        _equipElementalTypeIcon.sprite = _scriptEquip.Get_ElementTypeIcon();

        //Apply Class Requirement and Level Requirements
        if(_scriptEquip._raceRequirement == RaceType.None) {
            _classRequirementTab.SetActive(false);
        } else {
            _classRequirementTab.SetActive(true);
        }

        _equipClassRequirement.text = _scriptEquip._raceRequirement.ToString() + " Only";
        _classRequirementIcon.sprite = _scriptEquip.Get_RaceIcon();
        _equipLevelRequirement.text = "dLvl " + _scriptEquip._levelRequirement.ToString();

        //Store Stat Base Modifiers and Item Modifer
        _statStruct = ScrObj_StatBases._current.Get_StatStructByIDTag(_scriptEquip._statBaseRef);

        _statStruct._damageMin *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._damageMax *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._mgkDmgMin *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._mgkDmgMax *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._critChance *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._mgkCrit *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._evasion *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._physDef *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._mgkDef *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._hp *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._mp *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());
        _statStruct._st *= ScriptableModifier._current.Get_ModifierValue(_scriptEquip.Get_BaseItemModifier());

        //Check the loaded _itemData modifiers
        if(_itemData != null) {
            _statStruct._damageMin *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._damageMax *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._mgkDmgMin *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._mgkDmgMax *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._critChance *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._mgkCrit *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._evasion *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._physDef *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._mgkDef *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._hp *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._mp *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
            _statStruct._st *= ScriptableModifier._current.Get_ModifierValue(_itemData.Get_EquipModifierID());
        }
        
        //Apply Stat Display based on the cached _statStruct
        if(_statStruct._damageMax >= 1) {
            _attackPowerCell.SetActive(true);
            _attackPowerTag.text = "Attack Power";
            _attackPowerCounter.text = _statStruct._damageMin.ToString() + " - " + _statStruct._damageMax.ToString();
        } else {
            _attackPowerCell.SetActive(false);
        }
        
        if(_statStruct._critChance >= 1) {
            _criticalCell.SetActive(true);
            _criticalTag.text = "Critical";
            _criticalCounter.text = _statStruct._critChance.ToString();
        } else {
            _criticalCell.SetActive(false);
        }

        if(_statStruct._mgkDmgMax >= 1) {
            _magicPowerCell.SetActive(true);
            Color mgkPowerColor = GameManager._current.Get_CalculatedElementColor(_scriptEquip._elementType);
            _magicPowerTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkPowerColor) + ">Magic Power</color>";
            _magicPowerCounter.text = _statStruct._mgkDmgMin.ToString() + " - " + _statStruct._mgkDmgMax.ToString();
        } else {
            _magicPowerCell.SetActive(false);
        }

        if(_statStruct._mgkCrit >= 1) {
           _mgkCritCell.SetActive(true);
            Color mgkCritColor = GameManager._current.Get_CalculatedElementColor(_scriptEquip._elementType);
            _magicCriticalTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkCritColor) + ">Magic Critical</color>";
            _magicCriticalCounter.text = _statStruct._mgkCrit.ToString();            
        } else {
            _mgkCritCell.SetActive(false);
        }

        if(_statStruct._evasion >= 1) {
            _evasionCell.SetActive(true);
            _evasionTag.text = "Evasion";
            _evasionCounter.text = "+" + _statStruct._evasion.ToString();
        } else {
            _evasionCell.SetActive(false);
        }
        
        if(_statStruct._physDef >= 1) {
            _defenseCell.SetActive(true);
            _defenseTag.text = "Defense";
            _defenseCounter.text = "+" + _statStruct._physDef.ToString();
        } else {
            _defenseCell.SetActive(false);
        }

        if(_statStruct._mgkDef >= 1) {
            _mgkDefenseCell.SetActive(true);
            Color mgkDefColor = GameManager._current.Get_CalculatedElementColor(_scriptEquip._elementType);
            _magicDefenseTag.text = "<color=#" + ColorUtility.ToHtmlStringRGB(mgkDefColor) + ">Magic Defense</color>";
            _magicDefenseCounter.text = _statStruct._mgkDef.ToString();
        } else {
            _mgkDefenseCell.SetActive(false);
        }

        if(_statStruct._hp >= 1) {
            _maxHealthCell.SetActive(true);
            _maxHealthTag.text = "Max Health";
            _maxHealthCounter.text = "+" + _statStruct._hp.ToString();
        } else {
            _maxHealthCell.SetActive(false);
        }

        if(_statStruct._mp >= 1) {
            _maxManaCell.SetActive(true);
            _maxManaTag.text = "Max Mana";
            _maxManaCounter.text = "+" + _statStruct._mp.ToString();
        } else {
            _maxManaCell.SetActive(false);
        }

        if(_statStruct._st >= 1) {
            _maxStaminaCell.SetActive(true);
            _maxStaminaTag.text = "Max Stamina";
            _maxStaminaCounter.text = "+" + _statStruct._st.ToString();
        } else {
            _maxStaminaCell.SetActive(false);
        }

        //Calculate Item Vendor value based on Item Level Multiplier
        _vendorValue = _scriptEquip._itemLevelReq;

        #region Calculate Item Rarity and adjust Vendor value
        if(_itemData != null) {
            if(ScriptableModifier._current.Get_ModifierRarity(_itemData.Get_EquipModifierID()) == ItemRarity.Common) {
                _vendorValue *= 10;
            } else if(ScriptableModifier._current.Get_ModifierRarity(_itemData.Get_EquipModifierID()) == ItemRarity.Unique) {
                _vendorValue *= 18;
            } else {
                _vendorValue *= 1000;
            }
        }
        #endregion

        if(_isGambleItem) {
            _vendorValue = (int)Mathf.Round(_vendorValue * 0.1f);
        }

        _vendorValueCounter.text = _vendorValue.ToString();

        _setScriptEquip = _scriptEquip;
    }
    #endregion
}
