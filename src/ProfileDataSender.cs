/*
 * Carries a character file from client to server when a player joins. The client packs its saved
 * profile and entered password into one PlayerProfileDataMessage. The server handler checks
 * password and bans, builds the player object from the message and sends it to the hub map. The
 * Assign_ methods fill stats, skills, inventory and appearance before equipment, stat calculation
 * and status reset run. Only then is the object added for the connection, listed in the host
 * console and moved.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class ProfileDataSender : MonoBehaviour
{
    public AtlyssNetworkManager _nM;
    public bool _isSendingData;
    /// <summary>
    /// When set, a character file whose version differs from the running version has its skill
    /// points reset.
    /// </summary>
    public bool _resetSkillPointsOnNewVersion;

    public void Awake()
    {
        _nM = GetComponent<AtlyssNetworkManager>();
    }

    public void Init_RegisterProfileMessage()
    {
        // Must be registered on the server before clients send their profiles.
        NetworkServer.RegisterHandler<PlayerProfileDataMessage>(OnRecieve_PlayerProfileData);
    }

    #region On Client Connection | Connect + Sends Character Profile Data
    [ClientCallback]
    public void Client_SendCharacterFileData()
    {
        if (_isSendingData)
            return;

        _isSendingData = true;
        OnSend_CharacterFileData();
        _isSendingData = false;
    }

    [ClientCallback]
    public void OnSend_CharacterFileData()
    {
        NetworkClient.Send(Create_ProfileMessage(ProfileDataManager._current._characterFile, _nM._sentPassword));
    }

    // A character file, as the server builds the player from it.
    public static PlayerProfileDataMessage Create_ProfileMessage(CharacterFile _file, string _password)
    {
        return new PlayerProfileDataMessage
        {
            _nickName = _file._nickName,
            _version = _file._version,
            _password = _password,
            _appearanceProfile = _file._appearanceProfile,
            _statsProfile = _file._statsProfile,
            _skillsProfile = _file._skillsProfile,
            _currency = _file._currency,
            _isAltWeaponEquipped = _file._isAltWeaponEquipped,
            _isNewCharacter = _file._isNewCharacter,
            _vanityStruct = _file._vanityStruct,
            _inventoryProfile = _file._inventoryProfile,
        };
    }
    #endregion

    #region On Recieve From Server
    [ServerCallback]
    public void OnRecieve_PlayerProfileData(NetworkConnectionToClient _conn, PlayerProfileDataMessage _message)
    {
        // a wrong password or a banned peer is refused
        if ((!string.IsNullOrEmpty(_nM._serverPassword) && _message._password != _nM._serverPassword)
            || _nM._bannedClientList.Exists(_ban => _ban._address == _conn.address))
        {
            _conn.Disconnect();
            return;
        }

        GameObject _playerObject = Instantiate(_nM.playerPrefab);
        Player _player = _playerObject.GetComponent<Player>();

        // The raw values go in first, because the equipment, stat and status steps below work from
        // them.
        Assign_PlayerStats(_player, _player._pStats, _message);
        Assign_PlayerSkill(_player._pCasting, _message);
        Assign_PlayerInventory(_player._pInventory, _message);
        Assign_PlayerVisual(_player._pVisual, _message);

        // the player enters the world wearing its gear, with its stats worked out and full health, mana and stamina
        _player._pEquipment.Set_EquipParams_BySyncStructs();
        _player._pStats.Apply_StatCalculations();
        _player._statusEntity.Server_HandleReset();

        // AddPlayerForConnection spawns the object as this connection's player. Quest progress,
        // the peer row and the move to the hub follow it.
        NetworkServer.AddPlayerForConnection(_conn, _playerObject);
        Assign_QuestProgressData(_player._pQuest);
        HostConsole._current.Create_PeerListEntry(_conn.connectionId, _player);

        MapInstancingManager _mapInstancing = MapInstancingManager._current;
        // Every new player enters the hub at its main spawn point. The old scene name is empty
        // because the player has no instance yet.
        _mapInstancing.Init_SendPeer_ToScene(_conn, "", _mapInstancing._hubMap, _mapInstancing._hubMainSpawnPointTag, ZoneDifficulty.NORMAL);
    }

    [ServerCallback]
    public void Assign_PlayerStats(Player _player, PlayerStats _pStats, PlayerProfileDataMessage _message)
    {
        _player._nickname = _message._nickName;
        _pStats._currentLevel = _message._statsProfile._currentLevel;
        _pStats._currentExp = _message._statsProfile._currentExp;
        _pStats._syncClass = _message._statsProfile._classID;
        // The class object is looked up from the class id carried in the file.
        _pStats._class = GameManager._current.LocateClass(_pStats._syncClass);
        _pStats._classTier = _message._statsProfile._classTier;
        _pStats._currentSkillPoints = _message._statsProfile._skillPoints;
        _pStats._currentAttributePoints = _message._statsProfile._attributePoints;

        // Cleared first, so the synced list holds exactly the file's attributes.
        _pStats._syncAttributes.Clear();
        foreach (AttributeStruct _attribute in _message._statsProfile._attributes)
            _pStats._syncAttributes.Add(_attribute);

        // a file saved by another version starts its skill points over
        if (_resetSkillPointsOnNewVersion && _message._version != GlobalStats._version)
            _pStats.Init_ServerResetSkillPoints();
    }

    [ServerCallback]
    public void Assign_PlayerSkill(PlayerCasting _pCast, PlayerProfileDataMessage _message)
    {
        // A new list built from the file's skills, so later changes to it leave the message array
        // as it was.
        _pCast._playerSkillStructs = new List<SkillStruct>(_message._skillsProfile._setSkillsProfile);

        if (_message._isNewCharacter)
            _pCast.Target_New_SkillsProfile();

        // the skills its race and class offer
        _pCast.Target_InitSkillLibrary(_message._appearanceProfile._setRaceTag, _message._statsProfile._classID, _message._statsProfile._classTier);

        // the loadout comes back with the skills that were in it
        foreach (SkillStruct _skill in _pCast._playerSkillStructs.ToArray())
            if (_skill._isAppliedToLoadout)
                _pCast.CmdUpdate_AssignedSkill(true, _skill._skillName, _skill._loadoutIndex);
    }

    [ServerCallback]
    public void Assign_PlayerInventory(PlayerInventory _pInventory, PlayerProfileDataMessage _message)
    {
        _pInventory._heldCurrency = _message._currency;
        // The inventory becomes a new list built from the file's items.
        _pInventory._inventorySlots = new List<ItemData>(_message._inventoryProfile);

        // what the character wore is worn again
        foreach (ItemData _itemData in _pInventory._inventorySlots)
        {
            // Each equipped item's slot key comes from its definition, looked up by item name. The
            // item is then written into the synced equipment slots.
            if (_itemData._isEquipped)
                _pInventory._pEquipment.Server_SetSyncSlot(_pInventory._pEquipment.Get_EquipSlotKey(GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment, _itemData), _itemData._itemName, _itemData._modifierTag, false);
        }
    }

    [ServerCallback]
    public void Assign_PlayerVisual(PlayerVisual _pVisual, PlayerProfileDataMessage _message)
    {
        _pVisual._playerAppearanceStruct = _message._appearanceProfile;
        _pVisual._pEquip._vanitySyncStruct = _message._vanityStruct;
        // Restores whether the alternate weapon was in use when the file was saved.
        _pVisual._pCombat._isUsingAltWeapon = _message._isAltWeaponEquipped;
    }

    [ServerCallback]
    public void Assign_QuestProgressData(PlayerQuesting _pQuest)
    {
        _pQuest.Target_LoadQuestProgressProfile();
    }
    #endregion
}
