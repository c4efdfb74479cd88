/*
 * Keeps the client-side item pickups that stand beside unowned networked drops.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static ItemPickup singleton;

    [Header("Local Item Objects")]
    public List<ItemObject> _localItemObjects = new List<ItemObject>();

    public void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Spawns a client-only pickup at the position under the parent and marks it local. It copies
    /// in the tagged identity, currency amount, timer flag and item data before tracking the pickup
    /// in the list.
    /// </summary>
    public void Client_AddToItemObjectList(ItemData _itemData, NetworkIdentity _taggedID, Vector3 _position, int _currencyAmount, Transform _parentTransform, bool _disableDestroyTimer)
    {
        ItemObject _itemObject = Instantiate(GameManager._current.Instantiate_ItemDropObject(true), _position, Quaternion.identity, _parentTransform).GetComponent<ItemObject>();
        _itemObject._local_taggedID = _taggedID;
        _itemObject._currencyDropAmount = _currencyAmount;
        _itemObject._dontDestroyOnTimer = _disableDestroyTimer;
        _itemObject._localPickup = true;
        _itemObject._local_itemData = _itemData;
        _localItemObjects.Add(_itemObject);
    }

    /// <summary>
    /// Takes the object's ItemObject out of the list before destroying it, so the list holds no
    /// destroyed entries.
    /// </summary>
    public void Return_ToPool(GameObject _itemObject)
    {
        _localItemObjects.Remove(_itemObject.GetComponent<ItemObject>());
        Destroy(_itemObject);
    }
}
