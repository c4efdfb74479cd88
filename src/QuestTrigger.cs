using UnityEngine;
using TMPro;

using Mirror;

// ----------------------------------------------------------------------------------
// [System : Quest Trigger]
// - Triggers player quest parameters at certain conditions.
// ----------------------------------------------------------------------------------


public class QuestTrigger : NetworkBehaviour, IInteractable
{
    // --- Map Instance ---
    public MapInstance _mapInstance;

    [Header("Quest Trigger")]
    // --- Scriptable Quest ---
                                                public ScriptableQuest _scriptQuest;        // Quest that will be activated on trigger enter.
    [SerializeField]                            public string _questTriggerTag;             // Target quest questTriggerTag identifier.
    [SerializeField]                            public Collider _triggerCollider;           // Collider for the trigger to activate on requirements.

    [SerializeField]                            public bool _interactTrigger;               // (def=False) This trigger will require an interaction with the icon prompt, else it will trigger on collide.

                                                public bool _completedRequirements;         // Trigger was activated by quest owner and player met requirements.
    [SerializeField]                            public bool _questTriggerOnlyOnce;          // If the quest will trigger only once, if false then multiple triggers is enabled.


    [Header("Invoke Net Trigger")]
    // --- Net Trigger ---
    [SerializeField]                            public NetTrigger _netTriggerToInvoke;          // The super quest nettrigger that will be invoked upon this trigger.
    [SerializeField]                            public QuestTriggerCondition _netTriggerType;   // The trigger type that will be invoked upon requirements met for this quest trigger.


    [Header("Message")]
    public TriggerMessage _triggerMessage;                                                      // Message that triggers on reqs met.


    [Header("Instance Pattern Quest")]
    // --- Pattern Instancing ---
    public PatternInstanceManager _patternInstanceManager;                  // This pattern quest requires PatternInstance functioning.
    public ZoneDifficulty _difficultyRequirement;                           // The difficulty that this quest is commissioned for.
    public bool _arenaSweepQuest;                                           // Indicates that the "Arena Sweep" scriptable item will be required to activate this quest.


    [Header("Display")]
    // --- Display ---
    [SerializeField]                            public GameObject _visualContainer;         // Reference to the visual container for disabling and enabling.
    [SerializeField]                            public Animator _questTriggerAnimator;      // Animator behaviour connected to Parent gameObject including state and params.
    [SerializeField]                            public ParticleSystem[] _questTriggerParticles; // Particle systems triggered upon enabling.


    [Space]
    [SerializeField]                            public AudioSource _aSrcOnInteract;              // Audio that plays when the trigger is commissioned.
    [SerializeField]                            public bool _disableVisualIfNotOnQuest;         // If the visual container should be disabled when the corresponding player is not on the given quest.

    

    protected override void OnValidate ()
    {

    }

    public void Update ()
    {
       
    }


    // --- Dictates the ClientInteract Input on this quest triggers network discovery archetype ---
    // - IInteractable.cs -
    [ClientCallback]
    public void Handle_InteractTrigger ()
    {
  
    }


    // --- Connects the nettrigger condition type to occur on the same QuestTrigger ---
    [ServerCallback]
    public void Server_NetTriggerRelation ()
    {
        if (_netTriggerToInvoke != null)
            _netTriggerToInvoke.Init_OnTriggerEvent();
    }


    // --- Server Handle for interactable trigger ---
    [ServerCallback]
    public void OnTriggerEnter (Collider other)
    {
        Player _player = other.GetComponentInParent<Player>();
        if (!_interactTrigger && _player != null)
            Init_PickupItem(_player.netIdentity);
    }


    // --- Interact Override ---
    // - IInteractable.cs -
    [ServerCallback]
    public void Init_PickupItem (NetworkIdentity _netID)
    {
        Player _player = _netID.GetComponent<Player>();
        if (_player == null || _questTriggerOnlyOnce && _completedRequirements || !Meets_TriggerCondition(_player))
            return;

        // before its quest the trigger hands the quest out, during it the trigger counts for it
        _completedRequirements = true;
        if (_netTriggerType == QuestTriggerCondition.ENABLE_BEFORE_QUEST)
            _player._pQuest.Accept_Quest(_scriptQuest);
        if (!string.IsNullOrEmpty(_questTriggerTag))
            _player._pQuest.Target_QueryQuestTriggerProgress(_questTriggerTag);
        Server_NetTriggerRelation();
    }



    // The trigger is on for a player where its condition meets the player's state in its quest; a quest handed out also
    // needs the quest's level, race, class and earlier quests.
    public bool Meets_TriggerCondition (Player _player)
    {
        PlayerQuesting _pQuest = _player._pQuest;
        return _pQuest.Meets_QuestCondition(_scriptQuest, _netTriggerType) && (_netTriggerType != QuestTriggerCondition.ENABLE_BEFORE_QUEST
            || _player._pStats._currentLevel >= _scriptQuest._questLevel
            && (_scriptQuest._raceRequirement == null || _scriptQuest._raceRequirement._raceName == _player._pVisual._playerAppearanceStruct._setRaceTag)
            && (_scriptQuest._baseClassRequirement == null || _scriptQuest._baseClassRequirement == _player._pStats._class)
            && System.Array.TrueForAll(_scriptQuest._preQuestRequirements, _q => _pQuest.Meets_QuestCondition(_q, QuestTriggerCondition.ENABLE_AFTER_COMPLETED_QUEST)));
    }

    // --- Server initialize for the type of trigger ---
    [ClientRpc]
    public void Rpc_InitEffect ()
    {

    }


    // --- Initializes the message for the current quest based on event -BOOLEAN PARAM- ---
    [ServerCallback]
    public void Init_SendTriggerMessage (bool _isCompletedRequirements)
    {

    }
}
