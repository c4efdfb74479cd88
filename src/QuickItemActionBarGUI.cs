/*
 * Runs the consumable quick-slot bar. Once the local player exists, each slot is bound to that
 * player's inventory and to the item name saved in the character file. Every frame the consumable
 * hotkeys are written onto the slots and, unless the player is typing in chat, pressing one uses
 * its slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class QuickItemActionBarGUI : MonoBehaviour
{
    // Singleton
    public static QuickItemActionBarGUI _current = null;


    // custom properties
    public QuickItemSlot[] _quickItemSlots;


    public void Awake()
    {
        _current = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        Load_SavedQuickSlotItems();
    }

    // Update is called once per frame
    public void Update()
    {
        // the slots follow the local player, and each consumable slot key uses its slot's item
        if (Player._mainPlayer == null)
            return;
        // Slot 0 pointing at another inventory means the local player changed, so all slots are
        // rebound and their saved names reloaded.
        if (_quickItemSlots[0]._pInventory != Player._mainPlayer._pInventory)
            Load_SavedQuickSlotItems();
        // Five keys, one per slot in order. The loop below indexes this array by slot, so the bar
        // relies on having at most five slots.
        KeyCode[] _slotKeys = { InputControlManager.current._consumableSlot_0, InputControlManager.current._consumableSlot_1,
            InputControlManager.current._consumableSlot_2, InputControlManager.current._consumableSlot_3, InputControlManager.current._consumableSlot_4 };
        for (int i = 0; i < _quickItemSlots.Length; ++i)
        {
            _quickItemSlots[i]._hotkeyTag.text = _slotKeys[i].ToString();
            if (!Player._mainPlayer._inChat && Input.GetKeyDown(_slotKeys[i]))
                _quickItemSlots[i].Use_QuickSlotItem();
        }

        // iterate quick item actionbar slots
        for (int i = 0; i < _quickItemSlots.Length; ++i)
        {
            _quickItemSlots[i].Iterate_ItemHandleInfo();
        }
    }

    public void Load_SavedQuickSlotItems()
    {
        if (Player._mainPlayer == null)
            return;
        string[] _savedItems = ProfileDataManager._current._characterFile._quickItemSlotProfile;
        for (int i = 0; i < _quickItemSlots.Length; ++i)
        {
            _quickItemSlots[i]._pInventory = Player._mainPlayer._pInventory;
            _quickItemSlots[i].gameObject.SetActive(true);
            // Slots beyond the saved array get an empty name.
            _quickItemSlots[i]._setItemName = i < _savedItems.Length ? _savedItems[i] : "";
        }
    }
}
