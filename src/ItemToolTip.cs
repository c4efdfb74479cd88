/*
 * Shows a consumable or trade item's name, type, description, rarity-coloured icon background and
 * stack price in a panel that follows the mouse; _scriptItem and _setItemQuantity must be set
 * before Apply_ItemStats.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemToolTip : TooltipElement {

    [Header("Item Tooltip")]
    public ScriptableItem _scriptItem;

    [Space]
    [SerializeField] public Text _itemToolTipType;
    [SerializeField] public Image _itemIconBackground;
    [SerializeField] public Image _itemErrorIcon;
    [SerializeField] public Sprite _gambleIco_Consumable;
    [SerializeField] public Sprite _gambleIco_Trade;
    

    [Space]
    [SerializeField] public GameObject _consumableUseTab;
    [SerializeField] public Text _consumableDescription;

    [Space]
    [SerializeField] public GameObject _vendorValueTab;
    [SerializeField] public Text _vendorValueCounter;

    public bool _isGambleItem;
    public int _setItemQuantity;
    public int _vendorValue;

    #region - UPDATE TOOLTIP ELEMENT with ITEM DATA -

    public override void Update() {
        Set_TooltipAnchorPos(Input.mousePosition + _toolTipAnchorCursor);
    }

    public override void Disable_ToolTip() {
        StopAllCoroutines();
        // Cancelling coroutines keeps a pending Init_TooltipDisplay from reopening the panel.
        _toolTipMenuElement.EnableElement(false);
    }

    public void Apply_ItemStats() {
        // Shown at once, without the _tooltipTime delay used by Enable_ToolTip.
        _toolTipMenuElement.EnableElement(true);

        //Apply Item Name and Description
        _toolTipName.text = _scriptItem._itemName;
        _toolTipSubName.text = _scriptItem._subName;
        _itemToolTipType.text = _scriptItem._itemType.ToString();

        _toolTipDescription.text = _scriptItem._itemDescription;

        //Balance Icon Back Color
        _itemIconBackground.color = GameManager._current._statLogics._itemRarityColors[(int)_scriptItem._itemRarity];

        //Calculate Item Vendor value based on Item Level Multiplier
        _vendorValue = _scriptItem._vendorCost;
        // The price is for the whole stack: cost 12 with quantity 3 shows 36, and quantity 0 shows
        // 0.
        _vendorValue *= _setItemQuantity;

        _toolTipIcon.sprite = _scriptItem._itemIcon;

        _vendorValueCounter.text = _vendorValue.ToString();
    }
    #endregion
}
