using Mirror;
using UnityEngine;

public class ProfileDataSender : MonoBehaviour
{
    public AtlyssNetworkManager _nM;
    public bool _isSendingData;
    public bool _resetSkillPointsOnNewVersion;

    public void Awake()
    {
    }

    public void Init_RegisterProfileMessage()
    {
    }

    #region On Client Connection | Connect + Sends Character Profile Data
    [ClientCallback]
    public void Client_SendCharacterFileData()
    {
    }

    [ClientCallback]
    public void OnSend_CharacterFileData()
    {
    }
    #endregion

    #region On Recieve From Server
    [ServerCallback]
    public void OnRecieve_PlayerProfileData(NetworkConnectionToClient _conn, PlayerProfileDataMessage _message)
    {
    }

    [ServerCallback]
    public void Assign_PlayerStats(Player _player, PlayerStats _pStats, PlayerProfileDataMessage _message)
    {
    }

    [ServerCallback]
    public void Assign_PlayerSkill(PlayerCasting _pCast, PlayerProfileDataMessage _message)
    {
    }

    [ServerCallback]
    public void Assign_PlayerInventory(PlayerInventory _pInventory, PlayerProfileDataMessage _message)
    {
    }

    [ServerCallback]
    public void Assign_PlayerVisual(PlayerVisual _pVisual, PlayerProfileDataMessage _message)
    {
    }

    [ServerCallback]
    public void Assign_QuestProgressData(PlayerQuesting _pQuest)
    {
    }
    #endregion
}
