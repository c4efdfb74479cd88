using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using System;

public class ItemObject : MonoBehaviour, IInteractable {
    public Net_ItemObject _netItemObj;
    public ItemObjectVisual _itemObjVisual;
    
    [Header("Item Object General Parameters")]
    public NetworkIdentity _local_taggedID;
    public NetworkIdentity _currency_taggedID;
    [Space]
    public Transform _pickupDestination;
    public Collider _interactableCollider;
    public CapsuleCollider _physicsCollider;
    public bool _canPickUp;
    public bool _isPickedUp;
    public bool _localPickup;    

    [Header("Item Data")]
    public ScriptableItem _foundItem;
    public ItemData _local_itemData;
    public int _currencyDropAmount;

    [Header("Item Object Physics")]
    public Rigidbody _rb;
    [SerializeField] public float _gravityMultiplier;
    [SerializeField] public float _jumpForceAtSpawn;
    public bool _canCheckGround;

    [Header("Item Object Timers")]
    [SerializeField] public float _tagResetTimer;
    public float _currentTagResetTimer;
    [SerializeField] public float _destroyObjectTimer;
    public bool _dontDestroyOnTimer;
    public float _currentDestroyObjectTimer;
    public bool _beginDestroy;
    public bool _initUnspawn;

    #region Initialize Variables for ItemObject and its Monobehaviour
    public void Awake() {
        _currentTagResetTimer = _tagResetTimer;
        _currentDestroyObjectTimer = _destroyObjectTimer;
        
        _canPickUp = false;
        _isPickedUp = false;

        _canCheckGround = false;

        _interactableCollider = GetComponent<Collider>();

        _rb = GetComponentInChildren<Rigidbody>();
        _rb.useGravity = false;

        _physicsCollider = GetComponentInChildren<CapsuleCollider>();
        
    }

    public void OnEnable() {
        _itemObjVisual._visualRootObject.SetActive(!_itemObjVisual._visualRootObject.activeInHierarchy);

        //Local only call that activates this script after checking our ItemObject reference
        GameManager._current.Activate_ItemObjectScripts(this, null);
        
        //Free the ItemObject by removing its PickUp Tag
        Mirror.NetworkIdentity taggedID = gameObject.GetComponent<Mirror.NetworkIdentity>();
        PlayerInventory player = NetworkClient.localPlayer.GetComponent<PlayerInventory>();
        player.Handle_RemoveClaimItemTag(taggedID);

        //Add accompanying delay to the destroyTimer to allow our billboard to spin in the air
        _currentDestroyObjectTimer = _destroyObjectTimer * 2f;
    }

    public void Client_SetLocalItemData(ItemData _setItemData) {
        //Set Local Serialized Value before ItemObject is initialized
        _local_itemData = _setItemData;

        //Set ItemID / StackCount values from ScriptableLootTable's randomized value
        _netItemObj._syncItemData._itemName = _setItemData._itemName;
        _netItemObj._syncItemData._quantity = _setItemData._quantity;
        _netItemObj._syncItemData._modifierTag = _setItemData._modifierTag;

        //Hookup the item's NetItemData from the given local item ref
        _foundItem = GameManager._current.LocateItem(_setItemData._itemName);

        _netItemObj._itemType = (int)_foundItem._itemType;
        switch(_netItemObj._itemType) {
            case 0:
                _netItemObj._equipItem = _foundItem as ScriptableEquipment;
                break;
            case 1: case 2:
                break;
            default: return;
        }
    }

    public void Init_itemObject() {
        //Uses the local value of _foundItem as a substitute to match the Net object's ItemID before hookup to _foundItem
        _foundItem = GameManager._current.LocateItem(_netItemObj._syncItemData._itemName);
        if(_foundItem == null) {
            Debug.Log("_foundItem does not exist for the given _itemID: " + _netItemObj._syncItemData._itemName);
            return;
        }

        _netItemObj._itemType = (int)_foundItem._itemType;
        switch(_netItemObj._itemType) {
            case 0:
                _netItemObj._equipItem = _foundItem as ScriptableEquipment;

                if(_netItemObj._equipItem == null) {
                    Debug.Log("_equipItem does not exist for the given _itemID");
                }
                break;
            case 1: case 2:
                break;
            default: return;
        }
    }

