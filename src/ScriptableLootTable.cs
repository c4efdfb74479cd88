/*
 * Asset listing the item drops and the currency amount that one loot source gives.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "lootTable_", menuName = "ScriptableObjects/Item/Loot Table", order = 5)]
public class ScriptableLootTable : ScriptableObject
{
    public ItemDrop[] _itemDrops;
    public int _currencyAmount;

    public void OnValidate()
    {
        
    }
}
