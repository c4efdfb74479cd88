using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemMenuCell : TabMenuCell {

    [Header("Item Cell")]
    public GameObject _itemCellBackdrop;

    public MenuElement _itemCell_quantityPromptElement;
    [SerializeField] InputField _itemCell_quantityDropInputField;
    [SerializeField] Button _applyQuantityButton, _cancelQuantityButton, _subQuantityButton, _addQuantityButton;

    #region ~~~ -- NEW -- Currency Display ~~~
    [Header("Currency Display")]
    [SerializeField] Text _currencyNameTag;
    [SerializeField] Text _currencyDisplayCounter;
    [Space]
    [SerializeField] MenuElement _illusionStoneCounterElement;
    [SerializeField] Text _illusionStoneCounter;
    public int _currentIllusionStones;
    #endregion

    [Header("Equip Cell")]
    [SerializeField] Text _equipTabHeader;
    [SerializeField] EquipUISlot[] _equipSlots;
    [SerializeField] GameObject _mainWeaponHighlight;
    [SerializeField] GameObject _altWeaponHighlight;
    [SerializeField] Toggle _hideHelmToggle, _hideCapeToggle, _hideChestToggle, _hideLeggingsToggle;
    [SerializeField] Image _shieldErrorIcon;

    #region ~~~ --NEW-- Equip Character Display ~~~
    [Header("Equip Character Display")]
    public Transform _raceModelDisplayContainer;
    public GameObject _equipViewportBackdrop;
    [Space]
    public GameObject _vanityInitEffect, _vanityRemoveEffect;
    [Space]
    public PlayerRaceModel[] _playerRaceModelDisplays;
    public PlayerRaceModel _setRaceModel;
    public bool _isRotatingDisplay;
    public float _rotationValue;
    #endregion

    #region ~~~ -- NEW -- Inventory Tabs ~~~
    [Header("Inventory Tabs")]
    public ItemType _currentTab;
    public EquipCellTab _currentEquipCellTab;
    public GameObject _itemCellTabObject, _equipCellTabDockObject;
    public Transform _itemCell_gearContent;
    public Transform _itemCell_consumableContent;
    public Transform _itemCell_tradeContent;
    [SerializeField] Button[] _inventoryTabButtons;
    [SerializeField] GameObject[] _tabButtonHighlights;
    #endregion

    #region ~~~ --NEW-- Item Slots ~~~
    [Header("Item Slots")]
    [SerializeField] Transform  _slotContainer;
    public ItemSlotUI _currentHighlightedItemSlot;
    [Space]
    public ItemSlotUI[] _itemSlots;
    #endregion

    #region ~~~ -- NEW -- Item Prompt Window ~~~
    [Header("Item Prompt Window")]
    public MenuElement _itemPromptWindowElement;
    public ItemListDataEntry _selectedItemListDataEntry, _heldItemListDataEntry;
    [SerializeField] Button _equipButton, _transmogButton, _removeButton, _useButton, _dropButton, _cancelButton;
    [SerializeField] Vector3 _promptOffsetPosition;
    #endregion

    #region ~~~ Audio Management ~~~
    [Header("Audio")]
    public AudioSource _aSrc_itemPick;
    public AudioSource _aSrc_itemPlace;
    #endregion

    #region ~~~ --NEW-- Awake Functions ~~~
    public override void Cell_OnAwake() {
        base.Cell_OnAwake();

        PromptButton_CloseTooltip();

        if (!hasAuthority) {
            _playerRaceModelDisplays = null;
        }
    }
    public void Start() {
        Create_AllItemListDataEntries();
        if (hasAuthority) {
            _inventoryTabButtons[0].onClick.Invoke();
        }
    }
    #endregion

    #region ~~~ -- NEW -- Item Prompt Window Functions ~~~
    public void Init_ItemPromptWindow(ItemListDataEntry _listEntry) {
        _itemPromptWindowElement._objectToTrack = _listEntry._itemSlot.gameObject;

        _equipButton.gameObject.SetActive(false);
        _transmogButton.gameObject.SetActive(false);
        _removeButton.gameObject.SetActive(false);
        _useButton.gameObject.SetActive(false);

        _currentTab = _listEntry._itemData._itemType;
        _selectedItemListDataEntry = _listEntry;

        if (_listEntry._itemData._equipSlot == ItemData.EquipSlotRequirement.NA) {
            _useButton.gameObject.SetActive(true);
        } else {
            if (_currentEquipCellTab == EquipCellTab.EquipTab) {
                if (_listEntry._isEquipped) {
                    _removeButton.gameObject.SetActive(true);
                } else {
                     if (_listEntry._itemData._itemEquipType == ItemData.ItemEquipType.Helm ||
                     _listEntry._itemData._itemEquipType == ItemData.ItemEquipType.Chest ||
                     _listEntry._itemData._itemEquipType == ItemData.ItemEquipType.Leggings ||
                     _listEntry._itemData._itemEquipType == ItemData.ItemEquipType.Cape) {
                        for(int i = 2; i < _equipSlots.Length-4; i++) {
                            if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                                if (_equipSlots[i]._pEquipment._equipLoadout[i] == null || _listEntry._itemData._itemName != _equipSlots[i]._pEquipment._equipLoadout[i]._itemName) {
                                    if (_equipSlots[i]._pEquipment._equipLoadout[i] != null) {
                                        _equipButton.gameObject.SetActive(true);
                                        _transmogButton.gameObject.SetActive(true);
                                    } else {
                                        _equipButton.gameObject.SetActive(true);
                                    }
                                }
                                break;
                            }
                        }
                    } else {
                        _equipButton.gameObject.SetActive(true);
                        if (_listEntry._itemData._slotIndex == 7) {
                            _shieldErrorIcon.enabled = _equipSlots[7]._pEquipment._equipLoadout[8] != null ? true : false;
                        }
                    }                    
                }
            } else if (_currentEquipCellTab == EquipCellTab.VanityTab) {
                if (AbleToTransmogEquip(_listEntry)) {
                    _transmogButton.gameObject.SetActive(true);
                }                
            }            
        }

        _dropButton.gameObject.SetActive(false);

        if (_listEntry._itemData._itemName != "Illusion Stone") {
            _dropButton.gameObject.SetActive(true);
        }

        _swapSlot = -1;
        _selectedTooltipObject = _listEntry._itemSlot.gameObject;
        _itemPromptWindowElement.EnableElement(true);
        PromptButton_CloseTooltip();
    }

    public void PromptButton_EquipItem() {
        PromptCmd_EquipItem(_selectedItemListDataEntry);
        SelectItem_Right(_selectedItemListDataEntry);
        Close_ItemTooltip();
        Cancel_ItemPromptWindow();
    }
    public void PromptButton_RemoveEquip() {
        PromptCmd_RemoveEquip(_selectedItemListDataEntry);
        SelectItem_Right(_selectedItemListDataEntry);
        Close_ItemTooltip();
        Cancel_ItemPromptWindow();
    }
    public void PromptButton_TransmogEquip() {
        Init_QuestionTooltip("TRANSMOG? This will permanently use the item.", "TRANSMOG");
    }
    public void PromptCmd_EquipItem(ItemListDataEntry _listEntry) {
        if (_currentEquipCellTab == EquipCellTab.EquipTab) {
            for (int i = 0; i < _equipSlots.Length; i++) {
                if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                    _listEntry._playerEquipment.CmdUse_EquipItem(_listEntry._slotIndex, i);
                    break;
                }
            }
        } else if (_currentEquipCellTab == EquipCellTab.VanityTab) {
            for (int i = 0; i < _equipSlots.Length; i++) {
                if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                    _listEntry._playerEquipment.CmdUse_EquipVanityItem(_listEntry._slotIndex, true);
                    break;
                }
            }
        }
    }
    public void PromptCmd_RemoveEquip(ItemListDataEntry _listEntry) {
        for (int i = 0; i < _equipSlots.Length; i++) {
            if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                _listEntry._playerEquipment.CmdUse_RemoveEquip(i);
                break;
            }
        }
    }
    public void PromptCmd_TransmogEquip(ItemListDataEntry _listEntry) {
        for (int i = 0; i < _equipSlots.Length; i++) {
            if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                _listEntry._playerEquipment.CmdUse_TransmogItem(_listEntry._slotIndex, i);
                break;
            } 
        }
    }
    public void PromptButton_UseItem() {
        if (_selectedItemListDataEntry._itemData._isLootable == false) {
            _selectedItemListDataEntry._itemData.Use_Item();
            Actions_WithOtherMenus(_selectedItemListDataEntry._itemSlot.gameObject, _selectedItemListDataEntry._itemData._isConsumable);
        } else {
            Init_QuestionTooltip("Do you want to USE this chest?", "USE CHEST");
        }
        Close_ItemTooltip();
        Cancel_ItemPromptWindow();
    }
    #region ~~~ Enable Quantity Prompt for Drops ~~~
    public void Enable_QuantityPrompt() {
        PromptEnable_QuantityPrompt(true);
        _itemCell_quantityDropInputField.text = "" + _selectedItemListDataEntry._itemData._itemQuantity;
    }
    public void PromptEnable_QuantityPrompt(bool _isTrue) {
        _itemCell_quantityPromptElement.gameObject.SetActive(_isTrue);
    }
    public void Cancel_QuantityPrompt() {
        PromptEnable_QuantityPrompt(false);
        _itemCell_quantityDropInputField.text = "0";
    }
    public void OnClick_AddQuantity() {
        int _heldNumber = int.Parse(_itemCell_quantityDropInputField.text);

        if (_heldNumber != _selectedItemListDataEntry._itemData._itemQuantity) {
            _heldNumber+=1;
        }

        _itemCell_quantityDropInputField.text = "" + _heldNumber;
    }
    public void OnClick_SubQuantity() {
        int _heldNumber = int.Parse(_itemCell_quantityDropInputField.text);

        if (_heldNumber > 1) {
            _heldNumber -= 1;
        }

        _itemCell_quantityDropInputField.text = "" + _heldNumber;
    }
    public void Apply_QuantityInput() {
        int _quantity = int.Parse(_itemCell_quantityDropInputField.text);
        string _itemName = _selectedItemListDataEntry._itemData._itemName.ToUpper();
        if(_itemName[_itemName.Length-1] == 'S') {
            _itemName = _itemName.Remove(_itemName.Length-1);
        }
        Init_QuestionTooltip("Are you sure you want to DROP your " + _quantity + " " +  _itemName + "?", "DROP ITEM");
    }
    #endregion
    public void PromptButton_DropItem() {
        _isDroppingItem = true;
        int _quantity = int.Parse(_itemCell_quantityDropInputField.text);
        ItemData _dropItem = _selectedItemListDataEntry._itemData;

        PromptCmd_DropItem(_quantity, _dropItem);

        Cancel_QuantityPrompt();
        Cancel_ItemPromptWindow();
        Destroy_ItemCells_SingleListData(_dropItem);
        Close_ItemTooltip();
    }
    public void PromptCmd_DropItem(int _quantity, ItemData _itemData) {
        string _itemName = _itemData._itemName.ToUpper();
        if(_itemName[_itemName.Length-1] == 'S') {
            _itemName = _itemName.Remove(_itemName.Length-1);
        }
        string _message = _quantity + " " + _itemName + (_itemData._itemQuantity > 1 ? "s" : "") + " were dropped.";
        _itemData.Drop_Item(_quantity);
        PlayerStats_Messenger(_message);
    }
    public void PromptCmd_DropCurrency() {
        _selectedItemListDataEntry._itemData.Drop_Item(_selectedItemListDataEntry._itemData._itemQuantity);
        Cancel_ItemPromptWindow();
        Destroy_ItemCells_SingleListData(_selectedItemListDataEntry._itemData);
        Close_ItemTooltip();
    }
    public void Cancel_ItemPromptWindow() {
        PromptButton_CloseTooltip();
        _itemPromptWindowElement.EnableElement(false);
    }
    #endregion

    #region ~~~ --NEW-- Item Cell Menu Functions ~~~
    // Always on.
    public override void Handle_CellUpdate() {
        Handle_ItemCellData();
        Handle_DragSlotControl();
        Handle_DragControl();
        Close_ItemTooltip();
    }
    #region ~~~ Update Item Cell Data ~~~
    public void Handle_ItemCellData() {
        ItemSlotUI[] _itemSlotArray = _slotContainer.GetComponentsInChildren<ItemSlotUI>();
        _itemSlots = new ItemSlotUI[_itemSlotArray.Length];
        for(int x = 0; x < _itemSlots.Length; x++) _itemSlots[x] = _itemSlotArray[x];
    }
    public bool AbleToTransmogEquip(ItemListDataEntry _listEntry) {
        ItemData.ItemEquipType _hasEquipType = _listEntry._itemData._itemEquipType;

        switch (_hasEquipType) {
            case ItemData.ItemEquipType.Chest: case ItemData.ItemEquipType.Leggings: case ItemData.ItemEquipType.Helm:
                for (int i = 2; i < _equipSlots.Length-4; i++) {
                    if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                        if (_equipSlots[i]._pEquipment._equipLoadout[i] != null) {
                            if (_listEntry._itemData._itemName != _equipSlots[i]._pEquipment._equipLoadout[i]._itemName) {
                                return true;
                            }
                        }
                        break;
                    }
                }
                break;
            default:
                break;
        }

        return false;
    }
    #region ~~~ Equip Tab Viewport Display ~~~
    public void Display_EquipmentPanel() {
        _currentEquipCellTab = EquipCellTab.EquipTab;
        _equipCellTabDockObject.SetActive(true);
        _equipTabHeader.text = "Equipment";
        _playerStats.Obtain_PlayerMenu().Open_PlayerProfileElement(this);
    }
    public void Display_VanityPanel() {
        _currentEquipCellTab = EquipCellTab.VanityTab;
        _equipCellTabDockObject.SetActive(true);
        _equipTabHeader.text = "Vanity";
        _playerStats.Obtain_PlayerMenu().Open_PlayerVanityCompartment(this);
    }
    public void Display_StatsPanel() {
    }
    #region ~~~ Character Viewport Management ~~~
    public void Start_RaceModelDisplayRotation_Left() {
        _isRotatingDisplay = true;
        _rotationValue = 16f;
    }
    public void Start_RaceModelDisplayRotation_Right() {
        _isRotatingDisplay = true;
        _rotationValue = -16f;
    }
    public void Stop_RaceModelDisplayRotation() {
        _isRotatingDisplay = false;
        _rotationValue = 0f;
    }
    public void Reset_RaceModelDisplayRotation() {
        _isRotatingDisplay = false;
        _rotationValue = 0f;
        _setRaceModel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
    public void Apply_RaceModelDisplayParams() {
        _pVisual.Apply_ColorSwap(_pVisual._raceModel.GetComponent<Race_MaterialColorController>()._netColor);
        _pVisual.Instantiate_NonEquipRaceModel();
    }
    #endregion
    #endregion
    #endregion
    #endregion
    #region ~~~ -- NEW -- Item Tab Cell Update Management ~~~
    public void Init_InventoryTab(int _value) {
        _currentTab = (ItemType)_value;
        _itemCell_gearContent.gameObject.SetActive(false);
        _itemCell_consumableContent.gameObject.SetActive(false);
        _itemCell_tradeContent.gameObject.SetActive(false);
        switch(_value) {
            case 0:
                _itemCell_gearContent.gameObject.SetActive(true);
                break;
            case 1:
                _itemCell_consumableContent.gameObject.SetActive(true);
                break;
            case 2:
                _itemCell_tradeContent.gameObject.SetActive(true);
                break;
        }

        Refresh_EquipCells();
        _inventoryTabButtons[_value].onClick.Invoke();

        PromptButton_CloseTooltip();
    }
    public void Refresh_EquipCells() {
        for (int i = 2; i < _equipSlots.Length-4; i++) {
            ItemListDataEntry _heldEntry = _equipSlots[i]._pEquipment._equipLoadout[i] != null ? _equipSlots[i]._pEquipment._equipLoadout[i]._itemListEntry : null;
            if (_heldEntry != null) {
                _playerStats._playerEquipment.Send_ReapplyEquipmentFromInventory(_heldEntry, i);
            }
        }
    }
    public void Sort_Items() {
        _currentTab = ItemType.None;
        for(int i = 0; i < _inventoryTabButtons.Length; i++) {
            _inventoryTabButtons[i].interactable = true;
        }
        _inventoryTabButtons[3].interactable = false;
        _itemCell_gearContent.gameObject.SetActive(true);
        _itemCell_consumableContent.gameObject.SetActive(true);
        _itemCell_tradeContent.gameObject.SetActive(true);
    }
    #endregion


    #region ~~~ --NEW-- Armor Visual Control ~~~
    public bool Check_IfCanHideArmorRender() {
        InventorySlot[] _armor = _inventory.Obtain_InventorySlotCollection(ItemType.Armor);

        bool _hasHelm = false;
        bool _hasChest = false;
        bool _hasLegging = false;
        bool _hasCape = false;

        for (int i = 0; i < _armor.Length; i++) {
            if (_armor[i]._itemData != null) {
                if (!_hasHelm && _armor[i]._itemData._itemEquipType == ItemData.ItemEquipType.Helm) {
                    _hasHelm = true;
                } else
                if (!_hasChest && _armor[i]._itemData._itemEquipType == ItemData.ItemEquipType.Chest) {
                    _hasChest = true;
                } else
                if (!_hasLegging && _armor[i]._itemData._itemEquipType == ItemData.ItemEquipType.Leggings) {
                    _hasLegging = true;
                } else
                if (!_hasCape && _armor[i]._itemData._itemEquipType == ItemData.ItemEquipType.Cape) {
                    _hasCape = true;
                }
            }
        }

        bool _canHideArmor = _hasHelm || _hasChest || _hasLegging || _hasCape;
        return _canHideArmor;
    }
    #endregion

    #region ~~~ Armor Vanity Toggles ~~~
    public void PromptCmd_HideHelm() {
        _pVisual.CmdSend_VanityHeadGeo(_playerNetID, _atp._hideHelmToggle.isOn);
        if (_atp._hideHelmToggle.isOn == true) {
            _atp.Instantiate_HeadGeo(true, _atp._raceModel.transform.GetChild(1).transform, _atp._setHandedness);
        }
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideCape() {
        _pVisual.CmdSend_VanityCapeGeo(_playerNetID, _atp._hideCapeToggle.isOn);
        if (_atp._hideCapeToggle.isOn == true) {
            _atp.Instantiate_BackGeo(true, _atp._raceModel.transform.GetChild(1).transform, _atp._setHandedness);
        }
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideChest() {
        _pVisual.CmdSend_VanityChestGeo(_playerNetID, _atp._hideChestToggle.isOn);
        if (_atp._hideChestToggle.isOn == true) {
            _atp.Instantiate_ChestGeo(true, true);
            _atp.Instantiate_HandGeo(true);
        }
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideLeggings() {
        _pVisual.CmdSend_VanityLeggingGeo(_playerNetID, _atp._hideLeggingsToggle.isOn);
        if (_atp._hideLeggingsToggle.isOn) {
            _atp.Instantiate_LeggingGeo(true);
        }
        _showErrorTooltip = true;
    }
    #endregion
    #region ~~~ --NEW-- Item Tab Cell Generation ~~~
    public void Create_AllItemListDataEntries() {
        List<InventorySlot> _listInvSlots = _inventory._inventorySlots;
        for (int i = _listInvSlots.Count - 1; i > -1; i--) {
            if (_listInvSlots[i]._itemData != null) {
                ItemData _itemData = _listInvSlots[i]._itemData;

                Create_ItemListData(_itemData);
            }
        }
        Sort_Items();
    }

    // Item UI Prefabs
    public void Create_ItemListData(ItemData _itemData) {
        Transform _container = _itemData._itemType == ItemType.Gear || _itemData._itemType == ItemType.Consumable || _itemData._itemType == ItemType.Trade ? (_itemData._itemType == ItemType.Gear ? _itemCell_gearContent : _itemData._itemType == ItemType.Consumable ? _itemCell_consumableContent : _itemCell_tradeContent) : null;
        if (_container == null) return;

        ItemListDataEntry _listEntry = new ItemListDataEntry();
        _listEntry = Instantiate(_listEntry, _container);
        _listEntry._itemData = _itemData;
        _listEntry._inventory = _inventory;
        _listEntry._playerEquipment = _playerEquipment;

        _listEntry._tabValue = (int)_listEntry._itemData._itemType;

        _listEntry._itemData.Apply_DataToItemListDataEntry(_listEntry);
   
        _inventory.PopulateItemUIList(_listEntry);
    }

    public void Destroy_ItemCells_SingleListData(ItemData _itemData) {
        // Find Item from Holder
        Transform _container = _itemData._itemType == ItemType.Gear || _itemData._itemType == ItemType.Consumable || _itemData._itemType == ItemType.Trade ? (_itemData._itemType == ItemType.Gear ? _itemCell_gearContent : _itemData._itemType == ItemType.Consumable ? _itemCell_consumableContent : _itemCell_tradeContent) : null;
        if (_container == null) return;

        Component[] _entries = _container.GetComponentsInChildren<ItemListDataEntry>();

        if (_entries.Length == 0) return;

        for(int i = 0; i < _entries.Length; i++) {
            if (_itemData == ((ItemListDataEntry)_entries[i])._itemData) {
                 Destroy(_entries[i].gameObject);
                break;
            }
        }
    }
    #endregion
    #region ~~~ Item Cell Tabs - Tooltip Initialization ~~~
    public void Init_InventoryTooltip(int _tabValue) {
        string _toolTipString = _tabValue == 0 ? "Equipment" : _tabValue == 1 ? "Consumables" : "Trade Goods";
        base.Init_Tooltip(_toolTipString);
    }
    public void Init_ItemTabToolTip(int _tabValue) {
        string _toolTipString = _tabValue == 0 ? "Equipment" : _tabValue == 1 ? "Consumables" : "Trade Goods";
        base.ToolTip_On(_toolTipString);
    }
    public void Disable_ItemTabToolTip() {
        base.ToolTip_Off();
    }

    #endregion
}
