/*
 * Wraps Steam matchmaking for hosting, listing and joining lobbies, while Mirror carries the game
 * connection. Hosting creates a Steam lobby; once Steam confirms it, the Mirror host starts and
 * the lobby's data keys are filled from LobbyListManager's form. Listing adds string filters,
 * requests matches and then each lobby's data, and each data update goes to LobbyListManager to
 * build an entry. Entering a lobby as a client reads the host's Steam ID from it and starts the
 * Mirror client with it as the address.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using Steamworks;
using TMPro;

public class SteamLobby : MonoBehaviour
{
    public static SteamLobby _current;

    /// <summary>
    /// The callback handles live in fields so they stay referenced, and registered, as long as this
    /// object lives.
    /// </summary>
    public Callback<LobbyCreated_t> _lobbyCreated;
    public Callback<GameLobbyJoinRequested_t> _gameLobbyJoinRequested;
    public Callback<GameRichPresenceJoinRequested_t> _gameRichLobbyJoinQuested;
    public Callback<LobbyEnter_t> _lobbyEntered;
    public Callback<LobbyKicked_t> _lobbyKicked;
    public Callback<LobbyMatchList_t> _LobbyList;
    public Callback<LobbyDataUpdate_t> _LobbyDataUpdated;
    /// <summary>
    /// IDs from the last list response, cleared at the start of each new request.
    /// </summary>
    public List<CSteamID> _lobbyIds;

    public ulong _currentLobbyID;

    /// <summary>
    /// Lobby data key holding the host's Steam ID, which joining clients use as their network
    /// address.
    /// </summary>
    public const string _hostAddressKey = "HostAddress";
    /// <summary>
    /// This user's Steam ID; lobbies carrying it as host address are left out of the list.
    /// </summary>
    public CSteamID _cachedSteamID;

    public void Awake()
    {
        _current = this;
    }

    public void Start()
    {
        if (SteamManager.Initialized)
        {
            _cachedSteamID = SteamUser.GetSteamID();
        }

        Init_LobbyCallbacks();
    }

    public void Init_LobbyCallbacks()
    {
        _lobbyCreated = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
        _gameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnJoinRequest);
        _gameRichLobbyJoinQuested = Callback<GameRichPresenceJoinRequested_t>.Create(OnJoinRichRequest);
        _lobbyEntered = Callback<LobbyEnter_t>.Create(OnLobbyEntered);
        _lobbyKicked = Callback<LobbyKicked_t>.Create(OnLobbyKicked);
        _LobbyList = Callback<LobbyMatchList_t>.Create(OnGetLobbyList);
        _LobbyDataUpdated = Callback<LobbyDataUpdate_t>.Create(OnGetLobbyData);
    }

    public void Cache_SteamLobby()
    {
        _cachedSteamID = SteamUser.GetSteamID();
    }

    public void HostLobby(ELobbyType lobbyType)
    {
        if (NetworkManager.singleton != null)
        {
            // The member limit is Mirror's maxConnections, which Init_HostSteamLobby sets from the
            // form beforehand.
            SteamMatchmaking.CreateLobby(lobbyType, NetworkManager.singleton.maxConnections);
        }
    }

    public void OnLobbyCreated(LobbyCreated_t _callback)
    {
        // A failed creation returns with no further action.
        if (_callback.m_eResult != EResult.k_EResultOK)
        {
            return;
        }

        _currentLobbyID = _callback.m_ulSteamIDLobby;

        // Hosting starts only if Mirror is not yet running; otherwise the lobby ID is recorded but
        // no lobby data is written.
        if (NetworkManager.singleton.isNetworkActive == false)
        {
            AtlyssNetworkManager._current._steamworksMode = true;
            NetworkManager.singleton.StartHost();
            Set_HostLocation(new CSteamID(_callback.m_ulSteamIDLobby));

            LobbyListManager._current.transform.GetComponent<MenuElement>().EnableElement(false);
        }
    }

    public void Set_HostLocation(CSteamID _setSteamID)
    {
        if (NetworkManager.singleton != null)
        {
            // Clients connect to this value, so it has to be the host's own Steam ID.
            SteamMatchmaking.SetLobbyData(_setSteamID, _hostAddressKey, _cachedSteamID.ToString());

            SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyName", LobbyListManager._current._lobbyNameInput.text);
            // Focus and type are stored as the dropdowns' visible labels, and the list filters
            // compare against "Public" and the focus strings, so the labels must match those texts
            // exactly.
            SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyFocus", LobbyListManager._current._lobbyFocusDropdown.options[LobbyListManager._current._lobbyFocusDropdown.value].text);
            SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyType", LobbyListManager._current._lobbyTypeDropdown.options[LobbyListManager._current._lobbyTypeDropdown.value].text);
            SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyMaxPlayers", LobbyListManager._current._lobbyMaxConnectionSlider.value.ToString());
            // Starts at 1 for the host.
            SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyActivePlayers", "1");

            // the lobby tells only that it asks a password; the host's server checks the one a joining player sends
            if (LobbyListManager._current._isPasswordInput == true)
            {
                SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyPassword", "1");
            }
            else
            {
                SteamMatchmaking.SetLobbyData(_setSteamID, "LobbyPassword", "");
            }
            
        }
        
    }

    public void JoinLobby(CSteamID _lobbyID)
    {
        if (_lobbyID != null)
        {
            SteamMatchmaking.JoinLobby(_lobbyID);
        }        
    }

    public void OnJoinRequest(GameLobbyJoinRequested_t _callback)
    {
        Init_LobbyJoinQuest(_callback.m_steamIDLobby);
    }

    public void OnJoinRichRequest(GameRichPresenceJoinRequested_t _callback)
    {
        // the friend's connect string ends with the lobby to join
        string[] _connect = _callback.m_rgchConnect.Split(' ');
        // The last space-separated token is parsed as the lobby ID, so "a b 123" yields lobby 123;
        // a non-numeric last token makes ulong.Parse throw.
        Init_LobbyJoinQuest(new CSteamID(ulong.Parse(_connect[_connect.Length - 1])));
    }

    public void Init_LobbyJoinQuest(CSteamID _steamID)
    {
        // Only requests the lobby's data; the answer arrives in OnGetLobbyData, the same place
        // list results go.
        SteamMatchmaking.RequestLobbyData(_steamID);
        Debug.Log("Requested Join");
    }

    public IEnumerator Connect_ToLobby(CSteamID _lobbyID)
    {
        // The host's Steam ID from the lobby data becomes Mirror's network address.
        NetworkManager.singleton.networkAddress = SteamMatchmaking.GetLobbyData(_lobbyID, _hostAddressKey);

        // A boss-focused lobby flags fog and prop objects to be turned off on join; any other
        // focus clears both flags.
        if (SteamMatchmaking.GetLobbyData(_lobbyID, "LobbyFocus") == "Boss")
        {
            DisableClientParams._current._disableFogGameObjectsOnBossJoin = true;
            DisableClientParams._current._disablePropsGameObjectsOnBossJoin = true;
        }
        else
        {
            DisableClientParams._current._disableFogGameObjectsOnBossJoin = false;
            DisableClientParams._current._disablePropsGameObjectsOnBossJoin = false;
        }

        if (LobbyListManager._current != null)
        {
            LobbyListManager._current._isJoiningConnection = true;
        }

        // Waits 0.2 seconds before starting the client.
        yield return new WaitForSeconds(0.2f);

        NetworkManager.singleton.StartClient();

        LobbyListManager._current.transform.GetComponent<MenuElement>().EnableElement(false);
    }

    public void OnLobbyEntered(LobbyEnter_t _callback)
    {
        _currentLobbyID = _callback.m_ulSteamIDLobby;

        // The host also gets this callback for its own lobby; with the server active it stops here
        // instead of starting a client.
        if (NetworkServer.active) 
            return;

        MainMenuManager._current._serverMaxPlayerText.text = SteamMatchmaking.GetLobbyData((CSteamID)_callback.m_ulSteamIDLobby, "LobbyActivePlayers") 
            + " / " + SteamMatchmaking.GetLobbyData((CSteamID)_callback.m_ulSteamIDLobby, "LobbyMaxPlayers");

        StartCoroutine(Connect_ToLobby((CSteamID)_callback.m_ulSteamIDLobby));
    }

    public void OnLobbyKicked(LobbyKicked_t _callback)
    {
        MainMenuManager._current._uiPanel_SecondaryMenu.GetComponent<MenuElement>().EnableElement(false);
        MainMenuManager._current._mainMenuCanvasObject.GetComponent<MenuElement>().EnableElement(true);

        MenuElement.Init_UpdateAllElements();

        ErrorPromptTextManager.current.errorPromptGroup.gameObject.SetActive(true);
        ErrorPromptTextManager.current.Init_ErrorPrompt("You were kicked from the lobby. Please respect the rules!");
    }

    public void GetLobbiesList()
    {
        if (_lobbyIds.Count > 0) _lobbyIds.Clear();

        // Leaves out lobbies hosted by this user.
        SteamMatchmaking.AddRequestLobbyListStringFilter(_hostAddressKey, _cachedSteamID.ToString(), ELobbyComparison.k_ELobbyComparisonNotEqual);
        // The name search uses an equal-or-greater comparison, not an exact match.
        SteamMatchmaking.AddRequestLobbyListStringFilter("LobbyName", LobbyListManager._current._input_lobbyNameSearch.text, ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan);
        // Only lobbies whose type label is "Public" are listed.
        SteamMatchmaking.AddRequestLobbyListStringFilter("LobbyType", "Public", ELobbyComparison.k_ELobbyComparisonEqual);

        // The filter dropdown is matched by label, and any other label adds no focus filter;
        // "Zones Only" looks for the focus text "Parties/Zones".
        if (LobbyListManager._current.dropDown_lobbyListFilter.options[LobbyListManager._current.dropDown_lobbyListFilter.value].text == "Boss Only")
        {
            SteamMatchmaking.AddRequestLobbyListStringFilter("LobbyFocus", "Boss", ELobbyComparison.k_ELobbyComparisonEqual);
        }
        else if (LobbyListManager._current.dropDown_lobbyListFilter.options[LobbyListManager._current.dropDown_lobbyListFilter.value].text == "Parties Only")
        {
            SteamMatchmaking.AddRequestLobbyListStringFilter("LobbyFocus", "Party", ELobbyComparison.k_ELobbyComparisonEqual);
        }
        else if (LobbyListManager._current.dropDown_lobbyListFilter.options[LobbyListManager._current.dropDown_lobbyListFilter.value].text == "Zones Only")
        {
            SteamMatchmaking.AddRequestLobbyListStringFilter("LobbyFocus", "Parties/Zones", ELobbyComparison.k_ELobbyComparisonEqual);
        }

        // The filters added above apply to this request.
        SteamMatchmaking.RequestLobbyList();
    }

    public void OnGetLobbyData(LobbyDataUpdate_t _result)
    {
        CSteamID _lobbyID = new CSteamID(_result.m_ulSteamIDLobby);
        var _hostAddress = SteamMatchmaking.GetLobbyData(_lobbyID, _hostAddressKey);

        // Data for this user's own lobby is skipped; every other update adds a list entry.
        if (!_hostAddress.Equals(_cachedSteamID.ToString()))
        {
            LobbyListManager._current.Init_SteamLobbyIteration(_lobbyIds, _result);
        }
    }

    public void OnGetLobbyList(LobbyMatchList_t _result)
    {
        // The shown list is cleared on every response, even one with no matches.
        LobbyListManager._current.Clear_Lobbylist();

        if (_result.m_nLobbiesMatching <= 0) return;

        // Each ID is recorded and its data requested; entries appear only as OnGetLobbyData fires
        // for each lobby.
        for (int i = 0; i < _result.m_nLobbiesMatching; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);
            _lobbyIds.Add(lobbyID);
            SteamMatchmaking.RequestLobbyData(lobbyID);
        }
    }
}
