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

    }

    public void Handle_RecallPortal ()
    {

    }









    public void Init_PickupItem (NetworkIdentity _netID)
    {
       
    }
}
