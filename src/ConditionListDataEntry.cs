/*
 * One condition icon in a list: each frame it shows its condition's icon and remaining time, blank
 * for a permanent condition.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionListDataEntry : ListDataEntry
{
    [Header("Condition List Data Entry")]
    public bool _isActiveAndEnabled;
    public InGameUI _parentDisplay;
    public ConditionData _conditionData;
    public Player _attachedPlayer;
    public Creep _scriptCreep;

    [SerializeField] public Image _conditionIcon;

    public void Update()
    {
        if (_conditionData == null || _conditionData._scriptableCondition == null)
            return;

        _conditionIcon.sprite = _conditionData._scriptableCondition._conditionIcon;
        // Rounds up, so 2.1 seconds left shows as 3 and 0.2 shows as 1.
        _dataNameText.text = _conditionData._scriptableCondition._isPermanent ? "" : Mathf.CeilToInt(_conditionData._currentDuration).ToString();
    }
}
