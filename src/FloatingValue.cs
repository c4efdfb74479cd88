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

    }
    public void OnEnable()
    {
        
    }
    public void Reset_FloatValueParams()
    {

    }
    public void InstancePositionCooldown()
    {
        GameManager._current._floatTextDirNum = 0;
    }

    public void Update()
    {

    }
    public void Handle_FloatMovement()
    {

    }
    public void Handle_SineRotation()
    {

    }
    public void Handle_DisplayTimer()
    {

    }
    public void Handle_ReturnToPool()
    {

    }
}
