/// <summary>
/// A serializable stat entry: key, buff ID, value and a resources flag.
/// </summary>
[System.Serializable]
public class StatValue
{
    public StatKey _statKey;
    public int _buffID;
    public int _paramValue;
    public bool _applyResources;
}
