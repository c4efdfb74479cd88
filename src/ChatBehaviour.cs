using System;
using System.Collections.Generic;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChatBehaviour : NetworkBehaviour
{
    public static ChatBehaviour _current;

    public Player _player;
    public PlayerVisual _pVisual;
    public PlayerSound _pSound;

    public static event Action<string> OnChatMessage;

    [Header("Debug")]
    public bool _debugModeEnabled;

    [Header("Chat Behavior Params")]
    [SerializeField] public GameObject _chatCanvasObject;
    [SerializeField] public GameObject _chatBubble;
    [SerializeField] public TextMeshPro _chatTm;
    public bool _focusedInChat;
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

    [Header("Chat Channel Dock")]
    [SyncVar(hook = nameof(On_ChannelSwitch))]
    public ChatChannel _syncChatChannel;
    [SerializeField] public ChatChannel _setChatChannel;
    [SerializeField] public GameObject _chatChannelDockObject;
    [SerializeField] public Button _channelButton_global;
    [SerializeField] public Button _channelButton_map;
    [SerializeField] public Button _channelButton_num01;
    [SerializeField] public Button _channelButton_num02;
    [SerializeField] public Color[] _chatChannelColors;

    public readonly List<ChatBehaviour> _foundPeers = new List<ChatBehaviour>();

    public void On_ChannelSwitch(ChatChannel _old, ChatChannel _new)
    {
    }

    [Header("UI Elements")]
    [SerializeField] public InputField _chatInput;
    [SerializeField] public TextMeshProUGUI _chatText;
    [SerializeField] public Text inputPlaceHolderText;

    [Space]
    [SerializeField] public Text _triggerMessageText;
    public float _triggerMessageBuffer;

    [Header("Chat Line Thresholds")]
    [SerializeField] public int _maxChatboxLines;
    public List<string> _chatMessages;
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

    public void Awake()
    {
    }

    //=== Chat Channel Dock
    public void OnClick_GlobalChannel()
    {
    }

    public void OnClick_ZoneChannel()
    {
    }

    public void OnClick_ChannelOne()
    {
    }

    public void OnClick_ChannelTwo()
    {
    }

    [Command]
    public void Cmd_SetChatChannel(ChatChannel _chatChannel)
    {
    }
    //===


    public override void OnStartAuthority()
    {
        // the local player's chat
        _current = this;
    }

    [ClientCallback]
    public void Display_Chat(bool _isTrue)
    {
    }

    //=== Chat Bubble
    [Command]
    public void Cmd_DisplayChatBubble(bool _isTrue)
    {
    }

    [ClientRpc]
    public void Rpc_DisplayChatBubble(bool _isTrue)
    {
    }
    //===

    public void Update()
    {
    }

    //=== Handle UI Channel Buttons
    [ClientCallback]
    public void Client_HandleChannelDockDisplay()
    {
    }

    [ClientCallback]
    public void Client_HandleChatboxUpdate()
    {
    }
    //===

    //=== Chat Bubble Message
    public void OnServerMessage(ServerMessage _message)
    {
        New_ChatMessage(_message.servMsg);
    }
    //===

    #region Targeted Chat Messages
    //=== Private Messages
    [TargetRpc]
    public void Target_RecieveMessage(string _message)
    {
    }
    //===

    //=== Game Logic Messages.
    [TargetRpc]
    public void Target_GameLogicMessage(string _message)
    {
    }
    //===

    //=== Trigger Messages
    [TargetRpc]
    public void Target_RecieveTriggerMessage(string _msg)
    {
    }
    //===
    #endregion

    //=== Trigger Messages
    public void Local_RecieveTriggerMessage(string _msg)
    {
    }
    //===

    //=== Incoming Chat Messages
    public void New_ChatMessage(string _message)
    {
        // the chatbox keeps its last lines
        _chatMessages.Add(_message);
        while (_chatMessages.Count > _maxChatboxLines)
            _chatMessages.RemoveAt(0);

        _chatText.text = string.Join("\n", _chatMessages);
        OnChatMessage?.Invoke(_message);
    }
    //===

    //=== Incoming Game Logic Messages
    public void Init_GameLogicMessage(string _message)
    {
    }

    #region Outgoing Chat Messages
    [ClientCallback]
    public void Send_ChatMessage(string _message)
    {
    }

    [Command]
    public void Cmd_SendChatMessage(string _message, ChatChannel _chatChannel)
    {
    }

    [ClientRpc]
    public void Rpc_RecieveChatMessage(string message, bool _isEmoteMessage, ChatChannel _chatChannel)
    {
    }
    #endregion

    #region UI Text Management
    public void Clear_Textmesh()
    {
    }
    #endregion

    #region Audio
    [ClientCallback]
    public void Play_TypeSound()
    {
    }
    #endregion

    #region Object Destroy Callbacks
    [ClientCallback]
    public void OnDestroy()
    {
    }
    #endregion
}
