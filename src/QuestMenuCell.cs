using UnityEngine;
using UnityEngine.UI;

public class QuestMenuCell : TabMenuCell
{
    public static QuestMenuCell _current;

    public PlayerQuesting _pQuest;
    public PlayerSound _pSound;
    public ScriptableQuest _selectedQuest;

    [Header("Quest Menu")]
    [SerializeField] Button _abandonQuestButton;
    [SerializeField] RectTransform _contentTransform;
    [SerializeField] Text _abandonQuestButtonText;
    [SerializeField] Text _questObjectiveHeaderText;
    [SerializeField] Text _questLogCounterText;
    [SerializeField] Text _finishedQuestCounterText;
    [SerializeField] Text _questHeaderText, _questSummaryText, _questErrandsText;
    [SerializeField] GameObject _questListDollyObject;
    [SerializeField] QuestMenuCellSlot[] _questMenuCellSlots;
    public int _selectedQuestSlotIndex;

    public float _commandBuffer;

    [Header("Objective Item Panel")]
    [SerializeField] GameObject _objectiveItemPanel;
    [SerializeField] ItemListDataEntry _objectiveItemEntry;

    [Header("Rewards Panel")]
    [SerializeField] GameObject _rewardsPanelObject;
    [SerializeField] Text _rewardsPanelText_experience, _rewardsPanelText_currency;
    [SerializeField] GameObject _itemRewardsListObject;
    [SerializeField] ItemListDataEntry[] _itemRewardDataEntries;

    public override void Cell_OnAwake() {
        base.Cell_OnAwake();

        _current = this;
        Clear_DisplayQuestData();
    }

    public void Update() {
        if (_commandBuffer > 0) {
            _commandBuffer -= Time.deltaTime;
        }
    }

    public override void Handle_CellUpdate() {
        base.Handle_CellUpdate();
    }

    public void Select_QuestSlot(ScriptableQuest _scriptQuest) {
        Clear_DisplayQuestData();
        QuestMenuCellSlot _qMCS = null;
        _selectedQuest = _scriptQuest;
        for (int i = 0; i < _questMenuCellSlots.Length; i++) {
            _questMenuCellSlots[i]._isHighlighted = false;
        }

        if (_scriptQuest != null) {
            for (int i = 0; i < _questMenuCellSlots.Length; i++) {
                if (_scriptQuest == _questMenuCellSlots[i]._scriptQuest) {
                    _questMenuCellSlots[i]._isHighlighted = true;
                    _qMCS = _questMenuCellSlots[i];
                    break;
                }
            }

            QuestProgressStruct _pQS = _scriptQuest.Obtain_QuestProgressStruct();

            _questHeaderText.text = "Quest Log: " + _pQS._questName;

            string _summary = _pQS._questSummary;

            _questSummaryText.text = _summary;

            string _errands = "~ Errands ~";
            
            if(_scriptQuest._questCompleted) {
                _errands = _errands + "\n...";

                if (_scriptQuest._questCompletionMessage != null) {
                    _questSummaryText.text = _questSummaryText.text + "\n" + _scriptQuest._questCompletionMessage._summary;
                }
            }

            for (int i = 0; i < _pQS._currentMissionIndex; i++) {
                _errands = _errands + "\n~ " + _pQS._currentObjectives[i]._missionMessage._summary;
            }

            for (int i = 0; i < _pQS._currentObjectives.Length; i++) {
                bool _hasCompleted = _pQS._currentMissionIndex > i ? true : false;   

                if (!_hasCompleted) {
                    if (_pQS._currentObjectives[i]._missionMessage._summary == "Mission Complete.") return;

                    _errands = _errands + "\n- " + _pQS._currentObjectives[i]._missionMessage._summary;

                    if (_pQS._currentObjectives[i]._type == ScriptableQuest.QuestType.Delivery || _pQS._currentObjectives[i]._type == ScriptableQuest.QuestType.Gathering || 
                        _pQS._currentObjectives[i]._type == ScriptableQuest.QuestType.GatherToDeliver) {
                        _objectiveItemPanel.SetActive(true);
                        if (!_pQS._objectiveIsItem) {
                            _objectiveItemEntry.transform.GetChild(0).GetComponent<ItemSlotUI>().
                                Set_QuestItemSlot(_pQS._targetObject._itemData);
                            _objectiveItemEntry.transform.GetChild(1).GetComponent<Text>().text = "/ " + _pQS._currentIntScript._intRequirement;
                            _objectiveItemEntry.transform.GetChild(2).GetComponent<Text>().text = _pQS._currentObjectiveValue.ToString();
                        } else {
                            _objectiveItemEntry.transform.GetChild(0).GetComponent<ItemSlotUI>().
                                Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_pQS._currentItemScript._itemName));
                            _objectiveItemEntry.transform.GetChild(1).GetComponent<Text>().text = "/ " + _pQS._currentIntScript._intRequirement;
                            _objectiveItemEntry.transform.GetChild(2).GetComponent<Text>().text = _pQS._objectCounter.ToString();
                        }

                        break;
                    }
                }
            }

