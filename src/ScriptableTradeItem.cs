/*
 * Item asset adding nothing beyond the shared item fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TRADEITEM_", menuName = "ScriptableObjects/Item/Trade Item", order = 1)]
public class ScriptableTradeItem : ScriptableItem
{
	
}
