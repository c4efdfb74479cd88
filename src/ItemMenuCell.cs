/*
 * Runs the inventory tab of the player's menu: it builds one ItemListDataEntry row per held item
 * into the gear, consumable or trade container, and shows one container per tab or all of them
 * after sorting. Selecting a row or equip slot opens a prompt window whose equip, transmog,
 * remove, use and drop buttons are enabled according to the item's scriptable type, the active
 * gear or vanity tab and what the tracked equip slot holds. Button handlers then send commands
 * through the entry's PlayerEquipment or the item's own Use_Item and Drop_Item, and close the
 * tooltip and window. Armor-hide toggles, the drop-quantity prompt and tab tooltips share the same
 * cell state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Relies on TabMenuCell for hasAuthority, _playerStats, _inventory, _playerEquipment, _pVisual,
/// the tooltip helpers and the shared drag state.
/// </summary>
public class ItemMenuCell : TabMenuCell {

    [Header("Item Cell")]
    public GameObject _itemCellBackdrop;

    /// <summary>
    /// Holds the drop-quantity input; the add, subtract and apply handlers below parse its text as
    /// an integer.
    /// </summary>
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
    /// <summary>
    /// Public and not written anywhere in this class.
    /// </summary>
    public int _currentIllusionStones;
    #endregion

    [Header("Equip Cell")]
    [SerializeField] Text _equipTabHeader;
    /// <summary>
    /// Indexed in parallel with the loadout arrays: the index of a matching equip slot is passed as
    /// the equip, remove or transmog target, and slot i reads _equipLoadout[i].
    /// </summary>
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
    /// <summary>
    /// Decides in Init_ItemPromptWindow and PromptCmd_EquipItem whether gear or vanity commands are
    /// offered and sent.
    /// </summary>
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
    /// <summary>
    /// _selectedItemListDataEntry is the row every prompt button acts on; Init_ItemPromptWindow
    /// sets it.
    /// </summary>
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
    /// <summary>
    /// Closes any open tooltip at start-up. Non-authority copies drop their race model display
    /// list.
    /// </summary>
    public override void Cell_OnAwake() {
        base.Cell_OnAwake();

        PromptButton_CloseTooltip();

        if (!hasAuthority) {
            _playerRaceModelDisplays = null;
        }
    }
    /// <summary>
    /// Rows are built for every copy, but only the local player's copy clicks the first tab button
    /// to select the opening tab.
    /// </summary>
    public void Start() {
        Create_AllItemListDataEntries();
        if (hasAuthority) {
            _inventoryTabButtons[0].onClick.Invoke();
        }
    }
    #endregion

    // On the local player the item menu's hotkey (or the tab menu's) opens the menu, its items listed afresh, and closes it.
    public void Update() {
        if (!hasAuthority || _playerStats._player._inChat || !Input.GetKeyDown(InputControlManager.current._itemMenuHotkey) && !Input.GetKeyDown(InputControlManager.current._tabMenu))
            return;

        // Rows are destroyed and rebuilt only when the menu is about to open, so it opens on
        // current inventory contents; closing leaves the rows as they are.
        MenuElement _itemMenu = GetComponent<MenuElement>();
        if (!_itemMenu.isEnabled) {
            foreach (ItemListDataEntry _listEntry in _inventory._itemUIList)
                Destroy(_listEntry.gameObject);
            _inventory._itemUIList.Clear();
            Create_AllItemListDataEntries();
        }
        _itemMenu.EnableElement(!_itemMenu.isEnabled);
    }

    #region ~~~ -- NEW -- Item Prompt Window Functions ~~~
    /// <summary>
    /// Opens the prompt window for a list entry: every action button is hidden first, then switched
    /// on case by case, and the window follows the entry's slot object.
    /// </summary>
    public void Init_ItemPromptWindow(ItemListDataEntry _listEntry) {
        _itemPromptWindowElement._objectToTrack = _listEntry._itemSlot.gameObject;

        _equipButton.gameObject.SetActive(false);
        _transmogButton.gameObject.SetActive(false);
        _removeButton.gameObject.SetActive(false);
        _useButton.gameObject.SetActive(false);

        _currentTab = _listEntry._itemData._itemType;
        _selectedItemListDataEntry = _listEntry;

        // Items that are not ScriptableEquipment get only the Use button.
        if (!(GameManager._current.LocateItem(_listEntry._itemData._itemName) is ScriptableEquipment)) {
            _useButton.gameObject.SetActive(true);
        } else {
            if (_currentEquipCellTab == EquipCellTab.GEAR) {
                // In the gear tab an equipped item offers Remove only.
                if (_listEntry._isEquipped) {
                    _removeButton.gameObject.SetActive(true);
                } else {
                     if (GameManager._current.LocateItem(_listEntry._itemData._itemName) is ScriptableHelm ||
                     GameManager._current.LocateItem(_listEntry._itemData._itemName) is ScriptableChestpiece ||
                     GameManager._current.LocateItem(_listEntry._itemData._itemName) is ScriptableLeggings ||
                     GameManager._current.LocateItem(_listEntry._itemData._itemName) is ScriptableCape) {
                        // Looks for the equip slot whose object the window is tracking. If that
                        // slot's loadout entry is empty, only Equip is offered; if it holds an
                        // item with another name, Equip and Transmog are both offered; the same
                        // name offers neither.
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
                        // Non-armor equipment always offers Equip. For slot number 7 the shield
                        // error icon lights up while loadout index 8 is occupied.
                        _equipButton.gameObject.SetActive(true);
                        if (_listEntry._itemData._slotNumber == 7) {
                            _shieldErrorIcon.enabled = _equipSlots[7]._pEquipment._equipLoadout[8] != null ? true : false;
                        }
                    }                    
                }
            } else if (_currentEquipCellTab == EquipCellTab.VANITY) {
                // In the vanity tab only Transmog can be offered, under the rules in
                // AbleToTransmogEquip.
                if (AbleToTransmogEquip(_listEntry)) {
                    _transmogButton.gameObject.SetActive(true);
                }                
            }            
        }

        _dropButton.gameObject.SetActive(false);

        // The Drop button is hidden only for the item named "Illusion Stone".
        if (_listEntry._itemData._itemName != "Illusion Stone") {
            _dropButton.gameObject.SetActive(true);
        }

        // Resets the drag swap target and records the row as the tooltip's object before the
        // window is shown.
        _swapSlot = -1;
        _selectedTooltipObject = _listEntry._itemSlot.gameObject;
        _itemPromptWindowElement.EnableElement(true);
        PromptButton_CloseTooltip();
    }

    /// <summary>
    /// Sends the equip command for the selected row, reselects it, then closes the tooltip and the
    /// window, in that order.
    /// </summary>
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
        // Only asks for confirmation here; PromptCmd_TransmogEquip sends the actual command.
        Init_QuestionTooltip("TRANSMOG? This will permanently use the item.", "TRANSMOG");
    }
    /// <summary>
    /// The target slot is the index of the equip slot that the prompt window is tracking; if none
    /// matches, no command is sent. In the vanity tab the index is only used to find a match, and
    /// CmdUse_EquipVanityItem receives the inventory index and true.
    /// </summary>
    public void PromptCmd_EquipItem(ItemListDataEntry _listEntry) {
        if (_currentEquipCellTab == EquipCellTab.GEAR) {
            for (int i = 0; i < _equipSlots.Length; i++) {
                if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                    _listEntry._playerEquipment.CmdUse_EquipItem(_listEntry._slotIndex, i);
                    break;
                }
            }
        } else if (_currentEquipCellTab == EquipCellTab.VANITY) {
            for (int i = 0; i < _equipSlots.Length; i++) {
                if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                    _listEntry._playerEquipment.CmdUse_EquipVanityItem(_listEntry._slotIndex, true);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Removes whatever sits in the tracked equip slot's index; nothing is sent when no equip slot
    /// matches.
    /// </summary>
    public void PromptCmd_RemoveEquip(ItemListDataEntry _listEntry) {
        for (int i = 0; i < _equipSlots.Length; i++) {
            if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                _listEntry._playerEquipment.CmdUse_RemoveEquip(i);
                break;
            }
        }
    }
    /// <summary>
    /// Sends a transmog of the row's inventory item onto the tracked equip slot's index, under the
    /// same matching rule.
    /// </summary>
    public void PromptCmd_TransmogEquip(ItemListDataEntry _listEntry) {
        for (int i = 0; i < _equipSlots.Length; i++) {
            if (_itemPromptWindowElement._objectToTrack == _equipSlots[i].gameObject) {
                _listEntry._playerEquipment.CmdUse_TransmogItem(_listEntry._slotIndex, i);
                break;
            } 
        }
    }
    public void PromptButton_UseItem() {
        // Non-lootable items are used at once and the other menus are told about it; lootable
        // items ask for confirmation first. Both paths close the tooltip and the window.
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
        // Starts the counter at the whole stack, e.g. "12" for a stack of 12.
        _itemCell_quantityDropInputField.text = "" + _selectedItemListDataEntry._itemData._quantity;
    }
    public void PromptEnable_QuantityPrompt(bool _isEnabled) {
        _itemCell_quantityPromptElement.gameObject.SetActive(_isEnabled);
    }
    public void Cancel_QuantityPrompt() {
        PromptEnable_QuantityPrompt(false);
        // Resets the counter text to "0" when the prompt is cancelled.
        _itemCell_quantityDropInputField.text = "0";
    }
    public void OnClick_AddQuantity() {
        // Counts up by one and stops at the stack's quantity: with 12 held, 11 becomes 12 and 12
        // stays 12.
        int _heldNumber = int.Parse(_itemCell_quantityDropInputField.text);

        if (_heldNumber != _selectedItemListDataEntry._itemData._quantity) {
            _heldNumber+=1;
        }

        _itemCell_quantityDropInputField.text = "" + _heldNumber;
    }
    public void OnClick_SubQuantity() {
        int _heldNumber = int.Parse(_itemCell_quantityDropInputField.text);

        // Counts down by one but not below 1: 2 becomes 1, and 1 stays 1.
        if (_heldNumber > 1) {
            _heldNumber -= 1;
        }

        _itemCell_quantityDropInputField.text = "" + _heldNumber;
    }
    public void Apply_QuantityInput() {
        int _quantity = int.Parse(_itemCell_quantityDropInputField.text);
        // Upper-cases the name and removes one trailing 'S' for the question text, e.g. "Arrows"
        // with 3 gives "Are you sure you want to DROP your 3 ARROW?".
        string _itemName = _selectedItemListDataEntry._itemData._itemName.ToUpper();
        if(_itemName[_itemName.Length-1] == 'S') {
            _itemName = _itemName.Remove(_itemName.Length-1);
        }
        Init_QuestionTooltip("Are you sure you want to DROP your " + _quantity + " " +  _itemName + "?", "DROP ITEM");
    }
    #endregion
    public void PromptButton_DropItem() {
        // Flags a drop in progress for the base cell before the counter text is read as the
        // amount.
        _isDroppingItem = true;
        int _quantity = int.Parse(_itemCell_quantityDropInputField.text);
        ItemData _dropItem = _selectedItemListDataEntry._itemData;
        // Computed before the drop command runs, from the stack size held at that moment; dropping
        // 5 of 5 removes the row, 3 of 5 keeps it.
        bool _dropsWholeStack = _quantity >= _dropItem._quantity;

        PromptCmd_DropItem(_quantity, _dropItem);

        Cancel_QuantityPrompt();
        Cancel_ItemPromptWindow();
        // part of a stack dropped keeps its row, the rest still held
        if (_dropsWholeStack)
            Destroy_ItemCells_SingleListData(_dropItem);
        Close_ItemTooltip();
    }
    public void PromptCmd_DropItem(int _quantity, ItemData _itemData) {
        string _itemName = _itemData._itemName.ToUpper();
        if(_itemName[_itemName.Length-1] == 'S') {
            _itemName = _itemName.Remove(_itemName.Length-1);
        }
        // The name loses one trailing 'S' and gets "s" back when more than one is dropped:
        // "Arrows" with 3 gives "3 ARROWs were dropped.", with 1 "1 ARROW were dropped.".
        string _message = _quantity + " " + _itemName + (_quantity > 1 ? "s" : "") + " were dropped.";
        _itemData.Drop_Item(_quantity);
        PlayerStats_Messenger(_message);
    }
    public void PromptCmd_DropCurrency() {
        // Currency drops the whole held quantity without the quantity prompt, then removes its
        // row.
        _selectedItemListDataEntry._itemData.Drop_Item(_selectedItemListDataEntry._itemData._quantity);
        Cancel_ItemPromptWindow();
        Destroy_ItemCells_SingleListData(_selectedItemListDataEntry._itemData);
        Close_ItemTooltip();
    }
    /// <summary>
    /// Closes the tooltip before hiding the prompt window.
    /// </summary>
    public void Cancel_ItemPromptWindow() {
        PromptButton_CloseTooltip();
        _itemPromptWindowElement.EnableElement(false);
    }
    #endregion

    #region ~~~ --NEW-- Item Cell Menu Functions ~~~
    // Always on.
    public override void Handle_CellUpdate() {
        // Order each update: refresh the slot array, run slot drag then general drag handling,
        // then close the item tooltip.
        Handle_ItemCellData();
        Handle_DragSlotControl();
        Handle_DragControl();
        Close_ItemTooltip();
    }
    #region ~~~ Update Item Cell Data ~~~
    public void Handle_ItemCellData() {
        // Copies the container's current ItemSlotUI children into a new array, so slots added or
        // removed in the hierarchy show up on the next update.
        ItemSlotUI[] _itemSlotArray = _slotContainer.GetComponentsInChildren<ItemSlotUI>();
        _itemSlots = new ItemSlotUI[_itemSlotArray.Length];
        for(int x = 0; x < _itemSlots.Length; x++) _itemSlots[x] = _itemSlotArray[x];
    }
    /// <summary>
    /// True only for a chestpiece, leggings or helm (capes are not included) when the equip slot
    /// tracked by the prompt window holds an item whose name differs from the row's item; empty
    /// slots, equal names or no matching equip slot give false.
    /// </summary>
    public bool AbleToTransmogEquip(ItemListDataEntry _listEntry) {
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_listEntry._itemData._itemName);

        switch (_scriptItem) {
            case ScriptableChestpiece _: case ScriptableLeggings _: case ScriptableHelm _:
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
    /// <summary>
    /// Both panels keep the equip dock visible and differ only in the tab state and header text.
    /// </summary>
    public void Display_EquipmentPanel() {
        _currentEquipCellTab = EquipCellTab.GEAR;
        _equipCellTabDockObject.SetActive(true);
        _equipTabHeader.text = "Equipment";
    }
    public void Display_VanityPanel() {
        _currentEquipCellTab = EquipCellTab.VANITY;
        _equipCellTabDockObject.SetActive(true);
        _equipTabHeader.text = "Vanity";
    }
    public void Display_StatsPanel() {
    }
    #region ~~~ Character Viewport Management ~~~
    /// <summary>
    /// Sets rotation flags only; positive 16 for left and negative 16 for right. This class does
    /// not itself apply them to the model.
    /// </summary>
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
        // Clears the rotation flags and snaps the model back to zero rotation; requires
        // _setRaceModel to be assigned.
        _setRaceModel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
    public void Apply_RaceModelDisplayParams() {
    }
    #endregion
    #endregion
    #endregion
    #endregion
    #region ~~~ -- NEW -- Item Tab Cell Update Management ~~~
    /// <summary>
    /// Values 0, 1 and 2 show the gear, consumable or trade container; any other value leaves all
    /// three hidden while still casting it to ItemType.
    /// </summary>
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

        // Reapplies equipped items, then invokes the chosen tab button by the same value and
        // closes any tooltip.
        Refresh_EquipCells();
        _inventoryTabButtons[_value].onClick.Invoke();

        PromptButton_CloseTooltip();
    }
    public void Refresh_EquipCells() {
        // For each equip slot from index 2 whose loadout entry exists and has a list row, asks
        // PlayerEquipment to reapply it from the inventory at that index.
        for (int i = 2; i < _equipSlots.Length-4; i++) {
            ItemListDataEntry _heldEntry = _equipSlots[i]._pEquipment._equipLoadout[i] != null ? _equipSlots[i]._pEquipment._equipLoadout[i]._itemListEntry : null;
            if (_heldEntry != null) {
                _playerStats._pEquipment.Send_ReapplyEquipmentFromInventory(_heldEntry, i);
            }
        }
    }
    public void Sort_Items() {
        // The "all items" view: every container shown, every tab button enabled except button 3,
        // which is disabled.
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
    /// <summary>
    /// True when the gear collection holds at least one helm, chestpiece, leggings or cape. Each
    /// item sets at most one flag through the else-if chain.
    /// </summary>
    public bool Check_IfCanHideArmorRender() {
        ItemData[] _armor = _inventory.Obtain_InventorySlotCollection(ItemType.GEAR);

        bool _hasHelm = false;
        bool _hasChest = false;
        bool _hasLegging = false;
        bool _hasCape = false;

        for (int i = 0; i < _armor.Length; i++) {
            if (_armor[i] != null) {
                if (!_hasHelm && GameManager._current.LocateItem(_armor[i]._itemName) is ScriptableHelm) {
                    _hasHelm = true;
                } else
                if (!_hasChest && GameManager._current.LocateItem(_armor[i]._itemName) is ScriptableChestpiece) {
                    _hasChest = true;
                } else
                if (!_hasLegging && GameManager._current.LocateItem(_armor[i]._itemName) is ScriptableLeggings) {
                    _hasLegging = true;
                } else
                if (!_hasCape && GameManager._current.LocateItem(_armor[i]._itemName) is ScriptableCape) {
                    _hasCape = true;
                }
            }
        }

        return _hasHelm || _hasChest || _hasLegging || _hasCape;
    }
    #endregion

    #region ~~~ Armor Vanity Toggles ~~~
    public void PromptCmd_HideHelm() {
        // Index 0 is the helm for the hide command, then cape 1, chest 2 and leggings 3 in the
        // methods below. When hiding, the local display is removed at once; showing again relies
        // on the command alone.
        _pVisual.Cmd_HideArmorRender(0, _hideHelmToggle.isOn);
        if (_hideHelmToggle.isOn == true) {
            _pVisual._raceModelED.Remove_HelmDisplay();
        }
        // Each toggle sets _showErrorTooltip afterwards, whether it was turned on or off.
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideCape() {
        _pVisual.Cmd_HideArmorRender(1, _hideCapeToggle.isOn);
        if (_hideCapeToggle.isOn == true) {
            _pVisual._raceModelED.Remove_CapeDisplay();
        }
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideChest() {
        _pVisual.Cmd_HideArmorRender(2, _hideChestToggle.isOn);
        if (_hideChestToggle.isOn == true) {
            _pVisual._raceModelED.Remove_ChestPieceDisplay();
        }
        _showErrorTooltip = true;
    }
    public void PromptCmd_HideLeggings() {
        _pVisual.Cmd_HideArmorRender(3, _hideLeggingsToggle.isOn);
        if (_hideLeggingsToggle.isOn) {
            _pVisual._raceModelED.Remove_LeggingsDisplay();
        }
        _showErrorTooltip = true;
    }
    #endregion
    #region ~~~ --NEW-- Item Tab Cell Generation ~~~
    public void Create_AllItemListDataEntries() {
        List<ItemData> _listInvSlots = _inventory._inventorySlots;
        // Walks the inventory list from its last index to its first and skips empty (null) slots,
        // then shows every container through Sort_Items.
        for (int i = _listInvSlots.Count - 1; i > -1; i--) {
            if (_listInvSlots[i] != null) {
                ItemData _itemData = _listInvSlots[i];

                Create_ItemListData(_itemData);
            }
        }
        Sort_Items();
    }

    // Item UI Prefabs
    public void Create_ItemListData(ItemData _itemData) {
        // Picks the container by item type; items of any other type get no row and the method
        // returns.
        Transform _container = _itemData._itemType == ItemType.GEAR || _itemData._itemType == ItemType.CONSUMABLE || _itemData._itemType == ItemType.TRADE ? (_itemData._itemType == ItemType.GEAR ? _itemCell_gearContent : _itemData._itemType == ItemType.CONSUMABLE ? _itemCell_consumableContent : _itemCell_tradeContent) : null;
        if (_container == null) return;

        ItemListDataEntry _listEntry = _inventory._itemListDataEntry;
        // Instantiates the inventory's row prefab under the container and fills in the item,
        // inventory and equipment references before the item writes its own data into the row.
        _listEntry = Instantiate(_listEntry, _container);
        _listEntry._itemData = _itemData;
        _listEntry._inventory = _inventory;
        _listEntry._playerEquipment = _playerEquipment;

        _listEntry._tabValue = (int)_listEntry._itemData._itemType;

        _listEntry._itemData.Apply_DataToItemListDataEntry(_listEntry);
   
        // Registers the row in the inventory's UI list, which the hotkey rebuild in Update
        // destroys and clears.
        _inventory.PopulateItemUIList(_listEntry);
    }

    public void Destroy_ItemCells_SingleListData(ItemData _itemData) {
        // Find Item from Holder
        Transform _container = _itemData._itemType == ItemType.GEAR || _itemData._itemType == ItemType.CONSUMABLE || _itemData._itemType == ItemType.TRADE ? (_itemData._itemType == ItemType.GEAR ? _itemCell_gearContent : _itemData._itemType == ItemType.CONSUMABLE ? _itemCell_consumableContent : _itemCell_tradeContent) : null;
        if (_container == null) return;

        // Searches only the container for this item type and destroys the first row whose ItemData
        // is the same reference; rows for other item objects with the same name remain.
        ItemListDataEntry[] _entries = _container.GetComponentsInChildren<ItemListDataEntry>();

        if (_entries.Length == 0) return;

        for(int i = 0; i < _entries.Length; i++) {
            if (_itemData == _entries[i]._itemData) {
                 Destroy(_entries[i].gameObject);
                break;
            }
        }
    }
    #endregion
    #region ~~~ Item Cell Tabs - Tooltip Initialization ~~~
    public void Init_InventoryTooltip(int _tabValue) {
        // Tab 0 is "Equipment", 1 "Consumables", and any other value "Trade Goods".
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
