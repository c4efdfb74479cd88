/*
 * Builds and shows the quest tracker. Update follows Player._mainPlayer and its PlayerQuesting
 * component. Whenever the number of rows differs from the number of quest progress entries, it
 * destroys all rows and creates one QuestTrackElement per entry, each given its index. It also
 * fades the tracker in or out and shows a quest note for 2.5 seconds after Init_QuestNote.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class QuestTrackerManager : MonoBehaviour
{
    public static QuestTrackerManager _current = null;
    public Player _mainPlayer = null;
    public PlayerQuesting _pQuest = null;
    public PlayerSound _pSound = null;


    [Header("Quest Tracker Manager")]
    [SerializeField]
    public CanvasGroup _canvasGroup = null;
    [SerializeField]
    public CanvasGroup _questNote = null;
    [SerializeField]
    public Text _questNoteText = null;
    [SerializeField]
    public GameObject _questTrackPrefab = null;
    [SerializeField]
    public Transform _questTrackContainer = null;

    public List<QuestTrackElement> _questTrackElements = new List<QuestTrackElement>();
    public bool _hideTracker = false, _refreshingElements = false;
    public float _questNoteBuffer = 0f;


    public void Awake()
    {
        _current = this;
    }



    // Update is called once per frame
    public void Update()
    {
        // the tracker follows the local player's quest log, a row for each quest
        if (_mainPlayer != Player._mainPlayer)
        {
            _mainPlayer = Player._mainPlayer;
            // A change of player also swaps the quest source, and the rows are rebuilt below if
            // their count no longer matches.
            _pQuest = _mainPlayer == null ? null : _mainPlayer._pQuest;
        }
        // Only counts are compared, so a quest replaced by another at the same count keeps its
        // row, which reads its data by index anyway.
        if (_pQuest != null && _questTrackElements.Count != _pQuest._questProgressData.Count)
            Create_QuestTrackElements();

        Handle_QuestNoteMessageBuffer();
        Handle_TrackerVisibility();
    }


    public void Handle_QuestNoteMessageBuffer()
    {
        // Init_QuestNote sets the buffer to -2.5. Adding frame time brings it past 0 after 2.5
        // seconds, and until then the note shows at half alpha.
        _questNoteBuffer += Time.deltaTime;

        if (_questNoteBuffer < 0f && _questNoteText)
            _questNote.alpha = 0.5f;
        else
            _questNote.alpha = 0f;
    }


    public void Handle_TrackerVisibility()
    {
        // With no player or quest component, the tracker vanishes at once. Otherwise alpha eases
        // toward 0 when hidden (factor 5 × fixedDeltaTime) or toward 1 (factor 3 ×
        // fixedDeltaTime).
        if (_mainPlayer == null || _pQuest == null)
        {
            _canvasGroup.alpha = 0f;
            return;
        }


        if (_hideTracker)
        {
            _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, 0, 5f * Time.fixedDeltaTime);
        }
        else
        {
            _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, 1, 3f * Time.fixedDeltaTime);
        }

    }



    // Refresh existing quests progress
    public void Refresh_ProgressElements()
    {
        // Handle Track Creation / Deletion based on player active quests
        for (int i = 0; i < _questTrackElements.Count; ++i)
        {
            // Rows past the end of the quest list are blanked, and the others are rebound to the
            // quest at the same index. This needs _mainPlayer set.
            if (i + 1 > _mainPlayer._pQuest._questProgressData.Count)
            {
                _questTrackElements[i]._scriptQuest = null;
                _questTrackElements[i]._trackQuestNameText.text = null;
                _questTrackElements[i]._trackElementText.text = null;
            }
            else
            {
                _questTrackElements[i]._scriptQuest = _mainPlayer._pQuest._questProgressData[i]._scriptableQuest;
                _questTrackElements[i]._trackQuestNameText.text = _questTrackElements[i]._scriptQuest._questName;
                _questTrackElements[i]._questIndex = i;
            }
        }
    }

    public void Create_QuestTrackElements()
    {
        if (_refreshingElements) return;

        // Clearing comes first so the new rows are not added after stale ones.
        ClearAll_QuestTrackElements();

        StartCoroutine(Create_Elements());
    }

    public void ClearAll_QuestTrackElements()
    {


        // Clear existing quest track elements before proceeding
        for (int i = 0; i < _questTrackContainer.childCount; ++i)
        {
            // Destroy takes effect at the end of the frame, so childCount does not change during
            // this loop and every row is visited.
            if (_questTrackContainer.GetChild(i).TryGetComponent(out QuestTrackElement _qT))
            {
                _refreshingElements = true;
                Destroy(_questTrackContainer.GetChild(i).gameObject);
            }
        }
        _questTrackElements.Clear();
        
        _refreshingElements = false;
    }

    public IEnumerator Create_Elements()
    {
        // StartCoroutine runs this loop immediately up to the yield. So the rows exist, and
        // _questTrackElements matches the quest count, before Create_QuestTrackElements returns.
        for (int i = 0; i < _mainPlayer._pQuest._questProgressData.Count; ++i)
        {
            GameObject _newTrackObject = Instantiate(_questTrackPrefab, _questTrackContainer);

            _newTrackObject.GetComponent<QuestTrackElement>()._scriptQuest = _mainPlayer._pQuest._questProgressData[i]._scriptableQuest;
            _newTrackObject.GetComponent<QuestTrackElement>()._trackQuestNameText.text = _mainPlayer._pQuest._questProgressData[i]._scriptableQuest._questName;
            _newTrackObject.GetComponent<QuestTrackElement>()._questIndex = i;

            // Add to the list
            _questTrackElements.Add(_newTrackObject.GetComponent<QuestTrackElement>());
        }

        yield return null;
    }


    public void Init_QuestNote(string _questNoteString)
    {
        _questNoteBuffer = -2.5f;

        _questNoteText.text = _questNoteString;
    }
}
