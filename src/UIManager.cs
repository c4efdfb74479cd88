/*
 * Scene-wide UI holder: the last instance to wake becomes _current, and Update picks up the main
 * player once one exists.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager _current;

    [Header("UI Manager")]
    public Player _localPlayer;
    public Sprite[] _itemCell_equipSlotIcons;

    [Header("Audio")]
    public AudioSource[] _uiAudioSources;

    public void Awake()
    {
        _current = this;
    }

    public void Update()
    {
        if (_localPlayer == null) _localPlayer = Player._mainPlayer;
    }

    public void AudioManager_PlayAudioSource(int _index)
    {
        // An index at or past the array's end is ignored; a negative index still throws.
        if (_index < _uiAudioSources.Length) _uiAudioSources[_index].Play();
    }
}
