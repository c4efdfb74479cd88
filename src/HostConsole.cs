/*
 * The host console runs on the server. It toggles on the console key while a server is active,
 * shows server name, password and connection count each frame, and keeps a timestamped log. Typed
 * lines become commands for ConsoleCommandManager or broadcasts to every player. It also holds the
 * peer and instance rows that the kick, ban and command code read. Those rows are rebuilt from
 * NetworkServer connections and MapInstancingManager's loaded instances.
 */
using System;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HostConsole : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Peer rows and HostConsole-based calls elsewhere reach the console through it.
    /// </summary>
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
    /// <summary>
    /// The full hold time given to each status message; _currentNetworkStatusTimer is what is left
    /// of it.
    /// </summary>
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
    /// <summary>
    /// Row order here gives the index that the /kick and /ban commands take.
    /// </summary>
    public List<HC_PeerListEntry> _peerListEntries;
    public List<HC_InstanceListEntry> _instanceListEntries;

    public void Awake()
    {
        _current = this;
        // Read once here, so a later change of the manager's static is not picked up.
        _nM = AtlyssNetworkManager._current;
        _cmdManager = GetComponent<ConsoleCommandManager>();
        _dataPath = Application.persistentDataPath;

        // a line typed into the console's field is run when it is entered
        _consoleInputField.onEndEdit.AddListener(Init_ConsoleLine);
    }

    public void ScrollToBottom()
    {
        // 0 is the bottom of a ScrollRect's vertical range, so the newest log line is in view.
        _consoleLogContent.verticalNormalizedPosition = 0f;
    }

    public void Update()
    {
        // The console key check and the server info refresh run every frame, even while the
        // console is closed.
        Handle_HostConsoleControl();
        Handle_ServerInfo();

        // the status message stays a while, then fades out
        if (_currentNetworkStatusTimer > 0)
            _currentNetworkStatusTimer -= Time.deltaTime;
        else
            _networkStatusGroup.alpha = Mathf.Max(0f, _networkStatusGroup.alpha - Time.deltaTime);
    }

    #region State Control
    public void Init_NetworkStatusMessage(string _msg)
    {
        _networkStatusMessage.text = _msg;
        _networkStatusGroup.alpha = 1f;
        // Restarts the hold time. The fade in Update begins only after the hold runs out and
        // removes one unit of alpha per second, so a full message fades in one second.
        _currentNetworkStatusTimer = _networkStatusTimer;
    }

    public void Kick_Peer()
    {
        // IndexOf gives the row index and _dataID the connection id, the same pair the console
        // commands pass.
        if (_selectedPeerEntry != null)
            _cmdManager.Init_KickClient(_peerListEntries.IndexOf(_selectedPeerEntry), _selectedPeerEntry._dataID);
    }

    public void Ban_Peer()
    {
        if (_selectedPeerEntry != null)
            _cmdManager.Init_BanClient(_peerListEntries.IndexOf(_selectedPeerEntry), _selectedPeerEntry._dataID);
    }

    // The console key opens and closes the console while this game runs the server.
    public void Handle_HostConsoleControl()
    {
        // Nothing happens on a pure client, or on a frame when the console key was not pressed.
        if (!NetworkServer.active || !Input.GetKeyDown(InputControlManager.current._hostConsole))
            return;

        if (_isOpen)
            Close_HostConsole();
        else
            InGameUI._current.Init_HostConsole();
    }

    public void Handle_ServerInfo()
    {
        _serverNameText.text = _nM._serverName;
        _serverPasswordText.text = _nM._serverPassword;
        // Reads as current connections over the limit, for example "3/16".
        _serverConnectionsText.text = NetworkServer.connections.Count + "/" + _nM.maxConnections;
    }

    // A console line: a command after a slash, else a message to every player.
    public void Init_ConsoleLine(string _line)
    {
        // Blank lines, including the empty text onEndEdit gives for an empty field, are ignored.
        if (string.IsNullOrWhiteSpace(_line))
            return;

        _consoleInputField.text = "";
        New_LogMessage("> " + _line);

        if (_line.StartsWith("/"))
        {
            // Splits at the first space only, so the argument keeps any further spaces. "/kick 2"
            // gives kick and 2, and "/clearbans" gives clearbans and an empty argument.
            string[] _words = _line.Substring(1).Split(new[] { ' ' }, 2);
            _cmdManager.Init_ConsoleCommand(_words[0], _words.Length > 1 ? _words[1] : "");
        }
        else
        {
            Init_ServerMessage(_line);
        }
    }
    #endregion

    #region Console Helpers
    public void Init_Shutdown()
    {
        // A countdown already running is left alone, so repeated shutdown commands do not restart
        // it.
        if (_cmdManager._isEmittingShutdown)
            return;

        _cmdManager._isEmittingShutdown = true;
        // ConsoleCommandManager.Update counts these 5 seconds down and then calls
        // Init_ServerDisconnect.
        _cmdManager._shutdownCountdown = 5f;
        Send_ServerMessage("The server shuts down in 5 seconds.");
    }

    public void Init_ServerDisconnect()
    {
        New_LogMessage("Server shut down.");
        // StopHost stops the server together with this game's own client.
        _nM.StopHost();
    }

    public void Clear_Log()
    {
        _consoleTextField.text = "";
    }
    #endregion

    #region Debug

    public void New_InitalizeServerMessage()
    {
        New_LogMessage("Server started: " + _nM._serverName);
        if (!string.IsNullOrEmpty(_nM._serverMotd))
            New_LogMessage("MOTD: " + _nM._serverMotd);
    }
    #endregion

    #region Log

    public void New_LogMessage(string _message)
    {
        // Each line is stamped with local time as hours, minutes and seconds, for example
        // "[14:05:09] Ban list cleared.".
        _consoleTextField.text += "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _message + "\n";
        ScrollToBottom();
    }

    public void Close_HostConsole()
    {
        _isOpen = false;
        _hostConsoleElement.EnableElement(false);
        // Brings back the button that opens the console again.
        InGameUI._current._hostConsoleButton.gameObject.SetActive(true);
    }

    #region Server Message
    public void Send_ServerMessage(string _message)
    {
        // Reaches every connected client as a ServerMessage, then is written to the log.
        NetworkServer.SendToAll(new ServerMessage { servMsg = _message });
        New_LogMessage("Server: " + _message);
    }

    public void Init_ServerMessage(string _message)
    {
        Send_ServerMessage(_message);
    }
    #endregion
    #endregion

    #region List Modification Methods
    // Rebuilds both lists from the server: one row a connected player, one a loaded map.
    public void Iterate_DataListEntries()
    {
        // Old rows are destroyed and the selection cleared first, so no row is left pointing at a
        // stale connection.
        Clear_DataEntryLists();

        foreach (NetworkConnectionToClient _conn in NetworkServer.connections.Values)
            if (_conn.identity != null)
                Create_PeerListEntry(_conn.connectionId, _conn.identity.GetComponent<Player>());

        foreach (MapInstance _instance in MapInstancingManager._current._loadedInstances)
            Create_InstanceListEntry(_instance.netIdentity);
    }

    public void Clear_DataEntryLists()
    {
        foreach (HC_PeerListEntry _entry in _peerListEntries)
            Destroy(_entry.gameObject);
        foreach (HC_InstanceListEntry _entry in _instanceListEntries)
            Destroy(_entry.gameObject);

        _peerListEntries.Clear();
        _instanceListEntries.Clear();
        // The selected row was just destroyed, so the reference is dropped.
        _selectedPeerEntry = null;
    }

    #region Peer List
    public void Create_PeerListEntry(int _connID, Player _playerObject)
    {
        HC_PeerListEntry _entry = Instantiate(_peerListDataEntryPrefab, _peerListContent).GetComponent<HC_PeerListEntry>();
        _entry._dataID = _connID;
        _entry._peerPlayer = _playerObject;
        _entry._netId = _playerObject.netIdentity;
        _entry.Apply_PeerDataEntry();
        _peerListEntries.Add(_entry);
    }

    public void Destroy_PeerListEntry(int _connID)
    {
        // Looked up by connection id; an id with no row returns without change.
        HC_PeerListEntry _entry = _peerListEntries.Find(x => x._dataID == _connID);
        if (_entry == null)
            return;

        // The selection is dropped if it is the row being destroyed.
        if (_selectedPeerEntry == _entry)
            _selectedPeerEntry = null;

        _peerListEntries.Remove(_entry);
        Destroy(_entry.gameObject);
    }
    #endregion

    #region Instance List
    public void Create_InstanceListEntry(Mirror.NetworkIdentity _netId)
    {
        HC_InstanceListEntry _entry = Instantiate(_instanceListDataEntryPrefab, _instanceListContent).GetComponent<HC_InstanceListEntry>();
        _entry._netId = _netId;
        _entry._mapInstance = _netId.GetComponent<MapInstance>();
        // The pattern instance may be null, and the label omits the difficulty in that case.
        _entry._patternInstance = _entry._mapInstance._patternInstance;
        _entry.Apply_MapInstanceData();
        _instanceListEntries.Add(_entry);
    }
    #endregion
    #endregion
}
