/*
 * Runs the skills tab of the player's menu: it builds one SkillListDataEntry per entry in
 * PlayerCasting's skill library into the novice, class or tier-2 container by library index, and
 * switches which container group is visible and clickable. Each cell update shows the icons and
 * tabs allowed by the player's class tier, updates the skill point text, and moves the drag icon.
 * A prompt window on a skill row offers unassign or unlearn; unassigning sends a command through
 * PlayerCasting and posts a chat message through ChatBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillsMenuCell : TabMenuCell
{
    public PlayerStats _pStats;
    public PlayerCasting _pCasting;
    public ChatBehaviour _cB;

    #region ~~~ Skills Menu Cell Variables ~~~
    [Header("Skills Cell")]
    [SerializeField] Text _skillsCell_classHeader;
    [SerializeField] Text _skillsCell_skillPointCounter;
    [Space]
    [SerializeField] Image _skillsCell_noviceIcon;
    [Space]
    [SerializeField] Button _skillsCell_baseClassTab;
    [SerializeField] Image _skillsCell_classIcon;
    [Space]
    [SerializeField] Button _skillsCell_subClassTab;
    [SerializeField] Image _skillsCell_subClassIcon;

    [Header("Skill Tabs")]
    [SerializeField] CanvasGroup _noviceSkillGroup;
    [SerializeField] CanvasGroup _classSkillGroup;
    [SerializeField] CanvasGroup _tier2SkillGroup;
    public SkillTier _currentSkillTab;

    [Space]
    [SerializeField] Transform _noviceSkillContent;
    [SerializeField] Transform _classSkillContent;
    [SerializeField] Transform _tier2SkillContent;

    [Header("Skill Drag Icon")]
    public GameObject _skillDragIconObject;
    public RectTransform _skillDragIconRect;
    public Image _skillDragIconSprite;
    public bool _isDraggingSkillIcon;
    public SkillStruct _skillStructDrag;
    #endregion

    #region ~~~ Audio Variables ~~~
    [Header("Audio")]
    [SerializeField] AudioSource _aSrc_pageFlip;
    [SerializeField] AudioSource _aSrc_clearSkills;
    [SerializeField] AudioSource _aSrc_setSkill;
    #endregion

    #region ~~~ Skill Prompt Variables ~~~
    [Header("Prompt Window")]
    public MenuElement _itemPromptWindowElement;
    [SerializeField] Button _unassignSkillButton, _unlearnSkillButton, _cancelButton;
    [SerializeField] Vector3 _promptOffsetPosition;
    public SkillListDataEntry _selectedListEntry;
    #endregion

    #region ~~~ --NEW-- Awake Functions ~~~
    public override void Cell_OnAwake() {
        base.Cell_OnAwake();

        PromptButton_CloseTooltip();

        // Component references come from the base cell's player stats; if these are missing,
        // Handle_CellUpdate later falls back to the local player's stats.
        _pStats = _playerStats;
        if (_playerStats != null) {
            _pCasting = _playerStats.GetComponent<PlayerCasting>();
            _cB = _playerStats.GetComponent<ChatBehaviour>();
        }

        // Sets up tooltips for tabs 0, 1 and 2, which reads _pStats._classTier.
        for(int i = 0; i < 3; i++)
            Init_ClassTabTooltip(i);
    }
    #endregion

    // On the local player the skill menu's hotkey opens the menu, its skills listed afresh, and closes it.
    public void Update() {
        if (!hasAuthority || _pStats._player._inChat || !Input.GetKeyDown(InputControlManager.current._skillMenuHotkey))
            return;

        MenuElement _skillsMenu = GetComponent<MenuElement>();
        if (!_skillsMenu.isEnabled) {
            // Rows are destroyed and rebuilt only when the menu is about to open; closing leaves
            // them.
            Clear_SkillListData();
            Create_SkillListData();
        }
        _skillsMenu.EnableElement(!_skillsMenu.isEnabled);
    }

    #region ~~~ -- NEW -- Skill Prompt Window Functions ~~~
    public void Cancel_SkillPromptWindow() {
        PromptButton_CloseTooltip();
        _itemPromptWindowElement.EnableElement(false);
    }
    public void Init_SkillPromptWindow(SkillListDataEntry _skillListEntry) {
        _itemPromptWindowElement._objectToTrack = _skillListEntry.gameObject;

        _unassignSkillButton.gameObject.SetActive(false);
        _unlearnSkillButton.gameObject.SetActive(false);

        _currentSkillTab = _skillListEntry._currentTab;
        _selectedListEntry = _skillListEntry;

        // Novice rows always offer Unassign. Other rows offer Unassign when the skill is in the
        // loadout and Unlearn when it is not.
        if (_skillListEntry._currentTab == SkillTier.NOVICE) {
            _unassignSkillButton.gameObject.SetActive(true);
        } else  {
            if (_skillListEntry._mentionedScriptSkill.Obtain_FormattedSkillStructure()._isAppliedToLoadout) {
                _unassignSkillButton.gameObject.SetActive(true);
            } else {
                _unlearnSkillButton.gameObject.SetActive(true);
            }
        }

        // Resets the drag swap target and records the row for the tooltip before the window is
        // shown.
        _swapSlot = -1;
        _selectedTooltipObject = _skillListEntry.gameObject;
        _itemPromptWindowElement.EnableElement(true);

        PromptButton_CloseTooltip();
    }

    public void PromptButton_UnassignSkill() {
        ScriptableSkill _heldSkill = null; 

        // Unassigns the first loadout slot holding the selected row's skill; the chat message is
        // sent only when such a slot was found.
        for(int i = 0; i < _pCasting._skillLoadoutSlots.Length; i++) {
            if (_pCasting._skillLoadoutSlots[i]._scriptSkill == _selectedListEntry._pSkillSlot.Obtain_ScriptSkill()) {
                _heldSkill = _pCasting._skillLoadoutSlots[i]._scriptSkill;
                _pCasting.CmdUpdate_AssignedSkill(false, _heldSkill._skillName, i);
                break;
            }
        }
        
        if (_heldSkill != null)
            _cB.Init_GameLogicMessage(_pUI._localPlayer.name + " unassigned " + _heldSkill._skillName + "!");

        Cancel_SkillPromptWindow();
    }

    /// <summary>
    /// Only closes the prompt window.
    /// </summary>
    public void PromptButton_RemoveSkill() {
        Cancel_SkillPromptWindow();
    }
    #endregion

    #region ~~~ --NEW-- Skill Tab Cell Functions ~~~
    public override void Handle_CellUpdate() {
        if(_pStats == null) {
            _pStats = UIManager._current._localPlayer._pStats;
        }

        // Tier 0 shows the novice icon with both class tabs disabled, tier 1 enables the base
        // class tab, tier 2 enables only the sub-class tab; other tiers leave the previous state.
        switch(_pStats._classTier) {
            case 0:
                _skillsCell_noviceIcon.enabled = true;
                _skillsCell_classIcon.enabled = false;
                _skillsCell_subClassIcon.enabled = false;

                _skillsCell_baseClassTab.interactable = false;
                _skillsCell_subClassTab.interactable = false;
                break;
            case 1:
                _skillsCell_noviceIcon.enabled = false;
                _skillsCell_classIcon.enabled = true;
                _skillsCell_subClassIcon.enabled = false;

                _skillsCell_baseClassTab.interactable = true;
                _skillsCell_subClassTab.interactable = false;
                break;
            case 2:
                _skillsCell_noviceIcon.enabled = false;
                _skillsCell_classIcon.enabled = false;
                _skillsCell_subClassIcon.enabled = true;

                _skillsCell_baseClassTab.interactable = false;
                _skillsCell_subClassTab.interactable = true;
                break;
        }

        // Above 99 points the counter shows a fixed message instead of the number.
        _skillsCell_skillPointCounter.text = _pStats._currentSkillPoints > 99 ? "Max. Skill Points Reached!" : "Available Skill Points: " + _pStats._currentSkillPoints;

        Handle_DragControl();
        Handle_DragSkillIconControl();
        Close_ItemTooltip();
    }
    #region ~~~ Skill Categories ~~~
    public void Select_SkillTab(int _value) {
        _aSrc_pageFlip.Play(); // Page Flip

        // Values of 10 and above mean sub-class: the header changes and 10 is subtracted. Example:
        // 12 shows "Sub-Class Skills" and opens group 2; 1 shows "Class Skills" and opens group 1.
        if (_value >= 10) {
            _skillsCell_classHeader.text = "Sub-Class Skills";
            _value -= 10;
        } else {
            _skillsCell_classHeader.text = "Class Skills";
        }

        // Every group is first hidden, made non-interactive and stopped from blocking raycasts, so
        // only the chosen group can receive clicks.
        _noviceSkillGroup.alpha = 0;
        _classSkillGroup.alpha = 0;
        _tier2SkillGroup.alpha = 0;

        _noviceSkillGroup.interactable = false;
        _classSkillGroup.interactable = false;
        _tier2SkillGroup.interactable = false;

        _noviceSkillGroup.blocksRaycasts = false;
        _classSkillGroup.blocksRaycasts = false;
        _tier2SkillGroup.blocksRaycasts = false;

        switch(_value) {
            case 0:
                _noviceSkillGroup.alpha = 1;
                _noviceSkillGroup.interactable = true;
                _noviceSkillGroup.blocksRaycasts = true;
                break;
            case 1:
                _classSkillGroup.alpha = 1;
                _classSkillGroup.interactable = true;
                _classSkillGroup.blocksRaycasts = true;
                break;
            case 2:
                _tier2SkillGroup.alpha = 1;
                _tier2SkillGroup.interactable = true;
                _tier2SkillGroup.blocksRaycasts = true;
                break;
        }

        // The tab is stored after the 10 is taken off, so 12 is stored as tier 2.
        _currentSkillTab = (SkillTier)_value;

        PromptButton_CloseTooltip();
    }
    #endregion
    #region ~~~ Dragging Skill Icons ~~~
    #region ~~~ Skill Icon Management ~~~
    public void Handle_DragSkillIconControl() {
        _skillDragIconObject.SetActive(_isDraggingSkillIcon);
        // While dragging, the icon is drawn 45 pixels right of and 30 pixels below the mouse.
        if (_isDraggingSkillIcon) _skillDragIconRect.transform.position = new Vector3(Input.mousePosition.x + 45, Input.mousePosition.y - 30, Input.mousePosition.z);
        // The sprite is looked up by skill name each update and only when the skill is found.
        if(_skillStructDrag != null && GameManager._current.LocateSkill(_skillStructDrag._skillName) != null)
            _skillDragIconSprite.sprite = GameManager._current.LocateSkill(_skillStructDrag._skillName)._skillIcon;
    }
    public void Set_DragIconInfo(ScriptableSkill _scriptSkill) {
        _skillStructDrag = _scriptSkill.Obtain_FormattedSkillStructure();
    }
    #endregion
    #endregion
    #endregion
    #region ~~~ Clear Skill Loadout ~~~
    public void Clear_SkillLoadout() {
        PromptButton_CloseTooltip();
        // Plays sound 7, clears the loadout through PlayerCasting, then posts a chat message
        // naming the local player.
        UIManager._current.AudioManager_PlayAudioSource(7); // Clear Skill Loadout
        
        _pCasting.Clear_SkillLoadout();

        _cB.Init_GameLogicMessage(UIManager._current._localPlayer.name + " cleared their skillbar!");
    }
    #endregion
    #region ~~~ Update Skill List Elements ~~~
    public void Create_SkillListData() {
        for (int i = 0; i < _pCasting._skillLibrary.Count; i++) {
            SkillStruct _skillStruct = _pCasting._skillLibrary[i]._scriptSkill.Obtain_FormattedSkillStructure();

            // Library index picks the container: 0 to 9 novice, 10 to 19 class, 20 and up tier 2.
            Transform _container = 
                i < 10 ? _noviceSkillContent :
                i >= 10 && i <= 19 ? _classSkillContent : _tier2SkillContent;

            SkillListDataEntry _listEntry = Instantiate(_pStats._skillListDataEntry, _container);
            _listEntry._pSkillSlot._pCasting = _pCasting;
            _listEntry._pSkillSlot.Set_NetworkSkillSlot(_skillStruct._skillName);
            _listEntry._mentionedScriptSkill = _listEntry._pSkillSlot.Obtain_ScriptSkill();
            // The row's tab is its container's sibling index cast to SkillTier, so the three
            // containers' order in the hierarchy must match the SkillTier values.
            _listEntry._currentTab = (SkillTier)_container.GetSiblingIndex();

            _listEntry.Init_ListData();
        }
        // Runs a cell update right after building, so icons and counters are current when the menu
        // opens.
        Handle_CellUpdate();
    }
    public void Clear_SkillListData() {
        _aSrc_clearSkills.Play(); // Clear Skills

        Component[] _dataElements_1 = _noviceSkillContent.GetComponentsInChildren<SkillListDataEntry>();
        Component[] _dataElements_2 = _classSkillContent.GetComponentsInChildren<SkillListDataEntry>();
        Component[] _dataElements_3 = _tier2SkillContent.GetComponentsInChildren<SkillListDataEntry>();

        for (int i = 0; i < _dataElements_1.Length; i++) {
            Destroy(_dataElements_1[i].gameObject);
        }
        for (int i = 0; i < _dataElements_2.Length; i++) {
            Destroy(_dataElements_2[i].gameObject);
        }
        for (int i = 0; i < _dataElements_3.Length; i++) {
            Destroy(_dataElements_3[i].gameObject);
        }
    }
    #endregion
    #region ~~~ Skill Cell Tabs - Tooltip Initialization ~~~
    public void Init_ClassTabTooltip(int _tabValue) {
        // Example: tier 0 gives "Novice Skills - Tab: n+1"; tier 1 gives novice for tab 0 and
        // "Class Skills - Tab: n+1" otherwise; tier 2 gives novice for tabs 0 and 1, "Class Skills
        // - Tab: 1" for tab 2, and "Sub-Class Skills - Tab: 2" for tab 3.
        string _toolTipString =
            _pStats._classTier == 0 ? "Novice Skills - Tab: " + (_tabValue+1) :
            _pStats._classTier == 1 ? (_tabValue == 0 ? "Novice Skills - Tab: 1" : "Class Skills - Tab: " + (_tabValue+1)) :
            (_tabValue <= 1 ? "Novice Skills - Tab: 1" : (_tabValue == 2 ? "Class Skills - Tab: " + (_tabValue-1) : "Sub-Class Skills - Tab: " + (_tabValue-1)));
        Init_Tooltip(_toolTipString);
    }
    public void Disable_ClassTabToolTip() {
        ToolTip_Off();
    }
    #endregion
}
