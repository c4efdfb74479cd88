/*
 * A networked trigger volume that runs UnityEvents when players stand in it or interact with it,
 * or when server code switches it. Awake makes sure the trigger collider carries a
 * NetTriggerDetector pointing back here. On the server, OnTriggerStay either fires _OnTriggerEvent
 * after a short dwell or starts a coroutine that fires it after _resetTimer seconds. Either way
 * _timerBuffer latches, blocking further firing until Reset_TimerBuffer, or an exit with
 * _resetInvokeOnExit, clears it. _triggerBuffer serves both as the dwell clock and, at -1, as the
 * mark of a spent one-time trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class NetTrigger : NetworkBehaviour, IInteractable
{
    [Header("Trigger Events")]
    [SerializeField] private UnityEngine.Events.UnityEvent _OnTriggerEvent;
    [SerializeField] private UnityEngine.Events.UnityEvent _OffTriggerEvent;
    [Header("Trigger Runtime Conditions")]
    [SerializeField] private Collider _triggerCollider;
    [SerializeField]  [Range(0.01f, 1f)] private float _chanceForTrigger = 1f;
    /// <summary>
    /// The hook writes the received value back into this field on the side that gets the update.
    /// </summary>
    [SyncVar(hook = nameof(OnTriggerEnable))] private bool _triggerEnabled;
    [SyncVar] public bool _requireInteractionKey;
    [SerializeField] private bool _oneTimeOnly;
    [SerializeField] private bool _playerOnlyTrigger;
    [SyncVar] public bool _isTriggered;
    /// <summary>
    /// Counts seconds spent inside; a negative value stops it from counting.
    /// </summary>
    private float _triggerBuffer; // <-- If trigger is only meant to be enabled once, then once the buffer has been consumed... cancel out...
    [Space(10f)]
    [HideInInspector] public NetworkIdentity _lastNetID;
    private bool _wasInteractedWith;
    [Header("Trigger Deactive Conditions")]
    public GameObject _deactiveVisualContainer;
    public AudioSource _activateTriggerAsrc;
    public ParticleSystem _activateTriggerEffect;
    [SyncVar] public bool _deactivateTrigger;
    [Header("Message")]
    public TriggerMessage _triggerMessage;
    [Header("Trigger Timer")]
    [SerializeField] [Range(0, 250)] private int _resetTimer; // <-- When the trigger CanTrigger, this many seconds must pass, triggers are test in 1 second intervals.
    [SerializeField] [Range(0f, 5f)] private float _timeBeforeEventInvoke; // <-- Waits a few seconds before invoking the event.
    [SerializeField] private bool _resetInvokeOnExit; // <-- Resets the timeBeforeInvoke
    /// <summary>
    /// True once the event fired or its timer started; blocks further firing until cleared.
    /// </summary>
    private bool _timerBuffer; // <-- UNetting...
    [Header("Trigger Counter")]
    [SerializeField] private int _maxCounter;
    [SerializeField] private bool _resetCounterAtMax;
    /// <summary>
    /// Changed only by Add_Counter and the CurrentCounter setter.
    /// </summary>
    private int _currentCounter;
    [Header("Dungeon Key Trigger")]
    public bool _requireDungeonKey;

    public int CurrentCounter
    {
        get
        {
            return _currentCounter;
        }

        set
        {
            _currentCounter = value;
        }
    }

    /// <summary>
    /// Editor-side check: a single message with an empty message array only logs a warning.
    /// </summary>
    protected override void OnValidate() 
    {
        // If requestMessage is NOT none and triggerMessage is EMPTY, then request an init.
        if (!string.IsNullOrEmpty(_triggerMessage._singleMessage) && _triggerMessage._triggerMessageArray.Length == 0) 
        {
            Debug.LogWarning($"Missing: [ Generate Default Message ] for [ {name} ]");
        }
    }

    public void Awake() 
    {
        if (_triggerCollider == null) 
        {
            Debug.LogWarning($"Missing: (Collider) Component on GameObject: [ " + this.gameObject.name + " ].");
        }

        // Add in behavior when first entering the trigger and leaving it (display a message)
        if (_triggerCollider.gameObject.GetComponent<NetTriggerDetector>() == null)
        {
            // The detector is pointed back at this trigger whether it was just added or already
            // present, so one detector serves each collider object.
            _triggerCollider.gameObject.AddComponent<NetTriggerDetector>()._netTrigger = this;
        }
        else 
        {
            _triggerCollider.gameObject.GetComponent<NetTriggerDetector>()._netTrigger = this;
        }
    }

    public void Update() 
    {
        // Interaction sets this flag on the server; Update logs it once and clears it.
        if (_wasInteractedWith)
        {
            Debug.Log($"Interacted with trigger: [ {transform.name} ]");
            _wasInteractedWith = false;
        }
    }

    [ServerCallback]
    public void Init_PickupItem(NetworkIdentity _netID) 
    {
        if (_netID != null)
        {
            // Only objects carrying a Player component fire the trigger; anything else is ignored.
            if (_netID.gameObject.GetComponent<Player>() != null) 
            {
                _lastNetID = _netID;
                _wasInteractedWith = true;
                Init_OnTriggerEvent(); // <-- Begin triggerEvent
            }
        }
    }

    public void Init_OnTriggerEvent() 
    {
        _OnTriggerEvent.Invoke();
    }

    public void Init_OffTriggerEvent() 
    {
        _OffTriggerEvent.Invoke();
    }

    public void OnTriggerEnable(bool _oldBool, bool _newBool) 
    {
        _triggerEnabled = _newBool;
    }

    [ServerCallback]
    public void Init_EnableTrigger() 
    {
        _triggerEnabled = true;
        _triggerBuffer = 0f;
    }

    [ServerCallback]
    public void Init_DisableTrigger() 
    {
        // A one-time trigger is marked spent with -1, which OnTriggerStay never counts up from;
        // Init_EnableTrigger sets it back to 0.
        if (_oneTimeOnly)
            _triggerBuffer = -1f;

        _triggerEnabled = false;
    }

    [ServerCallback]
    public void Server_TriggerSwitch(bool _unlock, bool _on)
    {
        // Does nothing when _unlock is false; otherwise _isTriggered is set and the matching on or
        // off event runs.
        if (!_unlock)
            return;

        _isTriggered = _on;

        if (_on) Init_OnTriggerEvent();
        else Init_OffTriggerEvent();
    }

    public void Add_Counter()
    {
        // With reset on, a call at _maxCounter sets zero instead of counting, so a max of 3 gives
        // 1, 2, 3, 0. With reset off the counter stays at the max.
        if (_resetCounterAtMax)
        {
            if (_currentCounter < _maxCounter)
            {
                _currentCounter++;
                Debug.Log("Current Counter: " + _currentCounter);
            }
            else 
            {
                Debug.LogWarning("Max Counter Reached!, resetting...");
                _currentCounter = 0;
            }
        }
        else 
        {
            if (_currentCounter < _maxCounter)
            {
                _currentCounter++;
                Debug.Log("Current Counter: " + _currentCounter);
            }
        }
    }

    [ServerCallback]
    public void OnTriggerStay(Collider other) 
    {
        if (_playerOnlyTrigger && other.GetComponent<Player>() == null)
            return;

        // With no reset timer the event fires after dwelling longer than _timeBeforeEventInvoke,
        // but never sooner than 0.15 s: a setting of 0 fires after 0.15 s, a setting of 2 after 2
        // s.
        if (_resetTimer == 0)
        {
            if (_requireInteractionKey == false)
            {
                if (_triggerBuffer >= 0f)
                    _triggerBuffer += Time.deltaTime;

                if (_triggerBuffer > Mathf.Max(0.15f, _timeBeforeEventInvoke) && _triggerEnabled && _timerBuffer == false)
                {
                    // The dwell clock restarts and the latch is set, so staying inside does not
                    // fire again until the latch is cleared.
                    _triggerBuffer = 0f;
                    _OnTriggerEvent?.Invoke();
                    Debug.Log("On trigger");
                    _timerBuffer = true;
                }
            }
        }
        else if (_resetTimer > 0)
        {
            if (_playerOnlyTrigger)
            {
                var getPlayer = other.GetComponent<Player>();
                if (_timerBuffer == false && getPlayer == null)
                    return;
            }
            
            if (_requireInteractionKey == false)
            {
                // This path needs a non-zero _timeBeforeEventInvoke to start, yet waits
                // _resetTimer seconds rather than that value.
                if (_triggerEnabled && _timeBeforeEventInvoke > 0f && _timerBuffer == false)
                {
                    Debug.Log("On trigger");
                    _timerBuffer = true;
                    StartCoroutine(TriggerTimer(_resetTimer));
                    
                }
            }
        }
    }

    [ServerCallback]
    public void OnTriggerExit(Collider other) 
    {
        if (_playerOnlyTrigger && other.GetComponent<Player>() == null)
            return;

        // Leaving clears the latch and the dwell clock only when _resetInvokeOnExit is set; this
        // also lifts a one-time -1 mark.
        if (_resetInvokeOnExit) 
        {
            _timerBuffer = false;
            _triggerBuffer = 0f;
        }
    }

    [ServerCallback]
    public void Reset_TimerBuffer() 
    {
        _timerBuffer = false;
        _triggerBuffer = 0f;
    }

    [ServerCallback]
    public void Disable_Trigger() 
    {
        _deactivateTrigger = true;
    }

    [ServerCallback]
    IEnumerator TriggerTimer(int _timer) 
    {
        // Waits in one-second steps, so a _resetTimer of 5 gives about five seconds; the trigger's
        // state is not checked again before invoking.
        for (int i = 0; i < _timer; ++i)
            yield return new WaitForSeconds(1f);

        _triggerBuffer = 0f;
        _OnTriggerEvent?.Invoke();
        Debug.Log("Event Invoked");

        yield break;
    }

    [ServerCallback]
    public void Init_SendTriggerMessage() 
    {
        // Nothing is sent when the array is empty, even if a single message is set.
        if (_triggerMessage._triggerMessageArray.Length > 0)
        {
            var getPeers = NetworkServer.connections;
            
            var getPlayers = new List<Player>();
            {
                foreach (var _peer in getPeers)
                {
                    if (_peer.Value.identity == null) continue; // a peer whose player has not spawned yet has no one to tell
                    // Players are gathered from all server connections first; each one then gets
                    // every entry in array order.
                    getPlayers.Add(_peer.Value.identity.GetComponent<Player>());
                }
            }

            foreach (var p in getPlayers)
            {
                // An identity without a Player component adds null, which is skipped here.
                if (p != null)
                {
                    // Here is the hard-coded runtime that spits out the pickup message and range.
                    for (int i = 0; i < _triggerMessage._triggerMessageArray.Length; ++i)
                    {
                        var trigEntry = _triggerMessage._triggerMessageArray[i];

                        p._cB.Target_RecieveTriggerMessage(trigEntry);
                    }
                }
            }
        }
    }
}
