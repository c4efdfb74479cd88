/*
 * Drives a friendly NPC: each frame it ticks the shop restock clock, walks its waypoint route,
 * turns toward the player it is interacting with, and keeps the name tag text equal to _npcName.
 * Restocking happens on the server. When the countdown reaches zero, Init_ShopkeepListing clears
 * the synced buyback list and rebuilds _vendorItems from the ScriptableShopkeep tables, and
 * Init_ShopResetTimer then restarts the countdown. Navigation also runs only on the server, moving
 * the transform straight toward each waypoint in order and waiting at each one for its buffer
 * time. Animations go through Local_CrossFade_Anim locally, or through Rpc_CrossFade_Anim to reach
 * clients.
 */
using System.Collections;
using UnityEngine;
using Mirror;

public class NetNPC : NetworkBehaviour
{
    [SerializeField] private MapInstance _setMapInstance;
    [Header("Friendly NPC Behavior")]
    [SerializeField] public string _npcName;
    [SerializeField] private NameTagElement _nameTagElement;
    [Space(10f)]
    [SerializeField] private DynamicBone[] _jiggleBones;
    [HideInInspector] public Animator _animator;
    [HideInInspector] public string _lastAnimName;

    [Header("Navigation")]
    [SerializeField] private float _moveSpeed;
    [SerializeField] public bool _stopNavigation;
    [SerializeField] private FriendlyNPCNavigationPoint[] _navigationWaypoints;
    [SerializeField] public bool _hasNavigation;
    /// <summary>
    /// Index into _navigationWaypoints; it only grows, and arriving at the last entry switches
    /// _hasNavigation off.
    /// </summary>
    [SyncVar] private int _currentWaypoint;
    [SyncVar] private bool _isMoving;
    /// <summary>
    /// Seconds still to wait at the current waypoint before walking on.
    /// </summary>
    private float _bufferBetweenPoints;

    [Header("Peer Interaction")]
    [HideInInspector] public Player _localPlayerInteraction; // <-- Nonsynced interaction peer
    /// <summary>
    /// When set and _lookAtInteractedPeer is on, Handle_LookAtPeers turns the NPC toward this
    /// player.
    /// </summary>
    [SyncVar] private Player _netSyncPlayerInteraction; // <-- Network Syncrhonized interaction peers
    [SerializeField] private bool _lookAtInteractedPeer;

    [Header("Shopkeep Parameters")]
    [SyncVar] private int _shopkeepResetTimer;
    [SerializeField] private int _setShopKeepResetTimer;
    [SerializeField] private float _setShopKeepResetBuffer;
    [SerializeField] public ScriptableShopkeep _scriptShopkeep;
    [Space(10f)]
    private int _gearItems;
    private int _consumableItems;
    private int _tradeItems;
    private int _buybackItems;
    private float _shopkeepResetTimerBuffer;
    private bool _initShopReset;
    private bool _initShopkeepListing;
    public readonly SyncDictionary<string, ShopkeepItemStruct> _syncBuybackItems = new SyncDictionary<string, ShopkeepItemStruct>(); // <-- Store all items locally and serverSide.
    
    public readonly System.Collections.Generic.Dictionary<string, ShopkeepItemStruct> _vendorItems = new System.Collections.Generic.Dictionary<string, ShopkeepItemStruct>(); // <-- Items that can be purchased from the vendor.

    /// <summary>
    /// Seconds until the next LookAt; refilled with a noise-based wait after each turn.
    /// </summary>
    private float _peerLookBuffer;

    public void Start() 
    {
        _animator = GetComponent<Animator>(); 
        // Start reads the first waypoint's wait, so _navigationWaypoints needs at least one entry
        // whenever _hasNavigation is set.
        _bufferBetweenPoints = _hasNavigation ? _navigationWaypoints[_currentWaypoint]._bufferTime : 0f;
    }

    public void Update()
    {
        Handle_ShopkeepRuntime();
        Handle_Navigation();
        Handle_LookAtPeers();

        if (_nameTagElement._nicknameText != null && _nameTagElement._nicknameText.text != _npcName)
            _nameTagElement._nicknameText.text = _npcName;
    }

