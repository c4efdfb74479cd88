/*
 * Runs each player's chat over Mirror. A typed line goes from the local player through a Command
 * to the server, which turns it into a nickname line or an emote line and broadcasts it by
 * ClientRpc. On each client, the static _current (the local player's copy) filters that line by
 * channel and map instance before showing it. The chosen channel is a SyncVar set through a
 * Command, and its hook recolours the dock buttons. Update counts down the emote, bubble and
 * trigger buffers on every copy, and handles the Return key and chat box fading only for the local
 * player.
 */
using System;
using System.Collections.Generic;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChatBehaviour : NetworkBehaviour
{
    /// <summary>
    /// The copy the local client owns, set in OnStartAuthority and cleared in OnDestroy.
    /// Rpc_RecieveChatMessage runs on whichever player object sent the line and uses this to reach
    /// the local chat box.
    /// </summary>
    public static ChatBehaviour _current;

    public Player _player;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;

    /// <summary>
    /// Raised by New_ChatMessage with each incoming line, after the list has been trimmed and the
    /// text rebuilt.
    /// </summary>
    public static event Action<string> OnChatMessage;

    [Header("Debug")]
    public bool _debugModeEnabled;

    [Header("Chat Behavior Params")]
    [SerializeField] public GameObject _chatCanvasObject;
    [SerializeField] public GameObject _chatBubble;
    [SerializeField] public TextMeshPro _chatTm;
    public bool _focusedInChat;
    /// <summary>
    /// Seconds left before the bubble above this player is cleared. Rpc_DisplayChatBubble sets it
    /// to 5 and Update counts it down.
    /// </summary>
    public float _chatBubbleBuffer;

    [Header("Chat Canvas Groups")]
    [SerializeField] public CanvasGroup[] _chatTextGroups;
    [SerializeField] public CanvasGroup _chatboxTextGroup;
    [SerializeField] public CanvasGroup _gameLogicGroup;

    public enum ChatChannel : byte
    {
        GLOBAL,
        ZONE,
        CHANNEL_ONE,
        CHANNEL_TWO
    }

    /// <summary>
    /// Written only on the server and synced to every client. Its hook copies the value into
    /// _setChatChannel, which is the channel Send_ChatMessage sends with.
    /// </summary>
    [Header("Chat Channel Dock")]
    [SyncVar(hook = nameof(On_ChannelSwitch))]
    public ChatChannel _syncChatChannel;
    [SerializeField] public ChatChannel _setChatChannel;
    [SerializeField] public GameObject _chatChannelDockObject;
    [SerializeField] public Button _channelButton_global;
    [SerializeField] public Button _channelButton_map;
    [SerializeField] public Button _channelButton_num01;
    [SerializeField] public Button _channelButton_num02;
    /// <summary>
    /// Index 0 colours unselected buttons and index 1 the selected one. With fewer than two
    /// colours, the hook leaves every button as it is.
    /// </summary>
    [SerializeField] public Color[] _chatChannelColors;

    public readonly List<ChatBehaviour> _foundPeers = new List<ChatBehaviour>();

    public void On_ChannelSwitch(ChatChannel _old, ChatChannel _new)
    {
        // the chosen channel's button is lit
        _setChatChannel = _new;
        // The button order follows the enum values, so button i is lit when (int)_new equals i.
        // For example, CHANNEL_ONE (2) lights _channelButton_num01 and gives the other three
        // colour 0.
        Button[] _channelButtons = { _channelButton_global, _channelButton_map, _channelButton_num01, _channelButton_num02 };
        for (int i = 0; i < _channelButtons.Length && _chatChannelColors.Length > 1; i++)
            _channelButtons[i].GetComponent<Image>().color = _chatChannelColors[(int)_new == i ? 1 : 0];
    }

    [Header("UI Elements")]
    [SerializeField] public InputField _chatInput;
    [SerializeField] public TextMeshProUGUI _chatText;
    [SerializeField] public Text inputPlaceHolderText;

    [Space]
    [SerializeField] public Text _triggerMessageText;
    /// <summary>
    /// Seconds the trigger message stays on screen. Local_RecieveTriggerMessage sets it to 4.
    /// </summary>
    public float _triggerMessageBuffer;

    [Header("Chat Line Thresholds")]
    [SerializeField] public int _maxChatboxLines;
    public List<string> _chatMessages;
    /// <summary>
    /// Set on the server's copy by Cmd_SendChatMessage to the raw text of the last line sent.
    /// </summary>
    public string _lastMessage;

    [Space]
    public float _textFadeTimer;
    public float _inputBuffer;

    [Header("Game Logic Feed")]
    [SerializeField] public Text _gameMessageText;
    [SerializeField] public int _maxGameLogicLines;
    public List<string> _gameLogicMessages;

    [Header("Player Emotes")]
    [SerializeField] public ScriptableEmoteList _scriptableEmoteList;
    /// <summary>
    /// Seconds before another emote may play. Send_ChatMessage sets it to 3.
    /// </summary>
    public float _emoteBuffer;

    [Header("Audio")]
    public AudioSource aSrc;
    public AudioSource _pVoiceASrc;
    [SerializeField] public AudioClip _loginSfx;
    [SerializeField] public AudioClip _focusInputSfx;
    [SerializeField] public AudioClip _msgSfx;
    [SerializeField] public AudioClip _typeSfx;
    [SerializeField] public AudioClip _triggerMessageSfx;

    public int _setEmoteIndex;

    /// <summary>
    /// Caches sibling components and creates both line lists before any message can arrive through
    /// New_ChatMessage or Init_GameLogicMessage.
    /// </summary>
    public void Awake()
    {
        _player = GetComponent<Player>();
        _pVisual = GetComponent<PlayerVisual>();
        _pSound = GetComponent<PlayerSound>();
        _chatMessages = new List<string>();
        _gameLogicMessages = new List<string>();
    }

    //=== Chat Channel Dock
    public void OnClick_GlobalChannel()
    {
        // The dock buttons only ask the server. The new colour shows when the SyncVar hook runs on
        // each client.
        Cmd_SetChatChannel(ChatChannel.GLOBAL);
    }

    public void OnClick_ZoneChannel()
    {
        Cmd_SetChatChannel(ChatChannel.ZONE);
    }

    public void OnClick_ChannelOne()
    {
        Cmd_SetChatChannel(ChatChannel.CHANNEL_ONE);
    }

    public void OnClick_ChannelTwo()
    {
        Cmd_SetChatChannel(ChatChannel.CHANNEL_TWO);
    }

    /// <summary>
    /// Runs on the server for the owning client. Writing the SyncVar sends the channel to every
    /// client and fires On_ChannelSwitch there.
    /// </summary>
    [Command]
    public void Cmd_SetChatChannel(ChatChannel _chatChannel)
    {
        _syncChatChannel = _chatChannel;
    }
    //===


    // The chat box shows on its own player's screen alone.
    public override void OnStartClient()
    {
        Display_Chat(isOwned);
    }

    public override void OnStartAuthority()
    {
        // the local player's chat
        _current = this;
    }

    /// <summary>
    /// ClientCallback makes this do nothing when no client is active.
    /// </summary>
    [ClientCallback]
    public void Display_Chat(bool _isTrue)
    {
        _chatCanvasObject.SetActive(_isTrue);
    }

    //=== Chat Bubble
    [Command]
    public void Cmd_DisplayChatBubble(bool _isTrue)
    {
        // The owner asks the server, which relays the state to every client's copy of this player.
        Rpc_DisplayChatBubble(_isTrue);
    }

    /// <summary>
    /// Showing the bubble starts its 5-second timer. Hiding it sets the timer to 0, so Update will
    /// not clear it again later.
    /// </summary>
    [ClientRpc]
    public void Rpc_DisplayChatBubble(bool _isTrue)
    {
        _chatBubble.SetActive(_isTrue);
        _chatBubbleBuffer = _isTrue ? 5f : 0f;
    }
    //===

    public void Update()
    {
        // These timers run on every copy of the player, because bubbles and buffers belong to
        // whichever player object they sit on.
        if (_emoteBuffer > 0f)
            _emoteBuffer -= Time.deltaTime;
        // The subtraction happens inside the condition, so the clear fires once, on the frame the
        // buffer crosses zero. For example, 0.01 left and a 0.016 frame gives -0.006, which
        // clears. After that the buffer is not positive and the branch is skipped.
        if (_chatBubbleBuffer > 0f && (_chatBubbleBuffer -= Time.deltaTime) <= 0f)
            Clear_Textmesh();
        if (_triggerMessageBuffer > 0f && (_triggerMessageBuffer -= Time.deltaTime) <= 0f)
            _triggerMessageText.text = "";
        // Key input and chat box display belong only to the local player.
        if (!isLocalPlayer)
            return;

        // Return focuses the chat input; Return again sends what was typed
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // The first press only turns focus on. The second sends the typed text and empties the
            // field before focus flips off.
            if (_focusedInChat)
            {
                Send_ChatMessage(_chatInput.text);
                _chatInput.text = "";
            }
            _focusedInChat = !_focusedInChat;
            // Mirrors the chat focus onto the Player component.
            _player._inChat = _focusedInChat;
            // Keeps the chat box visible for 5 seconds after focus ends.
            _textFadeTimer = 5f;
        }
        Client_HandleChannelDockDisplay();
        Client_HandleChatboxUpdate();
    }

    //=== Handle UI Channel Buttons
    [ClientCallback]
    public void Client_HandleChannelDockDisplay()
    {
        _chatChannelDockObject.SetActive(_focusedInChat);
    }

    [ClientCallback]
    public void Client_HandleChatboxUpdate()
    {
        // the chat box shows while in use and a while after its last line, then fades
        if (_textFadeTimer > 0f)
            _textFadeTimer -= Time.deltaTime;
        // The alpha snaps between 1 and 0 instead of ramping.
        _chatboxTextGroup.alpha = _focusedInChat || _textFadeTimer > 0f ? 1f : 0f;
    }
    //===

    //=== Chat Bubble Message
    public void OnServerMessage(ServerMessage _message)
    {
        // Takes a ServerMessage, the type HostConsole.Send_ServerMessage sends to all clients. Its
        // text enters the chat box with no nickname in front.
        New_ChatMessage(_message.servMsg);
    }
    //===

    #region Targeted Chat Messages
    //=== Private Messages
    [TargetRpc]
    public void Target_RecieveMessage(string _message)
    {
        // A TargetRpc runs only on the client that owns this object, so the line reaches that one
        // player's chat box.
        New_ChatMessage(_message);
    }
    //===

    //=== Game Logic Messages.
    [TargetRpc]
    public void Target_GameLogicMessage(string _message)
    {
        // Reaches only the owning client and goes to the game log, not the chat box.
        Init_GameLogicMessage(_message);
    }
    //===

    //=== Trigger Messages
    [TargetRpc]
    public void Target_RecieveTriggerMessage(string _msg)
    {
        Local_RecieveTriggerMessage(_msg);
    }
    //===
    #endregion

    //=== Trigger Messages
    public void Local_RecieveTriggerMessage(string _msg)
    {
        // A new message replaces the old one and restarts the 4-second buffer. Update blanks the
        // text when the buffer runs out.
        _triggerMessageText.text = _msg;
        _triggerMessageBuffer = 4f;
        // The sound plays only when an audio source is assigned; the text shows either way.
        if (aSrc != null)
            aSrc.PlayOneShot(_triggerMessageSfx);
    }
    //===

    //=== Incoming Chat Messages
    public void New_ChatMessage(string _message)
    {
        // the chatbox keeps its last lines
        _chatMessages.Add(_message);
        // Oldest lines go first. With _maxChatboxLines at 3 and lines A, B, C, adding D leaves B,
        // C, D, and the whole text is rebuilt from the list.
        while (_chatMessages.Count > _maxChatboxLines)
            _chatMessages.RemoveAt(0);

        _chatText.text = string.Join("\n", _chatMessages);
        OnChatMessage?.Invoke(_message);
    }
    //===

    //=== Incoming Game Logic Messages
    public void Init_GameLogicMessage(string _message)
    {
        // the game log keeps its last lines
        _gameLogicMessages.Add(_message);
        // Same trimming as the chat box, capped by _maxGameLogicLines. For example, with a cap of
        // 2 and lines X, Y, adding Z leaves Y, Z.
        while (_gameLogicMessages.Count > _maxGameLogicLines)
            _gameLogicMessages.RemoveAt(0);

        _gameMessageText.text = string.Join("\n", _gameLogicMessages);
    }

    #region Outgoing Chat Messages
    [ClientCallback]
    public void Send_ChatMessage(string _message)
    {
        // Null, empty or whitespace-only input is dropped before the emote check and before
        // anything is sent.
        if (string.IsNullOrWhiteSpace(_message))
            return;

        // an emote command plays its animation, once the last emote's buffer has run out
        EmoteCommand _emote = Find_EmoteCommand(_message);
        // An emote plays locally at once and through the server for other players, and the line is
        // still sent so the server can turn it into an emote line. While the buffer runs, a
        // repeated emote command is dropped entirely, chat line included.
        if (_emote != null)
        {
            if (_emoteBuffer > 0f)
                return;
            _emoteBuffer = 3f;
            _pVisual.Local_CrossFadeAnim(_emote._emoteAnimationTag, 0.1f, 0);
            _pVisual.Cmd_CrossFadeAnim(_emote._emoteAnimationTag, 0.1f, 0);
        }
        // _setChatChannel holds the last channel the SyncVar hook copied in.
        Cmd_SendChatMessage(_message, _setChatChannel);
    }

    // The emote of the emote list whose command the message is, if any.
    public EmoteCommand Find_EmoteCommand(string _message)
    {
        // Compares the whole message with each emote's chat command using string equality, which
        // is exact and case-sensitive. Returns null when nothing matches.
        return Array.Find(_scriptableEmoteList._emoteCommandList, _e => _e._emoteChatCommand == _message);
    }

    [Command]
    public void Cmd_SendChatMessage(string _message, ChatChannel _chatChannel)
    {
        // The server repeats the lookup to choose the format. With nickname Ann, "hello" becomes
        // "Ann: hello", while an emote command becomes Ann, a space, then the emote's message.
        EmoteCommand _emote = Find_EmoteCommand(_message);
        _lastMessage = _message;
        Rpc_RecieveChatMessage(_emote != null ? _player._nickname + " " + _emote._emoteChatMessage : _player._nickname + ": " + _message, _emote != null, _chatChannel);
    }

    [ClientRpc]
    public void Rpc_RecieveChatMessage(string message, bool _isEmoteMessage, ChatChannel _chatChannel)
    {
        // the local player's chat box takes the line when it shares the channel: a zone line from the same map instance
        ChatBehaviour _local = _current;
        if (_local == null || _chatChannel == ChatChannel.ZONE && _local._player._playerMapInstance != _player._playerMapInstance
            || _chatChannel > ChatChannel.ZONE && _local._syncChatChannel != _chatChannel)
            return;

        _local.New_ChatMessage(message);
        // Keeps the reader's chat box visible for 5 seconds.
        _local._textFadeTimer = 5f;
        if (!_isEmoteMessage)
        {
            // The bubble belongs to the sender's object, so it appears above the sender on this
            // client. Emote lines get no bubble.
            _chatTm.text = message;
            Rpc_DisplayChatBubble(true);
        }
    }
    #endregion

    #region UI Text Management
    /// <summary>
    /// Called by Update once the bubble buffer runs out.
    /// </summary>
    public void Clear_Textmesh()
    {
        _chatTm.text = "";
        _chatBubble.SetActive(false);
    }
    #endregion

    #region Audio
    [ClientCallback]
    public void Play_TypeSound()
    {
        aSrc.PlayOneShot(_typeSfx);
    }
    #endregion

    #region Object Destroy Callbacks
    [ClientCallback]
    public void OnDestroy()
    {
        // Clears the static only while it still points here, so a newer local chat reference is
        // kept.
        if (_current == this)
            _current = null;
    }
    #endregion
}
