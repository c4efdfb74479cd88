/*
 * Drives one equipment slot of the item menu. Every frame it shows either the slot's empty
 * placeholder or its item icon and rarity overlay, reading the gear or vanity loadout of the
 * linked PlayerEquipment according to _inVanityMode. Pointer events swap hover and exit sprites,
 * open the parent ItemMenuCell's prompt window for a set entry, or open the class selector from
 * slot 10. Dropped list entries go through Init_EquipOnEntryDrop, which chooses an equip, transmog
 * or weapon path from the item's scriptable type and sends the matching command on
 * PlayerEquipment. The slot ID serves as the index into the loadout arrays and into UIManager's
 * slot icon array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipUISlot : MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerDownHandler
{
    /// <summary>
    /// Source of the loadout arrays, stats and inventory lookups; every display and drop path
    /// dereferences it, so it must be assigned before the first Update.
    /// </summary>
    public PlayerEquipment _pEquipment;

    public string _equipSlot_tag;
    /// <summary>
    /// Index of this slot in _equipLoadout and _vanityLoadout, and also into
    /// UIManager._current._itemCell_equipSlotIcons for its placeholder sprite; IDs 0 and 10 get
    /// special handling in the display, click and hover code.
    /// </summary>
    public int _equipSlot_ID;

    /// <summary>
    /// _slot_image is the frame whose colour or sprite changes on hover; _equipSlot_emptyIcon and
    /// _equipSlot_Icon are shown one at a time, and the rarity overlay follows the item icon.
    /// </summary>
    public Image _slot_image, _equipSlot_Icon,  _equipSlot_emptyIcon, _equipSlot_rarityOverlay, _errorIcon;

    public bool _inVanityMode;
    /// <summary>
    /// List entry currently tied to this slot; OnPointerDown does nothing while it is null, and the
    /// hover and exit paths for non-armor slots change the sprite only when it is set.
    /// </summary>
    public ItemListDataEntry _setEntry;

    /// <summary>
    /// Serialized but not read by any code in this class.
    /// </summary>
    [SerializeField] Vector3 _promptOffsetPosition;

    /// <summary>
    /// Repaints every frame from the loadout, so the slot follows equip changes without needing to
    /// be notified of them.
    /// </summary>
    public void Update() {
        if (_inVanityMode) {
            Handle_VanityEquipDisplay();
        } else {
            Handle_StandardEquipDisplay();
        }
    }

    public void Handle_StandardEquipDisplay() {
        // Slot 0 is always tinted dark grey, in both display modes.
        if (_equipSlot_ID == 0) _slot_image.color = new Color32(100, 100, 100, 255);

        if (_equipSlot_ID == 10) { // Prof Slot
            // Slot 10 shows icon 11 once the player's class tier is above 0 and icon 10 while it
            // is 0.
            if (_pEquipment._pStats._classTier > 0) {
                _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[11];
            } else {
                _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[10];
            }
        }

        if (_equipSlot_ID == 1) {
            // An empty loadout entry shows the placeholder sprite stored at this slot's own index
            // in the icon array and hides the item icon and rarity overlay; a filled entry hides
            // the placeholder and shows both. The item icon's sprite itself is not assigned here.
            if (_pEquipment._equipLoadout[_equipSlot_ID] == null) { // No Habit
                _equipSlot_emptyIcon.sprite = UIManager._current._itemCell_equipSlotIcons[_equipSlot_ID];
                _equipSlot_emptyIcon.enabled = true;
                _equipSlot_Icon.enabled = false;
                _equipSlot_rarityOverlay.enabled = false;
            } else { // Habit
                _equipSlot_emptyIcon.enabled = false;
                _equipSlot_Icon.enabled = true;
                _equipSlot_rarityOverlay.enabled = true;
            }
        } else {
            if (_pEquipment._equipLoadout[_equipSlot_ID] == null) { // No hat
                _equipSlot_emptyIcon.sprite = UIManager._current._itemCell_equipSlotIcons[_equipSlot_ID];
                _equipSlot_emptyIcon.enabled = true;
                _equipSlot_Icon.enabled = false;
                _equipSlot_rarityOverlay.enabled = false;
            } else { // Hat
                _equipSlot_emptyIcon.enabled = false;
                _equipSlot_Icon.enabled = true;
                _equipSlot_rarityOverlay.enabled = true;
            }
        }
    }
    /// <summary>
    /// Same rules as Handle_StandardEquipDisplay, but the empty or filled test reads _vanityLoadout
    /// instead of _equipLoadout, so a slot can be empty in one mode and filled in the other.
    /// </summary>
    public void Handle_VanityEquipDisplay() {
        if (_equipSlot_ID == 0) _slot_image.color = new Color32(100, 100, 100, 255);

        if (_equipSlot_ID == 10) { // Prof Slot
            if (_pEquipment._pStats._classTier > 0) {
                _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[11];
            } else {
                _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[10];
            }
        }

        if (_equipSlot_ID == 1) {
            if (_pEquipment._vanityLoadout[_equipSlot_ID] == null) { // No Head Item
                _equipSlot_emptyIcon.sprite = UIManager._current._itemCell_equipSlotIcons[_equipSlot_ID];
                _equipSlot_emptyIcon.enabled = true;
                _equipSlot_Icon.enabled = false;
                _equipSlot_rarityOverlay.enabled = false;
            } else { // Head Item
                _equipSlot_emptyIcon.enabled = false;
                _equipSlot_Icon.enabled = true;
                _equipSlot_rarityOverlay.enabled = true;
            }
        } else {
            if (_pEquipment._vanityLoadout[_equipSlot_ID] == null) { // No hat
                _equipSlot_emptyIcon.sprite = UIManager._current._itemCell_equipSlotIcons[_equipSlot_ID];
                _equipSlot_emptyIcon.enabled = true;
                _equipSlot_Icon.enabled = false;
                _equipSlot_rarityOverlay.enabled = false;
            } else { // Hat
                _equipSlot_emptyIcon.enabled = false;
                _equipSlot_Icon.enabled = true;
                _equipSlot_rarityOverlay.enabled = true;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // GetComponent<EquipUISlot>() returns this same component, so the test is on this slot's
        // own _setEntry.
        if (GetComponent<EquipUISlot>()._setEntry != null) {
            // Ordinary slots play click sound 21 and ask the parent ItemMenuCell to open its
            // prompt window on this entry; slot 0 does nothing on click.
            if (_equipSlot_ID != 0 && _equipSlot_ID != 10) {
                UIManager._current.AudioManager_PlayAudioSource(21); // Item Slot Click
                GetComponentInParent<ItemMenuCell>().Init_ItemPromptWindow(_setEntry);
            } else if (_equipSlot_ID == 10) {
                UIManager._current.AudioManager_PlayAudioSource(21); // Item Slot Click
                ClassSelector _classSelector = null;
                // Slot 10 opens the local player's class selector, handing it the enclosing
                // MenuElement; without a main player it only logs a warning.
                if (Player._mainPlayer != null) {
                    _classSelector = Player._mainPlayer._pStats.Obtain_ClassSelectorObject();
                    _classSelector.Open_ClassSelector(GetComponentInParent<MenuElement>());
                } else {
                    Debug.LogWarning("Local player doesnt exist...");
                }
            }
        }
    }
    #region ~~~ Drag n' Drop Equip Management ~~~
    /// <summary>
    /// Called with the list entry dropped onto this slot. Rings equip straight into this slot's ID;
    /// helms, chestpieces, leggings and capes go through the armor branch; every other item goes to
    /// the weapon coroutine.
    /// </summary>
    public void Init_EquipOnEntryDrop(ItemListDataEntry _ILDE) {
        if (GameManager._current.LocateItem(_ILDE._itemData._itemName) is ScriptableRing) {
            // The inventory index comes from Obtain_InventorySlotIndex, while the weapon path
            // below uses _pInventory.Find_ItemSlot instead.
            _pEquipment.CmdUse_EquipItem(_pEquipment.Obtain_InventorySlotIndex(_ILDE._itemData), _equipSlot_ID);
        } else if (GameManager._current.LocateItem(_ILDE._itemData._itemName) is ScriptableHelm ||
            GameManager._current.LocateItem(_ILDE._itemData._itemName) is ScriptableChestpiece ||
            GameManager._current.LocateItem(_ILDE._itemData._itemName) is ScriptableLeggings ||
            GameManager._current.LocateItem(_ILDE._itemData._itemName) is ScriptableCape) {

            int _slotIndex = 0;

            // Maps the armor type to a fixed loadout index: helm 2, cape 3, chestpiece 4, leggings
            // 5. _slotIndex stays 0 only if no case matches, and then no command is sent.
            switch (GameManager._current.LocateItem(_ILDE._itemData._itemName)) {
                case ScriptableHelm _:
                    _slotIndex = 2;
                    break;

                case ScriptableCape _:
                    _slotIndex = 3;
                    break;

                case ScriptableChestpiece _:
                    _slotIndex = 4;
                    break;

                case ScriptableLeggings _:
                    _slotIndex = 5;
                    break;

                default: break;
            }

            if (_slotIndex != 0) {
                // If that loadout index already holds an item of the same name, a transmog command
                // is sent instead of an equip. Example: dropping a helm named like the equipped
                // one at index 2 sends CmdUse_TransmogItem. Otherwise both the swap and the
                // fresh-equip branches send CmdUse_EquipItem.
                if (_pEquipment._equipLoadout[_slotIndex] != null && _ILDE._itemData._itemName == _pEquipment._equipLoadout[_slotIndex]._itemName) { // Transmog | Change Appearance Of Item Piece
                    _pEquipment.CmdUse_TransmogItem(_pEquipment.Obtain_InventorySlotIndex(_ILDE._itemData), _equipSlot_ID);
                } else
            if (_pEquipment._equipLoadout[_slotIndex] != null) { // Item Swap
                    _pEquipment.CmdUse_EquipItem(_pEquipment.Obtain_InventorySlotIndex(_ILDE._itemData), _equipSlot_ID);
                } else {  // item Equip
                    _pEquipment.CmdUse_EquipItem(_pEquipment.Obtain_InventorySlotIndex(_ILDE._itemData), _equipSlot_ID);
                }
            }
        } else {
            // The alt-weapon flag is true only when this slot's ID is 7; for example a drop on
            // slot 6 passes false.
            StartCoroutine(Init_EquipWeaponSlot(_equipSlot_ID != 7 ? false : true, _ILDE));
        }
    }

    /// <summary>
    /// Sends the equip command, waits 0.1 seconds, then sends the hand-state command, so the two
    /// commands go out in separate frames rather than together.
    /// </summary>
    public IEnumerator Init_EquipWeaponSlot(bool _isAltWeapon, ItemListDataEntry _ILDE) {
        _pEquipment.CmdUse_EquipItem(_pEquipment._pInventory.Find_ItemSlot(_ILDE._itemData), _equipSlot_ID);
        yield return new WaitForSeconds(.1f);
        _pEquipment.CmdSend_ModifyHandState(_isAltWeapon);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // In vanity mode hovering only tints the frame green; OnPointerExit restores the grey.
        if (GetComponent<EquipUISlot>()._inVanityMode) {
            _slot_image.color = new Color32(100, 185, 100, 255);
        } else {
            // Slots outside 2 to 5 switch to the last sprite in the icon array on hover, and only
            // when an entry is set.
            if (_equipSlot_ID < 2 || _equipSlot_ID > 5) {
                if (GetComponent<EquipUISlot>()._setEntry != null) {
                    _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[UIManager._current._itemCell_equipSlotIcons.Length-1];
                }
            } else {
                // Armor slots 2 to 5 switch to the last sprite even when empty, then return early
                // if no entry is set.
                _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[UIManager._current._itemCell_equipSlotIcons.Length - 1];
                if (GetComponent<EquipUISlot>()._setEntry == null) return;
                // Each flag is true only when the slot ID and the entry's scriptable type agree,
                // such as slot 2 holding a ScriptableHelm.
                bool _isHelmItem = _equipSlot_ID == 2 && GameManager._current.LocateItem(GetComponent<EquipUISlot>()._setEntry._itemData._itemName) is ScriptableHelm ? true : false;
                bool _isChestItem = _equipSlot_ID == 4 && GameManager._current.LocateItem(GetComponent<EquipUISlot>()._setEntry._itemData._itemName) is ScriptableChestpiece ? true : false;
                bool _isLeggingItem = _equipSlot_ID == 5 && GameManager._current.LocateItem(GetComponent<EquipUISlot>()._setEntry._itemData._itemName) is ScriptableLeggings ? true : false;
                bool _isCapeItem = _equipSlot_ID == 3 && GameManager._current.LocateItem(GetComponent<EquipUISlot>()._setEntry._itemData._itemName) is ScriptableCape ? true : false;
                bool _isShieldItem = _equipSlot_ID == 7 && GameManager._current.LocateItem(GetComponent<EquipUISlot>()._setEntry._itemData._itemName) is ScriptableShield ? true : false;

                if (_isHelmItem || _isChestItem || _isLeggingItem || _isCapeItem) {
                    // A matching armor piece replaces the hover sprite with icon 12.
                    _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[12];
                } else if (_isShieldItem) {
                    _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[13];
                }
            }
        }
    }

    /// <summary>
    /// Undoes the hover change: vanity mode restores the grey tint, gear mode restores a sprite.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        if (_inVanityMode) {
            _slot_image.color = new Color32(100, 100, 100, 255);
        } else {
            switch (_equipSlot_ID) {
                // Slots 7 and 8 revert to icon 1, and only when an entry is set; the sprite stays
                // unchanged while they are empty.
                case 7: case 8:
                    if (GetComponent<EquipUISlot>()._setEntry != null) {
                        _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[1];
                    }
                    break;
                default:
                    // Every other slot reverts to the icon at its own ID, e.g. slot 3 gets icon 3.
                    _slot_image.sprite = UIManager._current._itemCell_equipSlotIcons[_equipSlot_ID];
                    break;
            }
        }
    }
    #endregion
}