    public void Handle_LookAtPeers()
    {
        if (_lookAtInteractedPeer && _netSyncPlayerInteraction != null)
        {
            // The position test below is exact on all three axes, so only a position of exactly
            // zero switches to the local player's transform, and only when one is set.
            var lookTarget = _netSyncPlayerInteraction.transform.position; 
            { 
                // If 0,0,0 then the Player Entity does NOT exist yet, so look at client controller position instead
                if (lookTarget.x == 0f && lookTarget.y == 0f && lookTarget.z == 0f)
                {
                    if (_localPlayerInteraction != null)
                        lookTarget = _localPlayerInteraction.transform.position;
                }
            }

            if (_peerLookBuffer <= 0f) 
            {
                // Perlin Noise for creature "Tells"
                var pNoise = Mathf.PerlinNoise(Time.deltaTime, Time.deltaTime);
            
                // PerlinNoise gives roughly 0 to 1, scaled here to a whole number up to about 150.
                // Multiplied by deltaTime, that is about that many frames at the current rate: 60
                // at 0.016 s per frame is 0.96 s.
                var pValue = Mathf.FloorToInt(pNoise * 150f);
                _peerLookBuffer = pValue * Time.deltaTime;

                // LookAt turns the whole transform, so the NPC also pitches when the player stands
                // higher or lower.
                transform.LookAt(lookTarget);
            }
            else 
            {
                // The buffer only shrinks while positive; once it reaches zero or below, the next
                // frame turns again.
                _peerLookBuffer -= _peerLookBuffer > 0f ? Time.deltaTime : 0f;
            }
        }
    }

    public void Init_ShopResetTimer() 
    {
        if (isServer)
        {
            // Works as a toggle: an expired timer is refilled from the configured values, a
            // running one is zeroed along with its buffer, and _initShopReset flips either way.
            if (_shopkeepResetTimer == 0)
            {
                _shopkeepResetTimer = _setShopKeepResetTimer;
                _shopkeepResetTimerBuffer = _setShopKeepResetBuffer;
            }
            else 
            {
                _shopkeepResetTimer = 0;
                _shopkeepResetTimerBuffer = 0;
            } 

            _initShopReset = !_initShopReset;    
        }
    }

    public void OnShopkeepBuybackUpdated(SyncDictionary<string, ShopkeepItemStruct>.Operation _op, string _key, ShopkeepItemStruct _shopStruct) 
    {
        switch(_op)
        {
            case SyncDictionary<string, ShopkeepItemStruct>.Operation.OP_CLEAR :
            break;
        }
    }

    public void Init_DelayedRefreshListing() 
    {
        StartCoroutine(Reset_ListingAfterClear());
    }

    IEnumerator Reset_ListingAfterClear() 
    {
        yield return null;
    }

    public void Handle_ShopkeepRuntime()
    {
        // The buffer counts real seconds, and each time it runs out the restock timer drops by
        // one: a timer of 10 with a 1 s buffer restocks about every 10 s.
        if (_shopkeepResetTimerBuffer > 0f)
            _shopkeepResetTimerBuffer -= Time.deltaTime;
        else 
        {
            if (_shopkeepResetTimer > 0)
                _shopkeepResetTimer--;

            // the shop is stocked afresh each time its timer runs out, and the timer starts again
            if (_shopkeepResetTimer == 0 && isServer && _scriptShopkeep != null)
            {
                // Restocking runs first, then Init_ShopResetTimer sees the zero timer and refills
                // it. Because the buffer starts at zero, this also happens on the first server
                // frame that finds the timer at zero.
                Init_ShopkeepListing(_scriptShopkeep);
                Init_ShopResetTimer();
            }

            // The buffer is refilled on every expiry, whether or not a restock happened.
            _shopkeepResetTimerBuffer = _setShopKeepResetBuffer;
        }
    }

    public void Init_ShopkeepListing(ScriptableShopkeep _scriptShopkeep)
    {
        if (isServer)
        {
            _syncBuybackItems.Clear(); // Clear Buyback List
                            
            // Wait 1 frame so that listing initialization will NOT fail and wipe the buyback list
            Init_DelayedRefreshListing();

            // _vendorItems is a plain Dictionary, not a SyncDictionary, and is rebuilt only here.
            _vendorItems.Clear(); // Clear Item Listings

            // The category counts restart at zero and are rebuilt by the loop below; _buybackItems
            // is only reset here.
            _gearItems = 0;
            _consumableItems = 0;
            _tradeItems = 0;
            _buybackItems = 0;

            foreach (ShopkeepItemTable _table in _scriptShopkeep._shopkeepItemTables)
            {
                foreach (ShopkeepItem _shopItem in _table._shopkeepItems)
                {
                    ScriptableItem _item = _shopItem._scriptItem;
                    // Entries are keyed by item name, so a later entry with the same name replaces
                    // the earlier one while its category is still counted again. A missing stat
                    // modifier gives an empty tag, and ItemData holds one unit capped at the
                    // item's stack size.
                    _vendorItems[_item._itemName] = new ShopkeepItemStruct { _itemName = _item._itemName, _stockQuantity = _shopItem._initialStock,
                        _isInfiniteStock = _shopItem._isInfiniteStock, _removeAtEmptyStock = _shopItem._removeAtEmptyStock,
                        _equipModifierTag = _shopItem._setStatModifier != null ? _shopItem._setStatModifier._modifierTag : "",
                        _itemData = new ItemData { _itemName = _item._itemName, _quantity = 1, _maxQuantity = _item._maxStackAmount },
                        _isGambleItem = _shopItem._isGambleSlot, _gambleValue = _shopItem._gambleValue };
                    // Anything that is neither GEAR nor CONSUMABLE counts as a trade item.
                    if (_item._itemType == ItemType.GEAR) _gearItems++;
                    else if (_item._itemType == ItemType.CONSUMABLE) _consumableItems++;
                    else _tradeItems++;
                }
            }

            // Flips each time a listing is built.
            if (isServer)
                _initShopkeepListing = !_initShopkeepListing;
        }
    }

