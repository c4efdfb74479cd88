/*
 * Spawns loot and coins around an entity through GameManager.Server_SpawnNetItemObject.
 * Client_DropItems rolls each entry of the loot table, capped per item type, and Init_CoinRate
 * splits a currency purse into timed coin spawns. Both place drops with Get_DropPosition and tag
 * them with a network identity. A loot table override, when set, replaces the entity's own drop
 * array and adds its currency to the base purse. Awake finds the ItemDropEntity_Chest subclass
 * when this is one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class ItemDropEntity : NetworkBehaviour {

    public ItemDropEntity_Chest _itemDropEntity_chest;
    public readonly List<ItemDrop> _queriedItemDrops = new List<ItemDrop>();

    [Header("Loot Array")]
    public ItemDrop[] _itemDrops;
    public ScriptableLootTable _lootTableOverride;
    public bool _disableDropTimers;

    [Header("Item Type Limiters")]
    [SerializeField] public int _gearItemDropLimit;
    [SerializeField] public int _consumableItemDropLimit;
    [SerializeField] public int _tradeItemDropLimit;
    public int _gearItemsDropped;
    public int _consumableItemsDropped;
    public int _tradeItemsDropped;

    [Header("Currency Parameters")]
    public int _currencyDrop;
    [Range(1, 10)] public int _currencyRate;
    public int _currentCoinRate;
    public NetworkIdentity _dropTaggedID;

#region Entity Timer Section
    
    /// <summary>
    /// Replaces the base NetworkBehaviour validation with an empty body.
    /// </summary>
    protected override void OnValidate() { }

    public void Awake() {
        // Null unless this component is the chest subclass.
        _itemDropEntity_chest = this as ItemDropEntity_Chest;
        _currentCoinRate = 0;
    }

    #region - DROP LOOT FUNCTIONS -
    // A drop falls from a little above the entity, scattered about it.
    public Vector3 Get_DropPosition() {
        // X and Z are each picked between -0.5 and 0.5; Y is always +0.5.
        return transform.position + new Vector3(Random.Range(-0.5f, 0.5f), 0.5f, Random.Range(-0.5f, 0.5f));
    }

    //Client call to handle the ItemDropEntity while in MidCombat or not
    [ClientCallback]
    public void Interactable_DropItems() {
        // Drops with no tagged identity.
        Client_DropItems(null);
    }
    
    [ClientCallback]
    public void Client_DropCurrency(int _setRate, float _currencyPercent) {
        StartCoroutine(Init_CoinRate(_setRate, _currencyPercent));
    }

    [ClientCallback]
    public IEnumerator Init_CoinRate(int _rate, float _currencyPercent) {
        // the purse is split into as many coins as the rate, spawned one after another
        int _amount = (int)((_currencyDrop + (_lootTableOverride != null ? _lootTableOverride._currencyAmount : 0)) * (1f + _currencyPercent));
        // The rate becomes the coin count, clamped between 1 and the purse so no coin is worth
        // zero; with a purse of 0 or less the loop spawns nothing.
        _rate = Mathf.Clamp(_rate, 1, Mathf.Max(_amount, 1));
        for (_currentCoinRate = 0; _currentCoinRate < _rate && _amount > 0; _currentCoinRate++) {
            // Each coin gets the even share and the first also gets the remainder: a purse of 15
            // at rate 4 gives 6, 3, 3, 3.
            int _coinAmount = _amount / _rate + (_currentCoinRate == 0 ? _amount % _rate : 0);
            // Coins carry an item with an empty name and their amount in the currency argument,
            // spawned 0.1 seconds apart.
            GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = "" }, _dropTaggedID, Get_DropPosition(), _coinAmount, gameObject.scene);
            yield return new WaitForSeconds(0.1f);
        }
    }

    [ClientCallback]
    public void Client_DropItems(NetworkIdentity _netIDTag) {
        // each entry of the loot table rolls its chance, within the limit of its item type
        _dropTaggedID = _netIDTag;
        // Counters restart on each call, so the limits apply to a single roll of the table.
        _gearItemsDropped = _consumableItemsDropped = _tradeItemsDropped = 0;
        _queriedItemDrops.Clear();
        foreach (ItemDrop _itemDrop in _lootTableOverride != null ? _lootTableOverride._itemDrops : _itemDrops) {
            // An entry passes when Random.value is at most its chance, so a chance of 1 always
            // passes and 0 almost never does.
            if (Random.value > _itemDrop._dropChance) continue;
            switch (_itemDrop._item._itemType) {
                // Post-increment means a limit of 2 lets the first two gear entries through and
                // skips the third; a limit of 0 blocks the type. Types other than gear and
                // consumable share the trade limit.
                case ItemType.GEAR: if (_gearItemsDropped++ >= _gearItemDropLimit) continue; break;
                case ItemType.CONSUMABLE: if (_consumableItemsDropped++ >= _consumableItemDropLimit) continue; break;
                default: if (_tradeItemsDropped++ >= _tradeItemDropLimit) continue; break;
            }
            _queriedItemDrops.Add(_itemDrop);
            // Quantity comes from the drop entry, the stack cap from the item; the currency
            // argument is 0 for item drops.
            ItemData _itemData = new ItemData { _itemName = _itemDrop._item._itemName, _quantity = _itemDrop._dropQuantity, _maxQuantity = _itemDrop._item._maxStackAmount };
            GameManager._current.Server_SpawnNetItemObject(gameObject, _itemData, _netIDTag, Get_DropPosition(), 0, gameObject.scene);
        }
    }
    #endregion
#endregion
}
