/*
 * Keeps the player's audio sources in line with the global listener volume every frame, and plays
 * footstep, dash, attack and equip sounds when other player code asks. Start fills an array with
 * every child AudioSource, and Update walks that array. The local player hears its sources as flat
 * 2D sound and other players hear them placed in the world. Footstep and jump sources use the
 * synced _voicePitch for remote players and pitch 1 for the local one.
 */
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

    /// <summary>
    /// Filled once in Start by ReCache_AudioSources; a source added under this object later gets no
    /// volume or blend handling until that method is called again.
    /// </summary>
    public AudioSource[] _cachedAudioSources;

    // Component References
    public Player _player;

    public void Awake()
    {
        _player = GetComponent<Player>();
    }
    public void Start()
    {
        ReCache_AudioSources();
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
            // A listener volume of exactly zero disables each cached source rather than only
            // silencing it.
            _cachedAudioSources[i].enabled = (AudioListener.volume != 0) ? true : false;
            _cachedAudioSources[i].volume = AudioListener.volume;

            // While movement control is locked, each source keeps the spatial blend it already
            // had.
            if (!_player._pMove._lockControl)
            {
                if ( _player.isLocalPlayer)
                    _cachedAudioSources[i].spatialBlend = 0f;
                else
                    _cachedAudioSources[i].spatialBlend = 1f;
            }
        }

        // Handle Pitch
        float pitchVal = (_player.isLocalPlayer)
            ? 1f
            : _voicePitch;

        _aSrcFootstep.pitch = pitchVal;
        _aSrcJump.pitch = pitchVal;
    }

    public enum WeaponAtkType : byte
    {
        NORMAL,
        CHARGED
    }

    public void Cmd_PlaySound(string _soundName, SoundType _soundType)
    {
        if (_soundName == "FootStep")
        {
            // The isPlaying check lets a step finish before the next one starts, and the Length
            // check keeps Random.Range off an empty array.
            if (!_aSrcFootstep.isPlaying && _footstepSounds.Length > 0)
            {
                // The int overload of Random.Range excludes its upper bound, so with 4 clips the
                // index is 0 to 3.
                _aSrcFootstep.clip = _footstepSounds[Random.Range(0, _footstepSounds.Length)];
                _aSrcFootstep.Play();
            }
        }
        else if (_soundName == "DashDodge")
        {
            _aSrcGeneral.Play();
        }
    }

    public void Handle_AtkSfx(int _atkType)
    {
        _aSrcCombat.Play();
    }

    public void Handle_EquipSfx(bool _isEquip, bool _isWeapon, bool _isAltWeapon)
    {
        // PlayOneShot lets this clip overlap whatever the general source is already playing,
        // without replacing its assigned clip.
        _aSrcGeneral.PlayOneShot(_isEquip ? _equipSound : _unEquipSound);
    }

    public void ReCache_AudioSources()
    {
        _cachedAudioSources = GetComponentsInChildren<AudioSource>();
    }
}
