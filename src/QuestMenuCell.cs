/*
 * Shows the player's quest log: on each cell update it fills the fixed set of QuestMenuCellSlot
 * objects from PlayerQuesting's progress list, updates the log and finished counters, and redraws
 * the detail view for the selected quest. Select_QuestSlot clears the detail view, highlights the
 * matching slot and fills the header, summary, errand lines, objective item panel and reward panel
 * from the ScriptableQuest and its progress. Slots call back through the static _current, and
 * Abandon_Quest removes the selected quest through PlayerQuesting before clearing the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestMenuCell : TabMenuCell
{
    /// <summary>
    /// Set in Cell_OnAwake; QuestMenuCellSlot clicks use it, so the last cell to wake receives
    /// them.
    /// </summary>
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

    /// <summary>
    /// Counts down by frame time in Update while positive; nothing in this class sets it.
    /// </summary>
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
        // PlayerQuesting is looked up only when the base cell has player stats; without it
        // Handle_CellUpdate does nothing past the base update.
        if (_playerStats != null)
            _pQuest = _playerStats.GetComponent<PlayerQuesting>();
        Clear_DisplayQuestData();
    }

    public void Update() {
        if (_commandBuffer > 0) {
            _commandBuffer -= Time.deltaTime;
        }

        // on the local player the quest menu's hotkey opens and closes the menu
        if (hasAuthority && !_playerStats._player._inChat && Input.GetKeyDown(InputControlManager.current._questMenuHotkey)) {
            MenuElement _questMenu = GetComponent<MenuElement>();
            _questMenu.EnableElement(!_questMenu.isEnabled);
        }
    }

    public override void Handle_CellUpdate() {
        base.Handle_CellUpdate();
        if (_pQuest == null)
            return;

        // a slot for each quest in the log, then empty slots, and the log's counts
        for (int i = 0; i < _questMenuCellSlots.Length; i++) {
            // Slot i gets quest i from the progress list, and slots past the list's end get null.
            // With 3 quests and 8 slots, slots 3 to 7 show as empty.
            _questMenuCellSlots[i]._index = i;
            _questMenuCellSlots[i]._scriptQuest = i < _pQuest._questProgressData.Count ? _pQuest._questProgressData[i]._scriptableQuest : null;
        }
        // Shows held quests over slot count, e.g. "3 / 8"; the finished count reads 0 when that
        // list is null.
        _questLogCounterText.text = _pQuest._questProgressData.Count + " / " + _questMenuCellSlots.Length;
        _finishedQuestCounterText.text = (_pQuest._finishedQuests == null ? 0 : _pQuest._finishedQuests.Count).ToString();
        // Redraws the selected quest every update so its errand counts stay current; if the quest
        // has no progress entry anymore the selection is cleared by passing null.
        if (_selectedQuest != null)
            Select_QuestSlot(_pQuest.Obtain_QuestProgressStruct(_selectedQuest) == null ? null : _selectedQuest);
    }

    public void Select_QuestSlot(ScriptableQuest _scriptQuest) {
        // Clearing first also resets _selectedQuest, so it is set again straight afterwards.
        Clear_DisplayQuestData();
        QuestMenuCellSlot _selectedSlot = null;
        _selectedQuest = _scriptQuest;
        for (int i = 0; i < _questMenuCellSlots.Length; i++) {
            _questMenuCellSlots[i]._isHighlighted = false;
        }

        if (_scriptQuest != null) {
            // Highlights the first slot holding this quest; if none holds it, the details are
            // still drawn but the selected slot index ends up -1.
            for (int i = 0; i < _questMenuCellSlots.Length; i++) {
                if (_scriptQuest == _questMenuCellSlots[i]._scriptQuest) {
                    _questMenuCellSlots[i]._isHighlighted = true;
                    _selectedSlot = _questMenuCellSlots[i];
                    break;
                }
            }

            QuestProgressStruct _progress = _scriptQuest.Obtain_QuestProgressStruct();
            QuestObjective _objective = _scriptQuest._questObjective;

            _questHeaderText.text = "Quest Log: " + _scriptQuest._questName;

            _questSummaryText.text = _scriptQuest._questDescription;

            string _errands = "~ Errands ~";
            
            // A completed quest shows "..." as its only errand and appends its return message to
            // the summary when one is set.
            if(_scriptQuest._questCompleted) {
                _errands = _errands + "\n...";

                if (_scriptQuest._questCompleteReturnMessage != null) {
                    _questSummaryText.text = _questSummaryText.text + "\n" + _scriptQuest._questCompleteReturnMessage;
                }
            } else {
                // Each requirement list is indexed in parallel with its progress array: trigger
                // requirement i reads _triggerProgressValues[i], and likewise for creep kills and
                // items. Example line: "- Kill 2 / 5 wolves" from prefix, progress, needed count
                // and suffix.
                for (int i = 0; i < _objective._questTriggerRequirements.Length; i++) {
                    QuestTriggerRequirement _req = _objective._questTriggerRequirements[i];
                    _errands = _errands + "\n- " + _req._prefix + " " + _progress._triggerProgressValues[i] + " / " + _req._triggerEmitsNeeded + " " + _req._suffix;
                }

                for (int i = 0; i < _objective._questCreepRequirements.Length; i++) {
                    _errands = _errands + "\n- " + _objective._questCreepRequirements[i]._questCreep._creepName + " " + _progress._creepKillProgressValues[i] + " / " + _objective._questCreepRequirements[i]._creepsKilled;
                }

                for (int i = 0; i < _objective._questItemRequirements.Length; i++) {
                    _errands = _errands + "\n- " + _objective._questItemRequirements[i]._questItem._itemName + " " + _progress._itemProgressValues[i] + " / " + _objective._questItemRequirements[i]._itemsNeeded;
                }

                // The item panel shows the first item requirement with its needed count and
                // progress; without item requirements it falls back to the quest's objective item,
                // with progress shown as "0".
                if (_objective._questItemRequirements.Length > 0) {
                    _objectiveItemPanel.SetActive(true);
                    // The entry's children are read by position: child 0 is the item slot, child 1
                    // the needed-count text, child 2 the progress text.
                    _objectiveItemEntry.transform.GetChild(0).GetComponent<ItemSlotUI>().
                        Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_objective._questItemRequirements[0]._questItem._itemName));
                    _objectiveItemEntry.transform.GetChild(1).GetComponent<Text>().text = "/ " + _objective._questItemRequirements[0]._itemsNeeded;
                    _objectiveItemEntry.transform.GetChild(2).GetComponent<Text>().text = _progress._itemProgressValues[0].ToString();
                } else if (_scriptQuest._questObjectiveItem._scriptItem != null) {
                    _objectiveItemPanel.SetActive(true);
                    _objectiveItemEntry.transform.GetChild(0).GetComponent<ItemSlotUI>().
                        Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_scriptQuest._questObjectiveItem._scriptItem._itemName));
                    _objectiveItemEntry.transform.GetChild(1).GetComponent<Text>().text = "/ " + _scriptQuest._questObjectiveItem._setItemData._quantity;
                    _objectiveItemEntry.transform.GetChild(2).GetComponent<Text>().text = "0";
                }
            }

            _questErrandsText.text = _errands;

            _rewardsPanelObject.SetActive(true);
            // The experience share is shown as a whole percentage, truncated: 0.255 shows "25".
            _rewardsPanelText_experience.text = "" + (int)(_scriptQuest._questExperiencePercentage * 100);
            _rewardsPanelText_currency.text = "" + _scriptQuest._questCurrencyReward;

            int _slotCounter = 0;
            // Fills reward entries in order, skipping rewards with no item, and stops when either
            // the rewards or the display entries run out; unused entries stay hidden from
            // Clear_DisplayQuestData.
            for (int k = 0; k < _scriptQuest._questItemRewards.Length && _slotCounter < _itemRewardDataEntries.Length; k++) {
                QuestItemReward _reward = _scriptQuest._questItemRewards[k];
                if (_reward._scriptItem != null) {
                _itemRewardDataEntries[_slotCounter].transform.GetChild(0).GetComponent<ItemSlotUI>().Set_QuestItemSlot(_pQuest.Obtain_ClientItemDataFromPrefab(_reward._scriptItem._itemName));
                _itemRewardDataEntries[_slotCounter]._rewardIntReq = _reward._setItemData._quantity;
                _itemRewardDataEntries[_slotCounter].transform.GetChild(1).GetComponent<Text>().text = "X " + _reward._setItemData._quantity;
                _itemRewardDataEntries[_slotCounter].gameObject.SetActive(true);
                _slotCounter++;
                }
            }
        }

        if (_selectedSlot != null) {
            _selectedQuestSlotIndex = _selectedSlot._index;
        } else {
            _selectedQuestSlotIndex = -1;
        }
    }
    public void Button_onClick_AbandonQuest() {
        Abandon_Quest();
    }
    /// <summary>
    /// Removes the quest only when PlayerQuesting still finds one with the selected quest's name,
    /// then clears the selection and details.
    /// </summary>
    public void Abandon_Quest() {
        if (_selectedQuest == null)
            return;
        ScriptableQuest _maybeQuest = _pQuest.Obtain_Quest(_selectedQuest._questName);
        if (_maybeQuest != null) {
            _pQuest.Remove_Quest(_maybeQuest);
            Select_QuestSlot(null);
        }
    }
    /// <summary>
    /// Resets the detail view to its placeholder texts and hides the objective and reward panels;
    /// reward entries are hidden and their item slots cleared.
    /// </summary>
    public void Clear_DisplayQuestData() {
        _selectedQuest = null;
        _selectedQuestSlotIndex = -1;

        _questHeaderText.text = "Detailed View";
        _questObjectiveHeaderText.text = "Objective";

        _questSummaryText.text = "Please select quest from above catalogue.";
        _questErrandsText.text = "";

        _objectiveItemPanel.SetActive(false);

        // Only the objective entry is null-checked; the reward entries and texts are used
        // directly.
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
