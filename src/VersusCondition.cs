// Used to refrence the *main* state of play for the player.
public enum VersusCondition : byte
{
    PVE,
    PVP,
    DECAY,
}
