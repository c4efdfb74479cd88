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

    //The server's copy of the finished quests, whose rewards it has granted
    public readonly SyncList<string> _serverFinishedQuests = new SyncList<string>();
    public bool _questLogLoaded;

    public void Awake()
    {
        _questProgressData = new List<QuestProgressStruct>();
    }

    [TargetRpc]
    public void Target_LoadQuestProgressProfile()
    {
        if (_finishedQuests == null)
            _finishedQuests = new Dictionary<string, ScriptableQuest>();

        Init_QueryQuestProgressDataToServer();

        if (_questProgressData.Count < 1)
            return;

        string[] _aquiredQuestTags = new string[_questProgressData.Count];

        for (int i = 0; i < _questProgressData.Count; i++)
        {
            _aquiredQuestTags[i] = _questProgressData[i]._questTag;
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
        // the character's file holds the quest log when the character enters; the quests finished since are the server's
        QuestProgressProfile _profile = ProfileDataManager._current._characterFile._questProgressProfile;
        if (!_questLogLoaded)
        {
            _questLogLoaded = true;
            foreach (QuestProgressStruct _progress in _profile._questProgressStructs ?? new QuestProgressStruct[0])
            {
                _progress._scriptableQuest = GameManager._current.LocateQuest(_progress._questTag);
                if (_progress._scriptableQuest != null)
                    _questProgressData.Add(_progress);
            }
        }
        List<string> _finishedTags = new List<string>(_profile._finishedQuests ?? new string[0]);
        _finishedTags.AddRange(_serverFinishedQuests);
        foreach (string _questTag in _finishedTags)
            if (GameManager._current.LocateQuest(_questTag) != null)
                _finishedQuests[_questTag] = GameManager._current.LocateQuest(_questTag);
    }

    [Command]
    public void Cmd_QueryServerQuestData(string[] _aquiredQuestTags, string[] _completedQuests)
    {
        foreach (string _questTag in _completedQuests)
            if (!_serverFinishedQuests.Contains(_questTag))
                _serverFinishedQuests.Add(_questTag);
    }


    // Accept a new qest from a reference scriptable
    [ClientCallback]
    public void Accept_Quest(ScriptableQuest _newQuest)
    {
        ScriptableQuest _questInstance = Instantiate(_newQuest);
        _questProgressData.Add(GenerateQuestProgress(_questInstance));

        // Append a quest progress dialog to current action 
        Apply_QuestProgressNote
            ("<color=#910231>[ ]</color> <i>Accepted</i> - " +
            _questInstance._questName);
    }


    // Handle Server Progress Params
    [ClientCallback]
    public void Apply_QuestProgressNote(string _note)
    {
        _cB.Init_GameLogicMessage(_note);
        if (isLocalPlayer && QuestTrackerManager._current != null)
            QuestTrackerManager._current.Init_QuestNote(_note);
    }

    public QuestProgressStruct GenerateQuestProgress(ScriptableQuest _quest)
    {
        QuestProgressStruct _progress = new QuestProgressStruct();
        _progress._questTag = _quest._questName;
        _progress._itemProgressValues = new int[_quest._questObjective._questItemRequirements.Length];
        _progress._creepKillProgressValues = new int[_quest._questObjective._questCreepRequirements.Length];
        _progress._triggerProgressValues = new int[_quest._questObjective._questTriggerRequirements.Length];
        _progress._scriptableQuest = _quest;
        return _progress;
    }

    public bool Check_QuestObjectiveMet(int _index)
    {
        QuestProgressStruct _progress = _questProgressData[_index];
        QuestObjective _objective = _progress._scriptableQuest._questObjective;

        for (int i = 0; i < _objective._questItemRequirements.Length; i++)
            if (_progress._itemProgressValues[i] < _objective._questItemRequirements[i]._itemsNeeded) return false;

        for (int i = 0; i < _objective._questCreepRequirements.Length; i++)
            if (_progress._creepKillProgressValues[i] < _objective._questCreepRequirements[i]._creepsKilled) return false;

        for (int i = 0; i < _objective._questTriggerRequirements.Length; i++)
            if (_progress._triggerProgressValues[i] < _objective._questTriggerRequirements[i]._triggerEmitsNeeded) return false;

        return true;
    }

    // Whether the player's state in the quest meets the condition: before it (a repeatable one again after it), during it,
    // after it, or either of the last two.
    public bool Meets_QuestCondition(ScriptableQuest _quest, QuestTriggerCondition _condition)
    {
        bool _isHeld = Obtain_QuestProgressStruct(_quest) != null;
        bool _isFinished = _finishedQuests != null && _finishedQuests.ContainsKey(_quest._questName);
        switch (_condition)
        {
            case QuestTriggerCondition.ENABLE_DURING_QUEST: return _isHeld;
            case QuestTriggerCondition.ENABLE_AFTER_COMPLETED_QUEST: return _isFinished;
            case QuestTriggerCondition.ENABLE_DURING_AND_AFTER_QUEST: return _isHeld || _isFinished;
        }
        return !_isHeld && (!_isFinished || _quest._questType == QuestType.REPEATABLE);
    }

    public QuestProgressStruct Obtain_QuestProgressStruct(ScriptableQuest _quest)
    {
        return _quest == null ? null : _questProgressData.Find(_entry => _entry._questTag == _quest._questName);
    }

    public ScriptableQuest Obtain_Quest(string _questTag)
    {
        return _questProgressData.Exists(_entry => _entry._questTag == _questTag) ? GameManager._current.LocateQuest(_questTag) : null;
    }

    public void Remove_Quest(ScriptableQuest _quest)
    {
        int _index = _questProgressData.FindIndex(_entry => _entry._questTag == _quest._questName);
        if (_index >= 0)
            Abandon_Quest(_index);
    }

    public ItemData Obtain_ClientItemDataFromPrefab(string _itemName)
    {
        ScriptableItem _scriptItem = GameManager._current.LocateItem(_itemName);
        return _scriptItem == null ? null : new ItemData { _itemName = _scriptItem._itemName, _quantity = 1 };
    }

    // Additively called by player item discovery
    [ClientCallback]
    public void Apply_QuestItemProgress(ScriptableItem _scriptItem)
    {
        // Check active quest lines with current item
        for (int i = _questProgressData.Count - 1; i >= 0; i--)
        {
            if (isLocalPlayer)
            {
                // Check if active quest has item requirements
                if (_questProgressData[i]._scriptableQuest._questObjective._questItemRequirements.Length > 0)
                {
                    // Check QuestID is item use case
                    for (int x = 0; x < _questProgressData[i]._scriptableQuest._questObjective._questItemRequirements.Length; x++)
                    {
                        QuestItemRequirement _requirement = _questProgressData[i]._scriptableQuest._questObjective._questItemRequirements[x];

                        if (_requirement._questItem == _scriptItem)
                        {
                            _questProgressData[i]._itemProgressValues[x] = _pInventory.QuickSlot_ItemSearch(_scriptItem);
                            Check_QuestCompletion(i);
                            break; // one count a quest for each event, and a completed quest has left the log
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
        ScriptableCreep _scriptCreep = GameManager._current.LocateCreep(_creepTag);

        // Client only compute
        if (!isLocalPlayer)
            return;

        // Check active quest lines with currently killed creep
        for (int i = _questProgressData.Count - 1; i >= 0; i--)
        {
            // Check if active quest has kill requirements
            if (_questProgressData[i]._scriptableQuest._questObjective._questCreepRequirements.Length > 0)
            {
                int[] _creepKillProgress = _questProgressData[i]._creepKillProgressValues;

                for (int x = 0; x < _questProgressData[i]._scriptableQuest._questObjective._questCreepRequirements.Length; x++)
                {
                    ScriptableCreep _questCreep = _questProgressData[i]._scriptableQuest._questObjective._questCreepRequirements[x]._questCreep;

                    if (_questCreep.Equals(_scriptCreep))
                    {
                        if (x >= _creepKillProgress.Length) // Parity check
                            return;

                        // Update Progress
                        _creepKillProgress[x] += 1;

                        // Check if quest finished
                        Check_QuestCompletion(i);
                        break; // one count a quest for each event, and a completed quest has left the log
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
        if (!isLocalPlayer)
            return;

        Apply_QuestTriggerProgress(_triggerTag);
    }

    // Call from trigger volumes the player goes in
    [ClientCallback]
    public void Apply_QuestTriggerProgress(string _triggerTag)
    {
        // Check active quest lines with the fired trigger
        for (int i = _questProgressData.Count - 1; i >= 0; i--)
        {
            // Check if active quest has volume requirements
            if (_questProgressData[i]._scriptableQuest._questObjective._questTriggerRequirements.Length > 0)
            {
                for (int x = 0; x < _questProgressData[i]._scriptableQuest._questObjective._questTriggerRequirements.Length; x++)
                // Check QuestID is the same as the record
                if (_questProgressData[i]._scriptableQuest._questObjective._questTriggerRequirements[x]._questTriggerTag == _triggerTag)
                {
                    _questProgressData[i]._triggerProgressValues[x]++;

                    // Check if quest finished
                    Check_QuestCompletion(i);
                    break; // one count a quest for each event, and a completed quest has left the log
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
        if (isLocalPlayer)
        {
            // initial quest completion
            if (Check_QuestObjectiveMet(_index))
            {
                if (_questProgressData[_index]._scriptableQuest._questType == QuestType.REPEATABLE)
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
        QuestProgressStruct _progress = _questProgressData[_index];

        // Send kill info
        for (int i = 0; i < _progress._scriptableQuest._questObjective._questCreepRequirements.Length; i++)
        {
            string _name = _progress._scriptableQuest._questObjective._questCreepRequirements[i]._questCreep._creepName;
            int _kills = _progress._creepKillProgressValues[i];
            int _killLimit = _progress._scriptableQuest._questObjective._questCreepRequirements[i]._creepsKilled;

            string note = "<color=#910231>[x]</color> <i>" + _name + "</i> - " + _kills + "/" + _killLimit;

            Apply_QuestProgressNote(note);

            // Write note
            yield return new WaitForSeconds(2.2f);
        }


        _isAutoCompletingQuest = false;

        // the quest's place in the log, which an abandon or another completion may have moved meanwhile
        _index = _questProgressData.IndexOf(_progress);
        if (_index < 0)
            yield break;

        // Cleanup Quest
        Client_CompleteQuest(_index);
    }

    // Sub method which directly sets the quest to completion
    [ClientCallback]
    public void Client_CompleteQuest(int _index)
    {
        if (_index >= _questProgressData.Count)
            return;

        if (!isLocalPlayer)
            return;

        _questProgressData[_index]._questComplete = true;

        // Add string to finished quest with model reference
        string _questName = _questProgressData[_index]._scriptableQuest._questName;
        ScriptableQuest _finishedQuest = _questProgressData[_index]._scriptableQuest;

        _finishedQuests[_questName] = _finishedQuest;

        // Init server side rewards
        Cmd_InitServersideQuestRewards(_questName);


        // Output notice
        Apply_QuestProgressNote(
            "<color=#910231>[x]</color> <i>Completed</i> - " +
             _questProgressData[_index]._scriptableQuest._questName + " " +
             "<color=#910231>[" + _questProgressData[_index]._scriptableQuest._questCompleteReturnMessage + "]</color>");

        _questProgressData.RemoveAt(_index);
    }

    //Server_InitQuestRewards()
    [Command]
    public void Cmd_InitServersideQuestRewards(string _questTag)
    {
        // @This should then communicate and load the reward phases for update
        ScriptableQuest _quest = GameManager._current.LocateQuest(_questTag);

        if (_quest == null)
            return;

        // only a quest held in the player's log and at its goal pays
        int _index = _questProgressData.FindIndex(_entry => _entry._questTag == _questTag);
        if (_index < 0 || !Check_QuestObjectiveMet(_index))
            return;

        // a quest's rewards are granted once, a repeatable quest's each time
        if (_serverFinishedQuests.Contains(_questTag) && _quest._questType != QuestType.REPEATABLE)
            return;
        if (!_serverFinishedQuests.Contains(_questTag))
            _serverFinishedQuests.Add(_questTag);

        // Handle Questable Rewards
        _pStats.GainExp((int)(_quest._questExperiencePercentage * 100), int.MaxValue);
        _pInventory._heldCurrency = Mathf.Min(_pInventory._heldCurrency + _quest._questCurrencyReward, GameManager._current._statLogics._maxCurrency);
        foreach (QuestItemReward _reward in _quest._questItemRewards)
            _pInventory.Server_AddItem(new ItemData { _itemName = _reward._scriptItem._itemName, _quantity = Mathf.Max(_reward._setItemData._quantity, 1), _modifierTag = _reward._setItemData._modifierTag });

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
            _questProgressData[_index]._scriptableQuest._questName + " " +
            "<color=#910231>[" + _questProgressData[_index]._scriptableQuest._questDescription + "]</color>");

        // Clear Data Index
        _questProgressData.RemoveAt(_index);
    }
}
