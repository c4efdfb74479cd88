/*
 * Switches the main menu between four screens, each with its own canvases, camera colors, fog and
 * music, and keeps a static reference to itself for other code. It also copies host settings from
 * the input fields into the profile and starts a host or a client through Mirror's NetworkManager
 * after caching the Steam lobby. For a join, it waits for the connection to succeed or fail.
 * _networkInitCondition records how the session was started, and the select screen shows it in its
 * header.
 */
using Mirror;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake wins.
    /// </summary>
    public static MainMenuManager _current;

    public CharacterSelectManager _characterSelectManager;
    public CharacterCreationManager _characterCreationManager;

    [Header("Main Menu Management")]
    public MainMenuCondition _mainMenuCondition;
    /// <summary>
    /// Shown as text by the select screen every frame and reset on return to the main menu.
    /// </summary>
    public NetworkInitCondition _networkInitCondition;
    [SerializeField] public Camera _mainMenuCamera;
    [SerializeField] public Text _versionDisplayText;

    [Header("UI Canvas Objects")]
    [SerializeField] public GameObject _mainMenuParentObject;
    [SerializeField] public GameObject _mainMenuCanvasObject;
    [SerializeField] public GameObject _mainMenuSelectionBarObject;
    public GameObject _inGameUIObject;
    public GameObject _inGameMenuUIObject;
    public GameObject _characterMenuParentObject;
    public GameObject _characterSelectUIObject;
    public GameObject _characterCreationUIObject;

    [Header("Server Host Window")]
    [SerializeField] public Button _hostOptionButton;
    [SerializeField] public InputField _serverNameInput;
    [SerializeField] public InputField _serverPasswordInput;
    [SerializeField] public InputField _serverMaxConnectionsInput;

    [Header("Server Join Prompt")]
    public MenuElement _joinServerElement;
    public string _inputPassword;
    [SerializeField] public InputField _ipAddressField, 
        _passwordField;

    [Header("Lobby")]
    public Text _serverMaxPlayerText;
    public GameObject _uiPanel_SecondaryMenu;

    [Header("Effects")]
    [SerializeField] public Color _mainMenuFogColor;
    [SerializeField] public Color _mainmenuAmbientColor;
    [SerializeField] public float _mainMenuFogDensity;
    [Space]
    [SerializeField] public Color _characterSelectFogColor;
    [SerializeField] public Color _characterSelectAmbientColor;
    [SerializeField] public float _characterselectFogDensity;

    [Header("Audio / Music")]
    [SerializeField] public AudioSource _menuFlyByAsrc;
    [SerializeField] public AudioSource _characterSelectAsrc,
        _characterCreateAsrc;

    public void Awake()
    {
        _current = this;
    }

    /// <summary>
    /// Returns to the main menu. An active network session first moves the server to the scene
    /// named Untitled; then menu state 0 is set and the screen fades.
    /// </summary>
    public void Reset_MainMenuConditions()
    {
        // Null check for StartHost
        if (NetworkServer.connections == null)
            return;

        // Return to main menu logic
        if (NetworkManager.singleton.isNetworkActive)
        {
            NetworkManager.singleton.ServerChangeScene("Untitled");
            MenuInteract._current.Handle_CursorState(false);
        }

        Set_MenuCondition(0);
        // Black out
        LoadSceneManager._current.Handle_FadeState(true);
        LoadSceneManager._current.Quick_FadeIn();
    }

    public void Quit_Game()
    {
        Application.Quit();
    }
    public void Start()
    {
        // Caps frames at 60 before host settings fill the inputs; the select camera's easing steps
        // are counted per frame.
        Application.targetFrameRate = 60;
        Load_HostSettings();
    }

    /// <summary>
    /// Index 0 is the main menu, 1 character select, 2 character creation and 3 in game; any other
    /// index changes nothing.
    /// </summary>
    public void Set_MenuCondition(int _index)
    {
        switch (_index)
        {
            case 0:
                _mainMenuCondition = MainMenuCondition.MainMenu;
                _mainMenuParentObject.SetActive(true);
                _mainMenuCanvasObject.SetActive(true);
                _mainMenuSelectionBarObject.SetActive(true);
                _inGameUIObject.SetActive(false);
                _inGameMenuUIObject.SetActive(false);
                _characterMenuParentObject.SetActive(false);
                _characterSelectUIObject.SetActive(false);
                _characterCreationUIObject.SetActive(false);
                _mainMenuCamera.gameObject.SetActive(true);
                _mainMenuCamera.backgroundColor = _mainMenuFogColor;
                // The far clip plane takes the fog density value.
                _mainMenuCamera.farClipPlane = _mainMenuFogDensity;
                _characterSelectAsrc.enabled = false;
                _characterCreateAsrc.enabled = false;
                _menuFlyByAsrc.enabled = true;
                RenderSettings.fogColor = _mainmenuAmbientColor;
                // Join_Multiplayer, or any state other than the three listed, becomes
                // Disconnected, which lets Init_MultiplayerServer run again.
                if (_current._networkInitCondition != NetworkInitCondition.Singleplayer && _current._networkInitCondition != NetworkInitCondition.Host_Multiplayer && _current._networkInitCondition != NetworkInitCondition.Disconnected)
                _current._networkInitCondition = NetworkInitCondition.Disconnected;
                break;

            case 1:
                _mainMenuCondition = MainMenuCondition.CharacterSelect;
                _mainMenuParentObject.SetActive(false);
                _mainMenuCanvasObject.SetActive(false);
                _mainMenuSelectionBarObject.SetActive(false);
                _inGameUIObject.SetActive(false);
                _inGameMenuUIObject.SetActive(false);
                _characterMenuParentObject.SetActive(true);
                _characterSelectUIObject.SetActive(true);
                _characterCreationUIObject.SetActive(false);
                _mainMenuCamera.backgroundColor = _characterSelectFogColor;
                _mainMenuCamera.farClipPlane = _characterselectFogDensity;
                RenderSettings.fogColor = _characterSelectAmbientColor ;
                _characterSelectAsrc.enabled = true;
                _characterCreateAsrc.enabled = false;
                _menuFlyByAsrc.enabled = false;
                // Clears the selection before listing the files, so no entry starts highlighted.
                ProfileDataManager._current.Set_FileIndex(-1);
                _characterSelectManager.Initalize_CharacterFiles(ProfileDataManager._current.Claim_SavedCharacterData());
                break;

            case 2:
                _mainMenuCondition = MainMenuCondition.CharacterCreation;
                _mainMenuParentObject.SetActive(false);
                _mainMenuCanvasObject.SetActive(false);
                _mainMenuSelectionBarObject.SetActive(false);
                _inGameUIObject.SetActive(false);
                _inGameMenuUIObject.SetActive(false);
                _characterMenuParentObject.SetActive(true);
                _characterSelectUIObject.SetActive(false);
                _characterCreationUIObject.SetActive(true);
                _mainMenuCamera.backgroundColor = _characterSelectFogColor;
                _mainMenuCamera.farClipPlane = _characterselectFogDensity;
                RenderSettings.fogColor = _characterSelectAmbientColor;
                _characterSelectAsrc.enabled = false;
                _characterCreateAsrc.enabled = true;
                _menuFlyByAsrc.enabled = false;
                break;

            // In-game leaves the camera, the fog and the in-game menu object as they were.
            case 3:
                _mainMenuCondition = MainMenuCondition.In_Game;
                _mainMenuParentObject.SetActive(false);
                _mainMenuCanvasObject.SetActive(false);
                _mainMenuSelectionBarObject.SetActive(false);
                _inGameUIObject.SetActive(true);
                _characterMenuParentObject.SetActive(false);
                _characterSelectUIObject.SetActive(false);
                _characterCreationUIObject.SetActive(false);
                _characterSelectAsrc.enabled = false;
                _characterCreateAsrc.enabled = false;
                _menuFlyByAsrc.enabled = false;
                break;
        }
    }

    public void Update()
    {
        _versionDisplayText.text = GlobalStats._version;
    }


    /// <summary>
    /// Creates the host profile if it is missing, then copies the name, password and connection
    /// count from the inputs and saves them.
    /// </summary>
    public void Save_HostSettingsToProfile()
    {
        ProfileDataManager _pdm = ProfileDataManager._current;
        _pdm._hostSettingsProfile ??= new ServerHostSettings_Profile();

        ServerHostSettings_Profile _hostSettings = ProfileDataManager._current._hostSettingsProfile;
        _hostSettings._gameHostModeIndex = 0;
        _hostSettings._serverName = _serverNameInput.text;
        _hostSettings._serverPassword = _serverPasswordInput.text;
        // an entry that is no number keeps the count saved before
        if (!int.TryParse(_serverMaxConnectionsInput.text, out _))
            _serverMaxConnectionsInput.text = _hostSettings._maxAllowedConnections.ToString();
        // After the check above, the text always parses: with input abc and 8 saved, the text
        // becomes 8, and 8 is stored and given to NetworkManager.
        _hostSettings._maxAllowedConnections = int.Parse(_serverMaxConnectionsInput.text);

        NetworkManager.singleton.maxConnections = int.Parse(_serverMaxConnectionsInput.text);
        _pdm.Save_HostSettingsData();
    }

    public void Load_HostSettings()
    {
        ProfileDataManager _pdm = ProfileDataManager._current;

        // Without a saved profile, the inputs keep their scene values.
        if (_pdm._hostSettingsProfile != null)
        {
            _serverNameInput.text = _pdm._hostSettingsProfile._serverName;
            _serverPasswordInput.text = _pdm._hostSettingsProfile._serverPassword;
            _serverMaxConnectionsInput.text = _pdm._hostSettingsProfile._maxAllowedConnections.ToString();
        }
    }

    public void Open_SettingsMenu()
    {
        // Flips the menu flag and shows or hides the settings element to match.
        GameManager._current._inMenu = !GameManager._current._inMenu;

        SettingsManager._current._settingsMenuElement.EnableElement(GameManager._current._inMenu);
    }
    public void Set_HostMode(int _value)
    {
        switch (_value)
        {
            case 0:
                Init_SingleplayerHost();
                break;

            case 1:
                Init_MultiplayerHost();
                break;
        }
    }

    /// <summary>
    /// Caches settings for save files. Hosts a server.
    /// Fades screen to black. 
    /// </summary>
    public void Init_SingleplayerHost()
    {

        // Settings are saved even when the connection check below returns early.
        Save_HostSettingsToProfile();

        if (NetworkClient.isConnected == true)
        {
            return;
        }

        _networkInitCondition = NetworkInitCondition.Singleplayer;

        SteamLobby._current.Cache_SteamLobby();

        NetworkManager.singleton.StartHost();

        // Of the three host paths, only singleplayer starts this fade.
        LoadSceneManager._current.Handle_InitiateFade(3);
    }

    public void Init_MultiplayerHost()
    {
        Save_HostSettingsToProfile();

        if (NetworkClient.isConnected == true)
        {
            return;
        }

        _networkInitCondition = NetworkInitCondition.Host_Multiplayer;

        SteamLobby._current.Cache_SteamLobby();

        NetworkManager.singleton.StartHost();
    }

    /// <summary>
    /// Unlike Init_MultiplayerHost, this also requires the Disconnected state. It sets ServerMenu
    /// directly rather than through Set_MenuCondition, so no canvases change.
    /// </summary>
    public void Init_MultiplayerServer()
    {
        Save_HostSettingsToProfile();

        if (NetworkClient.isConnected == true)
        {
            return;
        }

        if(_networkInitCondition != NetworkInitCondition.Disconnected)
        {
            return;
        }

        _networkInitCondition = NetworkInitCondition.Host_Multiplayer;

        SteamLobby._current.Cache_SteamLobby();

        NetworkManager.singleton.StartHost();

        _mainMenuCondition = MainMenuCondition.ServerMenu;
    }

    /// <summary>
    /// Returns while a client is connected or still connecting; the password is handed to the
    /// network manager before StartClient.
    /// </summary>
    public void Connect_ToServer()
    {
        if (NetworkClient.isConnected == true || NetworkClient.active == true)
        {
            return;
        }

        NetworkManager.singleton.networkAddress = _ipAddressField.text;
        _inputPassword = _passwordField.text;
        AtlyssNetworkManager._current._sentPassword = _inputPassword;
        _networkInitCondition = NetworkInitCondition.Join_Multiplayer;

        NetworkManager.singleton.StartClient();
        _joinServerElement.EnableElement(false);
        StartCoroutine(Connect_TelepathyServer());
    }

    // Waits for the connection to be made or to fail; a failure is told through the error prompt.
    public IEnumerator Connect_TelepathyServer()
    {
        yield return new WaitUntil(() => NetworkClient.isConnected || !NetworkClient.active);

        // Reaching this point without a connection means the client went inactive first.
        if (!NetworkClient.isConnected)
            ErrorPromptTextManager.current.Init_ErrorPrompt("Could not connect to " + NetworkManager.singleton.networkAddress + ".");
    }
}
