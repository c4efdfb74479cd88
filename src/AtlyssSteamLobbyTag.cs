/// <summary>
/// Byte-backed category for a Steam lobby, one of three kinds, defaulting to PVE_LOBBY.
/// </summary>
public enum AtlyssSteamLobbyTag : byte
{
	PVE_LOBBY,
	PVP_LOBBY,
	SOCIAL
}
