using UnityEngine;
using Mirror;

public class DungeonKey : NetworkBehaviour {
    public NetTrigger _interactTrigger;
    public PatternInstanceManager _dungeonInstance;

    [Header("Dungeon Key")]
    public GameObject _keyVisualMesh;
    public ParticleSystem _keyPickupEffect;

    [SyncVar(hook = nameof(OnPickupKey))]
    public bool _isPickedUp;

    #region - KEY ONCLICK FUNCTIONS - 

    //Execute Boss-Key PickUp Hookup, Called by syncvar upon initialization (or removal)
    public void OnPickupKey(bool _oldBool, bool _newBool) {
        if(_dungeonInstance.isServer) {
            _dungeonInstance._dungeonKeysAquired++;
        }

        //Turn visuals / particle systems off
        _keyVisualMesh.SetActive(false);

        ParticleSystem _keyParticle = GameObject.Instantiate(_keyPickupEffect, transform.position, Quaternion.identity);
        _keyParticle.Play();
        Destroy(_keyParticle.gameObject, 3f);
    }

    public void Awake() {
        ScriptableAudio.Init_NetAudio(_interactTrigger._activateTriggerAsrc, ScriptableAudio._current._pickUpNormal);
    }

    //Only Server executes this on match end or internal combat instance destruction
    [ServerCallback]
    public void Init_PickupKey() {
        //Initialize PickUp Boss Key Automatically, Hookup to the OnPickupKey() hook
        NetAudio_Subparams _netAsrcParams = ScriptableAudio._current.Get_NewAudioSubParams(0.3f, 1.1f, 0.8f, 1.4f);
        ScriptableAudio._current.Play_NetAudio(_interactTrigger._activateTriggerAsrc, _netAsrcParams, 0.4f);
        _isPickedUp = true;
    }
    #endregion
}
