/// <summary>
/// Byte-backed portal state: closed, or able to open.
/// </summary>
public enum PortalRuntimeStatus : byte
{
    Closed,
    CanOpen
}
