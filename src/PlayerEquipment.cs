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

    [Header("Player Equipment")][SyncVar(hook="OnEquipSyncChanged")]
    public EquipSyncStruct _equipSyncStruct;
    [SyncVar]
    public EquipSyncStruct _vanitySyncStruct;
    public Dictionary<string, EquipData> _equips = new Dictionary<string, EquipData>();
    
    public float _equipSoundInitBuffer;


    public void OnEquipSyncChanged(EquipSyncStruct _old, EquipSyncStruct _new)
    {
        Set_EquipParams_BySyncStructs();
    }

    [ClientCallback]
    public void Init_EquipSfx(EquipSfx _setSfx)
    {
        if (isLocalPlayer && _equipSoundInitBuffer <= 0 && !_pStats.IsWarping() && _player._pController.MovementInput())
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

    public void Set_EquipParams_BySyncStructs()
    {
        if (_equipSyncStruct._equippedEquipNames != null)
        {
            for (int i = 0; i < _equipSyncStruct._equippedEquipNames.Length; i++)
            {
                _pInventory._targetEquip = _equipSyncStruct._equippedEquipNames[i];
                _pInventory._targetVanity = _vanitySyncStruct._equippedEquipNames[i];

                _pVisual._foundEquippedTarget =
                    _player._pInventory._starterClasses[_equipSyncStruct._starterClassIndex]._startingGear.Find(x =>
                        x._slotAlias == _equipSyncStruct._equippedEquipNames[i]);

                _pVisual._foundTransmogTarget =
                    _player._pInventory._starterClasses[_vanitySyncStruct._starterClassIndex]._startingGear.Find(x =>
                        x._slotAlias == _vanitySyncStruct._equippedEquipNames[i]);

                if (_pVisual._foundEquippedTarget == null)
                {
                    continue;
                }

                _pVisual.Init_Visualization(_pVisual._foundEquippedTarget._itemData);

                if (_equipSyncStruct._equippedEquipNames[i] == "")
                {
                    continue;
                }
                // Switch
                else if (_pVisual._foundEquippedTarget._itemData._equipType == ItemData.ItemEquipType.WEAPON)
                {
                    string[] WepNames = _pInventory._targetEquip.Split("_".ToCharArray());
                    for (int y = 0; y < _equips.Count; y++)
                    {
                        const string slot = "RH";
                        _pInventory._targetEquip = WepNames[0] + "_" + WepNames[1] + "_" + WepNames[2] + "_" +
                                                   (y == 0
                                                       ? "RH"
                                                       : y == 1
                                                           ? "LH"
                                                           : slot);

                        _pCombat._foundWeaponEquip = _pInventory.Query_SearchItemsBySlotAliasAndEquipState(true);
                        if (_pVisual._foundEquippedTarget != null && _pVisual._foundTransmogTarget != null)
                        {
                            _pVisual._foundWeaponEquip = _pCombat._foundWeaponEquip;
                        }
                        else
                        {
                            continue;
                        }

                        if (_pVisual._foundWeaponEquip._itemData._itemSlot == null ||
                            _pVisual._foundWeaponEquip._itemData._itemSlot._slotName != slot)
                        {
                            continue;
                        }

                        if (_pVisual._foundWeaponEquip._id == _pVisual._foundEquippedTarget._equipData._id &&
                            _pVisual._foundWeaponEquip._name == _pVisual._foundEquippedTarget._equipData._name)
                        {
                            _pVisual.Init_Visualization(_pVisual._foundWeaponEquip._itemData);
                            break;
                        }
                    }

                    if (_pVisual._foundWeaponEquip == null)
                    {
                        Init_UnEquipItem(_pVisual._foundEquippedTarget._itemData);
                    }
                    else if (_pCombat._isUsingAltWeapon == false)
                    {
                        Init_UnEquipItem(_pVisual._foundEquippedTarget._itemData);
                        Init_EquipItem(_pVisual._foundWeaponEquip._itemData);
                    }
                    else
                    {
                        Init_EquipItem(_pVisual._foundWeaponEquip._itemData);
                    }
                }
            }
        }
    }

    [ClientCallback]
    public void Init_EquipItem(ItemData _itemData)
    {
        if (_itemData._itemSlot == null)
        {
            return;
        }

        _pInventory._targetEquip = null;
        _pInventory._targetEquip = _itemData._equipSlotNames[_itemData._equipSlotIndex];
        _pInventory._equipIndex = _itemData._equipSlotIndex;

        _pCombat._foundWeaponEquip = _pInventory.Query_SearchItemsBySlotAliasAndEquipState(true);
        bool _isWep = _itemData._equipType == ItemData.ItemEquipType.WEAPON;
        bool _isAlt = _pCombat._isUsingAltWeapon;

        string _key = _itemData._itemSlot._slotName == null ? "" : _itemData._itemSlot._slotName;

        ScriptableEquipment _scriptEquip;
        if ((!_isWep || _isWep && _isAlt) && _key == "RH" || _key == "LH")
        {
            if (_isWep && _isAlt && isLocalPlayer && _pCombat._equippedWeapon != null &&
                _pCombat._equippedWeapon._useAltWeaponType)
            {
                _key = "LH";
            }
            else
            {
                _key = "RH";
            }
        }


        if (_itemData != null && _itemData._itemSlot != null && _itemData._itemSlot._slotName != null)
        {
            _scriptEquip = _pVisual.Query_EquipmentPrefab(_itemData, _itemData._itemSlot._slotName);
            if (_scriptEquip != null)
            {
                _itemData._isEquipped = true;
                StopCoroutine(Init_Equip(_key, _itemData, _scriptEquip));
                StartCoroutine(Init_Equip(_key, _itemData, _scriptEquip));
            }
            else
            {
                Init_UnEquipItem(_itemData);
                Debug.Log(" SCRIPT EQUIP NOT FOUND!!! - " + _itemData._name);
            }
        }

        if (_isWep && _isAlt)
        {
            ItemData _otherEquip = _itemData;

            // Find the other weapon type & current equip state
            ItemData _otherWepData = _pInventory.Find_ItemByName(_otherEquip._name);
            if (_otherWepData == null)
            {
                return;
            }

            _pInventory._targetEquip = null;
            _pInventory._targetEquip = _itemData._equipSlotNames[_itemData._equipSlotIndex];
            _pInventory._equipIndex = _itemData._equipSlotIndex;


            _pCombat._foundAltWeaponEquip = _pInventory.Query_SearchItemsBySlotAliasAndEquipState(false);
            ScriptableEquipment _scriptEquipLocal =
                _pVisual.Query_EquipmentPrefab(_otherWepData, _otherWepData._itemSlot._slotName);

            StopCoroutine(Init_Equip("Other", _otherWepData, _scriptEquipLocal));
            StartCoroutine(Init_Equip("Other", _otherWepData, _scriptEquipLocal));
        }

        if (isLocalPlayer)
        {
            Init_EquipSfx(EquipSfx.EQUIP);
        }
    }

    [ClientCallback]
    public IEnumerator Init_Equip(string _key, ItemData _itemData, ScriptableEquipment _scriptEquip)
    {
        yield return null;
        _pVisual.Init_EquipVisualization(_key, _itemData, _scriptEquip);
    }

    [ClientCallback]
    public void Init_UnEquipItem(ItemData _itemData)
    {
        if (_itemData._itemSlot == null)
        {
            return;
        }

        _pVisual.Clear_EquipsBasedOnItemSlot(_itemData);
    }

    [ClientCallback]
    public void Init_SendEquipStruct()
    {
        Cmd_SyncEquipStruct(_equipSyncStruct);
    }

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

    [Command]
    public void Cmd_QueryEquipChange_VanityCheck(string _key)
    {
        _equips[_key] = _pInventory._query_Equipment;
    }

    [ClientCallback]
    public void Init_TransmogItem(ItemData _itemData)
    {
        if (_itemData._itemSlot == null)
        {
            return;
        }

        _pInventory._targetVanity = _itemData._vanitySlotNames[_itemData._vanitySlotIndex];
        _pInventory._targetVanity = _itemData._vanitySlotNames[_itemData._vanitySlotIndex];

        _pInventory.Query_SearchItemsBySlotAliasAndEquipState(true);

        _pVisual.Init_EquipVisualization(_itemData._itemSlot._slotName, _itemData, _itemData._vanity);

        _pCombat._foundWeaponEquip = _pInventory.Query_SearchItemsBySlotAliasAndEquipState(true);

        _pInventory._targetEquip = null;

        {
            _pInventory._targetEquip = _itemData._equipSlotNames[_itemData._equipSlotIndex];
            _pInventory._equipIndex = _itemData._vanitySlotIndex;


            _pCombat._foundAltWeaponEquip = _pInventory.Query_SearchItemsBySlotAliasAndEquipState(false);
        }

        Init_EquipSfx(EquipSfx.EQUIP);
    }

    [ClientCallback]
    public void Init_SendVanityStruct()
    {
        Cmd_SyncVanityStruct(_vanitySyncStruct);
    }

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
}
