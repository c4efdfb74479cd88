using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public partial class PlayerQuesting : NetworkBehaviour
{
    /***
     * 
     * Quest Handler
     * 
     * Main Manager for handling quest accepts, progress, and location data
     * 
     * ***/

    public Player _player;

    public PlayerInventory _pInventory;

    public PlayerStats _pStats;

    public PlayerSound _pSound;

    public ChatBehaviour _cB;

    [Header("Player Questing")]
    //List of active quests with corresponding areas of questing
    public List<QuestProgressStruct> _questProgressData;

    //Quest Menu
    public List<ScriptableQuest> _scriptableQuests;

    //Completed Quests
    public Dictionary<string, ScriptableQuest> _finishedQuests;

    //Quest log limit
    public int _questLogLimit;

    //Is currently processing autocomplete
    public bool _isAutoCompletingQuest;

    public void Awake()
    {
        _questProgressData = new List<QuestProgressStruct>();
    }

    [TargetRpc]
    public void Target_LoadQuestProgressProfile()
    {
        _finishedQuests = new Dictionary<string, ScriptableQuest>();

        Init_QueryQuestProgressDataToServer();

        if (_questProgressData.Count < 1)
            return;

        string[] _aquiredQuestTags = new string[_questProgressData.Count];

        for (int i = 0; i < _questProgressData.Count; i++)
        {
            _aquiredQuestTags[i] = _questProgressData[i]._scriptableQuest._questTag;
        }

        string[] _completedQuests = new string[_finishedQuests.Keys.Count];

        for (int i = 0; i < _finishedQuests.Keys.Count; i++)
        {
            _completedQuests[i] = new List<string>(_finishedQuests.Keys)[i];
        }

        Cmd_QueryServerQuestData(_aquiredQuestTags, _completedQuests);
    }

    [ClientCallback]
    public void Init_QueryQuestProgressDataToServer()
    {
    }

    [Command]
    public void Cmd_QueryServerQuestData(string[] _aquiredQuestTags, string[] _completedQuests)
    {
    }


    // Accept a new qest from a reference scriptable
    [ClientCallback]
    public void Accept_Quest(ScriptableQuest _newQuest)
    {
        ScriptableQuest _questInstance = Instantiate(_newQuest);
        _questProgressData.Add(new QuestProgressStruct(_questInstance, GenerateQuestProgress(_questInstance)));

        // Append a quest progress dialog to current action 
        Apply_QuestProgressNote
            ("<color=#910231>[ ]</color> <i>Accepted</i> - " +
            _questInstance._questTitle);
    }


    // Handle Server Progress Params
    [ClientCallback]
    public void Apply_QuestProgressNote(string _string)
    {
        _cB.Notify_ApplySpecial(_string);
    }

    // Additively called by player item discovery
    [ClientCallback]
    public void Apply_QuestItemProgress(ScriptableItem _scriptItem)
    {
        // Check active quest lines with current item
        for (int i = 0; i < _questProgressData.Count; i++)
        {
            if (!NetworkServer.active)
            {
                // Check if active quest has item requirements
                if (_questProgressData[i]._scriptableQuest._itemRequirements.Length > 0)
                {
                    // Check QuestID is item use case
                    for (int x = 0; x < _questProgressData[i]._scriptableQuest._itemRequirements.Length; x++)
                    {
                        QuestItemRequirement q = _questProgressData[i]._scriptableQuest._itemRequirements[x];

                        if (q.Item == _scriptItem)
                        {
                            Check_QuestCompletion(i);
                        }
                    }
                }
            }
        }
    }

    // Apply_QueryProgress for creep(Target method)
    [TargetRpc]
    public void Target_Query_CreepKillProgress(string _creepTag)
    {
        // Get from server creep dictionary
        ScriptableCreep _scriptCreep = ResourceBook._current._quests._creepQuestDictionary[_creepTag];

        // Client only compute
        if (NetworkServer.active)
            return;

        // Check active quest lines with currently killed creep
        for (int i = 0; i < _questProgressData.Count; i++)
        {
            // Check if active quest has kill requirements
            if (_questProgressData[i]._scriptableQuest._creepRequirements.Length > 0)
            {
                int[] _newCreepKillArray = _questProgressData[i]._creepKillCount;

                for (int x = 0; x < _questProgressData[i]._scriptableQuest._creepRequirements.Length; x++)
                {
                    ScriptableCreep creepStruct = _questProgressData[i]._scriptableQuest._creepRequirements[x];

                    if (creepStruct.Equals(_scriptCreep))
                    {
                        if (x >= _newCreepKillArray.Length) // Parity check
                            return;

                        // Update Progress
                        _newCreepKillArray[x] += 1;

                        // Check if quest finished
                        Check_QuestCompletion(i);
                    }
                }
            }
        }
    }

    //Apply_CountTrigger
    [TargetRpc]
    public void Target_QueryQuestTriggerProgress(string _triggerTag)
    {
        // Client only compute
        if (NetworkServer.active)
            return;

        Apply_QuestTriggerProgress(_triggerTag);
    }

    // Call from trigger volumes the player goes in
    [ClientCallback]
    public void Apply_QuestTriggerProgress(string _triggerTag)
    {
        // Check active quest lines with the fired trigger
        for (int i = 0; i < _questProgressData.Count; i++)
        {
            // Check if active quest has volume requirements
            if (_questProgressData[i]._scriptableQuest._questVolumeRequirements.Length > 0)
            {
                // Check QuestID is the same as the record
                if (_questProgressData[i]._scriptableQuest._questVolumeRequirements == _triggerTag)
                {
                    _questProgressData[i]._triggerFired = true;

                    // Check if quest finished
                    Check_QuestCompletion(i);
                }
            }
        }
    }

    // Logs checking only
    // -- Is Run on client and passes data up
    [ClientCallback]
    public void Check_QuestCompletion(int _index)
    {
        if (_index >= _questProgressData.Count)
            return;

        // Report to sever to comfirm progress
        if (!NetworkServer.active)
        {
            // initial quest completion
            if (CheckKillLimits(_index))
            {
                if (_questProgressData[_index]._scriptableQuest._isRepeatableQuest)
                {
                    StartCoroutine(Buffer_AutoComplete(_index));
                }
                else
                {
                     Client_CompleteQuest(_index);
                }
            }
        }
    }

    // Cleanup Quest
    public IEnumerator Buffer_AutoComplete(int _index)
    {
        if (_index >= _questProgressData.Count)
            yield break;

        if (_isAutoCompletingQuest)
            yield break;

        _isAutoCompletingQuest = true;

        // Send kill info
        for (int i = 0; i < _questProgressData[_index]._scriptableQuest._creepRequirements.Length; i++)
        {
            string _name = _questProgressData[_index]._scriptableQuest._creepRequirements[i]._creepTag;
            int _kills = _questProgressData[_index]._creepKillCount[i];
            int _killLimit = _questProgressData[_index]._scriptableQuest._creepKillLimits[i];

            string note = "<color=#910231>[x]</color> <i>" + _name + "</i> - " + _kills + "/" + _killLimit;

            Apply_QuestProgressNote(note);

            // Write note
            yield return new WaitForSeconds(2.2f);
        }


        _isAutoCompletingQuest = false;

        // Cleanup Quest
        Client_CompleteQuest(_index);
    }

    // Sub method which directly sets the quest to completion
    [ClientCallback]
    public void Client_CompleteQuest(int _index)
    {
        if (_index >= _questProgressData.Count)
            return;

        if (NetworkServer.active)
            return;

        _questProgressData[_index]._progressState = QuestProgressState.COMPLETED;

        // Add string to finished quest with model reference
        string _qName = _questProgressData[_index]._scriptableQuest.name;
        ScriptableQuest _qSQ = _questProgressData[_index]._scriptableQuest;

        _finishedQuests[_qName] = _qSQ;

        // Init server side rewards
        Cmd_InitServersideQuestRewards(_qName);


        // Output notice
        Apply_QuestProgressNote(
            "<color=#910231>[x]</color> <i>Completed</i> - " +
             _questProgressData[_index]._scriptableQuest._questTitle + " " +
             "<color=#910231>[" + _questProgressData[_index]._scriptableQuest._questSummaryString + "]</color>");

        _questProgressData.RemoveAt(_index);
    }

    //Server_InitQuestRewards()
    [Command]
    public void Cmd_InitServersideQuestRewards(string _questTag)
    {
        // @This should then communicate and load the reward phases for update
        ScriptableQuest _q = ResourceBook._current._quests._questRegistry[_questTag];

        if (_q == null)
            return;

        // Handle Questable Rewards
        if (ResourceBook._current._quests._scriptableRewardRegistry.Count > 0)
        {
            if (_q._scriptQuestRewards.Length > 0)
            {
                for (int i = 0; i < _q._scriptQuestRewards.Length; i++)
                {
                    if (ResourceBook._current._quests._scriptableRewardRegistry.Contains(_q._scriptQuestRewards[i]))
                    {
                        // Add reward to set dynamic values
                        _q._scriptQuestRewards[i] = _player._pMenu.Server_GenerateQuestReward(_q._scriptQuestRewards[i]);
                    }
                }
            }
        }

        // Pass to quest target template to handle rewards
        Target_LoadQuestProgressProfile();
    }

    // Tell player Progress quest
    [ClientCallback]
    public void Abandon_Quest(int _index)
    {
        if (_index >= _questProgressData.Count)
            return;

        Apply_QuestProgressNote(
            "<color=#910231>[ ]</color> <i>Abandoned</i> - " +
            _questProgressData[_index]._scriptableQuest._questTitle + " " +
            "<color=#910231>[" + _questProgressData[_index]._scriptableQuest._questSummaryString + "]</color>");

        // Clear Data Index
        _questProgressData.RemoveAt(_index);
    }
}
