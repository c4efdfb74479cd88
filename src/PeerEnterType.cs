/// <summary>
/// Whether a peer enters or exits, stored in one byte: ENTER 0, EXIT 1.
/// </summary>
public enum PeerEnterType : byte
{
    ENTER,
    EXIT
}
