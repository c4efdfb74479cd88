/*
 * Drives the on-screen skill bar for the local player. Each LateUpdate it binds to the current
 * main player's components, reads slot keys, then refreshes every slot's skill, hotkey, costs,
 * cooldown fill and usable tint, and the cast bar. All displayed state is copied from the player's
 * casting component each frame. The loadout slot array, the cooldown array and the action slot
 * array are indexed by the same slot number.
 */
using UnityEngine;
using Mirror;
using UnityEngine.UI;

public class ActionBarManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several managers exist, the last one to wake is the one others reach.
    /// </summary>
    public static ActionBarManager _current;

    public Player _player;
    public PlayerCasting _pCast;
    public PlayerCombat _pCombat;
    public PlayerInventory _pInventory;
    public PlayerMove _pMove;
    public StatusEntity _statusEntity;

    [Header("Actionbar Manager")]
    public RectTransform[] _actionSlotTransforms;
    [SerializeField] public ActionSlot[] _actionSlots;
    [SerializeField] public GameObject _castBarObject;
    [SerializeField] public Image _castBarImage;
    [SerializeField] public Text _castBarTag;
    public Sprite _emptySkillIcon;

    public Color _defaultIconColor;
    public Color _inactiveIconColor;
    public float castBarMaxFill;

    [Header("Tooltip Config")]
    [SerializeField] public Vector3 _skillToolTipAnchor;

    public int _currentHighlightedSlotIndex;
    public bool _isHighlightingSlot;

    [Header("Audio")]
    [SerializeField] public AudioSource _aSrc;
    [SerializeField] public AudioClip _actionSlotPress;
    [SerializeField] public AudioClip _actionSlotCancel;


    public void Awake()
    {
        _current = this;
    }
    public void LateUpdate()
    {
        // the bar is the local player's
        if (Player._mainPlayer == null)
            return;

        // The cached component references are refreshed only when the main player object changes,
        // such as after a respawn or scene load.
        if (_player != Player._mainPlayer)
        {
            _player = Player._mainPlayer;
            _pCast = _player._pCasting;
            _pCombat = _player._pCombat;
            _pInventory = _player._pInventory;
            _pMove = _player._pMove;
            _statusEntity = _player._statusEntity;
        }

        // Keys are read before the displays are refreshed, so a press is handled against the
        // previous frame's slot contents.
        Handle_Actionkeys();
        Handle_GlobalCoolDownDisplay();
        Handle_CastBar();

        // Display must run before state for each slot, because state reads the slot's skill, which
        // display has just copied from the loadout.
        for (int i = 0; i < _actionSlots.Length; i++)
        {
            Handle_ActionSlotDisplay(_actionSlots[i], i);
            Handle_ActionSlotState(i);
        }
    }
    public void Glow_ActionBarIcon(int _index)
    {
        
    }
    public void Handle_Actionkeys()
    {
        if (_player._inChat)
            return;

        // the slot keys cast through the player's casting; the bar answers them
        for (int i = 0; i < _actionSlots.Length; i++)
            if (Input.GetKeyDown(_pCast.Get_SlotKey(i)))
                OnActionkeyPress(i);

        if (Input.GetKeyDown(InputControlManager.current._recall))
            _pCast.Client_SelectRecallSkill();
    }
    public void OnActionkeyPress(int index)
    {
        // A slot with no skill plays the cancel clip instead of the press clip.
        _aSrc.PlayOneShot(_actionSlots[index]._scriptSkill != null ? _actionSlotPress : _actionSlotCancel);
        Glow_ActionBarIcon(index);
    }
    public void OnClick_ActionSlot(int _index)
    {
        // A click is handled like a key press for sound, and the selection is then made through
        // the player's casting component.
        OnActionkeyPress(_index);
        _pCast.Client_SelectSkill(_index);
    }
    public void Init_ClearSlot(int _index)
    {
        SkillLoadOutSlot _slot = _pCast._skillLoadoutSlots[_index];
        // Unassigning goes to the server by command only when a skill is present; the icon is
        // blanked locally at once, but the next refresh redraws it from the loadout.
        if (_slot._scriptSkill != null)
            _pCast.CmdUpdate_AssignedSkill(false, _slot._scriptSkill._skillName, _index);
        _actionSlots[_index]._skillIcon.sprite = _emptySkillIcon;
    }
    // each slot's cooldown fill: what is left of its cooldown, or of the global one
    public void Handle_GlobalCoolDownDisplay()
    {
        for (int i = 0; i < _actionSlots.Length; i++)
        {
            ScriptableSkill _skill = _actionSlots[i]._scriptSkill;
            // Skill cooldown 10 with 4 left gives 0.4; global cooldown 1.5 with 0.75 left gives
            // 0.5; the slot shows 0.5. Empty slots always show 0.
            float _coolDown = _skill != null ? _skill._skillRanks[_pCast.Get_SlotRank(i)]._coolDown : 0f;
            float _slotFill = _coolDown > 0 ? _pCast._skillCoolDowns[i] / _coolDown : 0f;
            float _globalFill = _pCast._globalCooldown > 0 ? _pCast._cooldownTimer / _pCast._globalCooldown : 0f;
            _actionSlots[i]._skillCoolDown.fillAmount = _skill != null ? Mathf.Clamp01(Mathf.Max(_slotFill, _globalFill)) : 0f;
        }
    }
    // the cast bar shows while a skill with a cast time is cast
    public void Handle_CastBar()
    {
        ScriptableSkill _skill = _pCast._currentCastSkill;
        float _castTime = _skill != null ? _skill._skillRanks[_pCast._currentCastRank]._castTime : 0f;
        bool _isShown = _pCast._isCasting && _castTime > 0;

        _castBarObject.SetActive(_isShown);
        _castBarTag.text = _isShown ? _skill._skillName : "";
        // Fill is the max fill times one minus the timer's share of the cast time: a cast time of
        // 2 with a timer of 0.5 gives 0.75 of the max.
        _castBarImage.fillAmount = _isShown ? castBarMaxFill * (1f - Mathf.Clamp01(_pCast._castTimer / _castTime)) : 0f;
    }
    public void Init_SkillToolTip(int _index)
    {
        ScriptableSkill _skill = _actionSlots[_index]._scriptSkill;
        if (_skill != null)
            ToolTipManager._current.Apply_SkillDataToolTip(_skill, _skill.Obtain_FormattedSkillStructure());
    }
    public void Disable_SkillToolTip()
    {
        ToolTipManager._current._skillToolTip.Disable_ToolTip();
    }
    // the slot's skill: its icon, its key and what it costs at its rank
    public void Handle_ActionSlotDisplay(ActionSlot _actionSlot, int i)
    {
        _actionSlot._scriptSkill = _pCast._skillLoadoutSlots[i]._scriptSkill;
        // The hotkey label is the key code's name.
        _actionSlot._actionSlotHotkey.text = _pCast.Get_SlotKey(i).ToString();
        _actionSlot._skillIcon.sprite = _actionSlot._scriptSkill != null ? _actionSlot._scriptSkill._skillIcon : _emptySkillIcon;

        // Costs come from the rank the casting component reports for this slot, and each counter
        // is hidden when its cost is 0 or the slot is empty.
        SkillRanking _rank = _actionSlot._scriptSkill != null ? _actionSlot._scriptSkill._skillRanks[_pCast.Get_SlotRank(i)] : null;
        _actionSlot._manaCounterObject.SetActive(_rank != null && _rank._manaCost > 0);
        _actionSlot._manaCounter.text = _rank != null ? _rank._manaCost.ToString() : "";
        _actionSlot._healthCounterObject.SetActive(_rank != null && _rank._healthCost > 0);
        _actionSlot._healthCounter.text = _rank != null ? _rank._healthCost.ToString() : "";
        _actionSlot._staminaCounterObject.SetActive(_rank != null && _rank._staminaCost > 0);
        _actionSlot._staminaCounter.text = _rank != null ? _rank._staminaCost.ToString() : "";
    }
    // a slot whose skill cannot be cast now (its cost, its weapon, its cooldown) is shown inactive
    public void Handle_ActionSlotState(int i)
    {
        ScriptableSkill _skill = _actionSlots[i]._scriptSkill;
        // An empty slot is never marked inactive; a skill is inactive while its own cooldown runs
        // or when the skill reports it cannot be cast at its rank.
        _actionSlots[i]._isInactive = _skill != null && (_pCast._skillCoolDowns[i] > 0 || _skill.Cannot_CastSkill(_skill._skillRanks[_pCast.Get_SlotRank(i)], _statusEntity));
        _actionSlots[i]._skillIcon.color = _actionSlots[i]._isInactive ? _inactiveIconColor : _defaultIconColor;
    }
}
