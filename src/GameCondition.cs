/// <summary>
/// Byte-backed game state whose zero default is LOADING_GAME.
/// </summary>
public enum GameCondition : byte
{
	LOADING_GAME,
	IN_GAME
}
