/// <summary>
/// How a session starts, stored in one byte: singleplayer, hosting or joining.
/// </summary>
public enum NetworkInitCondition : byte
{
    Singleplayer,
    Host_Multiplayer,
    Join_Multiplayer,
    Disconnected
}
