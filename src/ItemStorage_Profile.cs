/// <summary>
/// Serializable wrapper around the array of stored ItemData entries.
/// </summary>
[System.Serializable]
public class ItemStorage_Profile
{
    public ItemData[] _heldItemStorage;
}
