/*
 * A pooled floating number that rises, sways and returns to the pool. Awake caches the scaler and
 * text from the number container; each OnEnable resets the timers and position so a reused
 * instance starts fresh. Update moves it up, rocks its container on a sine, and counts down a
 * display time and then a return time before deactivating it.
 */
using UnityEngine;
using TMPro;

public class FloatingValue : MonoBehaviour
{
    // value of float text.
    public int _value;

    public float _returnToPoolTime;
    public float _displayTimer;
    public float _floatTextGravity;

    [SerializeField] public float _returnToPoolTimeSet;
    [SerializeField] public float _displayTimerSet;
    public float _speedTimeSet;

    [Header("Transforms")]
    [SerializeField] public Transform _setNumberContainer;
    public Transform _setFollowObject;
    public LerpScale _lerpScaler;

    [Header("Speed Values")]
    public float _floatTextSpeed;
    public float _speedTime;

    [Header("Float Value Display")]
    public TextMeshPro _textMesh;
    public GameObject _floatValueBackdropObject;
    public TMP_ColorGradient[] _floatGradients; // differnt gradients for the text

    [Header("Sine Rotation")]
    [SerializeField] public float _sineRotationRadius;
    [SerializeField] public float _sineOriginRadius;
    [SerializeField] public float _sineRotationSpeed;
    public float _currentSineRotationSpeed;

    [Header("Audio")]
    [SerializeField] public AudioSource _aSrc_expPickup;



    // number dir
    public int _dirNum;
    [SerializeField] public float _upwardsSpeed;

    public bool _playExpGainSound;

    public void Awake()
    {
        // Both lookups target the child container, not this object; the text is found even while
        // inactive.
        _lerpScaler = _setNumberContainer.GetComponent<LerpScale>();
        _textMesh = _setNumberContainer.GetComponentInChildren<TextMeshPro>(true);
    }
    public void OnEnable()
    {
        Reset_FloatValueParams();
    }
    public void Reset_FloatValueParams()
    {
        _returnToPoolTime = _returnToPoolTimeSet;
        _displayTimer = _displayTimerSet;
        _currentSineRotationSpeed = _sineRotationSpeed;
        // Position is reset in local space, so the number starts at its parent's origin.
        transform.localPosition = Vector3.zero;
        _textMesh.gameObject.SetActive(true);
    }
    public void InstancePositionCooldown()
    {
        // Resets a counter shared through GameManager, not a field of this instance.
        GameManager._current._floatTextDirNum = 0;
    }

    public void Update()
    {
        Handle_FloatMovement();
        Handle_SineRotation();
        Handle_DisplayTimer();
    }
    public void Handle_FloatMovement()
    {
        // Rise speed is the product of both speed fields: 2 and 1.5 give 3 units per second.
        transform.localPosition += Vector3.up * (_upwardsSpeed * _floatTextSpeed * Time.deltaTime);
    }
    public void Handle_SineRotation()
    {
        // The container tilts about z around the origin angle: origin 0 and radius 10 swing it
        // between -10 and 10 degrees.
        _setNumberContainer.localRotation = Quaternion.Euler(0f, 0f, _sineOriginRadius + Mathf.Sin(Time.time * _currentSineRotationSpeed) * _sineRotationRadius);
    }
    public void Handle_DisplayTimer()
    {
        // shown for its display time, then gone after its return time
        if (_displayTimer > 0)
        {
            _displayTimer -= Time.deltaTime;
            return;
        }
        // The return countdown starts only after the display timer has run out.
        _returnToPoolTime -= Time.deltaTime;
        if (_returnToPoolTime <= 0)
            Handle_ReturnToPool();
    }
    public void Handle_ReturnToPool()
    {
        // Returning to the pool is deactivation, so OnEnable's reset runs on reuse.
        gameObject.SetActive(false);
    }
}
