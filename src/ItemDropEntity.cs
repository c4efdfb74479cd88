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

#region Entity Timer Section
    
    protected override void OnValidate() { }

    public void Awake() {

    }

    #region - DROP LOOT FUNCTIONS -
    //Client call to handle the ItemDropEntity while in MidCombat or not
    [ClientCallback]
    public void Interactable_DropItems() {
        Client_DropItems(null);
    }
    
    [ClientCallback]
    public void Client_DropCurrency(int _setRate, float _currencyPercent) {
    }

    [ClientCallback]
    public IEnumerator Init_CoinRate(int _rate, float _currencyPercent) {
        yield return null;
    }

    [ClientCallback]
    public void Client_DropItems(NetworkIdentity _netIDTag) {

    }
    #endregion
#endregion
}