    public void Update() {
        //Check for _itemObject despawn timer before handling destroy mechanic
        if(_beginDestroy) {
            if(_currentDestroyObjectTimer <= 0) {
                _initUnspawn = true;

                _beginDestroy = false;
            } else {
                //Decrement _currentObjectTimer once we check that we're past the pickup timer
                if(_currentTagResetTimer <= 0) {
                    _currentDestroyObjectTimer -= Time.deltaTime;
                }
            }
        } else {
            if(_localPickup) {
                _beginDestroy = true;
            }
        }

        if(_initUnspawn) {
            _initUnspawn = false;
            UnspawnObject();
        }
    }

    public void UnspawnObject() {
        PlayerInventory player = NetworkClient.localPlayer.GetComponent<PlayerInventory>();
        player.Handle_RemoveClaimItemTag(_local_taggedID);

        StartCoroutine(Init_UnspawnObject());
    }

    public IEnumerator Init_UnspawnObject() {
        while(true) {
            yield return null;
            
            //Final step to handle Unspawning the ItemObject, returning it to the ItemObjectPool
            ItemPickup.singleton.Return_ToPool(gameObject);

            ScriptableAudio._current.Init_NewGlobalAudioClip(ScriptableAudio._current._uiCursor_Grab["NPCTalk"], 0.1f);
            yield break;
        }
    }

    #endregion
    #region Item Pickup and Follow Callback
    public void Init_PickupItem(Mirror.NetworkIdentity _netId) {
        //Parent player transform
        Init_ItemObjectPickup(_netId.gameObject.transform.GetChild(1));

        GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    public void Reset_LocalItemPickup() {
        _localPickup = false;
    }
    #endregion
    #region Item Physics and Pickup Mechanics / Follow player
    public void FixedUpdate() {
        //When the Item Object hits Land, its velocity is zeroed to prevent bouncing
        if(_canCheckGround) {
            Handle_CheckItemObjectCollider();
        }

        //Enable / Disable PickUp Base upon reaching tag Tick
        Handle_ItemObjectTimer();

        if(_isPickedUp) {
            Init_FollowPlayerOnPickup();
        }
    }

    public void Enable_GroundCheckToVelocityZero() {
        _canCheckGround = true;
    }

    public void Handle_CheckItemObjectCollider() {
        Debug.DrawRay(_physicsCollider.bounds.center - new Vector3(0, _physicsCollider.bounds.extents.y + 0.5f, 0), Vector3.down);

        if(Physics.Raycast(_physicsCollider.bounds.center, Vector3.down, out RaycastHit hit, _physicsCollider.bounds.extents.y + 0.5f)) {
            _rb.velocity = Vector3.zero;
            _canCheckGround = false;
        }
    }

    public void Handle_ItemObjectTimer() {
        //Allow the ItemObject to be interactable once _currentObjectTimer ticks down to below 0
        if(!_canPickUp && !_isPickedUp) {
            if(_currentTagResetTimer <= 0) {
                _interactableCollider.enabled = true;
                _canPickUp = true;

            } else {
                //Decrement _currentObjectTimer once we check that we're past the pickup timer
                _currentTagResetTimer -= Time.deltaTime;
            }
        }
    }

    public void Init_ItemObjectPickup(Transform _parentTransform) {
        GetComponent<Collider>().enabled = false;
        
        _pickupDestination = _parentTransform;
        _isPickedUp = true;
    }

    public void Init_FollowPlayerOnPickup() {
        float _moveSpeed = 20f;
        Vector3 _playerVec = _pickupDestination.position;

        if(_canPickUp) {
            Vector3 _itemVec = transform.position;

            //Move the self object towards the player
            Vector3 _moveVec = Vector3.Scale((_itemVec - _playerVec), new Vector3(0.5f, 5f, 0.5f));

            transform.position = Vector3.MoveTowards(_itemVec, _itemVec - _moveVec, _moveSpeed * Time.deltaTime);

            if(Vector3.Distance(_itemVec, _playerVec) < 0.1f) {
                transform.position -= _playerVec;
                Destroy(gameObject);
            }
        }
    }
    #endregion
}
