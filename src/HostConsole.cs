using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HostConsole : MonoBehaviour
{
    public static HostConsole _current;
    public ConsoleCommandManager _cmdManager;
    public AtlyssNetworkManager _nM;

    [Header("Host Console")]
    public MenuElement _hostConsoleElement;
    [SerializeField] public Text _serverNameText;
    [SerializeField] public Text _serverPasswordText;
    [SerializeField] public Text _serverPortText;
    [SerializeField] public Text _serverConnectionsText;
    [SerializeField] public Camera _hostConsoleCamera;
    public bool _isOpen;

    public bool _focusedInInput;

    #region Network Status Message
    [Header("Network Status Message")]
    [SerializeField] public CanvasGroup _networkStatusGroup;
    [SerializeField] public Text _networkStatusMessage;
    [SerializeField] public float _networkStatusTimer;
    public float _currentNetworkStatusTimer;
    #endregion

    #region Host Console Log
    [Header("Console Log")]
    [SerializeField] public Text _consoleTextField;
    [SerializeField] public InputField _consoleInputField;
    [SerializeField] public ScrollRect _consoleLogContent;
    [SerializeField] public Button _shutdownHostButton;
    [SerializeField] public Button _consoleClearFieldButton;
    [SerializeField] public Button _closeConsoleButton;
    [SerializeField] public Button _banPeerButton;
    [SerializeField] public Button _kickPeerButton;
    #endregion

    public string _dataPath;
    
    #region List Data
    [Header("Data Entry Lists")]
    [SerializeField] public GameObject _peerListDataEntryPrefab;
    [SerializeField] public GameObject _instanceListDataEntryPrefab;
    [SerializeField] public Transform _peerListContent;
    [SerializeField] public Transform _instanceListContent;
    #endregion

    public HC_PeerListEntry _selectedPeerEntry;
    public List<HC_PeerListEntry> _peerListEntries;
    public List<HC_InstanceListEntry> _instanceListEntries;

    public void Awake()
    {
    }

    public void ScrollToBottom()
    {
    }

    public void Update()
    {
    }

    #region State Control
    public void Init_NetworkStatusMessage(string _msg)
    {
    }

    public void Kick_Peer()
    {
    }

    public void Ban_Peer()
    {
    }

    public void Handle_HostConsoleControl()
    {
    }

    public void Handle_ServerInfo()
    {
    }
    #endregion

    #region Console Helpers
    public void Init_Shutdown()
    {
    }

    public void Init_ServerDisconnect()
    {
    }

    public void Clear_Log()
    {
    }
    #endregion

    #region Debug

    public void New_InitalizeServerMessage()
    {
    }
    #endregion

    #region Log

    public void New_LogMessage(string _message)
    {
    }

    public void Close_HostConsole()
    {
    }

    #region Server Message
    public void Send_ServerMessage(string _message)
    {
    }

    public void Init_ServerMessage(string _message)
    {
    }
    #endregion
    #endregion

    #region List Modification Methods
    public void Iterate_DataListEntries()
    {
    }

    public void Clear_DataEntryLists()
    {
    }

    #region Peer List
    public void Create_PeerListEntry(int _connID, Player _playerObject)
    {
    }

    public void Destroy_PeerListEntry(int _connID)
    {
    }
    #endregion

    #region Instance List
    public void Create_InstanceListEntry(Mirror.NetworkIdentity _netId)
    {
    }
    #endregion
    #endregion
}
