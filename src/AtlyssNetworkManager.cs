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

	public void ProcessInput()
	{
		
	}
	public void Console_GetInput()
	{

	}

	// ON START AND STOP METHODS ETC...
	public override void OnStartServer()
	{

	}
	public override void OnStopServer()
	{

	}
	public override void OnStartClient()
	{
	    
	}

	public override void OnStopClient()
	{
	    
	}
	public override void OnServerConnect(NetworkConnectionToClient _conn)
	{

	}

	public override void OnServerDisconnect(NetworkConnectionToClient _conn)
	{

	}
    
}