            _questErrandsText.text = _errands;

            QuestRewards _rewards = _pQS._questRewards;
            _rewardsPanelObject.SetActive(true);
            _rewardsPanelText_experience.text = "" + _rewards._experience;
            _rewardsPanelText_currency.text = "" + _rewards._gold;

            int _slotCounter = 0;
            if (_rewards._rewardItem0 != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_rewards._rewardItem0._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _pQS._questRewards._itemRewardIntReqs[0];
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _pQS._questRewards._itemRewardIntReqs[0];
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
            }

            if (_rewards._rewardItem1 != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_rewards._rewardItem1._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _pQS._questRewards._itemRewardIntReqs[1];
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _pQS._questRewards._itemRewardIntReqs[1];
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
            }

            if (_rewards._rewardItem2 != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_rewards._rewardItem2._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _pQS._questRewards._itemRewardIntReqs[2];
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _pQS._questRewards._itemRewardIntReqs[2];
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
            }

            if (_rewards._rewardItem3 != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_rewards._rewardItem3._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _pQS._questRewards._itemRewardIntReqs[3];
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _pQS._questRewards._itemRewardIntReqs[3];
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
            }

            if (_rewards._rewardItem4 != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_rewards._rewardItem4._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _pQS._questRewards._itemRewardIntReqs[4];
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _pQS._questRewards._itemRewardIntReqs[4];
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
            }
        }

        if (_qMCS != null) {
            _selectedQuestSlotIndex = _qMCS._index;
        } else {
            _selectedQuestSlotIndex = -1;
        }
    }
    public void Button_onClick_AbandonQuest() {
        Abandon_Quest();
    }
    public void Abandon_Quest() {
        if (_selectedQuest == null)
            return;
        ScriptableQuest _maybeQuest = _pQuest.Obtain_Quest(_selectedQuest._questID);
        if (_maybeQuest != null) {
            _pSound._pAudioManager._allPlayerLogs.ReportLog(_pSound._pAudioManager._serverLogs, Chat_InterMessenger.PlayerLogType.ServerMessage,
                _pUI._menuSettings._mSettings._colors[_pUI._menuSettings._mSettings._colors.Length - 1], (_selectedQuest._questName + " was abandoned."));
            _pQuest.Remove_Quest(_maybeQuest);
            Select_QuestSlot(null);
        }
    }
    public void Clear_DisplayQuestData() {
        _selectedQuest = null;
        _selectedQuestSlotIndex = -1;

        _questHeaderText.text = "Detailed View";
        _questObjectiveHeaderText.text = "Objective";

        _questSummaryText.text = "Please select quest from above catalogue.";
        _questErrandsText.text = "";

        _objectiveItemPanel.SetActive(false);

        if (_objectiveItemEntry != null) {
            _objectiveItemEntry.transform.GetChild(0).GetComponent<ItemSlotUI>().Clear_ClientItemSlot();
        }

        _rewardsPanelObject.SetActive(false);

        for (int i = 0; i < _itemRewardDataEntries.Length; i++) {
            _itemRewardDataEntries[i].gameObject.SetActive(false);
            _itemRewardDataEntries[i].transform.GetChild(0).GetComponent<ItemSlotUI>().Clear_ClientItemSlot();
        }
    }
}
