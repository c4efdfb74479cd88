/*
 * Configures one shop entry: an item asset, a starting stock, a refresh timer and stock flags, an
 * optional fixed or randomized stat modifier, and gamble settings with a loot table and a value.
 */
using UnityEngine;

[System.Serializable]
public class ShopkeepItem
{
    public string _itemNameTag;
    public ScriptableItem _scriptItem;
    /// <summary>
    /// The Inspector keeps starting stock between 1 and 9999; code can still set other values.
    /// </summary>
    [Range(1, 9999)] public int _initialStock;
    public float _stockRefreshTimer;
    public bool _isInfiniteStock;
    public bool _removeAtEmptyStock;

    [Header("Equipment Modifier Params")]
    public ScriptableStatModifier _setStatModifier;
    public bool _randomizeModifier;

    [Header("Gamble Params")]
    public ScriptableLootTable _gambleLootTable;
    public int _gambleValue;
    public bool _isGambleSlot;
}
