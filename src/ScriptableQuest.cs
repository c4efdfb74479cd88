using UnityEngine;

using Mirror;

// *******************************************************
// [System : ScriptableQuest]
// - Reference for all data that is pertinent to a singular quest.
// *******************************************************



[CreateAssetMenu (fileName = "quest_", menuName = "ScriptableObjects/Game Logic/Quest", order = 0)]
public class ScriptableQuest : ScriptableObject
{
    [Header("Scriptable Quest")]
    public string _questName;                                                                   // Callout name in UI for this quest.
    public QuestType _questType;                                                                // Type of quest, dictates order of use.
    public QuestSubType _questSubType;                                                          // Sub-type of quest, dictates if this is a compound quest.
    public Sprite _questIco;                                                                    // Icon type of quest, reflective of dramatic narrative of scenario.
    [TextArea (25, 25)] public string _questDescription;                                        // The description of what this quest entails for narrative approach.

    public string _questCompleteReturnMessage;                                                  // The message that the return NPC will say upon returning to quest to complete.

    [Header ("Quest Requirements")]
    public int _questLevel;                                                                     // Level cap for characters wanting to accept quest.

    [Space]
    public ScriptablePlayerRace _raceRequirement;                                               // Race requirement for this quest.
    public ScriptablePlayerBaseClass _baseClassRequirement;                                     // Base class requirement for this quest.

    public ScriptableSkill _skillToHide;                                                        // This quest will tick up the progress of this skill.
    public bool _requireNoviceClass;                                                            // Sets the base class requirement to none.

    public bool _autoFinishQuest;                                                               // (def=False) Automatically ends the quest upon last reqs.

    [Space]
    public ScriptableQuest[] _preQuestRequirements;                                             // Any quests that are prerequirements.



    [Header ("Quest Objective")]
    public QuestItemReward _questObjectiveItem;                                                 // Quest item or items that are turned into the NPC to complete 

    [Space]
    [Scene] public string _scenePath;                                                             // Quest items will be provided in this scene.

    public QuestObjective _questObjective;                                                      // What exactly is required for this quest to be completed.



    [Header ("Quest Rewards")]
    [Range (0f, 9.9f)]
    public float _questExperiencePercentage;                                                    // Percentage of which experience reward is returned.

    public int _questCurrencyReward;                                                            // Currency reward that is returned.
    public QuestItemReward[] _questItemRewards;                                                 // Any item reward that is returned. If free inventory is less than rewards that are numbered, the delta is lost.


    [Header ("Misc Params")]
    public bool _displayEndDemoPrompt;                                                          // After this quest, Character will be notified that will take them to the end of demo scene.

    public int _questGoalCount => System.Linq.Enumerable.Sum(_questObjective._questItemRequirements, _r => _r._itemsNeeded) + System.Linq.Enumerable.Sum(_questObjective._questCreepRequirements, _r => _r._creepsKilled) + System.Linq.Enumerable.Sum(_questObjective._questTriggerRequirements, _r => _r._triggerEmitsNeeded);

    public void OnValidate ()
    {

    }

    public bool _questCompleted => Obtain_QuestProgressStruct() == null || Obtain_QuestProgressStruct()._questComplete;

    public QuestProgressStruct Obtain_QuestProgressStruct()
    {
        return QuestMenuCell._current._pQuest.Obtain_QuestProgressStruct(this);
    }
}
