/*
 * The local game's mode: playing on its own host (co-op) or on another's server (competitive).
 */
public enum GameModeType : byte
{
    CO_OP,
    COMPETITIVE
}
