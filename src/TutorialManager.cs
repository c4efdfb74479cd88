/*
 * Shows short tutorial messages in a fading canvas group. Init_TutorialMessage shows a message for
 * 5 seconds, once per tutorial tag unless the tag is null. Update fades the group toward visible
 * while that time remains, and toward hidden otherwise or while _disableWhenOpenTabMenu is set. A
 * newer instance replaces the previous one and can carry its last message over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    // singleton
    public static TutorialManager _current = null;

    public CanvasGroup _tutorialCanvasGroup = null;
    public Text _tutorialText = null;
    public float _displayBuffer = 0f;
    public bool _disableWhenOpenTabMenu = false;
    public List<string> _finishedTutorialTags = new List<string>();
    public string _cachedMessage = "";

    public void Awake()
    {
        if(_current != null && _current != this)
        {
            // When the incoming instance holds a different message, the old instance's last
            // message is shown again here with no tag. The old object is destroyed either way, and
            // its finished tags are not copied.
            if(_cachedMessage != _current._cachedMessage)
            {
                Init_TutorialMessage(_current._cachedMessage, null);
                Debug.LogWarning("Old Tutorial Manager Reference");
            }

            Destroy(_current.gameObject);
        }

        _current = this;
    }


    // Start is called before the first frame update
    public void Start()
    {
        Init_ChatMessageRelay();
    }

    // Update is called once per frame
    public void Update()
    {
        if (_disableWhenOpenTabMenu)
        {
            _tutorialCanvasGroup.alpha = Mathf.Lerp(_tutorialCanvasGroup.alpha, 0f, 2f * Time.deltaTime);
        }
        else
        {
            _tutorialCanvasGroup.alpha = Mathf.Lerp(_tutorialCanvasGroup.alpha, _displayBuffer > 0 ? 1f : 0f, 5f * Time.deltaTime);
        }

        // Keeps decreasing below zero; only its sign is read.
        _displayBuffer -= Time.deltaTime;
    }


    public void Init_TutorialMessage(string _message, string _tutorialTag)
    {
        // Untagged messages always show and are not recorded.
        if(_tutorialTag == null)
        {
            _displayBuffer = 5f;
            _tutorialText.text = _message;
            _cachedMessage = _message;
            return;
        }

        // A tag shows its message once per manager instance; later calls with the same tag are
        // ignored.
        if (_finishedTutorialTags.Contains(_tutorialTag) == false)
        {
            _displayBuffer = 5f;
            _tutorialText.text = _message;
            _cachedMessage = _message;
            _finishedTutorialTags.Add(_tutorialTag);
        }
    }



    // Procuring return command from ChatMessageHandler
    public void Init_ChatMessageRelay()
    {
        if (ChatMessageHandler._current._trackCompleteTutorialObject == null)
        {
            return;
        }

        // A pending tutorial from ChatMessageHandler with a tag above 0 is shown using the tag's
        // string form. It is then cleared so it is not shown again.
        if (ChatMessageHandler._current._trackCompleteTutorialObject._tutorialTag > 0)
        {
            Init_TutorialMessage(ChatMessageHandler._current._trackCompleteTutorialObject._tutorialMessage, ChatMessageHandler._current._trackCompleteTutorialObject._tutorialTag.ToString());

            ChatMessageHandler._current._trackCompleteTutorialObject = null;
        }
    }
}
