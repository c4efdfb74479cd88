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
    }

    public void SetLobbyData()
    {
    }

    public void Init_JoinLobby()
    {
    }
}
