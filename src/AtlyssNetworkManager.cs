using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Mirror;
using TMPro;

public class AtlyssNetworkManager : NetworkManager
{
	public static AtlyssNetworkManager _current;
	[HideInInspector] public MapInstancingManager _mapInstanceManager;
	[HideInInspector] public ProfileDataSender _profileDataSender;
	

	// SERVER INFORMATION
	[Header("Server Information")]
	public string _serverName;
	public string _serverPassword;
	public string _sentPassword;
	public string _serverMotd;
	public AtlyssSteamLobbyTag _steamLobbyTag = new AtlyssSteamLobbyTag();
	// SERVER INFORMATION CACHE:
	public ServerInfoObject _cachedInfoObject;
	// BANNEDCLIENTLIST
	public List<BannedClientParameter> _bannedClientList = new List<BannedClientParameter>();
	public List<BannedClientParameter> _mutedClientList = new List<BannedClientParameter>();

	[Space]
	// SERVER MODE BOOLS
	public bool _soloMode; // SERVER MODE 1
	public bool _serverMode; // SERVER MODE 2, STEAM P2P OR MIRROR MODE 3
	public bool _steamworksMode; // SOLO HOST STEAM P2P MODE 4

	// CONSOLE
	[Header("Headless Console")]
	public string _consoleInputBuffer;
	public bool _allowConsoleInput;

	// NETWORK REGISTRY
	[Header("Network Object Registry")]
	public NetworkObjectLibrary _networkObjectLibrary;


	public override void Awake()
	{
	    base.Awake();
		// a second manager (a reloaded menu scene) is destroyed by the base; the first one stays current
		_current = (AtlyssNetworkManager)singleton;
		_profileDataSender = GetComponent<ProfileDataSender>();
		_mapInstanceManager = GetComponent<MapInstancingManager>();
	}

    public override void Update()
    {
		// HANDLE PERSONAL SERVER AND CLIENT CONTROLS...
		Handle_NetworkManagerControl();
    }
	// SERVER CONTROLLER/COMMAND PROMPT

	public void Handle_NetworkManagerControl()
	{
		// INIT CONSOLE GET INPUT LOOP
		if(_allowConsoleInput)
		Console_GetInput();
	}

	// RESET CONSOLE INPUT VAR...
	public void Clear_ConsoleInit()
	{
		_allowConsoleInput = false;
		_consoleInputBuffer = "";
		Console.Clear();
	}

	// The typed line goes to the same command handling as the host console's field.
	public void ProcessInput()
	{
		HostConsole._current.Init_ConsoleLine(_consoleInputBuffer);
		_consoleInputBuffer = "";
	}
	// Takes what was typed on the process's console, key by key, without waiting for more.
	public void Console_GetInput()
	{
		while (Console.In.Peek() >= 0)
		{
			char _key = (char)Console.In.Read();
			if (_key == '\n')
				ProcessInput();
			else if (_key != '\r')
				_consoleInputBuffer += _key;
		}
	}

	// ON START AND STOP METHODS ETC...
	public override void OnStartServer()
	{
		// the host's settings, as the main menu's host form left them
		ServerHostSettings_Profile _hostSettings = ProfileDataManager._current._hostSettingsProfile;
		_serverName = _hostSettings._serverName;
		_serverPassword = _hostSettings._serverPassword;
		_serverMotd = _hostSettings._serverMotd;
		maxConnections = _hostSettings._maxAllowedConnections;
		_bannedClientList = new List<BannedClientParameter>(_hostSettings._banList);
		_mutedClientList = new List<BannedClientParameter>(_hostSettings._mutedList);
		_soloMode = MainMenuManager._current._networkInitCondition == NetworkInitCondition.Singleplayer;
		// the host's own client knows the password
		_sentPassword = _serverPassword;

		_profileDataSender.Init_RegisterProfileMessage();

		GameObject _infoObject = Instantiate(_networkObjectLibrary._serverInfoObject);
		_cachedInfoObject = _infoObject.GetComponent<ServerInfoObject>();
		_cachedInfoObject._serverName = _serverName;
		_cachedInfoObject._serverMOTD = _serverMotd;
		_cachedInfoObject._maxConnections = maxConnections;
		NetworkServer.Spawn(_infoObject);

		_mapInstanceManager.Init_LoadSubScene(_mapInstanceManager._hubMap);

		// the server listens to its own console
		_allowConsoleInput = true;
		HostConsole._current.New_InitalizeServerMessage();
	}
	public override void OnStopServer()
	{
		_mapInstanceManager.Init_UnloadAllSubScenes();
		_cachedInfoObject = null;
		HostConsole._current.Clear_DataEntryLists();
		Clear_ConsoleInit();
	}
	public override void OnStartClient()
	{
		NetworkClient.RegisterHandler<ServerMessage>(_message => ChatBehaviour._current.OnServerMessage(_message));

		// connected: pick the character to play
		MainMenuManager._current.Set_MenuCondition(1);
	}

	public override void OnStopClient()
	{
		// off the network: out of the lobby, its password window ready for another try, back to the main menu
		SteamMatchmaking.LeaveLobby(new CSteamID(SteamLobby._current._currentLobbyID));
		SteamLobby._current._currentLobbyID = 0;
		_soloMode = false;
		_steamworksMode = false;
		LobbyListManager._current.Cancel_LobbyHostConnection();
	}
	public override void OnServerConnect(NetworkConnectionToClient _conn)
	{
		if (_bannedClientList.Exists(_ban => _ban._address == _conn.address))
		{
			HostConsole._current.New_LogMessage("Refused banned peer " + _conn.address + ".");
			_conn.Disconnect();
			return;
		}

		HostConsole._current.New_LogMessage("Peer " + _conn.connectionId + " connected from " + _conn.address + ".");
		HostConsole._current.Init_NetworkStatusMessage("A peer connected.");
	}

	public override void OnServerDisconnect(NetworkConnectionToClient _conn)
	{
		HostConsole._current.Destroy_PeerListEntry(_conn.connectionId);
		HostConsole._current.New_LogMessage("Peer " + _conn.connectionId + " disconnected.");

		// the peer's player goes with its connection
		base.OnServerDisconnect(_conn);
	}
    
}
