using UnityEngine;

using Mirror;

public class RecallPortal : MonoBehaviour, IInteractable
{
    [Header("Recall Portal")]
    public ScenePortalData _scenePortal;

    [SerializeField] public Collider _triggerCollider;                  //Arguement || DEF=NULL; Collider that determines if the player is within distance and commandable.
    [SerializeField] public ParticleSystem[] _portalParticleEffects;            //Arguement || DEF=NULL; Whenever the portal is commanded successfully apply the particle system.
    [SerializeField] public AudioSource[] _portalSounds;                    //Arguement || DEF=NULL; Source audio that plays whenever the portal is commanded. (May change later for different sound entries).

    public bool _isPortalOpen;                                          // (def=false) True whenever this meets the conditions for having an available portal. Else it is closed.
    public float _commandBuffer;                                            // (def=-1) Buffer that keeps the recall portal command to just one execution per request.










    public void Update ()
    {
        if (_commandBuffer > 0)
            _commandBuffer -= Time.deltaTime;

        Handle_RecallPortal();
    }

    // Open while the local player has a place to return to: its effects play and its sounds run.
    public void Handle_RecallPortal ()
    {
        _isPortalOpen = Player._mainPlayer != null && !string.IsNullOrEmpty(Player._mainPlayer._recalledSpawnPointTag);

        foreach (ParticleSystem _effect in _portalParticleEffects)
        {
            if (_isPortalOpen && !_effect.isPlaying)
                _effect.Play();
            else if (!_isPortalOpen && _effect.isPlaying)
                _effect.Stop();
        }
    }









    // The interact key at the portal: a player with a place to return to goes back there, and the portal closes for it.
    public void Init_PickupItem (NetworkIdentity _netID)
    {
        Player _player = _netID.GetComponent<Player>();
        if (_commandBuffer > 0 || string.IsNullOrEmpty(_player._recalledSpawnPointTag))
            return;

        _commandBuffer = 1f;
        _player.Cmd_ReturnToRecalledInstance();
        _player._recalledSpawnPointTag = "";

        foreach (AudioSource _sound in _portalSounds)
            _sound.Play();
    }
}
