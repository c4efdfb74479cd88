/*
 * Drives the main-menu lobby screens: the list of other players' Steam lobbies, the host form and
 * the password prompt. A refresh asks SteamLobby for a filtered lobby list. As each lobby's data
 * arrives, SteamLobby hands it back here, where a prefab entry is built from the lobby's metadata
 * keys and kept in _lobbyListEntries until the next clear. Submitting the host form writes its
 * values into the saved host settings profile and Mirror's connection cap before SteamLobby
 * creates the lobby. Joining stores the typed password on the network manager and asks Steam to
 * join; the connection then continues in SteamLobby's callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;
using Steamworks;
using TMPro;

public class LobbyListManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances leave it pointing at the first, and
    /// other scripts reach the menu through it.
    /// </summary>
    public static LobbyListManager _current;
    [SerializeField] public CanvasGroup _lobbyListCanvasGroup;
    [SerializeField] public CanvasGroup _lobbyHostCanvasGroup;
    [SerializeField] public CanvasGroup _lobbyPasswordCanvasGroup;

    /// <summary>
    /// Lobby waiting on the password prompt; Join_PasswordLobby reads it and
    /// Cancel_LobbyHostConnection resets it to the default ID.
    /// </summary>
    public CSteamID _heldCSteamID;

    [Header("Disclaimer Popup")]
    [SerializeField] public MenuElement _disclaimerElement;
    public bool _wasDisclaimed;

    [Header("Lobby List Entries")]
    [SerializeField] public GameObject _lobbyListContent;
    [SerializeField] public GameObject _lobbyListEntryPrefab;
    public List<GameObject> _lobbyListEntries;

    [Header("Lobby List Window UI")]
    public MenuElement lobbyListWindow_element;
    [SerializeField] public Text _lobbySearchText;
    [SerializeField] public Dropdown dropDown_lobbyListFilter;
    [SerializeField] public Button _refreshButton;
    [SerializeField] public Button _cancelButton;
    [SerializeField] public InputField _input_lobbyNameSearch;

    [Header("Lobby Password Window")]
    public MenuElement passwordWindow_element;
    public InputField _joinLobbyPasswordInput;
    [Space]
    [SerializeField] public Button _joinPasswordLobbyButton;
    [SerializeField] public Button _cancelPasswordLobbyButton;
    /// <summary>
    /// Refreshed every frame from the host form's password field; SteamLobby.Set_HostLocation reads
    /// it to mark the published lobby as asking for a password.
    /// </summary>
    public bool _isPasswordInput;

    [Header("Lobby Hosting Window UI")]
    [SerializeField] public Text _hostLobbyHeaderText;
    [SerializeField] public Text _lobbyTypeTooltipText;

    public MenuElement _lobbyHostWindow_element;
    public Button _cancelHostButton;
    public Button _hostLobbyButton;

    [Space]
    public InputField _lobbyNameInput;
    public InputField _lobbyPasswordInput;
    public InputField _lobbyMotdInput;
    public Dropdown _lobbyFocusDropdown;
    public Dropdown _lobbyTypeDropdown;
    public Slider _lobbyMaxConnectionSlider;
    public Text _lobbyMaxConnectionCounter;
    public Toggle _streamModeToggle;
    public bool _isJoiningConnection;

    public void Awake()
    {
        if (_current == null)
            _current = this;
    }

    public void Update()
    {
        // Any non-empty text counts as a password, and the per-frame refresh keeps the flag
        // current whenever SteamLobby publishes lobby data.
        _isPasswordInput = _lobbyPasswordInput.text != "";
        // Init_HostSteamLobby hands this same label to MainMenuManager as its max-player text.
        _lobbyMaxConnectionCounter.text = _lobbyMaxConnectionSlider.value.ToString();
    }

    public void Init_RefreshLobbyList()
    {
        // Goes through the static instance, so a button wired to another copy still refreshes the
        // registered manager.
        if(LobbyListManager._current != null)
        {
            LobbyListManager._current.Update_LobbyList();
        }
    }

    public void Update_LobbyList()
    {
        // Results arrive later through SteamLobby's list and data callbacks, not from this call.
        SteamLobby._current.GetLobbiesList();
        // Locks the refresh button so clicks cannot request lists more often than once every three
        // seconds.
        StartCoroutine(RefreshButtonBuffer());
    }

    public void Join_LobbyListHost(CSteamID _lobbyID, string _hostAddress)
    {
        // The password is stored before JoinLobby so it is already in place when Steam's join
        // callbacks start the client.
        AtlyssNetworkManager._current._sentPassword = _joinLobbyPasswordInput.text;
        SteamLobby._current.JoinLobby(_lobbyID);
    }

    public void Cancel_LobbyHostConnection()
    {
        // Turns back on both buttons that Join_PasswordLobby and Cancel_JoinPasswordLobby disable,
        // then closes the prompt, forgets the held lobby and returns the menu to condition 0.
        _joinPasswordLobbyButton.interactable = true;
        _cancelPasswordLobbyButton.interactable = true;
        passwordWindow_element.EnableElement(false);
        _heldCSteamID = default;
        MainMenuManager._current.Set_MenuCondition(0);
    }

    public IEnumerator RefreshButtonBuffer()
    {
        // Without a refresh button the coroutine ends at once; otherwise it waits three seconds of
        // scaled time before unlocking.
        if (_refreshButton != null)
        {
            _refreshButton.interactable = false;

            yield return new WaitForSeconds(3f);

            _refreshButton.interactable = true;
        }
    }

    public void Clear_Lobbylist()
    {
        // Destroys each entry's GameObject and then empties the list, so the list never holds
        // destroyed references.
        for(int i = 0; i < _lobbyListEntries.Count; i++)
        {
            Destroy(_lobbyListEntries[i]);
        }
        _lobbyListEntries.Clear();
    }

    public void Init_SteamLobbyIteration(List<CSteamID> lobbyIDs, LobbyDataUpdate_t result)
    {
        Iterate_SteamLobbies(lobbyIDs, result);
    }

    public void Iterate_SteamLobbies(List<CSteamID> lobbyIDs, LobbyDataUpdate_t result)
    {
        // The lobby comes from the data update itself, so each update yields one new entry; a
        // lobby whose data updates twice shows twice until the next Clear_Lobbylist.
        CSteamID steamIDLobby = new CSteamID(result.m_ulSteamIDLobby);

        if (LobbyListManager._current != null)
        {
            GameObject lobbyListEntry = Instantiate(_lobbyListEntryPrefab, LobbyListManager._current.transform.position, Quaternion.identity);

            LobbyDataEntry _entryManager = lobbyListEntry.GetComponent<LobbyDataEntry>();
            _entryManager.lobbyID = steamIDLobby;
            _entryManager._lobbyName = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyName");
            _entryManager._lobbyPlayerCount = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyActivePlayers");
            _entryManager._lobbyMaxPlayers = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyMaxPlayers");
            _entryManager._lobbyFocus = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyFocus");
            _entryManager._lobbyType = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyType");
            // Only presence is read: any non-empty LobbyPassword value marks the entry as
            // password-protected, and SteamLobby writes either "1" or an empty string.
            _entryManager.passwordLobby = SteamMatchmaking.GetLobbyData(steamIDLobby, "LobbyPassword") != "";

            // worldPositionStays false lets the entry take its placement from the content parent
            // instead of keeping the spawn position.
            lobbyListEntry.transform.SetParent(LobbyListManager._current._lobbyListContent.transform, false);
            // The entry's UI is filled only after every field above is set.
            _entryManager.SetLobbyData();
            _lobbyListEntries.Add(lobbyListEntry);
        }
    }

    public void Disable_LobbyListFinder()
    {
        // Resets the filter to its first option so the next opening starts from it.
        dropDown_lobbyListFilter.value = 0;

        transform.GetComponent<MenuElement>().EnableElement(false);
    }

    public void Enable_LobbyHostWindow()
    {
        _hostLobbyHeaderText.text = "Create Lobby";

        _lobbyNameInput.text = "";
        _lobbyPasswordInput.text = "";

        _lobbyFocusDropdown.value = 0;
        _lobbyTypeDropdown.value = 0;
        _isPasswordInput = false;

        _hostLobbyButton.GetComponentInChildren<Text>().text = "Host Lobby";

        // The slider starts at the saved profile's connection cap, which Init_HostSteamLobby
        // writes back on submit.
        _lobbyMaxConnectionSlider.value = ProfileDataManager._current._hostSettingsProfile._maxAllowedConnections;

        _streamModeToggle.isOn = false;

        // All three settings are needed: alpha shows the window, interactable enables its
        // controls, blocksRaycasts lets it receive clicks.
        _lobbyHostCanvasGroup.alpha = 1;
        _lobbyHostCanvasGroup.interactable = true;
        _lobbyHostCanvasGroup.blocksRaycasts = true;
    }

    public void Disable_LobbyHostWindow()
    {
        _lobbyHostCanvasGroup.alpha = 0;
        _lobbyHostCanvasGroup.interactable = false;
        _lobbyHostCanvasGroup.blocksRaycasts = false;


        // Closing the host window is what submits it; the lobby is created at once from the
        // current form values.
        Init_HostSteamLobby();
    }

    public void Init_HostSteamLobby()
    {
        MainMenuManager._current._serverMaxPlayerText = _lobbyMaxConnectionCounter;

        // the lobby form is the server's settings
        ServerHostSettings_Profile _hostSettings = ProfileDataManager._current._hostSettingsProfile;
        _hostSettings._serverName = _lobbyNameInput.text;
        _hostSettings._serverPassword = _lobbyPasswordInput.text;
        _hostSettings._serverMotd = _lobbyMotdInput.text;
        // The slider value is truncated to int, and the same cap goes to Mirror's maxConnections,
        // which HostLobby passes to Steam as the lobby member limit.
        _hostSettings._maxAllowedConnections = (int)_lobbyMaxConnectionSlider.value;
        _hostSettings._streamMode = _streamModeToggle.isOn;
        NetworkManager.singleton.maxConnections = _hostSettings._maxAllowedConnections;
        MainMenuManager._current._networkInitCondition = NetworkInitCondition.Host_Multiplayer;

        // The dropdown index is cast straight to ELobbyType, so the option order must follow the
        // enum's values.
        SteamLobby._current.HostLobby((ELobbyType)_lobbyTypeDropdown.value);
    }

    public void Join_PasswordLobby()
    {
        if (_heldCSteamID != null)
        {
            _joinPasswordLobbyButton.interactable = false;
            _cancelPasswordLobbyButton.interactable = false;

            // the typed password goes to the host's server, which refuses a wrong one; none typed cancels
            if (_joinLobbyPasswordInput.text != "")
            {
                LobbyListManager._current.Join_LobbyListHost(_heldCSteamID, SteamMatchmaking.GetLobbyData(_heldCSteamID, SteamLobby._hostAddressKey));

                passwordWindow_element.EnableElement(false);
            }
            else
            {
                LobbyListManager._current.Cancel_LobbyHostConnection();
            }

            // Both buttons' tooltips are reset whichever branch ran above.
            _joinPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetTitle("Button");
            _joinPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetColor("#FFA03D");
            _joinPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetDescription("Attempt to connect to the\nlobby with the typed password.");

            _cancelPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetTitle("Button");
            _cancelPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetColor("#FFA03D");
            _cancelPasswordLobbyButton.gameObject.GetComponent<UI_Tooltip_Info>().SetDescription("Cancels the lobby connection and\nexits to main menu.");
        }
    }

    public void Cancel_JoinPasswordLobby()
    {
        // Both buttons are disabled first; Cancel_LobbyHostConnection then turns them back on as
        // it closes the prompt.
        _joinPasswordLobbyButton.interactable = false;
        _cancelPasswordLobbyButton.interactable = false;

        LobbyListManager._current.Cancel_LobbyHostConnection();
    }
}
