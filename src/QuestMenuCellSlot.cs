/*
 * Draws one quest log row each frame from the ScriptableQuest that QuestMenuCell assigns: an empty
 * placeholder when none is set, otherwise the quest's name with an in-progress or completed status
 * icon, and a click hands the quest back to QuestMenuCell._current for selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class QuestMenuCellSlot : MonoBehaviour
{
    [Header("Quest Menu Cell Slot")]
    public ScriptableQuest _scriptQuest;
    public QuestProgressStruct _questProgressStruct;
    public bool _isHighlighted;
    public int _index;

    [Space]
    [SerializeField] Text _slotTag;
    [SerializeField] Image _slotHighlight;
    [SerializeField] Image _slotFillImage;
    [SerializeField] GameObject _questStatusIconObject;
    [SerializeField] Image _questStatusIcon;
    [SerializeField] Sprite _questStatusSprite_inProgress, _questStatusSprite_completed;

    public void Awake() {
        // Stops the first two children of the status icon from catching pointer raycasts.
        for(int i = 0; i < 2; i++) {
            _questStatusIconObject.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
        }
    }

    public void Update() {
        _slotHighlight.enabled = _isHighlighted;
        _slotFillImage.enabled = true;
        _questStatusIconObject.SetActive(true);

        if (_scriptQuest == null) {
            _slotTag.text = "[Empty Quest Slot]";
            _slotHighlight.enabled = false;
            _slotFillImage.enabled = false;
            _questStatusIconObject.SetActive(false);
        } else {
            _questProgressStruct = _scriptQuest.Obtain_QuestProgressStruct();
            // A quest counts as ready when it has no progress struct or its progress is complete;
            // with no progress struct the status icon is hidden as well.
            bool _readyToTurnIn = _questProgressStruct == null || _questProgressStruct._questComplete;
            bool _hasReached = _questProgressStruct == null;

            _slotTag.text = _scriptQuest._questName;

            if (!_readyToTurnIn) {
                _questStatusIcon.sprite = _questStatusSprite_inProgress;
            } else if (_readyToTurnIn) {
                _questStatusIcon.sprite = _questStatusSprite_completed;
                _slotFillImage.enabled = true;
                if(_hasReached) _questStatusIconObject.SetActive(false);
            }
        }
    }

    public void OnPointerClick() {
        QuestMenuCell._current.Select_QuestSlot(_scriptQuest);
    }
}
