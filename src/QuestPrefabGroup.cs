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
        if (isServer)
            Iterate_PeerlistInMapInstance();
    }


    // --- Looks at the peerlist associated with instance ---
    public void Iterate_PeerlistInMapInstance ()
    {
        // the group is on while a player of its map meets its condition in its quest
        foreach (NetworkIdentity _peer in _mapInstance._peersInInstance)
        {
            Player _player = _peer != null ? _peer.GetComponent<Player>() : null;
            if (_player != null && _player._pQuest.Meets_QuestCondition(_scriptableQuest, _questGroupType))
            {
                Enable_QuestGroup();
                return;
            }
        }
        Disable_QuestGroup();
    }


    // --- Disables group ---
    public void Disable_QuestGroup ()
    {
        foreach (NetTrigger _netTrigger in _netTriggers)
            _netTrigger.gameObject.SetActive(false);
        foreach (CreepSpawner _creepSpawner in _creepSpawners)
            _creepSpawner.gameObject.SetActive(false);
    }


    // --- Enables group ---
    public void Enable_QuestGroup ()
    {
        foreach (NetTrigger _netTrigger in _netTriggers)
            _netTrigger.gameObject.SetActive(true);
        foreach (CreepSpawner _creepSpawner in _creepSpawners)
            _creepSpawner.gameObject.SetActive(true);
    }
}
