using UnityEngine;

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

    public bool hasAuthority => _playerStats != null && _playerStats.isLocalPlayer;

    public void Awake()
    {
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

    public void Actions_WithOtherMenus(GameObject _slotObject, bool _isConsumable)
    {
    }

    public void PlayerStats_Messenger(string _message)
    {
        _playerStats._cB.Init_GameLogicMessage(_message);
    }

    public void Handle_DragControl()
    {
    }

    public void Handle_DragSlotControl()
    {
    }
}
