using Mirror;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Net_ItemObject : NetworkBehaviour
{
	public NetworkTransformUnreliable _netTransform;
	// SCRIPT REF
	public ItemObject _itemObj;

	[Header("Network Item Object")]
	[SyncVar] public NetworkIdentity _taggedID;
	[SyncVar] public bool _isPickedUp;
	[SyncVar] public bool _canPickUp;

	[Header("Item Data")]
	[SyncVar] public int _currencyDropAmount;
	[SyncVar] public ItemData _syncItemData = new ItemData();
	public int _itemType;
	public ScriptableEquipment _equipItem;


	public void Awake() 
	{
		_netTransform = GetComponent<NetworkTransformUnreliable>();
		_itemObj = GetComponent<ItemObject>();
		_itemObj._netItemObj = this;
    }

	public void Update()
	{
		// once given to its picker the server takes the drop out of the world
		if (isServer && _isPickedUp)
			NetworkServer.Destroy(gameObject);

		// the object learns its item (or its coins) once the server has given them
		_itemObj._currencyDropAmount = _currencyDropAmount;
		if (_itemObj._foundItem == null && !string.IsNullOrEmpty(_syncItemData._itemName))
			_itemObj.Init_itemObject();
    }

	// ITEM PICKED UP FROM COUNTED CLIENT...
    [ClientRpc]
    public void Rpc_NetItemObjectPickup(NetworkIdentity _netID)
    {
        // SET LOCAL PICKUP BOOL/TAG:
        GetComponent<BoxCollider>().enabled = false;
        _itemObj.Init_PickupItem(_netID);

        // SET COUNTED CLIENT STATUSENTITY AS TAGGED OBJECT...
        _taggedID = _netID;
    }
}
