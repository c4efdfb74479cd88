/// <summary>
/// Mouth states, stored in one byte: Closed 0, Open 1, Smile 2, Yap 3.
/// </summary>
public enum MouthCondition : byte
{
    Closed,
    Open,
    Smile,
    Yap
}
