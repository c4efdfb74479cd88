/*
 * Keeps each player's equipment as a dictionary from slot key to EquipData, driven by two synced
 * structs: one for worn gear and one for vanity looks. Commands from the owning client edit one
 * slot through Server_SetSyncSlot, which writes the changed struct back. The hook on either struct
 * then rebuilds the dictionary with equip, unequip and transmog calls. Equip and transmog visuals
 * and stats follow a frame later, while unequipping applies them at once. Stat totals and UI
 * loadouts are read from the dictionary, and PlayerCombat reads its RH, LH and Shield entries
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using TMPro;
using UnityEngine;

public class PlayerEquipment : NetworkBehaviour
{
    public enum EquipSfx : byte
    {
        EQUIP,
        REMOVE
    }

    public Player _player;
    public PlayerInventory _pInventory;
    public PlayerStats _pStats;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;
    public PlayerCombat _pCombat;
    public ChatBehaviour _cBehaviour;

    /// <summary>
    /// Both structs share one hook, so a change to either reruns the full rebuild in
    /// Set_EquipParams_BySyncStructs.
    /// </summary>
    [Header("Player Equipment")][SyncVar(hook="OnEquipSyncChanged")]
    public EquipSyncStruct _equipSyncStruct;
    [SyncVar(hook="OnEquipSyncChanged")]
    public EquipSyncStruct _vanitySyncStruct;
    /// <summary>
    /// Not synced, so each instance fills its own copy. Keys come from Get_EquipSlotKey, and an
    /// entry may hold a worn item, a vanity piece or both.
    /// </summary>
    public Dictionary<string, EquipData> _equips = new Dictionary<string, EquipData>();
    
    /// <summary>
    /// Minimum gap between equip sounds, drained in Update.
    /// </summary>
    public float _equipSoundInitBuffer;

    [Header("Armor Dyes")]
    public int _loadedHelmDyeSlotIndex = -1;
    public int _loadedChestDyeSlotIndex = -1;
    public int _loadedLegsDyeSlotIndex = -1;
    public int _loadedCapeDyeIndex = -1;
    public ArmorDyeSlot _helmDyeSlot, _chestDyeSlot, _legsDyeSlot, _capeDyeSlot;
    public SkinnedMeshRenderer[] _skinnedLegRenderers;

    // slot keys of the EquipSyncStruct slots, and of the equip UI slot IDs
    public static readonly string[] _syncSlotKeys = { "Helm", "Chest", "Leggings", "Cape", "Ring", "RH", "LH", "Shield" };
    /// <summary>
    /// Position is the UI slot ID, and an empty string means the slot has no equipment key. Slot 7
    /// stands for the shield or, when there is none, the alternate hand; a weapon equipped to slot
    /// 7 goes to LH.
    /// </summary>
    public static readonly string[] _uiSlotKeys = { "", "Ring", "Helm", "Cape", "Chest", "Leggings", "", "Shield", "RH", "", "" };

    /// <summary>
    /// Both are rebuilt from the dictionary on every read.
    /// </summary>
    public ItemData[] _equipLoadout => Obtain_Loadout(false);
    public ItemData[] _vanityLoadout => Obtain_Loadout(true);


    public void OnEquipSyncChanged(EquipSyncStruct _old, EquipSyncStruct _new)
    {
        Set_EquipParams_BySyncStructs();
    }

    /// <summary>
    /// Only the local player hears it, at most once per 0.1 s. Several slots equipped in one
    /// rebuild land in the same frame and produce a single sound.
    /// </summary>
    [ClientCallback]
    public void Init_EquipSfx(EquipSfx _setSfx)
    {
        if (isLocalPlayer && _equipSoundInitBuffer <= 0)
        {
            _equipSoundInitBuffer = 0.1f;
            if (_setSfx == EquipSfx.EQUIP)
            {
                _pSound.Handle_EquipSfx(true, false, false);
            }
            else
            {
                _pSound.Handle_EquipSfx(false, true, true);
            }
        }
    }

    public void Awake()
    {
    }

    public void Update()
    {
        if (isLocalPlayer && _equipSoundInitBuffer > 0)
        {
            _equipSoundInitBuffer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Applies worn slots first. An empty name unequips whatever the slot holds. Any other name
    /// equips the inventory item of that name or, failing that, a new ItemData carrying the synced
    /// modifier, flagged as alternate for LH. Index i of the synced names, of the modifier list
    /// built here and of _syncSlotKeys must refer to the same slot.
    /// </summary>
    public void Set_EquipParams_BySyncStructs()
    {
        string[] _equippedModifiers = { _equipSyncStruct._helmModifier, _equipSyncStruct._chestModifier, _equipSyncStruct._leggingModifier, _equipSyncStruct._capeModifier, _equipSyncStruct._ringModifier, _equipSyncStruct._weaponModifier, _equipSyncStruct._altWeaponModifier, _equipSyncStruct._shieldModifier };
        if (_equipSyncStruct._equippedEquipNames != null)
        {
            for (int i = 0; i < _equipSyncStruct._equippedEquipNames.Length; i++)
            {
                if (_equipSyncStruct._equippedEquipNames[i] == "")
                {
                    if (_equips.ContainsKey(_syncSlotKeys[i]))
                        Init_UnEquipItem(_equips[_syncSlotKeys[i]]._heldItem);
                    continue;
                }

                ItemData _foundEquippedTarget = _pInventory.Find_ItemByName(_equipSyncStruct._equippedEquipNames[i]) ?? new ItemData { _itemName = _equipSyncStruct._equippedEquipNames[i], _modifierTag = _equippedModifiers[i], _isAltWeapon = _syncSlotKeys[i] == "LH" };
                Init_EquipItem(_foundEquippedTarget);
            }
        }

        // each slot's vanity piece shows over the worn one; a slot with none shows the worn piece, or nothing
        for (int i = 0; i < _syncSlotKeys.Length; i++)
        {
            // This pass must follow the worn one, because Init_EquipItem replaces the slot's
            // EquipData and drops any vanity piece on it. The vanity names are indexed without a
            // null check and need an entry for every slot key.
            string _vanityName = _vanitySyncStruct._equippedEquipNames[i];
            if (_vanityName != "")
                Init_TransmogItem(new ItemData { _itemName = _vanityName, _isAltWeapon = _syncSlotKeys[i] == "LH" });
            else if (_equips.TryGetValue(_syncSlotKeys[i], out EquipData _vanityOnly) && _vanityOnly._heldItem == null)
            {
                _equips.Remove(_syncSlotKeys[i]);
                _pVisual.Clear_EquipsBasedOnItemSlot(new ItemData { _itemName = _vanityOnly._vanityEquip._itemName });
            }
        }
    }

    /// <summary>
    /// Names that do not resolve to equipment are ignored. The slot gets a fresh EquipData,
    /// replacing any earlier item or vanity piece, and the item is flagged as equipped. Weapon
    /// entries also go to PlayerCombat at once, ahead of its next per-frame rebuild.
    /// </summary>
    [ClientCallback]
    public void Init_EquipItem(ItemData _itemData)
    {
        ScriptableEquipment _scriptEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_scriptEquip == null)
        {
            return;
        }

        bool _isWep = _scriptEquip is ScriptableWeapon;
        bool _isAlt = _itemData._isAltWeapon;

        string _key = Get_EquipSlotKey(_scriptEquip, _itemData);

        _itemData._isEquipped = true;
        _equips[_key] = new EquipData { _scriptableEquip = _scriptEquip, _heldItem = _itemData };

        if (_isWep && !_isAlt)
            _pCombat._foundWeaponEquip = _equips[_key];
        if (_isWep && _isAlt)
            _pCombat._foundAltWeaponEquip = _equips[_key];

        StopCoroutine(Init_Equip(_key, _itemData, _scriptEquip));
        StartCoroutine(Init_Equip(_key, _itemData, _scriptEquip));

        if (isLocalPlayer)
        {
            Init_EquipSfx(EquipSfx.EQUIP);
        }
    }

    /// <summary>
    /// Visuals and stats follow one frame after the dictionary changes. Code running in the same
    /// frame sees the new entry but the old stats.
    /// </summary>
    [ClientCallback]
    public IEnumerator Init_Equip(string _key, ItemData _itemData, ScriptableEquipment _scriptEquip)
    {
        yield return null;
        _pVisual.Init_EquipVisualization(_key, _itemData, _scriptEquip);
        _pStats.Apply_StatCalculations();
    }

    /// <summary>
    /// Unlike equipping, visuals and stats update at once. Removing the key also drops any vanity
    /// piece in that slot. A null item or an unknown name does nothing.
    /// </summary>
    [ClientCallback]
    public void Init_UnEquipItem(ItemData _itemData)
    {
        ScriptableEquipment _scriptEquip = _itemData == null ? null : GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_scriptEquip == null)
        {
            return;
        }

        _itemData._isEquipped = false;
        _equips.Remove(Get_EquipSlotKey(_scriptEquip, _itemData));
        _pVisual.Clear_EquipsBasedOnItemSlot(_itemData);
        _pStats.Apply_StatCalculations();
    }

    [ClientCallback]
    public void Init_SendEquipStruct()
    {
        Cmd_SyncEquipStruct(_equipSyncStruct);
    }

    /// <summary>
    /// The server stores the received struct as it is, and the hook then rebuilds equipment from
    /// it.
    /// </summary>
    [Command]
    public void Cmd_SyncEquipStruct(EquipSyncStruct _newStruct)
    {
        _equipSyncStruct = _newStruct;
    }

    [Command]
    public void Cmd_SyncVanityStruct(EquipSyncStruct _newStruct)
    {
        _vanitySyncStruct = _newStruct;
    }

    /// <summary>
    /// Runs on the server, and _equips is not synced, so only the server's slot is overwritten with
    /// the inventory's _query_Equipment.
    /// </summary>
    [Command]
    public void Cmd_QueryEquipChange_VanityCheck(string _key)
    {
        _equips[_key] = _pInventory._query_Equipment;
    }

    /// <summary>
    /// Adds the vanity piece to its slot, creating an empty entry when nothing is worn there. Such
    /// an entry has no scriptable equipment, so it adds no stats and PlayerCombat treats that hand
    /// as empty.
    /// </summary>
    [ClientCallback]
    public void Init_TransmogItem(ItemData _itemData)
    {
        ScriptableEquipment _vanityEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_vanityEquip == null)
        {
            return;
        }

        string _key = Get_EquipSlotKey(_vanityEquip, _itemData);
        if (!_equips.ContainsKey(_key))
            _equips[_key] = new EquipData();
        _equips[_key]._vanityEquip = _vanityEquip;

        StartCoroutine(Init_Equip(_key, _itemData, _vanityEquip));

        Init_EquipSfx(EquipSfx.EQUIP);
    }

    [ClientCallback]
    public void Init_SendVanityStruct()
    {
        Cmd_SyncVanityStruct(_vanitySyncStruct);
    }

    /// <summary>
    /// Sums the base stats of every worn piece at full weight. Vanity-only entries are skipped, so
    /// looks never change stats.
    /// </summary>
    public StatStruct Get_EquipmentStatStruct()
    {
        StatStruct _equipStats = new StatStruct();

        foreach (EquipData _equip in _equips.Values)
        {
            if (_equip != null && _equip._scriptableEquip != null)
                _equipStats = StatStruct.Combine(_equipStats, _equip._scriptableEquip._statArray, 1f);
        }

        return _equipStats;
    }

    /// <summary>
    /// Adds each worn item's stat modifier, scaled by that modifier's percentage. Items with no
    /// tag, or with a tag GameManager cannot find, add nothing.
    /// </summary>
    public StatStruct Get_BonusStatStruct()
    {
        StatStruct _bonusStats = new StatStruct();

        foreach (EquipData _equip in _equips.Values)
        {
            if (_equip == null || _equip._heldItem == null || string.IsNullOrEmpty(_equip._heldItem._modifierTag))
                continue;

            ScriptableStatModifier _statModifier = GameManager._current.LocateStatModifier(_equip._heldItem._modifierTag);

            if (_statModifier != null)
                _bonusStats = StatStruct.Combine(_bonusStats, _statModifier._modifierStatStruct, _statModifier._modifierPercentage);
        }

        return _bonusStats;
    }

    /// <summary>
    /// Weapons split into RH or LH by the alternate flag. Equipment matching none of the listed
    /// types, a null value included, maps to Ring.
    /// </summary>
    public string Get_EquipSlotKey(ScriptableEquipment _scriptEquip, ItemData _itemData)
    {
        if (_scriptEquip is ScriptableWeapon) return _itemData._isAltWeapon ? "LH" : "RH";
        if (_scriptEquip is ScriptableShield) return "Shield";
        if (_scriptEquip is ScriptableHelm) return "Helm";
        if (_scriptEquip is ScriptableChestpiece) return "Chest";
        if (_scriptEquip is ScriptableLeggings) return "Leggings";
        if (_scriptEquip is ScriptableCape) return "Cape";
        return "Ring";
    }

    /// <summary>
    /// Returns one entry per UI slot, null where the slot is empty or has no key. Example: with an
    /// LH weapon and no shield, index 7 shows the LH item. The vanity form returns a new ItemData
    /// holding only the vanity piece's name.
    /// </summary>
    public ItemData[] Obtain_Loadout(bool _isVanity)
    {
        ItemData[] _loadout = new ItemData[_uiSlotKeys.Length];
        for (int i = 0; i < _loadout.Length; i++)
        {
            string _key = i == 7 && !_equips.ContainsKey("Shield") ? "LH" : _uiSlotKeys[i];
            if (_key == "" || !_equips.TryGetValue(_key, out EquipData _equip)) continue;
            _loadout[i] = !_isVanity ? _equip._heldItem : _equip._vanityEquip == null ? null : new ItemData { _itemName = _equip._vanityEquip._itemName };
        }
        return _loadout;
    }

    public int Obtain_InventorySlotIndex(ItemData _itemData)
    {
        return _pInventory.Find_ItemSlot(_itemData);
    }

    /// <summary>
    /// Uses the first inventory slot whose item has the same name, through the inventory's command;
    /// nothing happens when no slot matches.
    /// </summary>
    public void Verify_HandRequirements(ScriptableItem _scriptItem)
    {
        int _slot = _pInventory._inventorySlots.FindIndex(x => x._itemName == _scriptItem._itemName);
        if (_slot >= 0) _pInventory.Cmd_UseItem(_slot);
    }

    public void Send_ReapplyEquipmentFromInventory(ItemListDataEntry _listEntry, int _slotID)
    {
        Init_EquipItem(_listEntry._itemData);
    }

    /// <summary>
    /// Server-side equip from an inventory slot. Equipment that fails CanEquipItem(false) is
    /// refused, and a weapon placed in UI slot 7 becomes the alternate weapon. The slot's previous
    /// item is flagged unequipped before the synced struct changes; the hook then rebuilds the
    /// dictionary.
    /// </summary>
    [Command]
    public void CmdUse_EquipItem(int _invSlot, int _slotID)
    {
        ItemData _itemData = _pInventory._inventorySlots[_invSlot];
        ScriptableEquipment _scriptEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_scriptEquip == null || !_scriptEquip.CanEquipItem(false)) return;

        _itemData._isAltWeapon = _scriptEquip is ScriptableWeapon && _slotID == 7;
        string _key = Get_EquipSlotKey(_scriptEquip, _itemData);
        if (_equips.ContainsKey(_key) && _equips[_key]._heldItem != null) _equips[_key]._heldItem._isEquipped = false;
        _itemData._isEquipped = true;
        Server_SetSyncSlot(_key, _itemData._itemName, _itemData._modifierTag, false);
    }

    /// <summary>
    /// Clears the synced worn slot of the item shown at that UI slot ID; an empty UI slot is
    /// ignored.
    /// </summary>
    [Command]
    public void CmdUse_RemoveEquip(int _slotID)
    {
        ItemData _itemData = _equipLoadout[_slotID];
        if (_itemData == null) return;

        _itemData._isEquipped = false;
        Server_SetSyncSlot(Get_EquipSlotKey(GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment, _itemData), "", "", false);
    }

    /// <summary>
    /// Sets the vanity slot from an inventory item and consumes one of that item.
    /// </summary>
    [Command]
    public void CmdUse_TransmogItem(int _invSlot, int _slotID)
    {
        ItemData _itemData = _pInventory._inventorySlots[_invSlot];
        ScriptableEquipment _scriptEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_scriptEquip == null) return;

        Server_SetSyncSlot(Get_EquipSlotKey(_scriptEquip, _itemData), _itemData._itemName, _itemData._modifierTag, true);
        _pInventory.Server_RemoveItem(_itemData, 1);
    }

    /// <summary>
    /// Applies or clears the vanity slot for the item's type without touching the inventory;
    /// clearing writes empty strings.
    /// </summary>
    [Command]
    public void CmdUse_EquipVanityItem(int _invSlot, bool _isApplied)
    {
        ItemData _itemData = _pInventory._inventorySlots[_invSlot];
        ScriptableEquipment _scriptEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
        if (_scriptEquip == null) return;

        Server_SetSyncSlot(Get_EquipSlotKey(_scriptEquip, _itemData), _isApplied ? _itemData._itemName : "", _isApplied ? _itemData._modifierTag : "", true);
    }

    /// <summary>
    /// Sets PlayerCombat's synced alternate-hand flag directly from the client's request.
    /// </summary>
    [Command]
    public void CmdSend_ModifyHandState(bool _isUsingAltWeapon)
    {
        _pCombat._isUsingAltWeapon = _isUsingAltWeapon;
    }

    /// <summary>
    /// Edits a copy of the chosen struct and assigns it back whole; that assignment changes the
    /// synced value and fires the hook. An unknown key leaves the copy unchanged.
    /// </summary>
    public void Server_SetSyncSlot(string _key, string _tag, string _modifier, bool _isVanity)
    {
        EquipSyncStruct _struct = _isVanity ? _vanitySyncStruct : _equipSyncStruct;
        switch (_key)
        {
            case "Helm": _struct._helmTag = _tag; _struct._helmModifier = _modifier; break;
            case "Chest": _struct._chestTag = _tag; _struct._chestModifier = _modifier; break;
            case "Leggings": _struct._leggingTag = _tag; _struct._leggingModifier = _modifier; break;
            case "Cape": _struct._capeTag = _tag; _struct._capeModifier = _modifier; break;
            case "Ring": _struct._ringTag = _tag; _struct._ringModifier = _modifier; break;
            case "RH": _struct._weaponTag = _tag; _struct._weaponModifier = _modifier; break;
            case "LH": _struct._altWeaponTag = _tag; _struct._altWeaponModifier = _modifier; break;
            case "Shield": _struct._shieldTag = _tag; _struct._shieldModifier = _modifier; break;
        }
        if (_isVanity) _vanitySyncStruct = _struct;
        else _equipSyncStruct = _struct;
    }
}
