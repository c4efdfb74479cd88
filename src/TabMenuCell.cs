using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class TabMenuCell : MonoBehaviour
{
    [Header("Tab Menu Cell")]
    public UIManager _pUI;
    public PlayerStats _playerStats;
    public PlayerVisual _pVisual;
    public PlayerInventory _inventory;
    public PlayerEquipment _playerEquipment;
    public uint _playerNetID;

    [Header("Tooltip")]
    public int _swapSlot = -1;
    public GameObject _selectedTooltipObject;
    public bool _isDroppingItem;
    public bool _showErrorTooltip;
    public string _questionLabel;

    [Header("Drag")]
    public ItemSlotUI _dragItemSlot;

    public bool hasAuthority => _playerStats != null && _playerStats.isLocalPlayer;

    // On this machine its local player's menus alone are set up (and take the menus' statics): another player's, which
    // spawns while the local player is here, is put away.
    public void Awake()
    {
        if (NetworkClient.localPlayer != null && GetComponentInParent<NetworkIdentity>() != NetworkClient.localPlayer)
        {
            gameObject.SetActive(false);
            return;
        }
        Cell_OnAwake();
    }

    public void LateUpdate()
    {
        Handle_CellUpdate();
    }

    public virtual void Cell_OnAwake()
    {
        _pUI = UIManager._current;
        _playerStats = GetComponentInParent<PlayerStats>();
        if (_playerStats == null) return;
        _pVisual = _playerStats._pVisual;
        _inventory = _playerStats.GetComponent<PlayerInventory>();
        _playerEquipment = _playerStats._pEquipment;
        _playerNetID = _playerStats.netId;
    }

    public virtual void Handle_CellUpdate()
    {
    }

    public void Init_Tooltip(string _message)
    {
        ToolTip_On(_message);
    }

    public void ToolTip_On(string _message)
    {
        ToolTipManager._current.Apply_GenericToolTip(_message);
    }

    public void ToolTip_Off()
    {
        ToolTipManager._current._genericToolTip.Disable_ToolTip();
    }

    public void PromptButton_CloseTooltip()
    {
        ToolTipManager._current.Disable_AllTooltips();
    }

    public void Close_ItemTooltip()
    {
        if (_selectedTooltipObject != null && !_selectedTooltipObject.activeInHierarchy)
        {
            _selectedTooltipObject = null;
            PromptButton_CloseTooltip();
        }
    }

    public void Init_QuestionTooltip(string _message, string _label)
    {
        _questionLabel = _label;
        ToolTip_On(_message);
    }

    public void SelectItem_Right(ItemListDataEntry _listEntry)
    {
        _selectedTooltipObject = _listEntry._itemSlot.gameObject;
    }

    // A consumable's item slot let go over a quick item slot puts its item in that slot (kept with the character).
    public void Actions_WithOtherMenus(GameObject _slotObject, bool _isConsumable)
    {
        QuickItemSlot _quickSlot = Pointed_Component<QuickItemSlot>();
        ItemSlotUI _itemSlot = _slotObject.GetComponent<ItemSlotUI>();
        if (!_isConsumable || _quickSlot == null || _itemSlot == null || _itemSlot._itemData == null)
            return;

        _quickSlot._setItemName = _itemSlot._itemData._itemName;
    }

    // The component of the kind under the pointer, on the object the event system's raycast finds or above it.
    public T Pointed_Component<T>() where T : Component
    {
        if (EventSystem.current == null)
            return null;
        List<RaycastResult> _results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = Input.mousePosition }, _results);
        foreach (RaycastResult _result in _results)
            if (_result.gameObject.GetComponentInParent<T>() is T _found)
                return _found;
        return null;
    }

    public void PlayerStats_Messenger(string _message)
    {
        _playerStats._cB.Init_GameLogicMessage(_message);
    }

    // The held item slot is let go with the mouse button: over another menu's slot it goes there.
    public void Handle_DragControl()
    {
        if (_dragItemSlot == null || Input.GetMouseButton(0))
            return;

        if (_dragItemSlot._itemData != null)
            Actions_WithOtherMenus(_dragItemSlot.gameObject, _dragItemSlot._itemData._isConsumable);
        _dragItemSlot = null;
    }

    // The mouse button pressed over one of this menu's item slots that holds an item picks it up.
    public void Handle_DragSlotControl()
    {
        if (!hasAuthority || !Input.GetMouseButtonDown(0))
            return;

        ItemSlotUI _itemSlot = Pointed_Component<ItemSlotUI>();
        if (_itemSlot != null && _itemSlot._itemData != null && _itemSlot.transform.IsChildOf(transform))
            _dragItemSlot = _itemSlot;
    }
}
