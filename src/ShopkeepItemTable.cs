/// <summary>
/// Names a shop table with a level requirement and its ShopkeepItem entries.
/// </summary>
[System.Serializable]
public class ShopkeepItemTable
{
    public string _shopkeepTableTag;
    public int _levelRequirement;
    public ShopkeepItem[] _shopkeepItems;
}
