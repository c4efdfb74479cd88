/*
 * A lobby browser row for one Steam lobby. SetLobbyData writes the name, player count and ping to
 * its texts. The join button either joins through SteamLobby or, for a password lobby, holds the
 * lobby id in LobbyListManager and opens the password window.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class LobbyDataEntry : MonoBehaviour
{
    [Header("Lobby Data")]
    public CSteamID lobbyID;
    public AtlyssSteamLobbyTag _atlyssSteamLobbyTag;
    [Space]
    public string _lobbyName;
    public string _lobbyGame;
    public string _lobbyVersion;
    public string _lobbyPlayerCount;
    public string _lobbyMaxPlayers;
    public string _lobbyFocus;
    public string _lobbyType;
    public int _lobbyPing;

    public bool passwordLobby;

    [Header("Lobby UI Elements")]
    public Image _lobbyTagIcon;
    public Sprite[] _lobbyTagSprites;
    [Space]
    public Button _joinLobbyButton;
    public Text _lobbyNameText;
    public Text _lobbyPlayerCountText;
    public Text _lobbyPingText;

    public void Awake()
    {
        _joinLobbyButton.onClick.AddListener(Init_JoinLobby);
    }

    public void SetLobbyData()
    {
        _lobbyNameText.text = _lobbyName;
        // Two strings joined with a slash, for example "3" and "8" give "3/8".
        _lobbyPlayerCountText.text = _lobbyPlayerCount + "/" + _lobbyMaxPlayers;
        // For example, a ping of 42 shows as "42ms".
        _lobbyPingText.text = _lobbyPing + "ms";
    }

    // A password lobby asks for its password first; any other is joined at once.
    public void Init_JoinLobby()
    {
        if (passwordLobby)
        {
            // The id is stored before the password window opens; no join is made here.
            LobbyListManager._current._heldCSteamID = lobbyID;
            LobbyListManager._current.passwordWindow_element.EnableElement(true);
        }
        else
        {
            SteamLobby._current.JoinLobby(lobbyID);
        }
    }
}