    public void Local_CrossFade_Anim(string _animName, float _smoothTime, int _layer) 
    {
        _animator.CrossFade(_animName, _smoothTime, _layer);
    }

    [ClientRpc]
    public void Rpc_CrossFade_Anim(string _animName, float _smoothTime, int _layer) 
    {
        // Each client receiving the call runs the same cross-fade on its own animator.
        Local_CrossFade_Anim(_animName, _smoothTime, _layer);
    }

    public void Facilitate_NPCEvent(string _animName, string _achievementTag)
    {
        // Plays the animation on clients over 0.1 s on layer 0, then earns the achievement named
        // by _achievementTag on the machine that calls this.
        Rpc_CrossFade_Anim(_animName, 0.1f, 0);
        SteamAchievementManager.current.Init_EarnAchievement(_achievementTag);
    }

    /// <summary>
    /// ServerCallback makes this return at once where the server is not active, so waypoint walking
    /// and its animation changes happen only on the server instance.
    /// </summary>
    [ServerCallback]
    public void Handle_Navigation()
    {
        if (_stopNavigation)
            return;
        
        if (_hasNavigation)
        {
            // The name tag is hidden while walking and shown again on the first idle frame past
            // waypoint zero.
            if (_isMoving == false && _currentWaypoint > 0 && !_nameTagElement._nicknameText.gameObject.activeInHierarchy) 
            {
                _nameTagElement._nicknameText.gameObject.SetActive(true);
            }

            if (_currentWaypoint < _navigationWaypoints.Length)
            {
                FriendlyNPCNavigationPoint waypointRequested = _navigationWaypoints[_currentWaypoint];

                if (_isMoving == false) // If not currently moving...
                {
                    // When the wait ends the NPC cross-fades to _lastAnimName, which is
                    // IdleCharacter after any frame spent waiting, and starts moving.
                    if (_bufferBetweenPoints <= 0f)
                    {
                        Local_CrossFade_Anim(_lastAnimName, 0.5f, 0);

                        _isMoving = true;
                    }
                    else 
                    {
                        _bufferBetweenPoints -= Time.deltaTime;
                        _lastAnimName = "IdleCharacter";
                    }
                }

                if (_isMoving)
                {
                    // sqrMagnitude is compared directly with _distanceToStop, so that value acts
                    // as a squared distance: 4 stops the NPC within 2 units.
                    float distanceFromWaypoint = (transform.position - waypointRequested._waypoint.position).sqrMagnitude;

                    if (distanceFromWaypoint <= _navigationWaypoints[_currentWaypoint]._distanceToStop)
                    {
                        // Arriving loads the next waypoint and its wait; arriving at the last one
                        // ends navigation.
                        if (_currentWaypoint + 1 < _navigationWaypoints.Length)
                        {
                            _currentWaypoint++;
                            _bufferBetweenPoints = _navigationWaypoints[_currentWaypoint]._bufferTime;

                            Local_CrossFade_Anim("IdleCharacter", 0.5f, 0);
                        }
                        else 
                        {
                            _hasNavigation = false;
                        }

                        _isMoving = false;
                        return;
                    }
                    else 
                    {
                        if (_bufferBetweenPoints <= 0f)
                        {
                            var myDirection = (waypointRequested._waypoint.position - transform.position).normalized;

                            // Moves _moveSpeed units per second in a straight line; the step is
                            // not limited to the distance left.
                            transform.position += myDirection * Time.deltaTime * _moveSpeed;
                            _lastAnimName = "Walking_Creature";

                            // The look target keeps the NPC's own height, so it turns only around
                            // the vertical axis.
                            Vector3 targetPosition = new Vector3(waypointRequested._waypoint.position.x, transform.position.y, waypointRequested._waypoint.position.z) ;
                            transform.LookAt(targetPosition);
                            _nameTagElement._nicknameText.gameObject.SetActive(false);
                        }
                        else 
                        {
                            Local_CrossFade_Anim("IdleCharacter", 0.5f, 0);
                        }
                    }
                }
            }
        }
    }
}
