/*
 * Manages the party panel and the party invite dialog. Every frame, Handle_PartyUIDisplay maps the
 * synced peer list of _partyObject onto a fixed array of PartyUIDataEntry rows. Used rows move
 * into the party container, and the rest are parked, inactive, in the empty container. Accepting
 * or declining an invite hides the dialog, shows a prompt and sends the answer through the local
 * player's command.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class PartyUIManager : MonoBehaviour
{
    public static PartyUIManager _current = null;

    [Header("Party UI Management")]
    [SerializeField]
    public CanvasGroup _partyPanelGroup = null;
    public MenuElement _partyInviteElement = null;
    public Text _invitedByPrompt = null;
    public Button _acceptInviteButton = null, _declineInviteButton = null;
    [Space]
    public PartyObjectBehavior _partyObject = null;
    public PartyUIDataEntry[] _partyDataEntries = null;
    [Space]
    public Transform _partyDataEntryContainer = null;
    public Transform _emptyEntryContainer = null;

    [Header("Audio")]
    [SerializeField]
    public AudioSource _aSrc = null;
    [SerializeField]
    public AudioClip _partyFormSfx = null, _partyJoinSfx = null, _partyInviteSfx = null;


    public void Awake()
    {
        _current = this;
    }

    public void AcceptPartyInvite()
    {
        // Accepting turns raycast blocking on for the party panel so it receives pointer input.
        _partyPanelGroup.blocksRaycasts = true;
        ErrorPromptTextManager.current.Init_ErrorPrompt("Accepted Party Invitation");

        _partyInviteElement.EnableElement(false);
        Player._mainPlayer.Cmd_SetPartyInviteCondition(PartyInviteStatus.ACCEPTED);
    }

    public void DeclinePartyInvite()
    {
        ErrorPromptTextManager.current.Init_ErrorPrompt("Declined Party Invitation");

        _partyInviteElement.EnableElement(false);
        Player._mainPlayer.Cmd_SetPartyInviteCondition(PartyInviteStatus.DECLINED);
    }


    public void Init_PartyInviteWindow()
    {
        _partyInviteElement.EnableElement(true);
        // The inviter is read from the local player, so _invitedByPlayer must be set before this
        // is called. When a GameManager exists, it also gets a local party beacon at the player's
        // x/z position.
        _invitedByPrompt.text = "Invitation from: " + Player._mainPlayer._invitedByPlayer._nickname;

        if (GameManager._current)
        {
            GameManager._current.AddLocalPartyBeacon(Player._mainPlayer.transform.position.x, Player._mainPlayer.transform.position.z);
        }
    }

    public void Update()
    {
        Handle_PartyUIDisplay();
    }

    public void Handle_PartyUIDisplay()
    {
        // With no party object or a party of one, the panel is only made transparent and the rows
        // are left as they were.
        if (_partyObject == null || _partyObject._syncPartyPeers.Count <= 1)
        {
            _partyPanelGroup.alpha = 0f;
            return;
        }

        if (_partyObject._syncPartyPeers.Count > 1)
        {
            _partyPanelGroup.alpha = 1f;

            for (int i = 0; i < _partyDataEntries.Length; ++i)
            {
                // Row i shows peer i. For example, 3 peers and 4 rows put rows 0 to 2 in the party
                // container and park row 3. The local player's own row is cleared but still placed
                // and active.
                if (i < _partyObject._syncPartyPeers.Count && _partyObject._syncPartyPeers[i] != null)
                {
                    if (NetworkClient.localPlayer.netId == _partyObject._syncPartyPeers[i].netId)
                    {
                        Clear_PartyDataEntry(_partyDataEntries[i]);
                    }
                    else
                    {
                        // A row keeps the player it already has. It is filled only when empty, and
                        // Clear_PartyDataEntry empties it again.
                        if (_partyDataEntries[i]._player == null)
                                    _partyDataEntries[i]._player = _partyObject._syncPartyPeers[i];
                    }

                    _partyDataEntries[i].transform.SetParent(_partyDataEntryContainer);
                    _partyDataEntries[i].gameObject.SetActive(true);
                }
                else
                {
                    Clear_PartyDataEntry(_partyDataEntries[i]);
                    _partyDataEntries[i].transform.SetParent(_emptyEntryContainer);
                    _partyDataEntries[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Resets every visible field of a row, including the crown and class icon that
    /// PartyUIDataEntry's own empty state leaves alone.
    /// </summary>
    public void Clear_PartyDataEntry(PartyUIDataEntry _entry)
    {
        _entry._player = null;
        _entry._playerNameText.text = null;
        _entry._playerLevelCounterText.text = null;
        _entry._playerMapLocationText.text = null;
        _entry._playerVersusTagObject.SetActive(false);
        _entry._partyLeaderCrownObject.SetActive(false);
        _entry._raceAvatar.sprite = null;
        _entry._healthbarFill.fillAmount = 0f;
        _entry._manabarFill.fillAmount = 0f;
        _entry._classIcon.sprite = null;
    }
}
