/// <summary>
/// A byte-backed choice between ignoring latency (0) and checking it (1).
/// </summary>
public enum LatencyCheck : byte
{
    IGNORE_LATENCY,
    CHECK_LATENCY
}
