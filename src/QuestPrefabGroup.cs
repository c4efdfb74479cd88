using UnityEngine;

using Mirror;

// **********************************************************************
// [System : QuestPrefabGroup]
// - Group of prefabs that compile to the same quest and react during the same trigger time. These prefabs are enabled/disabled upon entry and exit of the quest.
// **********************************************************************


public class QuestPrefabGroup : NetworkBehaviour
{
    [Header("Quest Prefab Group")]
    [SerializeField] public MapInstance   _mapInstance;                        // Instance will load/unload this object dependent on the party that owns it.
    [SerializeField] public ScriptableQuest    _scriptableQuest;                                                   // Correlative scriptable quest for this group asset.
    public QuestTriggerCondition _questGroupType;                               // The type of trigger that will disable/enable this group ("EnterQuest/ExitQuest").

    public NetTrigger[] _netTriggers;                                           // Any nettriggers that relate to this group.
    public CreepSpawner[] _creepSpawners;                                       // Creep spawners that relate to this group.



    public void Awake ()
    {

    }

    public void Update ()
    {

    }


    // --- Looks at the peerlist associated with instance ---
    public void Iterate_PeerlistInMapInstance ()
    {

    }


    // --- Disables group ---
    public void Disable_QuestGroup ()
    {

    }


    // --- Enables group ---
    public void Enable_QuestGroup ()
    {

    }
}
