/// <summary>
/// A value-type snapshot of one shop entry. Copying it copies only the reference to its ItemData
/// class instance, so the copies share that object.
/// </summary>
[System.Serializable]
public struct ShopkeepItemStruct
{
    public string _itemName;
    public int _stockQuantity;
    public bool _isInfiniteStock;
    public bool _removeAtEmptyStock;
    public string _equipModifierTag;
    public ItemData _itemData;
    public bool _isbuybackItem;
    public bool _isGambleItem;
    public int _gambleValue;
}
