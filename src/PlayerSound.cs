using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;
using NeoFPS.Stats;

public class PlayerSound : NetworkBehaviour {

    [Header("General Audio")]
    public AudioSource _aSrcGeneral;
    public AudioSource _aSrcJump;
    public AudioSource _aSrcCombat;

    [Space]
    public AudioClip _teleport;
    public AudioClip _warp;
    public AudioClip _attributeGlyph;
    public AudioClip _equipSound;
    public AudioClip _unEquipSound;
    public AudioClip _purchaseItemSound;
    public AudioClip _pickupKeySound;
    public AudioClip[] _generalSounds;

    [Header("Footstep Audio")]
    public AudioSource _aSrcFootstep;
    public AudioClip _waterWalkStep;
    public AudioClip[] _footstepSounds;
    public AudioClip[] _landSounds;

    [Header("Water Enter/Exit Audio")]
    public AudioClip _waterEnter;
    public AudioClip _waterExit;

    [Header("Combat Audio")]
    public AudioClip _airAttackInitSound;
    public AudioClip _weaponQuickSwitchSfx;
    public AudioClip _knockbackSlapSfx;

    public AudioClip _lowHealthPulseSfx;
    public AudioClip _lowHealthWarning;

    public AudioClip _pvpFlagSound;
    public AudioClip _pvpOffSound;

    [Header("Targeting Audio")]
    public AudioSource _aSrcTargeting;
    public AudioClip _lockonSound;
    public AudioClip _lockoutSound;

    [Header("Character Voice Audio")]
    [SyncVar] public float _voicePitch;

    [Header("Lexicon Audio")]
    public AudioSource _aSrcLexicon;
    public AudioClip _lexiconBell;
    public AudioClip _lexiconOpen;
    public AudioClip _lexiconClose;

    [Header("Interaction Audio")]
    public AudioSource _aSrcItemPickup;
    public AudioSource _aSrcInteractBlip;
    public AudioClip _portalInteract;

    [Header("Quest Audio")]
    public AudioClip _questAcceptSfx;
    public AudioClip _questTurnInSfx;
    public AudioClip _questAbandonSfx;
	public AudioClip _questProgressTick;
	public AudioClip _questProgressComplete;

    [Header("Dynamic UI")]
    public AudioSource _aSrcPlayerUI;

    public AudioSource[] _cachedAudioSources;

    // Component References
    public Player _player;

    public void Awake()
    {
        _player = GetComponent<Player>();
    }
    public void Start()
    {

    }

    public void Update()
    {
        Handle_AudioSourceCheck();
    }

    public void Handle_AudioSourceCheck()
    {
        // Handle Volume
        for (int i = 0; i < _cachedAudioSources.Length; i++)
        {
            _cachedAudioSources[i].enabled = (AudioListener.volume != 0) ? true : false;
            _cachedAudioSources[i].volume = AudioListener.volume;

            if (_player._pMove._allowWalk)
            {
                if ( _player.direct == Player.playerDirect.Local)
                    _cachedAudioSources[i].spatialBlend = 0f;
                else
                    _cachedAudioSources[i].spatialBlend = 1f;
            }
        }

        // Handle Pitch
        float pitchVal = (_player.direct == Player.playerDirect.Local)
            ? 1f
            : _voicePitch;

        _aSrcFootstep.pitch = pitchVal;
        _aSrcJump.pitch = pitchVal;
    }

    public void ReCache_AudioSources()
    {
        _cachedAudioSources = GetComponentsInChildren<AudioSource>();
    }
}
