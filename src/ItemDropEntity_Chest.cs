/*
 * A loot chest whose shown/hidden and open/closed states are Mirror SyncVars, with hooks that
 * switch colliders, sounds, effects and the animator. Appear_Chest shows it. Server_OpenChest
 * opens a shown, closed and ready chest and drops loot and coins for whoever last triggered its
 * NetTrigger. Update runs two timers: a ready countdown that re-enables interaction, and an open
 * timer that closes the chest once it passes _chestResetTimer.
 */
using UnityEngine;
using Mirror;

public class ItemDropEntity_Chest : ItemDropEntity {
    [Header("Chest Visuals / Colliders")]
    [SerializeField] public Animator _animator;
    [SerializeField] public AudioSource _chestOpenASrc;
    [SerializeField] public AudioSource _chestAppearASrc;
    [SerializeField] public ParticleSystem _chestOpenEffect;
    [SerializeField] public ParticleSystem _chestAppearEffect;
    [SerializeField] public GameObject _closedChestCollider;
    [SerializeField] public GameObject _openChestCollider;
    [SerializeField] public Collider _interactableCollider;
    [SerializeField] public LerpScale _visualScaler;

    [Header("Chest Parameters")]
    [SerializeField][Range(0f, 99.9f)] public float _chestResetTimer;
    /// <summary>
    /// The hidden state gates both opening and the ready countdown in Update.
    /// </summary>
    [SyncVar(hook = nameof(On_ChestHidden))] public bool _isChestHidden;
    [SyncVar(hook = nameof(On_ChestOpen))] public bool _isChestOpen;
    public float _currentResetTimer;
    public float _chestOpenToResetTimer;

    public void On_ChestHidden(bool _oldBool, bool _newBool) {
        //Turn visuals off
        if(_newBool == true) {
            _chestAppearASrc.enabled = false;
            _closedChestCollider.SetActive(false);
        } else {
            ScriptableAudio._current.Play_NewSpawnAudioClip(_chestAppearASrc, gameObject, 0.3f, 1.11f, 0.8f, 1.2f);
            _closedChestCollider.SetActive(true);
        }
    }

    public void On_ChestOpen(bool _oldBool, bool _newBool) {


        //Turn visuals off 
        if(_newBool == true) {
            _closedChestCollider.SetActive(false);
            _openChestCollider.SetActive(true);

            _chestOpenASrc.enabled = true;
            _chestAppearEffect.Play();
            _chestOpenEffect.Play();
        } else {
            _closedChestCollider.SetActive(true);
            _openChestCollider.SetActive(false);
        }
        // The animator follows _isChestOpen, and the scaler is enabled on each change; Update
        // disables it and resets the scale before closing.
        _animator.SetBool("chestOpened", _isChestOpen);
        _visualScaler.enabled = true;
    }

    protected override void OnValidate() { }



    [ServerCallback]
    public void Appear_Chest() {
        _isChestHidden = false;
    }

    // The chest's trigger, reached by the interact key: a shown, closed and ready chest opens and drops its loot for the opener.
    [ServerCallback]
    public void Server_OpenChest() {
        // Opening is refused while hidden, while already open, or before the reset countdown has
        // reached zero.
        if (_isChestHidden || _isChestOpen || _currentResetTimer > 0) return;
        _isChestOpen = true;
        // Both timers restart: the countdown runs down from _chestResetTimer and the open timer up
        // from zero.
        _currentResetTimer = _chestResetTimer;
        _chestOpenToResetTimer = 0f;
        _interactableCollider.enabled = false;
        // The opener is the last identity recorded by this object's NetTrigger. Client_DropItems
        // runs first and stores it in _dropTaggedID, which the coins then use too.
        NetworkIdentity _opener = GetComponent<NetTrigger>()._lastNetID;
        Client_DropItems(_opener);
        // Coins use the inspector rate with no bonus percentage.
        Client_DropCurrency(_currencyRate, 0f);
    }

    public void Update() {
        // Setting _disableDropTimers freezes both timers; an opened chest then stays open with its
        // collider off, since nothing here closes it or re-enables the collider.
        if(!_disableDropTimers) {
            //Don't allow timer to tick if Chest has not spawned in yet
            if(!_isChestHidden) {
                //Decrement Reset Timer until it reaches zero
                if(_currentResetTimer <= 0) {
                    _interactableCollider.enabled = true;
                } else {
                    _currentResetTimer -= Time.deltaTime;
                }
            }

            //If chest is opened, decrement timer to reset it after so many seconds have passed, no tick cost
            if(_isChestOpen) {
                // With a reset time of 5 seconds, the chest closes on the first frame the open
                // timer exceeds 5, close to when the countdown above re-enables its collider.
                if(_chestOpenToResetTimer > _chestResetTimer) {
                    _visualScaler.enabled = false;
                    transform.localScale = Vector3.one;

                    _isChestOpen = false;
                } else {
                    _chestOpenToResetTimer += Time.deltaTime;
                }
            }
        }
    }
}
