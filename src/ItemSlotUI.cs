/*
 * Shows one item in a UI slot, with its icon and a quantity label, and drives tooltips on hover.
 * The icon and item type come from the ScriptableItem that GameManager finds by the item's name.
 * Hovering an equipment item opens the equipment tooltip, and other items open the item tooltip
 * with their stack count; leaving the slot clears every tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemSlotUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Item Slot")]
    public ItemData _itemData;
    public Image _itemIcon;
    public Text _quantityText;

    public void Set_QuestItemSlot(ItemData _setItemData)
    {
        _itemData = _setItemData;
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemData._itemName);
        _itemIcon.sprite = _scriptItem._itemIcon;
        // A single item shows no count: quantity 1 gives an empty label, while 4 gives "x4".
        _quantityText.text = _itemData._quantity > 1 ? "x" + _itemData._quantity : "";
    }

    public void Clear_ClientItemSlot()
    {
        _itemData = null;
        _itemIcon.sprite = null;
        _quantityText.text = "";
    }

    public void OnPointerEnter(PointerEventData _eventData)
    {
        // An empty slot opens no tooltip, but leaving it still clears them all.
        if (_itemData == null) return;
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemData._itemName);
        if (_scriptItem is ScriptableEquipment)
            ToolTipManager._current.Apply_EquipDataToolTip((ScriptableEquipment)_scriptItem, false);
        else
        {
            ToolTipManager._current._itemToolTip._setItemQuantity = _itemData._quantity;
            ToolTipManager._current.Apply_ItemDataToolTip(_scriptItem, false);
        }
    }

    public void OnPointerExit(PointerEventData _eventData)
    {
        ToolTipManager._current.Disable_AllTooltips();
    }
}
