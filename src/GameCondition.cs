/// <summary>
/// Byte-backed game state whose zero default is LOADING_GAME.
/// </summary>
public enum GameCondition : byte
{
	LOADING_GAME,
	IN_GAME,
	NORMAL_ANGEL,
	NORMAL_DEVIL,
	HIGH_LATENCY,
	EXTREME_LATENCY,
	AFK,
	AFK_CHATTING,
	PVP_ACTIVE,
	PARTY_GROUP
}
