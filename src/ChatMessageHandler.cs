/*
 * Relays a tutorial message, raised by chat, to the TutorialManager.
 */
using UnityEngine;

public class ChatMessageHandler : MonoBehaviour
{
    public static ChatMessageHandler _current;

    [Header("Tutorial Relay")]
    public TutorialTrackObject _trackCompleteTutorialObject;

    [System.Serializable]
    public class TutorialTrackObject
    {
        public int _tutorialTag;
        public string _tutorialMessage;
    }

    public void Awake()
    {
        _current = this;
    }
}
