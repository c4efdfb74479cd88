/*
 * Shows the local player's current target in a HUD panel: name, smoothed health fill, level,
 * defence and magic defence, a race emblem for player targets, and condition icons.
 * Handle_TargetInfoDisplay runs every LateUpdate and finds the target's StatusEntity through its
 * Player or Creep component. It hides the panel and clears the icons when nothing usable is
 * targeted. Icons are rebuilt from scratch whenever the cached conditions or the icon count no
 * longer match the target's conditions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TargetInfoDisplayManager : MonoBehaviour
{
    public static TargetInfoDisplayManager _current = null;

    /// <summary>
    /// Last creep target. It is not cleared when the target changes, and condition icons receive it
    /// as their creep reference.
    /// </summary>
    public Creep _cachedCreepTarget;

    [Header("Target Info Display")]
    public StatusEntity _setStatusEntityTarget = null;

    [SerializeField]
    public Transform _conditionIconContent = null;
    [SerializeField]
    public GameObject _conditionIconPrefab = null;
    public List<ConditionListDataEntry> _conditionDataEntries = new List<ConditionListDataEntry>();
    /// <summary>
    /// The conditions the current icons were built from, compared each frame to decide whether to
    /// rebuild.
    /// </summary>
    public List<ConditionData> _cachedConditionData = new List<ConditionData>();

    [Space]
    [SerializeField]
    public CanvasGroup _displayGroup = null, _targetElementIconGroup = null;

    [Space]
    [SerializeField]
    public Text _targetNameField = null, _targetLevelCounter = null, _targetDefenseCounter = null, _targetMagicDefenseCounter = null;
    [SerializeField]
    public Color _lowDefColor = Color.white;
    [SerializeField]
    public Image _targetHealthFill = null, _targetElementIcon = null;
    public float _healthFillAmount;



    public void Awake()
    {
        _current = this;
    }

    public void LateUpdate()
    {
        Handle_TargetInfoDisplay();
    }

    public void Handle_TargetInfoDisplay()
    {
        // Nothing changes until both the local player and the camera exist; the panel keeps its
        // last state meanwhile.
        if (Player._mainPlayer == null || CameraFunction._current == null)
            return;

        // Both the synced selection and the local targeted entity must be set.
        if (Player._mainPlayer._pTargeting._syncSelectedEntity == null || Player._mainPlayer._pTargeting._targetedEntity == null)
        {
            _displayGroup.alpha = 0f;
            Clear_ConditionGrid();
            return;
        }

        // a target neither player nor creep leaves no status entity to show
        _setStatusEntityTarget = null;
        if (Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Player>() != null)
            Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Player>().TryGetComponent(out _setStatusEntityTarget);
        else if (Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Creep>() != null)
        {
            Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Creep>().TryGetComponent(out _setStatusEntityTarget);
            _cachedCreepTarget = Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Creep>();
        }

        if (_setStatusEntityTarget == null)
        {
            _displayGroup.alpha = 0f;
            Clear_ConditionGrid();
            return;
        }



        _displayGroup.alpha = 1f;

        if (_setStatusEntityTarget.isPlayer)
        {
            _targetNameField.text = _setStatusEntityTarget._nicknameEntry;

            // Eases at 10 × deltaTime toward current/max; for example, 300 of 400 health targets
            // 0.75.
            _healthFillAmount = Mathf.Lerp(_healthFillAmount, (float)_setStatusEntityTarget._currentHealth / (float)_setStatusEntityTarget._maxHealth, 10f * Time.deltaTime);

            // Display race influence
            if (_setStatusEntityTarget._player._pVisual._playerRaceModel != null)
            {
                _targetElementIcon.sprite = _setStatusEntityTarget._player._pVisual._playerRaceModel._scriptablePlayerRace._raceEmblemIcon;
            }

            _targetElementIconGroup.alpha = 1f;
        }
        else
        {
            _targetNameField.text = _setStatusEntityTarget._nicknameEntry;

            _healthFillAmount = Mathf.Lerp(_healthFillAmount, (float)_setStatusEntityTarget._currentHealth / (float)_setStatusEntityTarget._maxHealth, 10f * Time.deltaTime);

            _targetElementIcon.sprite = null;
            _targetElementIconGroup.alpha = 0f;
        }

        _targetHealthFill.fillAmount = _healthFillAmount;

        _targetLevelCounter.text = "Lvl: " + _setStatusEntityTarget._raceLevel;
        _targetDefenseCounter.text = "Def: " + _setStatusEntityTarget._defenseCount;
        _targetMagicDefenseCounter.text = "Res: " + _setStatusEntityTarget._magicDefenseCount;

        // Level text is white when the target outranks the local player (12 against 10) and
        // _lowDefColor otherwise, including at equal levels. Defence and resistance are white when
        // the target's value is at least the player's own.
        _targetLevelCounter.color = _setStatusEntityTarget._raceLevel > Player._mainPlayer._pStats._currentLevel ? Color.white : _lowDefColor;

        _targetDefenseCounter.color = _setStatusEntityTarget._defenseCount >= Player._mainPlayer._pStats._statStruct._defense ? Color.white : _lowDefColor;

        _targetMagicDefenseCounter.color = _setStatusEntityTarget._magicDefenseCount >= Player._mainPlayer._pStats._statStruct._magicDefense ? Color.white : _lowDefColor;



        // Iterate condition list
        List<ConditionData> _reloadConditionList = new List<ConditionData>();
        // Copied into a new list so the comparisons below work on this frame's set of conditions.
        foreach (ConditionData _condition in _setStatusEntityTarget._conditionalData)
        {
            _reloadConditionList.Add(_condition);
        }

        // another target's conditions, or one condition swapped for another at the same count, are listed afresh
        if (!_cachedConditionData.TrueForAll(_reloadConditionList.Contains))
            _cachedConditionData.Clear();

        // Example: with cache [A,B] and target [A,C], B is missing, so the cache was emptied
        // above; the counts then differ and the grid is rebuilt. With cache [A,B] and target
        // [A,B,C], nothing is missing but the counts differ, so the grid is rebuilt too.
        if (_cachedConditionData.Count != _reloadConditionList.Count)
        {
            Clear_ConditionGrid();

            _cachedConditionData.Clear();

            foreach (ConditionData _condition in _reloadConditionList)
            {
                _cachedConditionData.Add(_condition);
                Add_ConditionListEntry(_condition);
            }
        }
        else
        {
            // The counts match the cache, but the grid may have been cleared while the cache was
            // kept, such as when a target is deselected and reselected with the same conditions. A
            // differing icon count rebuilds it.
            if (_reloadConditionList.Count != _conditionDataEntries.Count)
            {
                Clear_ConditionGrid();

                _cachedConditionData.Clear();

                for (int i = 0; i < _reloadConditionList.Count; i++)
                {
                    ConditionData _condition = _reloadConditionList[i];

                    _cachedConditionData.Add(_condition);
                    Add_ConditionListEntry(_condition);
                }
            }
        }
    }

    // Method for creating Condition elements
    public void Add_ConditionListEntry(ConditionData _conditionData)
    {

        // Create entry + setup
        GameObject _newEntry = Instantiate(_conditionIconPrefab, _conditionIconContent);

        // Target icons are marked inactive and bound to the cached creep and, when the target is a
        // player, to that player; GetComponent returns null for creep targets.
        _newEntry.GetComponent<ConditionListDataEntry>()._isActiveAndEnabled = false;
        _newEntry.GetComponent<ConditionListDataEntry>()._scriptCreep = _cachedCreepTarget;
        _newEntry.GetComponent<ConditionListDataEntry>()._conditionData = _conditionData;
        _newEntry.GetComponent<ConditionListDataEntry>()._attachedPlayer = Player._mainPlayer._pTargeting._targetedEntity.GetComponent<Player>();
        _conditionDataEntries.Add(_newEntry.GetComponent<ConditionListDataEntry>());
    }


    public void Clear_ConditionGrid()
    {
        // Clear existing Condition list before proceeding
        for (int i = 0; i < _conditionIconContent.childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed through the
            // loop and every icon is reached.
            if (_conditionIconContent.GetChild(i).TryGetComponent(out ConditionListDataEntry _conditionEntry))
            {
                Destroy(_conditionIconContent.GetChild(i).gameObject);
            }
        }
        _conditionDataEntries.Clear();
    }
}
