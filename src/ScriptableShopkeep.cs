using UnityEngine;

// *****************************************
// [System : ScriptableShopkeep]
// - Grouped Shopkeep containing more than 1 inventory. This is dependent on the story and time.
// *****************************************

[CreateAssetMenu(fileName = "shopKeep_", menuName = "ScriptableObjects/Game Logic/Shopkeep", order = 0)]
public class ScriptableShopkeep : ScriptableObject
{
    [Header("Scriptable Shopkeep")]
    public string _shopName;                                                        // Name of this shop available.
    public ShopkeepItemTable[] _shopkeepItemTables;                                 // All item tables that belongs to this shopkeep.
    public bool _canBuyFromPlayer;
    public bool _isGambler;                                                         // Various games of chance can be played with this merchant. If they have "Take Your Winnings", this will provide additional items to the player on buyout.

    public void OnValidate ()
    {

    }
}
