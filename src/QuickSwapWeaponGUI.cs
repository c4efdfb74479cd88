/*
 * Shows the weapon quick-swap slots from PlayerInventory._current each frame. The swap queue
 * element shows while the combat switch buffer is above zero. The main and alternate swap slots
 * show, with their item icons, only when an item is set and the inventory belongs to the local
 * player. The hotkey label shows the bound key in brackets.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class QuickSwapWeaponGUI : MonoBehaviour
{
    [Header("Weapon Quick Swapper")]
    [SerializeField]
    public MenuElement _weaponQuickSwapSlot = null;
    [SerializeField]
    public MenuElement _altWeaponQuickSwapSlot = null;
    [SerializeField]
    public MenuElement _swapQueueElement = null;

    [SerializeField]
    public Image _weaponQuickSwapIcon = null;
    [SerializeField]
    public Image _altWeaponQuickSwapIcon = null;

    [SerializeField]
    public Text _quickSwapHotkeyText = null;


    public void Update()
    {
        Handle_WeaponQuickSwapDisplay();
    }

    public void Handle_WeaponQuickSwapDisplay()
    {
        if (PlayerInventory._current == null)
            return;

        PlayerInventory pInv = PlayerInventory._current;

        bool _onCooldown = pInv._pCombat._switchWeaponBuffer > 0f;
        _swapQueueElement.EnableElement(_onCooldown);


        // Mirror's isLocalPlayer keeps another player's swap items off this HUD.
        bool _enableMainWeaponQuickSlot = (pInv._weaponQuickSwapItem != null) && pInv.isLocalPlayer;

        _weaponQuickSwapSlot.EnableElement(_enableMainWeaponQuickSlot);

        if (_enableMainWeaponQuickSlot)
            _weaponQuickSwapIcon.sprite = pInv._weaponQuickSwapItem._itemIcon;
        else
        {
            _weaponQuickSwapIcon.sprite = null;
        }


        bool _enableAltWeaponQuickSlot = (pInv._weaponAltSwapItem != null) && pInv.isLocalPlayer;

        _altWeaponQuickSwapSlot.EnableElement(_enableAltWeaponQuickSlot);

        if (_enableAltWeaponQuickSlot)
            _altWeaponQuickSwapIcon.sprite = pInv._weaponAltSwapItem._itemIcon;
        else
        {
            _altWeaponQuickSwapIcon.sprite = null;
        }


        _quickSwapHotkeyText.text = "[" + InputControlManager.current._quickSwapWeapon.ToString() + "]";
    }
}
