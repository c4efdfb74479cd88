/*
 * A Mirror network message carrying a single text string.
 */
using Mirror;

public struct ServerMessage : NetworkMessage
{
    public string servMsg;
}
