/*
 * One consumable quick slot. Its item is identified by name and resolved through
 * GameManager.LocateItem each frame; the slot takes its icon from the result and counts matching
 * items in the bound inventory. The inventory's item cooldown is drawn as a fill. Using the slot,
 * by hotkey or by pointer press, passes the resolved item to the player's equipment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Mirror;

public class QuickItemSlot : MonoBehaviour, IPointerDownHandler
{
    public PlayerInventory _pInventory;

    [Header("Quick Item Slot")]
    public Text _quantityCounter;
    public Text _hotkeyTag;
    public Image _itemIcon, _itemCooldownFill;
    public string _setItemName = null;
    public int _quantityFound;
    public ScriptableItem _setScriptItem;
    public ItemListDataEntry _originParentIDLE = null;

    // Update is called once per frame
    public void Update()
    {
        Iterate_ItemHandleInfo();
    }

    // Handle Item Data of Quick Slot
    public void Iterate_ItemHandleInfo()
    {
        // Only a null name clears the slot; an empty name still goes through the lookup.
        if (_setItemName != null)
        {
            ScriptableItem _scriptItemRef = GameManager._current.LocateItem(_setItemName);

            if (_scriptItemRef != null)
            {
                _quantityFound = _pInventory.QuickSlot_ItemSearch(_scriptItemRef);

                // The icon is swapped only when the resolved item changes.
                if (_scriptItemRef != _setScriptItem)
                {
                    _setScriptItem = _scriptItemRef;
                    _itemIcon.sprite = _scriptItemRef._itemIcon;
                }

                // Items that do not stack show no count; stackable ones show a count such as "x5".
                if (_scriptItemRef._maxStackAmount <= 1)
                    _quantityCounter.text = "";
                else
                    _quantityCounter.text = "x" + _quantityFound;
            }
            else
                _quantityFound = 0;
        }
        else
        {
            if (_itemIcon.sprite != null)
                _itemIcon.sprite = null;

            if (_quantityCounter.text.Length > 0)
                _quantityCounter.text = "";

            return;
        }

        float _getActionCooled = _pInventory._itemCooling;

        if (_getActionCooled > 0)
        {
            _itemCooldownFill.gameObject.SetActive(true);
            // The fill is remaining over total cooldown, so 0.5 of 2 gives 0.25; at 0.01 or below
            // it shows empty. Every slot reads the same inventory cooldown.
            _itemCooldownFill.fillAmount = _getActionCooled > 0.01f ? (_getActionCooled / _pInventory._itemCooldownOuput) : 0f;
        }
        else
            _itemCooldownFill.gameObject.SetActive(false);
    }

    // Method to use item through slot
    public void Use_QuickSlotItem()
    {
        ScriptableItem _scriptItemRef = GameManager._current.LocateItem(_setItemName);

        if (_scriptItemRef != null)
        {
            // An unresolved name does nothing.
            _pInventory._pEquipment.Verify_HandRequirements(_scriptItemRef);
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        Use_QuickSlotItem();
    }
}
