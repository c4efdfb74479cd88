/// <summary>
/// Two mouth states, stored in one byte: Closed 0, Open 1.
/// </summary>
public enum MouthCondition : byte
{
    Closed,
    Open
}
