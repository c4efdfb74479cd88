/// <summary>
/// Party invite states stored as a byte, with NULL as the zero default.
/// </summary>
public enum PartyInviteStatus : byte
{
    NULL,
    INVITED,
    INVITING,
    ACCEPTED,
    DECLINED
}
