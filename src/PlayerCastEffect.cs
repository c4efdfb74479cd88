/*
 * Shows a player's spell charge and cast visuals and sounds from a child of the Player it caches
 * in Awake. Init_CasterEffect starts the charge effect; Play_InterruptEffect or Stop_ChannelEffect
 * end it, and Play_CastEffect restarts the cast sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Mirror;

public class PlayerCastEffect : MonoBehaviour
{
    public Player _player;
    public ScriptableSkill _currentSkill;

    [Header("Spell Charging")]
    [SerializeField] public Light _groundGlyphObject;
    [SerializeField] public ParticleSystem _interruptCastEffect;
    [SerializeField] public AudioSource _chargeAsrc;

    public GameObject _leftSpellCharge;
    public GameObject _rightSpellCharge;

    public bool _fadeChannelASrc;
    public bool _isOff = true;

    [Header("Spell Casting")]
    [SerializeField] public AudioSource _castAsrc;
    [SerializeField] public AudioSource _castInterruptAsrc;

    public GameObject _leftSpellCast;
    public GameObject _rightSpellCast;

    public void Awake()
    {
        // Searches upward, so this component must sit on or under the Player object.
        _player = transform.GetComponentInParent<Player>();
    }

    public void Start()
    {
        
    }

    public void Update()
    {
        Handle_CastEffectConditions();
    }

    public void Handle_CastEffectConditions()
    {

    }

    public void Init_CasterEffect(ScriptableSkill _skill)
    {
        _currentSkill = _skill;
        Play_ChannelEffect(_skill);
    }

    public void Play_InterruptEffect()
    {
        _interruptCastEffect.Play();
        _castInterruptAsrc.Play();
        _isOff = true;

        Stop_ChannelEffect();
    }

    public void Play_ChannelEffect(ScriptableSkill _skill)
    {
        // A null skill is only logged; the charge effect still plays.
        if (_skill == null)
        {
            Debug.Log("Error");
        }

        // Only the left charge object is shown; the right one is switched off every time.
        _leftSpellCharge.SetActive(true);
        _rightSpellCharge.SetActive(false);

        _chargeAsrc.transform.position = _leftSpellCharge.transform.position;
        
        // activeInHierarchy stays false under an inactive parent, and then nothing plays and
        // _isOff is left as it was.
        if (_leftSpellCharge.activeInHierarchy == true || _rightSpellCharge.activeInHierarchy == true)
        {
            _isOff = false;

            // Restarts only when the sound is stopped or at its start, so repeated calls during a
            // charge don't cut it off.
            if(_chargeAsrc.time <= 0f || _chargeAsrc.isPlaying == false)
            {
                _chargeAsrc.Play();
            }
        }
    }

    public void Stop_ChannelEffect()
    {
        if (_leftSpellCharge.activeInHierarchy == true || _rightSpellCharge.activeInHierarchy == true)
        {
            _leftSpellCharge.SetActive(false);
            _rightSpellCharge.SetActive(false);

            // The fade flag and off state are set only if a charge object was visible.
            _fadeChannelASrc = true;
            _isOff = true;
        }
    }

    public void Play_CastEffect()
    {
        // Runs when either cast object is assigned; Stop then Play restarts the clip from the
        // beginning.
        if(_leftSpellCast || _rightSpellCast)
        {
            _castAsrc.Stop();
            _castAsrc.Play();
        }
    }
    

}
