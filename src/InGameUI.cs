/*
 * Drives the local player's in-game HUD every frame. Update calls Handle_InGameUI, which first
 * finds the local Player through Mirror's NetworkClient.localPlayer, then ticks the FPS/ping label
 * and the escape-menu buffer and handles the hide-UI and Escape keys. Only while a player is known
 * and the UI is not hidden does it go on to refresh the health/mana/experience bars, point
 * notices, day/night pendulum, currency, dungeon and arena elements and condition icons. Awake
 * sets a static _current instance, which the button callbacks and the disconnect coroutine use.
 * Disconnecting fades the screen to black, saves the player and stops the host; map titles,
 * context prompts and portal captions are shown through public methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Mirror;

public class InGameUI : MonoBehaviour
{
    // Singleton
    public static InGameUI _current = null;

    public PlayerPvp _pPvp;
    public PlayerInventory _pInventory;
    public PlayerStats _pStats;
    public StatusEntity _playerStatus;

    [Header("In-Game UI Parameters")]
    [SerializeField]
    public CanvasGroup _baseCanvasGroup = null;
    public RectTransform _heldListEntryCanvas = null;
    /// <summary>
    /// _displayUI flips on the hide-UI key and _hideUIHotkeyToggle is its inverse. The toggle is
    /// what blanks the base canvas group, while Escape only opens the menu when _displayUI is true.
    /// </summary>
    public bool _displayUI = true, _hideUIHotkeyToggle = false;
    public Player _mainPlayer = null;
    public bool _bufferPlayerInfo = true;
    /// <summary>
    /// Countdown that Handle_InGameUI lowers by Time.deltaTime while it is positive.
    /// Close_EscapeMenu and Init_SettingsMenu set it to 1, and the hide-UI key and Close_EscapeMenu
    /// are ignored until it falls to 0.5 or below, which is about half a second.
    /// </summary>
    public float _escapeMenuBuffer = -1f;


    [Header("Crosshair")]
    public Image _crosshairImage = null;


    [Header("FPS/PING Counter")]
    [SerializeField]
    public Text fpsCounter = null;
    /// <summary>
    /// Running sum of Time.fixedDeltaTime, added once per Update_FpsCounter call. The label is
    /// rewritten and the sum reset once it reaches 1.1.
    /// </summary>
    public float _updateFpsCounterTime = 0f;

    [Header("Disconnect Game Elements")]
    [SerializeField]
    public Image _disconnectFadeoutImage = null;
    /// <summary>
    /// True while Init_DisconnectGame runs, so a second Disconnect_Game press ends the new
    /// coroutine at once.
    /// </summary>
    public bool _isDisconnecting = false;

    [Header("Escape Menu Tab")]
    [SerializeField]
    public MenuElement _escapeMenuElement = null;
    [SerializeField]
    public Text _quitGameButtonText = null;
    [SerializeField]
    public Button _inviteToLobbyButton = null, _hostConsoleButton = null;
    public MenuElement _endDemoMenuElement = null;
    public AudioSource _endDemoASrc = null;

    [Header("Subscene Name Card")]
    [SerializeField]
    public TextMeshProUGUI _text_sceneCardName = null;
    /// <summary>
    /// Map whose name and zone type MapTitleDisplay shows. When it is null, the title texts keep
    /// their previous values.
    /// </summary>
    [HideInInspector]
    public MapInstance _setInstance = null;
    [SerializeField]
    public TMP_ColorGradient[] _zoneTypeGradients = null;

    [Header("World Time Display")]
    [SerializeField]
    public Animator _dayNightPendulumAnim = null;
    [SerializeField]
    public Image _dayNightCycleIcon = null;
    [SerializeField]
    public Sprite _dayIcon = null;
    [SerializeField]
    public Sprite _nightIcon = null;
    [SerializeField]
    public Text _worldTimeCounterText = null;


    [Header("Portal Caption Prompt")]
    [SerializeField]
    public CanvasGroup _portalCaptionGroup = null;
    [SerializeField]
    public Text _portalCaptionText = null;



    [Header("Map Instance Title")]
    public CanvasGroup _mapInstanceTitleGroup = null;
    [SerializeField]
    public Text _mapNameText = null, _mapZoneTypeText = null;
    [SerializeField]
    public GameObject _minimapImage = null;

    [Header("Context Prompt")]
    [SerializeField]
    public MenuElement _contextPromptElement = null;
    [SerializeField]
    public Text _contextPromptText = null, _interactKeyText = null;



    [Header("Player Info Cell")]
    [SerializeField]
    public Text _text_mainPlayerLevel = null;
    [SerializeField]
    public GameObject _pvpFlagIcon = null;

    [Header("Player Stats Cell")]



    [SerializeField]
    public Text _text_currentHealthCounter = null;
    [SerializeField]
    public Text _text_maxHealthCounter = null, _text_currentManaCounter = null, _text_maxManaCounter = null, _text_experienceCounter = null;
    [SerializeField]
    public Image _barFill_health = null;
    [SerializeField]
    public Image _barFill_mana = null;
    [SerializeField]
    public Image _barFill_experience = null;
    /// <summary>
    /// Smoothed fill values kept between frames so each bar eases toward its target instead of
    /// jumping.
    /// </summary>
    public float _healthFillAmount = 0, _manaFillAmount = 0, _expFillAmount = 0;

    [SerializeField]
    public MenuElement _statPointNoticeElement = null;
    [SerializeField]
    public MenuElement _skillPointNoticeElement = null;
    [SerializeField]
    public Text _statPointNoticeCounter = null, _statPointHotkeyText = null;
    [SerializeField]
    public Text _skillPointNoticeCounter = null, _skillPointHotkeyText = null;

    [Space]
    [SerializeField]
    public GameObject _absorbtionCell = null;
    [SerializeField]
    public Text _text_absorbtionCounter = null;

    [Header("Buffs / Conditions Cell")]
    [SerializeField]
    public GameObject _conditionIconPrefab = null;
    [SerializeField]
    public Transform _conditionIconContent = null;


    /// <summary>
    /// Icons currently shown for the local player's conditions. Handle_ConditionListEntries keeps
    /// this list matched to the status entity's condition list.
    /// </summary>
    public List<ConditionListDataEntry> _conditionDataEntries = new List<ConditionListDataEntry>();

    [Header("Bag Stats Cell")]
    [SerializeField]
    public Text _text_currencyCounter = null;
    [SerializeField]
    public Text _text_gearItemCounter = null;
    [SerializeField]
    public Text _text_consumableItemCounter = null;
    [SerializeField]
    public Text _text_tradeItemCounter = null;
    [SerializeField]
    public float _currencyTallySpeed = 0.1f;
    /// <summary>
    /// -1 means no tally is running, in which case Handle_CurrencyDisplay writes the held amount
    /// directly. CurrencyTally moves this value toward the held amount step by step.
    /// </summary>
    [HideInInspector]
    public int _currencyTally = -1;

    [Header("Dungeon Elements")]
    public MenuElement _dungeonKeySlotElement = null;
    public Text _dungeonKeyCounter = null;

    [Space]
    public MenuElement _bossRoomQueueElement = null;
    public Text _bossRoomQueueText = null;


    [Header("PVP Arena Elements")]
    public MenuElement _autoPVPFlagElement = null;
    public Text _autoPVPFlagCounter = null;

    [Header("Audio")]
    [SerializeField]
    public AudioSource _currencyTallySrc = null;
    [SerializeField]
    public AudioSource _disconnectAsrc = null;







    /// <summary>
    /// A later copy destroys its own GameObject, while the first or only instance registers itself
    /// as _current.
    /// </summary>
    public void Awake()
    {
        // Create singleton
        if (_current != null && _current != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _current = this;
        }
    }

    public void Init_SteamLobby_InviteFriends()
    {
        GameManager._current.Steam_Lobbies_InviteFriendsOverlay();
    }

    public void Init_HostConsole()
    {
        // The host console button is hidden before the console opens.
        _current._hostConsoleButton.gameObject.SetActive(false);
        GameManager._current.Open_HostConsole();
    }


    // Update is called once per frame
    public void Update()
    {
        Handle_InGameUI();
    }



    /// <summary>
    /// Updates the FPS/ping label at intervals rather than every frame. FPS is the reciprocal of
    /// the last unscaled frame time, so a 0.016 s frame shows 62 after the int cast; ping comes
    /// from GameManager._realPingTimeMs.
    /// </summary>
    public void Update_FpsCounter()
    {
        _updateFpsCounterTime += Time.fixedDeltaTime;
        if (_updateFpsCounterTime < 1.1f)
            return;
        if (fpsCounter)
            fpsCounter.text = "FPS: " + ((int)(1f / Time.unscaledDeltaTime)).ToString() + " / PING: " + GameManager._current._realPingTimeMs + "ms";




        _updateFpsCounterTime = 0f;
    }

    /// <summary>
    /// Looks for the local player only while none is cached. NetworkClient.localPlayer stays null
    /// until the client has a player object, so Handle_InGameUI retries this every frame until one
    /// is found.
    /// </summary>
    public void RefreshParams_LocatePlayer()
    {
        if (!_mainPlayer)
        {
            if (NetworkClient.localPlayer)
            {
                if (NetworkClient.localPlayer.TryGetComponent<Player>(out Player localPlayer))
                {
                    if (localPlayer)
                        _mainPlayer = localPlayer;
                }
            }
        }
    }

    public void Init_DisableInfoBuffer()
    {
        _bufferPlayerInfo = false;
    }

    /// <summary>
    /// Closes the escape menu unless it was closed, or settings were opened, within roughly the
    /// last half second. It then restarts the buffer and lets GameManager refresh its tab menu
    /// elements.
    /// </summary>
    public void Close_EscapeMenu()
    {
        if (_escapeMenuBuffer <= 0.5f)
        {
            _escapeMenuElement.EnableElement(false);

            _escapeMenuBuffer = 1f;

            GameManager._current.Refresh_TabMenuElements();
        }
    }

    public void Disconnect_Game()
    {
        _current.StartCoroutine(_current.Init_DisconnectGame());
    }

    /// <summary>
    /// Disconnect sequence: hides the escape menu, plays the disconnect sound at a random pitch
    /// between 0.8 and 1.0, then fades the black overlay in. It then saves the player and stops the
    /// host through Mirror's NetworkManager. Finally it resets the overlay to transparent and
    /// hidden so the next disconnect starts from a clean state.
    /// </summary>
    public IEnumerator Init_DisconnectGame()
    {
        // A run already in progress wins; the second call ends here without touching the overlay.
        if (_current._isDisconnecting)
            yield break;


        _current._escapeMenuElement.EnableElement(false);

        _current._isDisconnecting = true;
        _current._disconnectAsrc.pitch = Random.Range(0.8f, 1.0f);
        _current._disconnectAsrc.Play();

        Color _hexCol = Color.black;
        ColorUtility.TryParseHtmlString("#000000FF", out _hexCol);
        _current._disconnectFadeoutImage.gameObject.SetActive(true);

        _current.StopCoroutine("Init_DisconnectGame");



        // Alpha rises by twice the fixed timestep on each wait of 0.02 s. With a 0.02 s fixed
        // timestep that is 0.04 per step, so about 26 steps from transparent before alpha passes
        // 1.
        while (_current._disconnectFadeoutImage.color.a <= 1f)
        {
            _current._disconnectFadeoutImage.color = new(_hexCol.r, _hexCol.g, _hexCol.b, _current._disconnectFadeoutImage.color.a + (Time.fixedDeltaTime * 2));
            yield return new WaitForSeconds(0.02f);
        }

        // the character's progress is kept before leaving
        Player._mainPlayer._isInSaveLoop = false;
        // Saving happens only after the fade finishes and before StopHost ends the network
        // session.
        Player._mainPlayer.Init_SaveData();

        NetworkManager.singleton.StopHost();

        // Resetting the flag and the overlay lets a later disconnect run the full sequence again.
        _current._isDisconnecting = false;
        _current._disconnectFadeoutImage.color = new Color(_hexCol.r, _hexCol.g, _hexCol.b, 0f);
        _current._disconnectFadeoutImage.gameObject.SetActive(false);
    }


    // Settings Menu button trigger
    public void Init_SettingsMenu()
    {
        if (SettingsManager._current != null)
        {
            SettingsManager._current.Open_SettingsMenu();

            // The buffer is set only when a SettingsManager exists, so the hide-UI key is briefly
            // blocked after settings open.
            _escapeMenuBuffer = 1f;
        }
    }

    public void Handle_InGameUI()
    {
        // Locating the player comes first because every Handle_ call after the alpha check reads
        // _mainPlayer.
        RefreshParams_LocatePlayer();
        Update_FpsCounter();

        if (_escapeMenuBuffer > 0f)
            _escapeMenuBuffer -= Time.deltaTime;

        if (Input.GetKeyDown(InputControlManager.current._hideUI) && _escapeMenuBuffer <= 0.5f)
        {

            _displayUI = !_displayUI;
            // Both flags flip together, so the canvas goes blank on the same frame through the
            // alpha check below.
            _hideUIHotkeyToggle = !_displayUI;
        }



        // Escape toggles the menu only when settings are closed and the UI is not hidden. Each
        // time the menu opens, the invite and host console buttons are re-evaluated.
        if (Input.GetKeyDown(KeyCode.Escape) && SettingsManager._current._isOpen == false && _displayUI)
        {
            _escapeMenuElement.EnableElement(!_escapeMenuElement.isEnabled);

            if (_escapeMenuElement.isEnabled)
            {
                // Inviting needs Steamworks mode, a joined lobby (ID above 0) and a free
                // connection slot. For example, with maxConnections 4 and 4 connections the button
                // is disabled.
                _inviteToLobbyButton.interactable = (AtlyssNetworkManager._current._steamworksMode && SteamLobby._current._currentLobbyID > 0 && NetworkServer.connections.Count < NetworkManager.singleton.maxConnections);

                if (_inviteToLobbyButton.IsInteractable())
                    _inviteToLobbyButton.image.color = new Color(_inviteToLobbyButton.image.color.r, _inviteToLobbyButton.image.color.g, _inviteToLobbyButton.image.color.b, 0.25f);

                // The host console button is disabled in server mode.
                _hostConsoleButton.interactable = !AtlyssNetworkManager._current._serverMode;

                if (_hostConsoleButton.IsInteractable())
                    _hostConsoleButton.image.color = new Color(_hostConsoleButton.image.color.r, _hostConsoleButton.image.color.g, _hostConsoleButton.image.color.b, 0.25f);
            }
        }



        // With the UI hidden or no local player yet, the whole HUD is transparent and the handlers
        // below are skipped. This also keeps them from reading a null _mainPlayer.
        if (_hideUIHotkeyToggle || _mainPlayer == null)
        {
            _baseCanvasGroup.alpha = 0f;
            return;
        }
        else
            _baseCanvasGroup.alpha = 1f;


        Handle_StatusFillBars();
        Handle_PointNoticeBars();
        Handle_DayNightIconDisplay();
        // The context prompt is closed and its text cleared here every frame, so it stays visible
        // only if ContextPrompt(true, ...) is called again.
        ContextPrompt(false, null);
        Handle_CurrencyDisplay();
        Handle_DungeonKeyDisplay();
        Handle_ArenaElementDisplay();
        Handle_ConditionListEntries();
    }



    // Create visual fill load based on the player's health, mana, and experience values
    public void Handle_StatusFillBars()
    {
        // Each bar eases toward current/max with factor 0.001 + 5 × fixedDeltaTime, which is 0.101
        // with a 0.02 s fixed timestep. So with health 50 of 200, a bar at 1 moves to about 0.92
        // in one frame on its way to 0.25.
        _healthFillAmount = Mathf.Lerp(_healthFillAmount, (_mainPlayer._statusEntity._currentHealth * 1f) / (_mainPlayer._pStats._statStruct._maxHealth * 1f), 0.001f + Time.fixedDeltaTime * 5f);
        _manaFillAmount = Mathf.Lerp(_manaFillAmount, (_mainPlayer._statusEntity._currentMana * 1f) / (_mainPlayer._pStats._statStruct._maxMana * 1f), 0.001f + Time.fixedDeltaTime * 5f);
        // Experience is read as a value out of 100: 40 fills the bar to 0.4.
        _expFillAmount = Mathf.Lerp(_expFillAmount, _mainPlayer._pStats._currentExp / 100f, 0.001f + Time.fixedDeltaTime * 5f);

        _barFill_health.fillAmount = _healthFillAmount;
        _barFill_mana.fillAmount = _manaFillAmount;
        _barFill_experience.fillAmount = _expFillAmount;
    }

    // Handle Point Notice visibility
    public void Handle_PointNoticeBars()
    {
        // Each notice is shown only while unspent points exist. Its counter text is null at zero,
        // so nothing is printed.
        _statPointNoticeElement.EnableElement(_mainPlayer._pStats._currentAttributePoints > 0 ? true : false);

        _skillPointNoticeElement.EnableElement(_mainPlayer._pStats._currentSkillPoints > 0 ? true : false);

        _statPointNoticeCounter.text = _mainPlayer._pStats._currentAttributePoints > 0 ? _mainPlayer._pStats._currentAttributePoints.ToString() : null;
        _skillPointNoticeCounter.text = _mainPlayer._pStats._currentSkillPoints > 0 ? _mainPlayer._pStats._currentSkillPoints.ToString() : null;


        // Hotkey labels show the bound key name in brackets, such as "[C]", or nothing when the
        // binding is KeyCode.None.
        _statPointHotkeyText.text = InputControlManager.current._statMenuHotkey != KeyCode.None ? "[" + InputControlManager.current._statMenuHotkey.ToString() + "]" : null;

        _skillPointHotkeyText.text = InputControlManager.current._skillMenuHotkey != KeyCode.None ? "[" + InputControlManager.current._skillMenuHotkey.ToString() + "]" : null;
    }


    // Method for creating Condition elements
    public void Add_ConditionListEntry(ConditionData _conditionData)
    {
        // Trigger notice to audio listeners
        AudioManager.instance.EmitConditionApplyNotice(_conditionData._scriptableCondition._conditionName);



        // Create entry + setup
        GameObject _newEntry = Instantiate(_conditionIconPrefab, _conditionIconContent);

        // Each new icon is marked active, points back to this display and the local player, and is
        // tracked in _conditionDataEntries so it can be destroyed when the condition ends.
        _newEntry.GetComponent<ConditionListDataEntry>()._isActiveAndEnabled = true;
        _newEntry.GetComponent<ConditionListDataEntry>()._parentDisplay = this;
        _newEntry.GetComponent<ConditionListDataEntry>()._conditionData = _conditionData;
        _newEntry.GetComponent<ConditionListDataEntry>()._attachedPlayer = _mainPlayer;
        _conditionDataEntries.Add(_newEntry.GetComponent<ConditionListDataEntry>());
    }


    // An entry for each condition on the local player that shows on the UI, gone when the condition ends
    public void Handle_ConditionListEntries()
    {
        // Adds an icon for each displayed condition that has none yet. Conditions whose scriptable
        // data has _displayConditionOnUI off never get one.
        foreach (ConditionData _condition in _mainPlayer._statusEntity._conditionalData)
            if (_condition._scriptableCondition._displayConditionOnUI && !_conditionDataEntries.Exists(_entry => _entry._conditionData == _condition))
                Add_ConditionListEntry(_condition);

        // Walks backwards so RemoveAt does not shift entries that have not been checked yet. An
        // entry goes once its condition data is no longer in the status entity's list.
        for (int i = _conditionDataEntries.Count - 1; i >= 0; i--)
        {
            if (!_mainPlayer._statusEntity._conditionalData.Contains(_conditionDataEntries[i]._conditionData))
            {
                Destroy(_conditionDataEntries[i].gameObject);
                _conditionDataEntries.RemoveAt(i);
            }
        }
    }


    // Animate day / night pendulum icons
    public void Handle_DayNightIconDisplay()
    {
        if (GameManager._current == null)
            return;

        // The animator gets the day/night step rounded to a whole number, so the pendulum only
        // moves between discrete positions.
        _dayNightPendulumAnim.SetFloat("_float_pivot", Mathf.Round(GameManager._current._dayNightStepForm));
    }


    // Display currency info
    public void Handle_CurrencyDisplay()
    {
        // Writes the held currency whenever no tally is running (-1) or the tally differs from it.
        // Once the two match, nothing is written.
        if (_currencyTally == -1 || _mainPlayer._pInventory._heldCurrency != _currencyTally)
        {
            _text_currencyCounter.text = _mainPlayer._pInventory._heldCurrency.ToString();
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// One step of the currency count-up: plays the tally sound if it is not already playing and
    /// moves _currencyTally a fraction _currencyTallySpeed of the way to the held amount. Going
    /// from 0 toward 100 at 0.1, the steps give 10, then 19, then 27 after int truncation.
    /// </summary>
    public void CurrencyTally()
    {
        if (_currencyTallySrc)
            if (_currencyTallySrc.isPlaying == false)
                _currencyTallySrc.Play();

        _currencyTally = (int)Mathf.Lerp(_currencyTally, _mainPlayer._pInventory._heldCurrency, _currencyTallySpeed);

        _text_currencyCounter.text = _currencyTally.ToString();
    }


    /// <summary>
    /// Outside a pattern instance, both the key slot and the boss queue are hidden. When keys are
    /// required, the slot shows acquired/required, for example "x2 / 3". When none are required,
    /// only the key slot is hidden and the boss queue keeps its last state.
    /// </summary>
    public void Handle_DungeonKeyDisplay()
    {
        if (_mainPlayer._playerMapInstance._patternInstance == null)
        {
            _dungeonKeySlotElement.EnableElement(false);
            _bossRoomQueueElement.EnableElement(false);
            return;
        }

        if (_mainPlayer._playerMapInstance._patternInstance._dungeonKeysRequired > 0)
        {
            _dungeonKeySlotElement.EnableElement(true);
            _dungeonKeyCounter.text = "x" + ((_mainPlayer._playerMapInstance._patternInstance._dungeonKeysAquired) + " / " + _mainPlayer._playerMapInstance._patternInstance._dungeonKeysRequired);
        }
        else
        {
            _dungeonKeySlotElement.EnableElement(false);
            return;
        }

        // The boss queue label appears only while the local player is inside the boss room
        // teleporter's radius.
        bool _isWithinBossRoomRadius = (_mainPlayer._playerMapInstance._patternInstance._bossRoomTeleporter._playersWithinRadius.Contains(_mainPlayer));

        _bossRoomQueueElement.EnableElement(_isWithinBossRoomRadius);

        if (_bossRoomQueueElement.isEnabled)
        {

            // With the multiplayer lock disabled, that is reported instead of the raid status.
            // Otherwise GameManager's check-in status picks "Entered" or "Queued".
            if (_mainPlayer._playerMapInstance._patternInstance._disableDungeonMultiplayerLock)
                _bossRoomQueueText.text = "Multiplayer Lock: Off";
            else
                _bossRoomQueueText.text = GameManager._current.GetCheckInRaidStatus() ? "Dungeon Boss Entered" : "Dungeon Boss Queued";
        }
        else
        {
            return;
        }

    }

    /// <summary>
    /// Keeps the automatic PVP flag element hidden; both paths disable it.
    /// </summary>
    public void Handle_ArenaElementDisplay()
    {
        if (_mainPlayer._playerMapInstance._patternInstance == null)
        {
            _autoPVPFlagElement.EnableElement(false);
            return;
        }

        {
            _autoPVPFlagElement.EnableElement(false);
            return;
        }
    }


    public void Init_MapTitleDisplay()
    {
        StartCoroutine(MapTitleDisplay());
    }

    /// <summary>
    /// Shows the title at full alpha and waits 2 seconds. It then fades at one alpha unit per
    /// second, about 3 seconds in total, before the group is deactivated.
    /// </summary>
    public IEnumerator MapTitleDisplay()
    {
        _mapInstanceTitleGroup.alpha = 1f;
        _mapInstanceTitleGroup.gameObject.SetActive(true);

        if (_setInstance != null)
        {
            _mapNameText.text = _setInstance._mapName;


            // The zone text is the zone type's enum name in both branches of the check.
            int _getZoneCompat = (int)_setInstance._zoneType;
            string _tag = _setInstance._zoneType.ToString();

            if (_getZoneCompat > 0)
                _mapZoneTypeText.text = _tag;
            else
                _mapZoneTypeText.text = _tag;
        }
        yield return new WaitForSeconds(2f);

        while (_mapInstanceTitleGroup.alpha > 0f)
        {
            _mapInstanceTitleGroup.alpha -= Time.deltaTime;
            yield return null;
        }

        _mapInstanceTitleGroup.gameObject.SetActive(false);
    }

    // Method to display hover information at the bottom middle of the UI
    public void ContextPrompt(bool _isOpen, string _promptString)
    {
        // Sets the prompt text and visibility together and refreshes the interact key label, which
        // is bracketed, or null when the key is unbound.
        _contextPromptText.text = _promptString;
        _contextPromptElement.EnableElement(_isOpen);

        _interactKeyText.text = InputControlManager.current._interact != KeyCode.None ? "[" + InputControlManager.current._interact + "]" : null;
    }

    public void DisablePortalCaption()
    {
        // Portal captions show or hide only through the group's alpha; the text is left in place
        // when hidden.
        _portalCaptionGroup.alpha = 0f;
    }

    public void PortalCaptionPrompt(string _caption)
    {
        _portalCaptionText.text = _caption;
        _portalCaptionGroup.alpha = 1f;
    }

    public void Init_SteamPageURL()
    {
    }

    public void Init_twitterPageURL()
    {
    }

    public void Init_itchioPageURL()
    {
    }
}
