/*
 * One row of the quest tracker. Each frame it looks up the entry at _questIndex in the quest
 * progress list held by QuestTrackerManager and shows its name and progress, for example "3 / 10".
 * A negative index leaves the row untouched. A missing quest component, an index past the list or
 * a null quest clears both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestTrackElement : MonoBehaviour
{
    [Header("Quest Track Element")]
    public ScriptableQuest _scriptQuest = null;
    public Text _trackQuestNameText = null, _trackElementText = null;
    public int _questIndex = -1;


    // Update is called once per frame
    public void Update()
    {
        Handle_QuestTrackInfo();
    }

    public void Handle_QuestTrackInfo()
    {
        if (_questIndex < 0)
            return;

        PlayerQuesting _pQuest = QuestTrackerManager._current._pQuest;
        if (_pQuest)
        {
            if (_pQuest._questProgressData.Count > _questIndex)
            {
                _scriptQuest = _pQuest._questProgressData[_questIndex]._scriptableQuest;
                if (_scriptQuest)
                {
                    _trackQuestNameText.text = _scriptQuest._questName;

                    _trackElementText.text = _pQuest._questProgressData[_questIndex]._questProgressCount + " / " + _scriptQuest._questGoalCount;
                }
                else
                {
                    _trackQuestNameText.text = null;
                    _trackElementText.text = null;
                }
            }
            else
            {
                _trackQuestNameText.text = null;
                _trackElementText.text = null;
            }
        }
        else
        {
            _trackQuestNameText.text = null;
            _trackElementText.text = null;
        }
    }
}
