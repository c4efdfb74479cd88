/*
 * The game's start: builds the first scene (the main menu and its managers, linked as the scene
 * links them), shows the main menu and hands control to the engine's frame loop.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Mirror;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameStart
{
    public const string _mainMenuScene = "MainMenu";
    public const string _hubScene = "Hub";
    public const string _fieldScene = "Field";
    public const string _dungeonScene = "Dungeon";

    public static void Main(string[] _args)
    {
        Init_Game();
        EngineLoop.Run(Console.In);
    }

    public static void Init_Game()
    {
        SceneManager.RegisterScene(_mainMenuScene, 0, Build_MainMenuScene);
        SceneManager.RegisterScene(_hubScene, 1, Build_HubScene);
        SceneManager.RegisterScene(_fieldScene, 2, Build_FieldScene);
        SceneManager.RegisterScene(_dungeonScene, 3, Build_DungeonScene);
        EngineLoop.RegisterCommand("peer", Peer_Command);
        EngineLoop.OfOtherMachine = _object => _object.GetComponentInParent<NetworkIdentity>() is NetworkIdentity _identity
            && _identity.connectionToClient != null && !(_identity.connectionToClient is LocalConnectionToClient);
        EngineLoop.RegisterCommand("lobby", Publish_LobbyOf);
        EngineLoop.RegisterCommand("kick", _ => SteamMatchmaking.KickLobbyMember(new CSteamID(SteamLobby._current._currentLobbyID), SteamUser.GetSteamID()));
        SceneManager.LoadScene(_mainMenuScene);
        MainMenuManager._current.Set_MenuCondition(0);
    }

    // An object is made inactive, its components added and linked, then it is activated (Awake runs then).
    private static T New_Object<T>(string _name, Transform _parent = null) where T : Component
    {
        GameObject _obj = new GameObject(_name);
        _obj.SetActive(false);
        if (_parent)
            _obj.transform.SetParent(_parent, false);
        return _obj.AddComponent<T>();
    }

    // A tooltip: its window, and its texts and images in it.
    private static T New_ToolTip<T>(string _name, Transform _parent) where T : TooltipElement
    {
        T _toolTip = New_Object<T>(_name, _parent);
        _toolTip._toolTipMenuElement = New_MenuElement(_name + "Element", _toolTip.transform);
        Place_Controls(_toolTip, _toolTip._toolTipMenuElement.transform);
        _toolTip.gameObject.SetActive(true);
        return _toolTip;
    }

    private static GameObject New_Group(string _name, Transform _parent)
    {
        GameObject _obj = new GameObject(_name);
        _obj.transform.SetParent(_parent, false);
        return _obj;
    }

    // A window: hidden at rectValue[0], shown at rectValue[1].
    private static MenuElement New_MenuElement(string _name, Transform _parent)
    {
        return Add_MenuElement(New_Group(_name, _parent), false);
    }

    // Makes an object a window; one shown from the start is at its shown position when it is enabled.
    private static MenuElement Add_MenuElement(GameObject _object, bool _shown)
    {
        bool _active = _object.activeSelf;
        _object.SetActive(false);
        MenuElement _element = _object.AddComponent<MenuElement>();
        _element.menuRect = _object.AddComponent<RectTransform>();
        _element._canvasGroup = _object.AddComponent<CanvasGroup>();
        _element.rectValue = new Vector2[] { new Vector2(0f, -1080f), Vector2.zero };
        _element._startDisabledOnEnable = !_shown;
        _object.SetActive(_active);
        return _element;
    }

    private static void Build_MainMenuScene()
    {
        GameManager _gameManager = New_Object<GameManager>("_GameManager");
        _gameManager._statLogics = _gameManager.gameObject.AddComponent<StatLogics>();
        _gameManager._statLogics._itemRarityColors = new Color[Enum.GetValues(typeof(ItemRarity)).Length];
        // a dye goes by its place in the list; the first, the index a new character's armour has, is none
        _gameManager._statLogics._armorDyes = new[] { null, Resources.Load<ScriptableArmorDye>("Items/BlueDye") };
        _gameManager._statLogics._maxHealthCurve = new AnimationCurve(new Keyframe(1, 100), new Keyframe(50, 1000));
        _gameManager._statLogics._maxManaCurve = new AnimationCurve(new Keyframe(1, 50), new Keyframe(50, 500));
        _gameManager._statLogics._maxStaminaCurve = new AnimationCurve(new Keyframe(1, 85), new Keyframe(50, 300));
        _gameManager._statLogics._currencyDropCurve = new AnimationCurve(new Keyframe(1, 5), new Keyframe(50, 250));
        _gameManager._statLogics._maxInventorySlotStruct = new MaxInventorySlotStruct { _maxEquipmentSlots = 24, _maxConsumableItemSlots = 24, _maxTradeItemSlots = 24 };
        _gameManager._statLogics._statAttributes = Array.ConvertAll(new[] { "Strength", "Mind", "Dexterity", "Vitality" },
            _attribute => Resources.Load<ScriptableStatAttribute>("Attributes/" + _attribute));
        _gameManager.gameObject.SetActive(true);

        // Each race's model, worn by the players of that race.
        foreach (ScriptablePlayerRace _race in Resources.LoadAll<ScriptablePlayerRace>(""))
            _race._raceModel = New_RaceModel(_race, null, false).gameObject;

        New_ProjectilePrefab("_arrowProjectile");
        New_SkillObjectPrefabs();

        // The number that a hit or a heal shows over its entity: its text in a container, a gradient for each FloatTextColor.
        FloatingValue _floatValue = EngineLoop.NewPrefab("_floatingValue").AddComponent<FloatingValue>();
        _floatValue._setNumberContainer = New_Group("_numberContainer", _floatValue.transform).transform;
        _floatValue._setNumberContainer.gameObject.AddComponent<LerpScale>().setScale = Vector3.one;
        New_Group("_floatText", _floatValue._setNumberContainer).AddComponent<TMPro.TextMeshPro>();
        _floatValue._floatGradients = Array.ConvertAll(Enum.GetNames(typeof(FloatTextColor)), _color =>
        { TMPro.TMP_ColorGradient _gradient = ScriptableObject.CreateInstance<TMPro.TMP_ColorGradient>(); _gradient.name = _color; return _gradient; });
        _floatValue._displayTimerSet = 1.5f;
        _floatValue._returnToPoolTimeSet = 0.5f;
        _floatValue._sineRotationRadius = 5f;
        _floatValue._sineRotationSpeed = 4f;
        _floatValue._upwardsSpeed = 50f;
        FloatingText._floatValuePrefab = _floatValue;

        // Each creep's prefab, which its spawners instantiate.
        foreach (ScriptableCreep _creep in Resources.LoadAll<ScriptableCreep>(""))
            _creep._creepObject = New_CreepPrefab(_creep);

        AtlyssNetworkManager _networkManager = New_Object<AtlyssNetworkManager>("_NetworkManager");
        MapInstancingManager _mapInstancingManager = _networkManager.gameObject.AddComponent<MapInstancingManager>();
        _mapInstancingManager._hubMap = _hubScene;
        _mapInstancingManager._hubMainSpawnPointTag = "hubMainSpawn";
        _mapInstancingManager._hubRespawnPointTag = "hubRespawn";
        _networkManager.gameObject.AddComponent<ProfileDataSender>();
        _networkManager.autoCreatePlayer = false;
        _networkManager.playerPrefab = New_PlayerPrefab();
        _networkManager._networkObjectLibrary._serverInfoObject = EngineLoop.NewPrefab("_serverInfoObject");
        _networkManager._networkObjectLibrary._serverInfoObject.AddComponent<NetworkIdentity>();
        _networkManager._networkObjectLibrary._serverInfoObject.AddComponent<ServerInfoObject>();
        _networkManager._networkObjectLibrary._networkItemObject = New_ItemObjectPrefab("_networkItemObject");
        // an unclaimed drop's pickup that each client keeps beside it
        _networkManager._networkObjectLibrary._localItemObject = New_ItemObjectPrefab("_localItemObject");
        _networkManager.gameObject.AddComponent<ItemPickup>();
        _networkManager._networkObjectLibrary._partyObject = EngineLoop.NewPrefab("_partyObject");
        _networkManager._networkObjectLibrary._partyObject.AddComponent<NetworkIdentity>();
        _networkManager._networkObjectLibrary._partyObject.AddComponent<PartyObjectBehavior>();
        _networkManager.gameObject.SetActive(true);

        ProfileDataManager _profileDataManager = New_Object<ProfileDataManager>("_ProfileDataManager");
        _profileDataManager._hostSettingsProfile._maxAllowedConnections = 4;
        _profileDataManager.gameObject.SetActive(true);

        New_Object<SteamLobby>("_SteamLobby").gameObject.SetActive(true);
        ScriptableAudio _scriptableAudio = New_Object<ScriptableAudio>("_ScriptableAudio");
        // its global source, and the (blank) sound that a drop plays as it expires
        _scriptableAudio._globalAudioSource = _scriptableAudio.gameObject.AddComponent<AudioSource>();
        _scriptableAudio._uiCursor_Grab["NPCTalk"] = null;
        _scriptableAudio.gameObject.SetActive(true);
        // the global audio manager: the blank sounds that the code plays by their place (19 the tab click), then a sound for each condition's notice
        AudioManager _audioManager = New_Object<AudioManager>("_AudioManager");
        _audioManager.isGlobalAudioManager = true;
        List<Sound> _sounds = new List<Sound>();
        for (int i = 0; i < 20; i++)
            _sounds.Add(new Sound { name = i == 19 ? "Tab Click" : "" });
        _sounds.AddRange(Array.ConvertAll(Resources.LoadAll<ScriptableCondition>(""), _condition => new Sound { name = _condition._conditionName }));
        _audioManager.sounds = _sounds.ToArray();
        _audioManager.gameObject.SetActive(true);
        New_Object<LoadSceneManager>("_LoadSceneManager").gameObject.SetActive(true);
        ErrorPromptTextManager _errorPrompt = New_Object<ErrorPromptTextManager>("_ErrorPromptTextManager");
        Place_Controls(_errorPrompt, _errorPrompt.transform);
        _errorPrompt.errorPromptGroup = _errorPrompt.gameObject.AddComponent<CanvasGroup>();
        _errorPrompt._errorPromptStayTime = 3f;
        _errorPrompt.errorPromptFadeTime = 1f;
        _errorPrompt.gameObject.SetActive(true);

        Camera _camera = New_Object<Camera>("_MainMenuCamera");
        _camera.gameObject.tag = "MainCamera";
        _camera.gameObject.SetActive(true);

        New_Object<EventSystem>("_EventSystem").gameObject.SetActive(true);
        ToolTipManager _toolTipManager = New_Object<ToolTipManager>("_ToolTipManager");
        _toolTipManager._genericToolTip = New_ToolTip<TooltipElement>("_genericToolTip", _toolTipManager.transform);
        _toolTipManager._skillToolTip = New_ToolTip<SkillToolTip>("_skillToolTip", _toolTipManager.transform);
        _toolTipManager._itemToolTip = New_ToolTip<ItemToolTip>("_itemToolTip", _toolTipManager.transform);
        _toolTipManager._equipToolTip = New_ToolTip<EquipToolTip>("_equipToolTip", _toolTipManager.transform);
        _toolTipManager.gameObject.SetActive(true);
        UIManager _uiManager = New_Object<UIManager>("_UIManager");
        _uiManager._itemCell_equipSlotIcons = new Sprite[14];
        _uiManager.gameObject.SetActive(true);

        InputControlManager _inputManager = New_Object<InputControlManager>("_InputControlManager");
        Set_DefaultKeys(_inputManager);
        _inputManager.gameObject.SetActive(true);

        MainMenuManager _mainMenu = New_Object<MainMenuManager>("_MainMenuManager");
        Transform _menuRoot = _mainMenu.transform;
        _mainMenu._mainMenuCamera = _camera;
        _mainMenu._mainMenuParentObject = New_Group("_mainMenuParent", _menuRoot);
        _mainMenu._mainMenuCanvasObject = New_Group("_mainMenuCanvas", _mainMenu._mainMenuParentObject.transform);
        _mainMenu._mainMenuSelectionBarObject = New_Group("_mainMenuSelectionBar", _mainMenu._mainMenuCanvasObject.transform);
        _mainMenu._versionDisplayText = New_Group("_versionDisplayText", _mainMenu._mainMenuCanvasObject.transform).AddComponent<Text>();
        _mainMenu._inGameUIObject = New_Group("_inGameUI", _menuRoot);
        _mainMenu._inGameMenuUIObject = New_Group("_inGameMenuUI", _menuRoot);
        _mainMenu._characterMenuParentObject = New_Group("_characterMenuParent", _menuRoot);
        _mainMenu._characterSelectUIObject = New_Group("_characterSelectUI", _mainMenu._characterMenuParentObject.transform);
        _mainMenu._characterCreationUIObject = New_Group("_characterCreationUI", _mainMenu._characterMenuParentObject.transform);
        Place_Controls(_mainMenu, _mainMenu._mainMenuCanvasObject.transform);
        Add_MenuElement(_mainMenu._mainMenuCanvasObject, true);
        _mainMenu._uiPanel_SecondaryMenu = New_MenuElement("_uiPanel_SecondaryMenu", _mainMenu._mainMenuParentObject.transform).gameObject;

        // The lobby windows: hosting a lobby, finding one, and a password lobby's prompt.
        LobbyListManager _lobbyList = New_Object<LobbyListManager>("_lobbyListManager", _mainMenu._uiPanel_SecondaryMenu.transform);
        Add_MenuElement(_lobbyList.gameObject, false);
        Place_Controls(_lobbyList, _lobbyList.transform);
        _lobbyList._lobbyListContent = New_Group("_lobbyListContent", _lobbyList.transform);
        _lobbyList._lobbyListEntryPrefab = New_LobbyEntryPrefab();
        _lobbyList._hostLobbyButton.gameObject.AddComponent<Text>();
        _lobbyList._joinPasswordLobbyButton.gameObject.AddComponent<UI_Tooltip_Info>();
        _lobbyList._cancelPasswordLobbyButton.gameObject.AddComponent<UI_Tooltip_Info>();
        Add_Options(_lobbyList._lobbyTypeDropdown, "Private", "Friends Only", "Public", "Invisible");
        Add_Options(_lobbyList._lobbyFocusDropdown, "Party", "Boss", "Parties/Zones");
        Add_Options(_lobbyList.dropDown_lobbyListFilter, "All Lobbies", "Boss Only", "Parties Only", "Zones Only");
        _lobbyList._lobbyMaxConnectionSlider.wholeNumbers = true;
        _lobbyList._lobbyMaxConnectionSlider.minValue = 1;
        _lobbyList._lobbyMaxConnectionSlider.maxValue = 16;
        Wire(_lobbyList, ("_refreshButton", _lobbyList.Init_RefreshLobbyList), ("_joinPasswordLobbyButton", _lobbyList.Join_PasswordLobby),
            ("_cancelPasswordLobbyButton", _lobbyList.Cancel_JoinPasswordLobby), ("_hostLobbyButton", _lobbyList.Disable_LobbyHostWindow));
        _lobbyList.gameObject.SetActive(true);
        New_Object<DisableClientParams>("_DisableClientParams", _menuRoot).gameObject.SetActive(true);
        New_Object<SteamAchievementManager>("_SteamAchievementManager", _menuRoot).gameObject.SetActive(true);

        // The host console: its window, info texts, log and command line, and the peer and instance lists.
        HostConsole _hostConsole = New_Object<HostConsole>("_HostConsole", _menuRoot);
        _hostConsole.gameObject.AddComponent<ConsoleCommandManager>();
        _hostConsole._hostConsoleElement = New_MenuElement("_hostConsoleElement", _hostConsole.transform);
        Place_Controls(_hostConsole, _hostConsole._hostConsoleElement.transform);
        _hostConsole._networkStatusTimer = 3f;
        _hostConsole._peerListContent = New_Group("_peerListContent", _hostConsole._hostConsoleElement.transform).transform;
        _hostConsole._instanceListContent = New_Group("_instanceListContent", _hostConsole._hostConsoleElement.transform).transform;
        _hostConsole._peerListDataEntryPrefab = EngineLoop.NewPrefab("_peerListEntry");
        HC_PeerListEntry _peerRow = _hostConsole._peerListDataEntryPrefab.AddComponent<HC_PeerListEntry>();
        _peerRow._dataNameText = _peerRow.gameObject.AddComponent<Text>();
        _peerRow._entryButton = _peerRow.gameObject.AddComponent<Button>();
        _peerRow._highLightSelect = New_Group("_highLightSelect", _peerRow.transform).AddComponent<Image>();
        _hostConsole._instanceListDataEntryPrefab = EngineLoop.NewPrefab("_instanceListEntry");
        _hostConsole._instanceListDataEntryPrefab.AddComponent<HC_InstanceListEntry>()._dataNameText = _hostConsole._instanceListDataEntryPrefab.AddComponent<Text>();
        Wire(_hostConsole, ("_shutdownHostButton", _hostConsole.Init_Shutdown), ("_consoleClearFieldButton", _hostConsole.Clear_Log),
            ("_closeConsoleButton", _hostConsole.Close_HostConsole), ("_banPeerButton", _hostConsole.Ban_Peer), ("_kickPeerButton", _hostConsole.Kick_Peer));
        _hostConsole.gameObject.SetActive(true);

        InGameUI _inGameUI = New_Object<InGameUI>("_inGameUI", _mainMenu._inGameUIObject.transform);
        _inGameUI._baseCanvasGroup = _inGameUI.gameObject.AddComponent<CanvasGroup>();
        Place_Controls(_inGameUI, _inGameUI.transform);
        _inGameUI._inviteToLobbyButton.gameObject.AddComponent<Image>();
        _inGameUI._hostConsoleButton.gameObject.AddComponent<Image>();
        Wire(_inGameUI, ("_inviteToLobbyButton", _inGameUI.Init_SteamLobby_InviteFriends), ("_hostConsoleButton", _inGameUI.Init_HostConsole));
        // the map title shown on entering a map, its name over its zone type
        _inGameUI._mapInstanceTitleGroup = New_Group("_mapInstanceTitle", _inGameUI.transform).AddComponent<CanvasGroup>();
        _inGameUI._mapNameText.transform.SetParent(_inGameUI._mapInstanceTitleGroup.transform, false);
        _inGameUI._mapZoneTypeText.transform.SetParent(_inGameUI._mapInstanceTitleGroup.transform, false);
        _inGameUI._mapInstanceTitleGroup.gameObject.SetActive(false);
        _inGameUI.gameObject.SetActive(true);
        TargetInfoDisplayManager _targetInfo = New_Object<TargetInfoDisplayManager>("_targetInfoDisplay", _mainMenu._inGameUIObject.transform);
        Place_Controls(_targetInfo, _targetInfo.transform);
        _targetInfo._conditionIconPrefab = EngineLoop.NewPrefab("_conditionIcon");
        ConditionListDataEntry _conditionIcon = _targetInfo._conditionIconPrefab.AddComponent<ConditionListDataEntry>();
        _conditionIcon._conditionIcon = New_Group("_icon", _conditionIcon.transform).AddComponent<Image>();
        _conditionIcon._dataNameText = New_Group("_duration", _conditionIcon.transform).AddComponent<Text>();
        _targetInfo.gameObject.SetActive(true);
        // the HUD's list of the local player's conditions
        _inGameUI._conditionIconPrefab = _targetInfo._conditionIconPrefab;
        _inGameUI._conditionIconContent = New_Group("_conditionIconContent", _inGameUI.transform).transform;
        ActionBarManager _actionBar = New_Object<ActionBarManager>("_actionBar", _mainMenu._inGameUIObject.transform);
        Place_Controls(_actionBar, _actionBar.transform);
        _actionBar._actionSlots = new ActionSlot[6];
        for (int i = 0; i < _actionBar._actionSlots.Length; i++)
        {
            _actionBar._actionSlots[i] = New_Group("_actionSlot" + i, _actionBar.transform).AddComponent<ActionSlot>();
            Place_Controls(_actionBar._actionSlots[i], _actionBar._actionSlots[i].transform);
        }
        _actionBar.gameObject.SetActive(true);
        QuickItemActionBarGUI _quickItemBar = New_Object<QuickItemActionBarGUI>("_quickItemBar", _mainMenu._inGameUIObject.transform);
        // its five slots, shown once they hold the local player's inventory
        _quickItemBar._quickItemSlots = new QuickItemSlot[5];
        for (int i = 0; i < _quickItemBar._quickItemSlots.Length; i++)
        {
            _quickItemBar._quickItemSlots[i] = New_Group("_quickItemSlot" + i, _quickItemBar.transform).AddComponent<QuickItemSlot>();
            Place_Controls(_quickItemBar._quickItemSlots[i], _quickItemBar._quickItemSlots[i].transform);
            _quickItemBar._quickItemSlots[i].gameObject.SetActive(false);
        }
        _quickItemBar.gameObject.SetActive(true);
        // the party panel with a row for each other member, and the invite prompt with its answers
        PartyUIManager _partyUI = New_Object<PartyUIManager>("_partyUI", _mainMenu._inGameUIObject.transform);
        Place_Controls(_partyUI, _partyUI.transform);
        _partyUI._partyDataEntryContainer = New_Group("_partyDataEntries", _partyUI.transform).transform;
        _partyUI._emptyEntryContainer = New_Group("_emptyEntries", _partyUI.transform).transform;
        _partyUI._partyDataEntries = new PartyUIDataEntry[3];
        for (int i = 0; i < _partyUI._partyDataEntries.Length; i++)
        {
            _partyUI._partyDataEntries[i] = New_Group("_partyDataEntry" + i, _partyUI._emptyEntryContainer).AddComponent<PartyUIDataEntry>();
            Place_Controls(_partyUI._partyDataEntries[i], _partyUI._partyDataEntries[i].transform);
        }
        foreach (Button _answer in new[] { _partyUI._acceptInviteButton, _partyUI._declineInviteButton })
            _answer.gameObject.AddComponent<Image>();
        _partyUI._acceptInviteButton.onClick.AddListener(_partyUI.AcceptPartyInvite);
        _partyUI._declineInviteButton.onClick.AddListener(_partyUI.DeclinePartyInvite);
        _partyUI.gameObject.SetActive(true);
        QuestTrackerManager _questTracker = New_Object<QuestTrackerManager>("_questTracker", _mainMenu._inGameUIObject.transform);
        Place_Controls(_questTracker, _questTracker.transform);
        _questTracker._questTrackContainer = New_Group("_questTrackContainer", _questTracker.transform).transform;
        _questTracker._questTrackPrefab = EngineLoop.NewPrefab("_questTrackElement");
        QuestTrackElement _trackElement = _questTracker._questTrackPrefab.AddComponent<QuestTrackElement>();
        _trackElement._trackQuestNameText = New_Group("_trackQuestName", _trackElement.transform).AddComponent<Text>();
        _trackElement._trackElementText = New_Group("_trackProgress", _trackElement.transform).AddComponent<Text>();
        _questTracker.gameObject.SetActive(true);
        New_Object<ChatMessageHandler>("_chatMessageHandler", _mainMenu._inGameUIObject.transform).gameObject.SetActive(true);
        TutorialManager _tutorial = New_Object<TutorialManager>("_tutorialManager", _mainMenu._inGameUIObject.transform);
        Place_Controls(_tutorial, _tutorial.transform);
        _tutorial.gameObject.SetActive(true);
        DeathPromptManager _deathPrompt = New_Object<DeathPromptManager>("_deathPromptManager", _mainMenu._inGameUIObject.transform);
        Place_Controls(_deathPrompt, _deathPrompt.transform);
        _deathPrompt._deathPromptOpenBuffer = 1f;
        Wire(_deathPrompt, ("_releaseSoulButton", _deathPrompt.Init_ReleaseSoul), ("_useTearButton", _deathPrompt.Init_UseTear));
        _deathPrompt.gameObject.SetActive(true);
        // the appearance editor that a vanity mirror opens
        VanityMirrorManager _vanityEditor = New_Object<VanityMirrorManager>("_vanityMirrorManager", _mainMenu._inGameUIObject.transform);
        Place_Controls(_vanityEditor, _vanityEditor.transform);
        Set_Hidden(_vanityEditor, "_earSelectorObj", New_Group("_earSelector", _vanityEditor.transform));
        Set_Hidden(_vanityEditor, "_mouthSelectorObj", New_Group("_mouthSelector", _vanityEditor.transform));
        // its tab panels: colour, body, head
        Set_Hidden(_vanityEditor, "_customizationTabs", new[] { New_MenuElement("_colorTab", _vanityEditor.transform),
            New_MenuElement("_bodyTab", _vanityEditor.transform), New_MenuElement("_headTab", _vanityEditor.transform) });
        Wire(_vanityEditor, ("_applyAppearanceButton", _vanityEditor.Send_NewCharacterAppearance));
        _vanityEditor.gameObject.SetActive(true);

        // The camera that follows the local player in the world.
        CameraFunction _cameraRig = New_Object<CameraFunction>("_CameraRig", _menuRoot);
        _cameraRig._cam = New_Group("_camera", _cameraRig.transform).AddComponent<Camera>();
        _cameraRig.gameObject.SetActive(true);

        // The character screens stay inactive until the menu switches to them.
        Transform _characterMenu = _mainMenu._characterMenuParentObject.transform;
        Transform _selectUI = _mainMenu._characterSelectUIObject.transform;
        Transform _createUI = _mainMenu._characterCreationUIObject.transform;
        _mainMenu._characterSelectUIObject.SetActive(false);
        _mainMenu._characterCreationUIObject.SetActive(false);

        // The select manager outlives its screen: it sends the chosen character after the screen closes.
        CharacterSelectManager _select = New_Object<CharacterSelectManager>("_characterSelectManager", _menuRoot);
        _mainMenu._characterSelectManager = _select;
        _select._mainMenuManager = _mainMenu;
        _select._characterSelectPrefab = New_CharacterSelectEntryPrefab();
        _select._characterSelectListContent = New_Group("_characterSelectListContent", _selectUI).transform;
        Place_Controls(_select, _selectUI);
        _select._returnButton.gameObject.AddComponent<Image>();
        Wire(_select, ("_characterDeleteConfirmButton", _select.Init_DeleteCharacter), ("_enterGameButton", _select.Send_CharacterFile),
            ("_characterDeleteButton", () => _select.Init_DeleteCharacterPrompt(true)));
        _select.gameObject.SetActive(true);

        // A private serialized field, linked as the scene links it.
        Set_Hidden(_profileDataManager, "_charSelectManager", _select);

        CharacterCreationManager _create = New_Object<CharacterCreationManager>("_characterCreationManager", _createUI);
        _mainMenu._characterCreationManager = _create;
        _create._charSelectManager = _select;
        _create._scriptablePlayerRaces = Resources.LoadAll<ScriptablePlayerRace>("");
        _create._raceDisplayModels = Array.ConvertAll(_create._scriptablePlayerRaces, _race => New_RaceModel(_race, _characterMenu, true));
        _create._currentRaceModel = _create._raceDisplayModels[0];
        _create._eD = _create._currentRaceModel._equipDisplay;
        _create._customizationTabs = new MenuElement[8];
        for (int i = 0; i < _create._customizationTabs.Length; i++)
            _create._customizationTabs[i] = New_MenuElement("_customizationTab" + i, _createUI);
        Place_Controls(_create, _createUI);
        // The trait counters show on the select screen too.
        Transform _traitPanel = New_Group("_traitPanel", _characterMenu).transform;
        foreach (Text _counter in new[] { _create._strengthCounter, _create._mindCounter, _create._dexterityCounter, _create._vitalityCounter })
            _counter.transform.SetParent(_traitPanel, false);
        // Each slider and toggle of the looks reports its change to the manager.
        foreach (FieldInfo _field in typeof(CharacterCreationManager).GetFields())
        {
            if (_field.GetValue(_create) is Slider _slider)
                _slider.onValueChanged.AddListener(_value => _create.Handle_CustomizationControls(_slider));
            else if (_field.GetValue(_create) is Toggle _toggle)
                _toggle.onValueChanged.AddListener(_isOn => _create.Handle_CustomizationControls(_toggle));
        }
        Wire(_create, ("_createCharacterButton", _create.Create_Character), ("_statResetPointButton", _create.Reset_AttributePoints),
            ("_statRollButton", _create.Roll_AttributePoints));
        _create.gameObject.SetActive(true);
        _mainMenu.gameObject.SetActive(true);

        SettingsManager _settingsManager = New_Object<SettingsManager>("_SettingsManager");
        _settingsManager._settingsMenuElement = New_MenuElement("_settingsMenu", _settingsManager.transform);
        Transform _settingsMenu = _settingsManager._settingsMenuElement.transform;
        _settingsManager._videoTabElement = New_MenuElement("_videoTab", _settingsMenu);
        _settingsManager._audioTabElement = New_MenuElement("_audioTab", _settingsMenu);
        _settingsManager._inputTabElement = New_MenuElement("_inputTab", _settingsMenu);
        _settingsManager._networkTabElement = New_MenuElement("_networkTab", _settingsMenu);
        Place_Controls(_settingsManager, _settingsMenu);
        Add_Options(_settingsManager._antiAliasingDropdown, "Off", "2x", "4x", "8x");
        Add_Options(_settingsManager._textureQualityDropdown, "Full", "Half", "Quarter");
        Add_Options(_settingsManager._textureFilterDropdown, "Point", "Bilinear", "Trilinear");
        // the camera turns a degree for each pixel the mouse moves across (its axis gives a tenth of them)
        _settingsManager._cameraSensitivitySlider.maxValue = 20f;
        _settingsManager._cameraSensitivitySlider.value = 10f;
        // the field of view in degrees, the camera's offset in metres to either side
        _settingsManager._cameraFieldOfViewSlider.minValue = 60f;
        _settingsManager._cameraFieldOfViewSlider.maxValue = 110f;
        foreach (Slider _offset in new[] { _settingsManager._cameraHorizPosSlider, _settingsManager._cameraVertPosSlider })
            _offset.minValue = -1f;
        _settingsManager.keyBindButtons = new[]
        {
            New_KeyBindButton(_settingsManager, 0, "Keyboard_Interact", _inputManager._interact, _settingsMenu),
            New_KeyBindButton(_settingsManager, 1, "Keyboard_UseHotKey", _inputManager._consumableSlot_0, _settingsMenu),
        };
        _settingsManager.gameObject.SetActive(true);
    }

    // Buttons' listeners, as the scene wires them: a click on the button (a field of the owner) makes the call.
    private static void Wire(Component _owner, params (string _button, UnityEngine.Events.UnityAction _call)[] _wiring)
    {
        foreach ((string _button, UnityEngine.Events.UnityAction _call) in _wiring)
            ((Button)_owner.GetType().GetField(_button, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(_owner)).onClick.AddPersistentListener(_call);
    }

    // The UI controls that a component names get their objects in the scene, under the given parent, named as its fields;
    // each window it names and nothing links yet is made there too.
    private static void Place_Controls(Component _owner, Transform _parent)
    {
        foreach (FieldInfo _field in _owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (_field.GetValue(_owner) is UIBehaviour _control && !_control.gameObject.scene.IsValid())
                _control.transform.SetParent(_parent, false);
            else if (_field.FieldType == typeof(MenuElement) && _field.GetValue(_owner) == null)
                _field.SetValue(_owner, New_MenuElement(_field.Name, _parent));
        }
    }

    // `peer <slot>` connects a client on another machine; `peer <slot> call <Component>.<Method> [args]` is a call that
    // its game sends from its own player.
    private static void Peer_Command(string _line)
    {
        string[] _words = _line.Split(' ', 3);
        int _slot = int.Parse(_words[0]);
        if (_words.Length < 3 || _words[1] != "call")
        {
            Connect_Peer(_slot);
            return;
        }
        foreach (NetworkConnectionToClient _conn in NetworkServer.connections.Values)
            if (_conn.address == "peer" + _slot && _conn.identity != null)
            {
                EngineLoop.Call(_words[2], _conn.identity.gameObject);
                return;
            }
        Console.Out.WriteLine("error: no player of peer " + _slot);
    }

    // Another Steam user's machine publishes its public lobby with the data that its game sets (SteamLobby.OnLobbyCreated):
    // `lobby <owner> <focus> <password or -> <lobby name>`; the lobby tells only that it asks a password, which its host's server checks.
    private static void Publish_LobbyOf(string _line)
    {
        string[] _words = _line.Split(' ', 4);
        CSteamID _owner = SteamUser.IdOf(_words[0]);
        SteamMatchmaking.CreateLobbyOf(_owner, ELobbyType.k_ELobbyTypePublic, 4, new Dictionary<string, string>
        {
            { SteamLobby._hostAddressKey, _owner.ToString() }, { "LobbyName", _words[3] }, { "LobbyFocus", _words[1] }, { "LobbyType", "Public" },
            { "LobbyMaxPlayers", "4" }, { "LobbyActivePlayers", "1" }, { "LobbyPassword", _words[2] == "-" ? "" : "1" },
        });
    }

    // A client on another machine: it connects and joins with the character of this machine's save slot, as its game would send it.
    private static void Connect_Peer(int _slot)
    {
        CharacterFile _file = ProfileDataManager._current.Claim_SavedCharacterData()[_slot];
        NetworkConnectionToClient _peer = NetworkServer.ConnectPeer("peer" + _slot);
        _peer.SendToServer(ProfileDataSender.Create_ProfileMessage(_file, AtlyssNetworkManager._current._serverPassword));
    }

    // The hub map: its instance, a safe zone, with the spawn points that a joining and a respawning player take.
    private static void Build_HubScene()
    {
        MapInstance _hub = New_MapInstance("_hubInstance", "Hub", ZoneType.Safe, "hubMainSpawn", "hubRespawn");
        _hub._isHubMap = true;
        _hub._instanceSpawnPoints[1].transform.position = new Vector3(4f, 0f, 0f);

        // A rope with its end caps, a pool of water and a jump pad.
        GroundType _rope = New_Group("_rope", _hub.transform).AddComponent<GroundType>();
        New_Box("_ropeLength", _rope.transform, new Vector3(10f, 5f, 0f), new Vector3(1f, 10f, 1f), true).gameObject.tag = "Rope";
        New_Box("_ropeBottomCap", _rope.transform, new Vector3(10f, -2f, 0f), Vector3.one, true).gameObject.AddComponent<LadderEndCap>()._bottomEndcap = true;
        LadderEndCap _topCap = New_Box("_ropeTopCap", _rope.transform, new Vector3(10f, 20f, 0f), Vector3.one, true).gameObject.AddComponent<LadderEndCap>();
        Set_Hidden(_topCap, "_topEndCapJumpForce", 4f);
        New_Box("_water", _hub.transform, new Vector3(-10f, 1.5f, 0f), new Vector3(6f, 4f, 6f), true).gameObject.layer = LayerMask.NameToLayer("Water");
        PlayerJumpCollider _jumpPad = New_Box("_jumpPad", _hub.transform, new Vector3(0f, 0.5f, 10f), new Vector3(2f, 1f, 2f), true).gameObject.AddComponent<PlayerJumpCollider>();
        Set_Hidden(_jumpPad, "_upwardsForce", 12f);
        Set_Hidden(_jumpPad, "_gravityMod", 0.5f);

        // A spawner of slimes beside the spawn.
        New_CreepSpawner(_hub, "_slimeSpawner", new Vector3(10f, 0f, 10f));
        New_LootChest(_hub.transform, new Vector3(-4f, 0f, 4f)).gameObject.AddComponent<NetworkIdentity>();
        // the recall portal, open for a player who recalled to town, back to where it recalled from
        RecallPortal _recallPortal = New_Object<RecallPortal>("_recallPortal", _hub.transform);
        _recallPortal.transform.position = new Vector3(4f, 0f, 6f);
        _recallPortal.gameObject.AddComponent<NetworkIdentity>();
        _recallPortal._triggerCollider = New_Box("_recallPortalCollider", _recallPortal.transform, _recallPortal.transform.position + Vector3.up, new Vector3(2f, 2f, 2f), true);
        _recallPortal._portalParticleEffects = new[] { _recallPortal.gameObject.AddComponent<ParticleSystem>() };
        _recallPortal._portalSounds = new[] { _recallPortal.gameObject.AddComponent<AudioSource>() };
        _recallPortal.gameObject.SetActive(true);
        // a vanity mirror, where the interact key opens the appearance editor
        VanityMirror _mirror = New_Object<VanityMirror>("_vanityMirror", _hub.transform);
        _mirror._mirrorCollider = New_Box("_mirrorCollider", _mirror.transform, new Vector3(-8f, 1f, 12f), new Vector3(2f, 4f, 2f), true);
        _mirror.gameObject.SetActive(true);
        // the world portal, whose zone list holds the maps a player has attuned
        New_WorldPortal(_hub, new Vector3(-14f, 0f, -14f));
        // the portals to the field and to the dungeon, for levels 1 to 5 on easy, 3 to 10 on normal, 6 to 15 on hard
        New_Portal(_hub, "_fieldPortal", new Vector3(-12f, 0f, 12f), _fieldScene, "fieldSpawn", "Field");
        ScenePortalData _dungeonPortal = New_Portal(_hub, "_dungeonPortal", new Vector3(-16f, 0f, 12f), _dungeonScene, "dungeonSpawn", "Dungeon")._scenePortal;
        _dungeonPortal._portalType = PortalType.DUNGEON;
        _dungeonPortal._easyLevelRequirement = 1;
        _dungeonPortal._maxEasyLevel = 5;
        _dungeonPortal._normalLevelRequirement = 3;
        _dungeonPortal._maxNormalLevel = 10;
        _dungeonPortal._hardLevelRequirement = 6;
        _dungeonPortal._maxHardLevel = 15;
        // the quest givers south of the spawn, and the old well that the well's quest sends the player to
        New_QuestTrigger(_hub, "_slimeCullGiver", new Vector3(3f, 0f, -4f), "Quests/SlimeCull", QuestTriggerCondition.ENABLE_BEFORE_QUEST, "");
        New_QuestTrigger(_hub, "_gelGatheringGiver", new Vector3(-3f, 0f, -4f), "Quests/GelGathering", QuestTriggerCondition.ENABLE_BEFORE_QUEST, "");
        New_QuestTrigger(_hub, "_wellQuestGiver", new Vector3(0f, 0f, -8f), "Quests/HubWell", QuestTriggerCondition.ENABLE_BEFORE_QUEST, "");
        New_QuestTrigger(_hub, "_hubWell", new Vector3(-8f, 0f, -8f), "Quests/HubWell", QuestTriggerCondition.ENABLE_DURING_QUEST, "hubWell");
        // the well's bucket, there while a player of the hub holds or has finished the well's quest
        QuestPrefabGroup _wellGroup = New_Object<QuestPrefabGroup>("_wellQuestGroup", _hub.transform);
        _wellGroup.gameObject.AddComponent<NetworkIdentity>();
        _wellGroup._mapInstance = _hub;
        _wellGroup._scriptableQuest = Resources.Load<ScriptableQuest>("Quests/HubWell");
        _wellGroup._questGroupType = QuestTriggerCondition.ENABLE_DURING_AND_AFTER_QUEST;
        GameObject _bucket = New_Group("_wellBucket", _hub.transform);
        _bucket.AddComponent<NetworkIdentity>();
        _wellGroup._netTriggers = new[] { New_InteractTrigger(_bucket, New_Box("_bucketCollider", _bucket.transform, new Vector3(-8f, 0.5f, -7f), Vector3.one, true), () => { }) };
        _wellGroup._netTriggers[0]._triggerMessage._singleMessage = "The bucket is full of cold water.";
        _wellGroup._creepSpawners = new CreepSpawner[0];
        _wellGroup.gameObject.SetActive(true);
        // a trader who walks from the spawn's east to two stalls, waiting at each, stocking its shop afresh every 10 seconds
        NetNPC _trader = New_NPC(_hub, "_hubTrader", "Trader", new Vector3(8f, 0f, -6f));
        _trader._hasNavigation = true;
        _trader._scriptShopkeep = Resources.Load<ScriptableShopkeep>("Shopkeeps/HubTrader");
        FriendlyNPCNavigationPoint[] _stalls = new FriendlyNPCNavigationPoint[2];
        for (int i = 0; i < _stalls.Length; i++)
        {
            _stalls[i] = new FriendlyNPCNavigationPoint { _waypoint = New_Group("_traderStall" + i, _hub.transform).transform, _distanceToStop = 0.05f, _bufferTime = 3f };
            _stalls[i]._waypoint.position = new Vector3(8f + 4f * i, 0f, -10f);
        }
        foreach ((string _field, object _value) in new (string, object)[] { ("_navigationWaypoints", _stalls), ("_moveSpeed", 2f),
            ("_setShopKeepResetTimer", 10), ("_setShopKeepResetBuffer", 1f) })
            Set_Hidden(_trader, _field, _value);
        _trader.gameObject.SetActive(true);

        // a hint about the quest givers, shown once to a player walking past them
        LexiconTrigger _lexicon = New_Box("_questHint", _hub.transform, new Vector3(0f, 0f, -3f), new Vector3(8f, 2f, 1f), true).gameObject.AddComponent<LexiconTrigger>();
        Set_Hidden(_lexicon, "_lexiconInfo", "Walk into a quest giver to take its quest; J opens the quest log.");
        Set_Hidden(_lexicon, "_onlyTriggerOnce", true);
        _hub.gameObject.SetActive(true);
    }

    // A field map: its instance, open to combat between flagged players, with ground and a spawn point.
    private static void Build_FieldScene()
    {
        MapInstance _field = New_MapInstance("_fieldInstance", "Field", ZoneType.Field, "fieldSpawn");
        // slimes of the field, one in five an elite
        New_CreepSpawner(_field, "_fieldSlimeSpawner", new Vector3(0f, 0f, 15f))._creepModifierSlots = new[] { new StatModifierSlot {
            _equipModifierTag = "StatModifiers/Elite", _modifierChance = 0.2f, _equipModifier = Resources.Load<ScriptableStatModifier>("StatModifiers/Elite") } };
        // its portal back to the hub, and its waypoint, which attunes the field for the world portal
        New_Waypoint(_field, "_fieldWaypoint", new Vector3(6f, 0f, 0f), "Maps/Field");
        New_Portal(_field, "_hubPortal", new Vector3(0f, 0f, -6f), _hubScene, "hubMainSpawn", "Hub");
        // and slimes that are out at night alone
        New_CreepSpawner(_field, "_nightSlimeSpawner", new Vector3(-10f, 0f, 15f))._spawnerWorldTime = WorldTime.NIGHT;
        // the creeps of the special behaviours, one a spawner, along its south; the diva's and the lord's spawners list
        // the players within 10 m, and the lord teleports among its spawner's three points
        string[] _specialCreeps = { "Carbuncle", "Mekboar", "FloatSkull", "SlimeDiva", "KingGolem", "GeistLord" };
        for (int i = 0; i < _specialCreeps.Length; i++)
        {
            CreepSpawner _spawner = New_CreepSpawner(_field, "_" + _specialCreeps[i] + "Spawner", new Vector3(-40f + 16f * i, 0f, -35f), "Creeps/" + _specialCreeps[i]);
            if (i < 3)
                continue;
            SphereCollider _radius = _spawner.gameObject.AddComponent<SphereCollider>();
            _radius.isTrigger = true;
            _radius.radius = 10f;
        }
        // a scout 4 m north of the diva, whose hitbox a creep's projectile may strike
        NetNPC _scout = New_NPC(_field, "_fieldScout", "Scout", new Vector3(8f, 0f, -31f));
        FriendlyNPC_Hitbox _scoutHitbox = New_Box("_hitbox", _scout.transform, _scout.transform.position + Vector3.up, new Vector3(1f, 2.5f, 1f), true).gameObject.AddComponent<FriendlyNPC_Hitbox>();
        Set_Hidden(_scoutHitbox, "_animToEvoke", "_flinch");
        Set_Hidden(_scoutHitbox, "_achievementTag", "Scout_Caught_In_Crossfire");
        _scout.gameObject.SetActive(true);
        foreach (Vector3 _point in new[] { new Vector3(-4f, 0f, 3f), new Vector3(4f, 0f, 3f) })
            New_Group("_teleportPoint", _field.transform.Find("_GeistLordSpawner")).AddComponent<CreepSpawnFlag>().transform.localPosition = _point;
        // its day and night: the clock turns a degree a second, day from dawn (60) to dusk (300); its sun, sky and music
        _field._dayNightCycleSmooth = 1f;
        _field._instanceClockSetting = new ClockSetting { _currentTime = 90f, _calculatedTime = new[] { 20f, 60f, 90f, 120f, 150f, 210f, 240f, 270f, 300f, 330f } };
        Set_Hidden(_field, "_directionalLightObj", New_Group("_sun", _field.transform).AddComponent<Light>());
        Set_Hidden(_field, "_skyboxCamera", New_Group("_skyboxCamera", _field.transform).AddComponent<Camera>());
        foreach (string _music in new[] { "_nullMusic", "_daytimeMusic", "_nightMusic" })
            Set_Hidden(_field, _music, New_Group(_music, _field.transform).AddComponent<AudioSource>());
        // each map a world of its own: its content, built about the origin, stands at its own place, far from the others'
        _field.transform.position = new Vector3(1000f, 0f, 0f);
        _field.gameObject.SetActive(true);
    }

    // A dungeon map: its instance with the pattern manager that tallies the keys its players pick up, one key, and the
    // boss room's teleporter (shut until the arenas are beaten).
    private static void Build_DungeonScene()
    {
        MapInstance _dungeon = New_MapInstance("_dungeonInstance", "Dungeon", ZoneType.Dungeon, "dungeonSpawn");
        PatternInstanceManager _pattern = _dungeon.gameObject.AddComponent<PatternInstanceManager>();
        _pattern._mapInstance = _dungeon;
        _pattern._dungeonKeysRequired = 1;
        // its one pattern, whose arena the manager spawns; its chests' loot by difficulty
        _pattern._instancePatterns = new[] { new InstancePattern { _patternContainerObject = New_Group("_patternA", _dungeon.transform),
            _setArenas = new[] { New_ArenaPrefab() }, _row_FIRST_JUMPIN_ARENAS = new GameObject[0] } };
        ScriptableLootTable _dungeonLoot = Resources.Load<ScriptableLootTable>("LootTables/HubChest");
        _pattern._difficultyChestLootTables = _pattern._difficultyBreakableLootTables = new[] { _dungeonLoot, _dungeonLoot, _dungeonLoot };
        _pattern._bossRoomTeleporter = New_Object<BossRoomTeleporter>("_bossRoomTeleporter", _dungeon.transform);
        _pattern._bossRoomTeleporter.gameObject.AddComponent<NetworkIdentity>();
        _pattern._bossRoomTeleporter._patternInstanceManager = _pattern;
        _pattern._bossRoomTeleporter._shortcutTeleporter = _pattern._bossRoomTeleporter.gameObject.AddComponent<Teleporter>();
        // its pad at (8, 0, 5), for a party of level 2 (5 on hard) on average, to the boss room 45 m ahead
        _pattern._bossRoomTeleporter.transform.position = new Vector3(8f, 0f, 5f);
        BoxCollider _pad = _pattern._bossRoomTeleporter.gameObject.AddComponent<BoxCollider>();
        _pad.center = Vector3.up;
        _pad.size = new Vector3(3f, 2f, 3f);
        _pad.isTrigger = true;
        _pattern._bossRoomTeleporter._visualContainer = New_Group("_teleporterVisual", _pattern._bossRoomTeleporter.transform);
        _pattern._bossRoomTeleporter._teleportPoints = new[] { New_Group("_bossRoomPoint", _dungeon.transform).transform };
        _pattern._bossRoomTeleporter._teleportPoints[0].position = new Vector3(0f, 0f, 45f);
        _pattern._bossRoomTeleporter._levelReq_normal = 2;
        _pattern._bossRoomTeleporter._levelReq_hard = 5;
        _pattern._bossRoomTeleporter.gameObject.SetActive(true);
        // the boss room's achievement, earned by a player reaching it on hard
        SteamAchievementTrigger _bossRoomAchievement = New_Object<SteamAchievementTrigger>("_bossRoomAchievement", _dungeon.transform);
        _bossRoomAchievement.transform.position = _pattern._bossRoomTeleporter._teleportPoints[0].position;
        _bossRoomAchievement.GetComponent<SphereCollider>().isTrigger = true;
        _bossRoomAchievement.GetComponent<SphereCollider>().radius = 4f;
        _bossRoomAchievement._triggerTag = "Battle_FoggyForge_Level3";
        _bossRoomAchievement._patternInstance = _pattern;
        _bossRoomAchievement._setDifficulty = ZoneDifficulty.HARD;
        _bossRoomAchievement.gameObject.SetActive(true);

        DungeonKey _key = New_Object<DungeonKey>("_dungeonKey", _dungeon.transform);
        _key.transform.position = new Vector3(0f, 0f, 5f);
        _key.gameObject.AddComponent<NetworkIdentity>();
        _key._dungeonInstance = _pattern;
        _key._keyVisualMesh = New_Group("_keyVisualMesh", _key.transform);
        _key._keyPickupEffect = EngineLoop.NewPrefab("_keyPickupEffect").AddComponent<ParticleSystem>();
        _key._interactTrigger = New_InteractTrigger(_key.gameObject, New_Box("_keyCollider", _key.transform, _key.transform.position, Vector3.one, true), _key.Init_PickupKey);
        _key.gameObject.SetActive(true);

        // a floor switch at (-14, 0, 0), pressed by a player or a block, whose trigger opens and shuts the door 6 m
        // behind it; a block on a ledge west of it, which a push drops to the ground and more pushes bring onto the
        // switch; and a crate, broken by an attack's hitbox for its loot
        DoorTrigger _door = New_Object<DoorTrigger>("_door", _dungeon.transform);
        _door.transform.position = new Vector3(-14f, 1.5f, 6f);
        _door.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 0.5f);
        _door.gameObject.AddComponent<NetworkIdentity>();
        _door.gameObject.AddComponent<NetworkTransformUnreliable>();
        LerpPosition _doorLerp = _door.gameObject.AddComponent<LerpPosition>();
        Transform _doorShut = New_Group("_doorShut", _dungeon.transform).transform, _doorOpen = New_Group("_doorOpen", _dungeon.transform).transform;
        _doorShut.position = _door.transform.position;
        _doorOpen.position = _door.transform.position + new Vector3(0f, 3f, 0f);
        Set_Hidden(_doorLerp, "_positionIndex", new List<Transform> { _doorShut, _doorOpen });
        Set_Hidden(_doorLerp, "_lerpSpeed", 5f);
        Set_Hidden(_door, "_doorLerpPosition", _doorLerp);
        _door.gameObject.SetActive(true);

        FloorSwitch _switch = New_Object<FloorSwitch>("_floorSwitch", _dungeon.transform);
        _switch.transform.position = new Vector3(-14f, 0f, 0f);
        BoxCollider _switchPlate = _switch.gameObject.AddComponent<BoxCollider>();
        _switchPlate.center = new Vector3(0f, 0.5f, 0f);
        _switchPlate.size = new Vector3(2f, 1f, 2f);
        _switchPlate.isTrigger = true;
        UnityEngine.Events.UnityEvent _onSwitch = new UnityEngine.Events.UnityEvent(), _offSwitch = new UnityEngine.Events.UnityEvent();
        _onSwitch.AddPersistentListener(_door.Server_OpenDoor);
        _offSwitch.AddPersistentListener(_door.Server_CloseDoor);
        NetTrigger _switchTrigger = New_NetTrigger(_switch.gameObject, _switchPlate, _onSwitch);
        Set_Hidden(_switchTrigger, "_OffTriggerEvent", _offSwitch);
        Set_Hidden(_switch, "_netTrigger", _switchTrigger);
        Set_Hidden(_switch, "_floorSwitchType", Enum.Parse(typeof(FloorSwitch).GetNestedType("FloorSwitchType", BindingFlags.NonPublic), "ANY_STEP"));
        Set_Hidden(_switch, "_floorSwitchAnim", _switch.gameObject.AddComponent<Animator>());
        Set_Hidden(_switch, "_switchParticle", New_Group("_switchParticle", _switch.transform).AddComponent<ParticleSystem>());
        Set_Hidden(_switch, "_setPlayerStepBuffer", 0.5f);
        _switch.gameObject.AddComponent<NetworkIdentity>();
        _switch.gameObject.SetActive(true);

        New_Box("_ledge", _dungeon.transform, new Vector3(-20f, 1f, 0f), new Vector3(2f, 2f, 2f), false);
        PushBlock _block = New_Object<PushBlock>("_pushBlock", _dungeon.transform);
        _block.gameObject.layer = LayerMask.NameToLayer("Interactable");
        _block.transform.position = new Vector3(-20f, 3f, 0f);
        _block.gameObject.AddComponent<BoxCollider>().size = _block._pushblockScale;
        _block.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        _block.gameObject.AddComponent<NetworkIdentity>();
        _block._pushBlockRange = 2f;
        _block._pushblockSpeed = 4f;
        _block._pushEffect = _block.gameObject.AddComponent<ParticleSystem>();
        _block._aSrc_pushblockMove = _block.gameObject.AddComponent<AudioSource>();
        _block._aSrc_pushblockStop = _block.gameObject.AddComponent<AudioSource>();
        _block.gameObject.SetActive(true);

        BreakableObject _crate = New_Object<BreakableObject>("_crate", _dungeon.transform);
        _crate.transform.position = new Vector3(8f, 0.5f, -6f);
        _crate.gameObject.AddComponent<NetworkIdentity>();
        _crate.gameObject.AddComponent<ItemDropEntity>();
        _crate._breakableCollider = _crate.gameObject.AddComponent<BoxCollider>();
        _crate._scriptLootTable = Resources.Load<ScriptableLootTable>("LootTables/Crate");
        _crate._objectVisualObject = New_Group("_crateVisual", _crate.transform);
        _crate._breakEffect = EngineLoop.NewPrefab("_crateBreakEffect").AddComponent<ParticleSystem>();
        _crate._aSrc = _crate.gameObject.AddComponent<AudioSource>();
        _crate.gameObject.SetActive(true);
        // its waypoint, which attunes the dungeon for the world portal
        New_Waypoint(_dungeon, "_dungeonWaypoint", new Vector3(-6f, 0f, -6f), "Maps/Dungeon");
        // each map a world of its own: its content, built about the origin, stands at its own place, far from the others'
        _dungeon.transform.position = new Vector3(2000f, 0f, 0f);
        _dungeon.gameObject.SetActive(true);
    }

    // The trigger that the interact key reaches in the collider, running the action for the player who used it.
    private static NetTrigger New_InteractTrigger(GameObject _object, Collider _collider, UnityEngine.Events.UnityAction _action)
    {
        UnityEngine.Events.UnityEvent _onTrigger = new UnityEngine.Events.UnityEvent();
        _onTrigger.AddPersistentListener(_action); // wired as in the editor, so a copy of a prefab calls its own copy
        return New_NetTrigger(_object, _collider, _onTrigger);
    }

    // A trigger on the object, watching the collider, with no message and the event that it runs when it goes on.
    private static NetTrigger New_NetTrigger(GameObject _object, Collider _collider, UnityEngine.Events.UnityEvent _onTrigger)
    {
        NetTrigger _trigger = _object.AddComponent<NetTrigger>();
        _trigger._triggerMessage = new TriggerMessage { _triggerMessageArray = new string[0] };
        Set_Hidden(_trigger, "_OnTriggerEvent", _onTrigger);
        Set_Hidden(_trigger, "_triggerCollider", _collider);
        return _trigger;
    }

    // A quest trigger: a volume that, on for a player by its condition, hands out its quest or counts its tag for it.
    private static void New_QuestTrigger(MapInstance _map, string _name, Vector3 _position, string _quest, QuestTriggerCondition _condition, string _triggerTag)
    {
        QuestTrigger _trigger = New_Object<QuestTrigger>(_name, _map.transform);
        _trigger.transform.position = _position;
        _trigger.gameObject.AddComponent<NetworkIdentity>();
        BoxCollider _volume = _trigger.gameObject.AddComponent<BoxCollider>();
        _volume.isTrigger = true;
        _volume.size = new Vector3(2f, 2f, 2f);
        _trigger._triggerCollider = _volume;
        _trigger._mapInstance = _map;
        _trigger._scriptQuest = Resources.Load<ScriptableQuest>(_quest);
        _trigger._netTriggerType = _condition;
        _trigger._questTriggerTag = _triggerTag;
        _trigger._netTriggerToInvoke = null;
        _trigger.gameObject.SetActive(true);
    }

    // A spawner of one slime on the map, always respawning it.
    private static CreepSpawner New_CreepSpawner(MapInstance _map, string _name, Vector3 _position, string _creep = "Creeps/Slime")
    {
        CreepSpawner _spawner = New_Object<CreepSpawner>(_name, _map.transform);
        _spawner.gameObject.AddComponent<NetworkIdentity>();
        _spawner.transform.position = _position;
        _spawner._mapInstance = _map;
        _spawner._spawnerWorldTime = WorldTime.NULL;
        _spawner._creepToSpawn = Resources.Load<ScriptableCreep>(_creep);
        _spawner._creepCount = 1;
        _spawner._chanceToRespawn = 1f;
        New_Group("_spawnPos", _spawner.transform).AddComponent<CreepSpawnFlag>();
        _spawner.gameObject.SetActive(true);
        return _spawner;
    }

    // A map's instance (made inactive) with its zone, ground and the spawn points of the given tags.
    private static MapInstance New_MapInstance(string _name, string _mapName, ZoneType _zoneType, params string[] _spawnTags)
    {
        MapInstance _map = New_Object<MapInstance>(_name);
        _map.gameObject.AddComponent<NetworkIdentity>();
        _map.gameObject.AddComponent<NetworkMatch>();
        _map._mapName = _mapName;
        _map._zoneType = _zoneType;
        _map._unloadMapIfEmpty = true; // (the hub, a hub map, stays)
        // left unset in the scene: no host colliders, no day and night
        _map._environmentGroup = null;
        _map._terrainCollider = null;
        Set_Hidden(_map, "_directionalLightObj", null);
        foreach (string _spawnTag in _spawnTags)
        {
            SpawnPoint _spawnPoint = New_Group(_spawnTag, _map.transform).AddComponent<SpawnPoint>();
            _spawnPoint._spawnTransformTag = _spawnTag;
            _spawnPoint._spawnTransform = _spawnPoint.transform;
            _map._instanceSpawnPoints.Add(_spawnPoint);
        }
        New_Box("_ground", _map.transform, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f), false).gameObject.AddComponent<GroundType>();
        return _map;
    }

    private static BoxCollider New_Box(string _name, Transform _parent, Vector3 _position, Vector3 _size, bool _isTrigger)
    {
        BoxCollider _box = New_Group(_name, _parent).AddComponent<BoxCollider>();
        _box.transform.position = _position;
        _box.size = _size;
        _box.isTrigger = _isTrigger;
        return _box;
    }

    // The player, as the server spawns it for a character: the game's player components on one networked object.
    private static GameObject New_PlayerPrefab()
    {
        GameObject _prefab = EngineLoop.NewPrefab("_player");
        _prefab.layer = LayerMask.NameToLayer("Player");
        _prefab.AddComponent<NetworkIdentity>();
        NetworkTransformUnreliable _netTransform = _prefab.AddComponent<NetworkTransformUnreliable>();
        _prefab.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        foreach (Type _component in new[] { typeof(StatusEntity), typeof(PlayerStats), typeof(PlayerCasting), typeof(PlayerInventory), typeof(PlayerEquipment),
            typeof(PlayerCombat), typeof(PlayerVisual), typeof(PlayerSound), typeof(PlayerQuesting), typeof(ChatBehaviour), typeof(PlayerMove),
            typeof(PlayerClimbing), typeof(PlayerWater), typeof(PlayerTargeting), typeof(PlayerPvp), typeof(StatusEntityGUI), typeof(Player) })
            _prefab.AddComponent(_component);
        // movement tuning: gravity of 20 m/s, a quarter of it while jumping
        PlayerMove _move = _prefab.GetComponent<PlayerMove>();
        _move.gravityScale = -20f;
        _move._baseGravityMultiplier = _move._gravMultiply = 0.25f;
        _move._underwaterGravityScaleMod = 0.25f;
        _move.dashTime = 0.25f;
        _move.dashCoolDown = 1f;
        _move._slopeDetectRadius = 0.3f;
        _move._slopeDetectDistance = 1.5f;
        _prefab.GetComponent<PlayerClimbing>()._climbSpeed = 3f;
        NameTagElement _nameTag = New_Group("_nameTag", _prefab.transform).AddComponent<NameTagElement>();
        _nameTag._nicknameText = _nameTag.gameObject.AddComponent<Text>();
        _nameTag._nameTagObject = _nameTag.gameObject;
        _prefab.GetComponent<StatusEntityGUI>()._nameTagElement = _nameTag;
        _prefab.GetComponent<Player>()._netTransform = _netTransform;
        _prefab.GetComponent<PlayerCombat>()._currentScriptableWeaponType = Resources.Load<ScriptableWeaponType>("WeaponTypes/Unarmed");
        _prefab.GetComponent<PlayerVisual>()._raceModelContainer = New_Group("_raceModelContainer", _prefab.transform).transform;
        // the chat box, game log and channel buttons, shown on the local player's screen, and its bubble over the head
        ChatBehaviour _chat = _prefab.GetComponent<ChatBehaviour>();
        _chat._maxChatboxLines = _chat._maxGameLogicLines = 10;
        _chat._scriptableEmoteList = Resources.Load<ScriptableEmoteList>("Emotes/EmoteList");
        _chat._chatChannelColors = new[] { Color.gray, Color.white };
        _chat._chatCanvasObject = New_Group("_chat", _prefab.transform);
        Place_Controls(_chat, _chat._chatCanvasObject.transform);
        foreach (Button _channelButton in new[] { _chat._channelButton_global, _chat._channelButton_map, _chat._channelButton_num01, _chat._channelButton_num02 })
            _channelButton.gameObject.AddComponent<Image>();
        _chat._channelButton_global.onClick.AddPersistentListener(_chat.OnClick_GlobalChannel);
        _chat._channelButton_map.onClick.AddPersistentListener(_chat.OnClick_ZoneChannel);
        _chat._channelButton_num01.onClick.AddPersistentListener(_chat.OnClick_ChannelOne);
        _chat._channelButton_num02.onClick.AddPersistentListener(_chat.OnClick_ChannelTwo);
        PlayerCombat _combat = _prefab.GetComponent<PlayerCombat>();
        _combat._unarmedScriptableWeaponType = _combat._currentScriptableWeaponType;
        _prefab.GetComponent<PlayerCasting>()._recallSkill = Resources.Load<ScriptableSkill>("Skills/Recall");
        New_Group("_castEffect", _prefab.transform).AddComponent<PlayerCastEffect>();
        New_SkillsMenu(_prefab);
        New_ItemMenu(_prefab);
        New_QuestMenu(_prefab);
        _move._atkAndSwitchBuffer = 0.3f;
        // the melee, jump, jump-landing and charge hitboxes in front of the player, closed until an attack opens one
        _combat._meleeHitBox = New_Hitbox("_meleeHitBox", _prefab, out _combat._meleeDamageCollider);
        _combat._meleeJumpHitBox = New_Hitbox("_meleeJumpHitBox", _prefab, out _combat._meleeJumpDamageCollider);
        _combat._meleeJumpLandHitBox = New_Hitbox("_meleeJumpLandHitBox", _prefab, out _combat._meleeJumpLandDamageCollider);
        _combat._meleeChargeHitBox = New_Hitbox("_meleeChargeHitBox", _prefab, out _combat._meleeChargeCollider);
        _combat._maxAttackRange.radius = 20f;
        _combat._projectileAim = New_Group("_projectileAim", _prefab.transform).transform;
        _combat._rangeWeaponBulletPos = New_Group("_rangeWeaponBulletPos", _prefab.transform).transform;
        _combat._rangeWeaponBulletPos.localPosition = new Vector3(0f, 1f, 0.8f);
        Link_Siblings(_prefab);
        return _prefab;
    }

    private static BoxCollider New_Hitbox(string _name, GameObject _owner, out CombatCollider _damageCollider)
    {
        BoxCollider _hitBox = New_Box(_name, _owner.transform, new Vector3(0f, 1f, 1.25f), new Vector3(1.5f, 2f, 1.5f), true);
        _hitBox.gameObject.tag = "entity_combat_hitbox";
        _hitBox.enabled = false;
        _damageCollider = _hitBox.gameObject.AddComponent<CombatCollider>();
        _damageCollider._parentObject = _owner;
        _damageCollider._damagePercent = 1f;
        _damageCollider._threatAmount = 10;
        return _hitBox;
    }

    // A weapon's projectile, on the projectile layer: a small body that flies forward until it strikes something or its
    // time runs out, with the hitbox that deals its damage.
    private static GameObject New_ProjectilePrefab(string _name, bool _networked = false)
    {
        GameObject _prefab = EngineLoop.NewPrefab(_name);
        if (_networked)
            _prefab.AddComponent<NetworkIdentity>();
        _prefab.tag = "entity_combat_hitbox";
        _prefab.layer = LayerMask.NameToLayer("Projectile");
        _prefab.AddComponent<BoxCollider>().isTrigger = true;
        _prefab.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.6f);
        _prefab.AddComponent<CombatCollider>()._damagePercent = 1f;
        ProjectileObject _projectile = _prefab.AddComponent<ProjectileObject>();
        _projectile._projectileForwardSpeed = 20f;
        _projectile._projectileLifetime = 3f;
        _projectile._stopOnEntityCollide = _projectile._stopOnGroundCollide = true;
        return _prefab;
    }

    // The objects the skills' ranks put out: a wave that flies from the caster, a ring of force around it, the recall glyph.
    private static void New_SkillObjectPrefabs()
    {
        GameObject _slashWave = EngineLoop.NewPrefab("_slashWave");
        _slashWave.tag = "entity_combat_hitbox";
        _slashWave.AddComponent<SkillObject>();
        BoxCollider _waveBox = _slashWave.AddComponent<BoxCollider>();
        _waveBox.isTrigger = true;
        _waveBox.center = new Vector3(0f, 1f, 0f);
        _waveBox.size = new Vector3(1.5f, 1f, 0.5f);
        _slashWave.AddComponent<CombatCollider>()._damagePercent = 1f;
        ProjectileObject _wave = _slashWave.AddComponent<ProjectileObject>();
        _wave._projectileForwardSpeed = 15f;
        _wave._projectileLifetime = 1f;
        _wave._stopOnEntityCollide = true;

        GameObject _wardAura = EngineLoop.NewPrefab("_wardAura");
        _wardAura.AddComponent<SkillObject>();
        SphereCollider _ring = _wardAura.AddComponent<SphereCollider>();
        _ring.isTrigger = true;
        _ring.radius = 2.5f;
        _wardAura.AddComponent<CombatCollider>()._damagePercent = 1f;

        EngineLoop.NewPrefab("_recallGlyph").AddComponent<SkillObject>();

        GameObject _swordMastery = EngineLoop.NewPrefab("_swordMastery");
        _swordMastery.AddComponent<SkillObject>()._Stats = new SkillObjectStats { _skillParams = { 5f }, _statValues = { new StatValue { _statKey = StatKey.WeaponMastery } } };
        _swordMastery.AddComponent<SkillBehavior_WeaponMastery>()._setWeaponType = Resources.Load<ScriptableWeaponType>("WeaponTypes/Sword");
    }

    // A menu under the player, closed until its hotkey, holding its cell with the cell's controls; made active by the caller.
    private static T New_PlayerMenu<T>(GameObject _player, string _name) where T : Component
    {
        GameObject _menu = New_Group(_name, _player.transform);
        _menu.SetActive(false);
        Add_MenuElement(_menu, false);
        T _cell = _menu.AddComponent<T>();
        Place_Controls(_cell, _menu.transform);
        return _cell;
    }

    // The player's skills menu, a window hidden until its hotkey: the skill point counter, the novice, class and sub-class
    // tabs with their lists, the prompt of a chosen skill, and the row each listed skill takes.
    private static void New_SkillsMenu(GameObject _player)
    {
        SkillsMenuCell _cell = New_PlayerMenu<SkillsMenuCell>(_player, "_skillsMenu");
        Wire(_cell, ("_unassignSkillButton", _cell.PromptButton_UnassignSkill), ("_unlearnSkillButton", _cell.PromptButton_RemoveSkill),
            ("_cancelButton", _cell.Cancel_SkillPromptWindow));
        Transform _menu = _cell.transform;
        Transform _lists = New_Group("_skillLists", _menu.transform).transform;
        foreach (string _list in new[] { "_noviceSkillContent", "_classSkillContent", "_tier2SkillContent" })
            Set_Hidden(_cell, _list, New_Group(_list, _lists).transform);
        _menu.gameObject.SetActive(true);

        SkillListDataEntry _row = EngineLoop.NewPrefab("_skillListEntry").AddComponent<SkillListDataEntry>();
        _row._dataNameText = _row.gameObject.AddComponent<Text>();
        _row._pSkillSlot = _row.gameObject.AddComponent<SkillListSlot>();
        _row._pSkillSlot._skillIcon = _row.gameObject.AddComponent<Image>();
        _player.GetComponent<PlayerStats>()._skillListDataEntry = _row;
    }

    // The item menu under the player, closed until its hotkey: the held items in three tabs (gear, consumables, trade
    // goods) with their four tab buttons, its equip slots, and the row prefab that lists an item with its count.
    private static void New_ItemMenu(GameObject _player)
    {
        ItemMenuCell _cell = New_PlayerMenu<ItemMenuCell>(_player, "_itemMenu");
        Wire(_cell, ("_equipButton", _cell.PromptButton_EquipItem), ("_transmogButton", _cell.PromptButton_TransmogEquip),
            ("_removeButton", _cell.PromptButton_RemoveEquip), ("_useButton", _cell.PromptButton_UseItem), ("_cancelButton", _cell.Cancel_ItemPromptWindow),
            ("_applyQuantityButton", _cell.Apply_QuantityInput), ("_cancelQuantityButton", _cell.Cancel_QuantityPrompt),
            ("_subQuantityButton", _cell.OnClick_SubQuantity), ("_addQuantityButton", _cell.OnClick_AddQuantity));
        // its hide helm, cape, chest and leggings toggles
        foreach ((string _toggle, UnityEngine.Events.UnityAction _prompt) in new (string, UnityEngine.Events.UnityAction)[] { ("_hideHelmToggle", _cell.PromptCmd_HideHelm),
            ("_hideCapeToggle", _cell.PromptCmd_HideCape), ("_hideChestToggle", _cell.PromptCmd_HideChest), ("_hideLeggingsToggle", _cell.PromptCmd_HideLeggings) })
            ((Toggle)typeof(ItemMenuCell).GetField(_toggle, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_cell)).onValueChanged.AddPersistentListener(_prompt);
        Transform _menu = _cell.transform;
        Transform _lists = New_Group("_itemLists", _menu.transform).transform;
        _cell._itemCell_gearContent = New_Group("_itemCell_gearContent", _lists).transform;
        _cell._itemCell_consumableContent = New_Group("_itemCell_consumableContent", _lists).transform;
        _cell._itemCell_tradeContent = New_Group("_itemCell_tradeContent", _lists).transform;
        Button[] _tabs = new Button[4];
        for (int i = 0; i < _tabs.Length; i++)
            _tabs[i] = New_Group("_inventoryTabButton" + i, _menu.transform).AddComponent<Button>();
        EquipUISlot[] _equipSlots = new EquipUISlot[11];
        for (int i = 0; i < _equipSlots.Length; i++)
        {
            _equipSlots[i] = New_Group("_equipSlot" + i, _menu.transform).AddComponent<EquipUISlot>();
            _equipSlots[i]._equipSlot_ID = i;
            _equipSlots[i]._pEquipment = _player.GetComponent<PlayerEquipment>();
            Place_Controls(_equipSlots[i], _equipSlots[i].transform);
        }
        foreach ((string _field, object _value) in new (string, object)[] { ("_slotContainer", _lists), ("_inventoryTabButtons", _tabs), ("_equipSlots", _equipSlots) })
            Set_Hidden(_cell, _field, _value);
        _menu.gameObject.SetActive(true);

        ItemListDataEntry _row = EngineLoop.NewPrefab("_itemListEntry").AddComponent<ItemListDataEntry>();
        _row._dataNameText = _row.gameObject.AddComponent<Text>();
        _row._itemSlot = _row.gameObject.AddComponent<ItemSlotUI>();
        _row._itemSlot._itemIcon = New_Group("_icon", _row.transform).AddComponent<Image>();
        _row._itemSlot._quantityText = New_Group("_quantity", _row.transform).AddComponent<Text>();
        _player.GetComponent<PlayerInventory>()._itemListDataEntry = _row;
    }

    // The quest menu under the player, closed until its hotkey: a slot for each quest of the log, the selected quest's
    // view, its objective item and up to five item rewards.
    private static void New_QuestMenu(GameObject _player)
    {
        QuestMenuCell _cell = New_PlayerMenu<QuestMenuCell>(_player, "_questMenu");
        Transform _menu = _cell.transform;
        QuestMenuCellSlot[] _slots = new QuestMenuCellSlot[5];
        for (int i = 0; i < _slots.Length; i++)
        {
            _slots[i] = New_Group("_questMenuCellSlot" + i, _menu.transform).AddComponent<QuestMenuCellSlot>();
            Place_Controls(_slots[i], _slots[i].transform);
            GameObject _statusIcon = New_Group("_questStatusIcon", _slots[i].transform);
            New_Group("_inProgress", _statusIcon.transform).AddComponent<Image>();
            New_Group("_completed", _statusIcon.transform).AddComponent<Image>();
            Set_Hidden(_slots[i], "_questStatusIconObject", _statusIcon);
            _slots[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(_slots[i].OnPointerClick);
        }
        // the objective's entry in its panel, the reward texts and entries in the rewards panel: each panel shown only for a quest
        GameObject _objectivePanel = New_Group("_objectiveItemPanel", _menu.transform), _rewardsPanel = New_Group("_rewardsPanelObject", _menu.transform);
        ItemListDataEntry[] _rewards = new ItemListDataEntry[5];
        for (int i = 0; i < _rewards.Length; i++)
            _rewards[i] = New_QuestItemEntry("_itemReward" + i, _rewardsPanel.transform);
        foreach (string _text in new[] { "_rewardsPanelText_experience", "_rewardsPanelText_currency" })
            ((Text)typeof(QuestMenuCell).GetField(_text, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_cell)).transform.SetParent(_rewardsPanel.transform, false);
        foreach ((string _field, object _value) in new (string, object)[] { ("_questMenuCellSlots", _slots), ("_itemRewardDataEntries", _rewards),
            ("_objectiveItemEntry", New_QuestItemEntry("_objectiveItem", _objectivePanel.transform)), ("_objectiveItemPanel", _objectivePanel), ("_rewardsPanelObject", _rewardsPanel) })
            Set_Hidden(_cell, _field, _value);
        Button _abandonButton = (Button)typeof(QuestMenuCell).GetField("_abandonQuestButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_cell);
        _abandonButton.gameObject.AddComponent<Image>();
        _abandonButton.onClick.AddPersistentListener(_cell.Button_onClick_AbandonQuest);
        _menu.gameObject.SetActive(true);
    }

    // An item row of the quest menu: its item slot, then its count texts.
    private static ItemListDataEntry New_QuestItemEntry(string _name, Transform _parent)
    {
        ItemListDataEntry _entry = New_Group(_name, _parent).AddComponent<ItemListDataEntry>();
        ItemSlotUI _slot = New_Group("_itemSlot", _entry.transform).AddComponent<ItemSlotUI>();
        _slot._itemIcon = _slot.gameObject.AddComponent<Image>();
        _slot._quantityText = New_Group("_quantity", _slot.transform).AddComponent<Text>();
        New_Group("_count", _entry.transform).AddComponent<Text>();
        New_Group("_progress", _entry.transform).AddComponent<Text>();
        return _entry;
    }

    // A creep, as its spawner instantiates it: the game's creep components on one networked body on the Creep layer.
    private static GameObject New_CreepPrefab(ScriptableCreep _scriptCreep)
    {
        GameObject _prefab = EngineLoop.NewPrefab("_creep_" + _scriptCreep._creepName);
        _prefab.layer = LayerMask.NameToLayer("Creep");
        _prefab.AddComponent<NetworkIdentity>();
        _prefab.AddComponent<NetworkTransformUnreliable>();
        _prefab.AddComponent<Rigidbody>();
        CapsuleCollider _body = _prefab.AddComponent<CapsuleCollider>();
        _body.center = new Vector3(0f, 1f, 0f);
        Type _behaviorType = _specialCreepBehaviors.TryGetValue(_scriptCreep._creepName, out Type _special) ? _special : typeof(CreepBehavior_StandardCreep);
        foreach (Type _component in new[] { typeof(StatusEntity), typeof(Creep), typeof(ItemDropEntity), typeof(RaycastPathFinder), typeof(WanderBehavior), _behaviorType })
            _prefab.AddComponent(_component);
        Creep _creep = _prefab.GetComponent<Creep>();
        _creep._scriptCreep = _scriptCreep;
        // its path finder's ground: the layer the maps' ground stands on
        _prefab.GetComponent<RaycastPathFinder>()._layer = LayerMask.GetMask("Default");
        // its model, blank art with the animator it plays
        _scriptCreep._model = EngineLoop.NewPrefab("_" + _scriptCreep._creepName + "Model");
        _scriptCreep._model.AddComponent<Animator>();
        // the sphere in which it notices players
        _creep._creepAwareness = New_Group("_creepAwareness", _prefab.transform).AddComponent<CreepAwareness>();
        _creep._creepAwareness._baseCreep = _creep;
        _creep._creepAwareness._awarenessSphere = _creep._creepAwareness.gameObject.AddComponent<SphereCollider>();
        _creep._creepAwareness._awarenessSphere.isTrigger = true;
        _creep._creepAwareness._awarenessSphere.radius = 8f;
        // its attack: a hitbox in front of it, a standard creep's opened for the attack's time at its attack rate
        CreepBehavior _behavior = _prefab.GetComponent<CreepBehavior>();
        New_Hitbox("_attackHitbox", _prefab, out CombatCollider _attackCollider);
        _behavior._creepCombatColliders = new[] { _attackCollider };
        if (_behavior is CreepBehavior_StandardCreep _standard)
        {
            _standard._attackRate = 0.8f;
            _standard._attackAnimSmoothReset = true;
        }
        else
            Set_SpecialBehavior(_behavior, _attackCollider);
        // what it drops: up to two of each kind of item, and its gold in two coins
        ItemDropEntity _drops = _prefab.GetComponent<ItemDropEntity>();
        _drops._gearItemDropLimit = _drops._consumableItemDropLimit = _drops._tradeItemDropLimit = 2;
        _drops._currencyRate = 2;
        // its body stays a moment after death, while its coins fall
        _creep._deathBuffer = 1f;
        Link_Siblings(_prefab);
        return _prefab;
    }

    // The creeps of the special behaviours, by name; every other creep is a standard one.
    private static readonly Dictionary<string, Type> _specialCreepBehaviors = new Dictionary<string, Type> {
        { "Carbuncle", typeof(CreepBehavior_carbuncle) }, { "Mekboar", typeof(CreepBehavior_Mekboar) }, { "Float Skull", typeof(CreepBehavior_floatSkull) },
        { "Slime Diva", typeof(CreepBehavior_slimeDiva) }, { "King Golem", typeof(CreepBehavior_kingGolem) }, { "Geist Lord", typeof(CreepBehavior_GeistLord) } };

    // A special behaviour's timings and the objects its actions use: its points, effects and the attacks' objects.
    private static void Set_SpecialBehavior(CreepBehavior _behavior, CombatCollider _attackCollider)
    {
        Transform _creep = _behavior.transform;
        switch (_behavior)
        {
            case CreepBehavior_Mekboar _boar:
                // a charge that opens its hitbox
                Set_Hidden(_boar, "_chargeRevUpTime", 0.5f);
                Set_Hidden(_boar, "_chargeColliderDisableBuffer", 0.6f);
                Set_Hidden(_boar, "_chargeRestBufferTime", 0.4f);
                Set_Hidden(_boar, "_chargeCooldown", 2f);
                Set_Hidden(_boar, "_chargeDustEffect", New_Group("_chargeDust", _creep).AddComponent<ParticleSystem>());
                break;
            case CreepBehavior_floatSkull _skull:
                // its body strikes what it flies into
                _attackCollider.GetComponent<Collider>().enabled = true;
                Set_Hidden(_skull, "_timeBeforeChargeAttack", 3f);
                Set_Hidden(_skull, "_chargeAttackCooldown", 2f);
                Set_Hidden(_skull, "_chargeBubbleBufferSet", 1.5f);
                Set_Hidden(_skull, "_chanceToLooseBubble", 0.5f);
                Set_Hidden(_skull, "_regainBubbleBuffer", 3f);
                Set_Hidden(_skull, "_bubbleParticleEffect", New_Group("_bubble", _creep).AddComponent<ParticleSystem>());
                break;
            case CreepBehavior_slimeDiva _diva:
                // bullets from both sides, an orb, and a spike about her
                _diva._bufferBeforeNextPosition = 2f;
                _diva._titBulletRate = 0.2f;
                _diva._titBulletAmount = 3;
                _diva._titBulletPrefab = New_ProjectilePrefab("_slimeBullet", true);
                _diva._slimeOrbPrefab = New_ProjectilePrefab("_slimeOrb", true);
                _diva._titBulletShooter_L = New_Group("_shooterL", _creep).transform;
                _diva._titBulletShooter_L.localPosition = new Vector3(-0.5f, 1f, 0.5f);
                _diva._titBulletShooter_R = New_Group("_shooterR", _creep).transform;
                _diva._titBulletShooter_R.localPosition = new Vector3(0.5f, 1f, 0.5f);
                _diva._slimeOrbSpawnpoint = New_Group("_orbPoint", _creep).transform;
                _diva._slimeOrbSpawnpoint.localPosition = new Vector3(0f, 2f, 0f);
                _diva._aoeAttackObject = EngineLoop.NewPrefab("_slimeSpike");
                _diva._aoeAttackObject.AddComponent<NetworkIdentity>();
                New_Box("_spike", _diva._aoeAttackObject.transform, Vector3.zero, new Vector3(6f, 2f, 6f), true).gameObject.AddComponent<CombatCollider>()._damagePercent = 1f;
                _diva._tittyBulletAsrc = _creep.gameObject.AddComponent<AudioSource>();
                break;
            case CreepBehavior_kingGolem _golem:
                // asleep until a player reaches the volume about it; its shockwave flies from its feet
                Set_Hidden(_golem, "_eyeGlowEffect", New_Group("_eyeGlow", _creep).AddComponent<ParticleSystem>());
                BoxCollider _wakeVolume = New_Box("_wakeupVolume", _creep, new Vector3(0f, 1f, 0f), new Vector3(16f, 4f, 16f), true);
                Set_Hidden(_golem, "_wakeupCollider", _wakeVolume);
                Set_Hidden(_golem, "_triggerPlayerTransform", _wakeVolume.transform);
                UnityEngine.Events.UnityEvent _onWake = new UnityEngine.Events.UnityEvent();
                _onWake.AddPersistentListener<Collider>(_golem.OnTriggerEnter, _wakeVolume);
                NetTrigger _wakeTrigger = New_NetTrigger(_wakeVolume.gameObject, _wakeVolume, _onWake);
                Set_Hidden(_wakeTrigger, "_playerOnlyTrigger", true);
                Set_Hidden(_wakeTrigger, "_timeBeforeEventInvoke", 0.1f);
                Transform _aimer = New_Group("_shockwaveAimer", _creep).transform;
                _aimer.localPosition = new Vector3(0f, 0.5f, 1f);
                Set_Hidden(_golem, "_shockwaveAimerPos", _aimer);
                Set_Hidden(_golem, "_shockwavePrefab", New_ProjectilePrefab("_shockwave", true));
                Set_Hidden(_golem, "_distanceToClapAttack", 4f);
                Set_Hidden(_golem, "_dashForce", 8f);
                Set_Hidden(_golem, "_timeBeforeDash_highHealth", 0.6f);
                Set_Hidden(_golem, "_timeBeforeDash_lowHealth", 0.3f);
                Set_Hidden(_golem, "_backForceBeforeRail", 2f);
                Set_Hidden(_golem, "_timeBeforeRail", 0.3f);
                Set_Hidden(_golem, "_timeBeforeRotationFreeze", 0.3f);
                Set_Hidden(_golem, "_timeBEforeRotationUnlock", 0.5f);
                // its clap's hitbox reaches over its 4 m clap range; its eye rail's, a beam 12 m before it, closed until the rail
                _attackCollider.transform.localPosition = new Vector3(0f, 1f, 2.5f);
                _attackCollider.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 3f);
                New_Hitbox("_eyeRail", _creep.gameObject, out CombatCollider _railHitbox).size = new Vector3(1f, 1f, 12f);
                _railHitbox.transform.localPosition = new Vector3(0f, 1.5f, 6f);
                _golem._creepCombatColliders = new[] { _attackCollider, _railHitbox };
                break;
            case CreepBehavior_GeistLord _lord:
                // teleports among its spawner's points, swipes, dark orbs and a beam before it
                Set_Hidden(_lord, "_timeBeforeNextAction", 2f);
                Set_Hidden(_lord, "_timeBeforeTeleport", 0.5f);
                Set_Hidden(_lord, "_teleportTimeFloor", 0.5f);
                Set_Hidden(_lord, "_teleportTimeCeiling", 1f);
                Set_Hidden(_lord, "_teleportBufferTime", 0.3f);
                Set_Hidden(_lord, "_backAwayForceBeforeTeleport", 2f);
                Set_Hidden(_lord, "_meleeSwipeCollider", _attackCollider);
                Set_Hidden(_lord, "_distanceToMeleeSwipe", 2f);
                Set_Hidden(_lord, "_timeBeforeMeleeSwipe", 0.5f);
                Set_Hidden(_lord, "_meleeSwipeForwardForce", 6f);
                Set_Hidden(_lord, "_meleeSwipeCooldown", 3f);
                Transform _orbPoint = New_Group("_darkOrbPoint", _creep).transform;
                _orbPoint.localPosition = new Vector3(0f, 1.5f, 1f);
                Set_Hidden(_lord, "_darkOrbSpawnPosition", _orbPoint);
                Set_Hidden(_lord, "_darkOrbProjectile", New_ProjectilePrefab("_darkOrb", true));
                Set_Hidden(_lord, "_timeBeforeDarkOrbs", 0.5f);
                BoxCollider _beam = New_Box("_laserBeam", _creep, new Vector3(0f, 1f, 6f), new Vector3(1f, 1f, 12f), true);
                CombatCollider _beamHitbox = _beam.gameObject.AddComponent<CombatCollider>();
                _beamHitbox._parentObject = _creep.gameObject;
                _beamHitbox._damagePercent = 1f;
                _beam.gameObject.SetActive(false);
                Set_Hidden(_lord, "_laserBeamProjectile", _beam.gameObject);
                Set_Hidden(_lord, "_timeBeforeLaserBeam", 0.5f);
                break;
        }
    }

    // A drop on the ground, as the server spawns it: the item or coins it holds, its falling body, its shown name.
    private static GameObject New_ItemObjectPrefab(string _name)
    {
        GameObject _prefab = EngineLoop.NewPrefab(_name);
        _prefab.AddComponent<NetworkIdentity>();
        _prefab.AddComponent<NetworkTransformUnreliable>();
        _prefab.AddComponent<BoxCollider>().isTrigger = true;
        ItemObject _itemObject = _prefab.AddComponent<ItemObject>();
        _itemObject._tagResetTimer = 0.5f;
        _itemObject._destroyObjectTimer = 60f;
        ItemObjectVisual _visual = _prefab.AddComponent<ItemObjectVisual>();
        _visual._visualRootObject = New_Group("_visualRoot", _prefab.transform);
        _visual._visualRootObject.AddComponent<MeshRenderer>();
        _visual._visualRootObject.SetActive(false); // shown as the drop is enabled
        _visual._itemNameText = New_Group("_itemNameTag", _prefab.transform).AddComponent<Text>();
        _prefab.AddComponent<Net_ItemObject>();
        GameObject _body = New_Group("_body", _prefab.transform);
        _body.AddComponent<Rigidbody>();
        // a trigger, which no creep or player runs into
        CapsuleCollider _bodyCollider = _body.AddComponent<CapsuleCollider>();
        _bodyCollider.radius = 0.2f;
        _bodyCollider.isTrigger = true;
        Link_Siblings(_prefab);
        return _prefab;
    }

    // A chest that the interact key opens, dropping its loot table for its opener, and closing again after a while.
    private static ItemDropEntity_Chest New_LootChest(Transform _parent, Vector3 _position)
    {
        ItemDropEntity_Chest _chest = New_Object<ItemDropEntity_Chest>("_lootChest", _parent);
        _chest.transform.position = _position;
        _chest.gameObject.AddComponent<Animator>();
        _chest.gameObject.AddComponent<AudioSource>();
        _chest.gameObject.AddComponent<LerpScale>();
        _chest._chestOpenEffect = _chest._chestAppearEffect = New_Group("_chestEffect", _chest.transform).AddComponent<ParticleSystem>();
        _chest._closedChestCollider = New_Box("_closedChestCollider", _chest.transform, _position + new Vector3(0f, 0.5f, 0f), Vector3.one, false).gameObject;
        _chest._openChestCollider = New_Box("_openChestCollider", _chest.transform, _position + new Vector3(0f, 0.25f, 0f), new Vector3(1f, 0.5f, 1f), false).gameObject;
        _chest._openChestCollider.SetActive(false);
        _chest._interactableCollider = New_Box("_interactCollider", _chest.transform, _position + new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        _chest._lootTableOverride = Resources.Load<ScriptableLootTable>("LootTables/HubChest");
        _chest._chestResetTimer = 30f;
        _chest._currencyRate = 2;
        _chest._gearItemDropLimit = 3;
        _chest._consumableItemDropLimit = _chest._tradeItemDropLimit = 2;
        New_InteractTrigger(_chest.gameObject, _chest._interactableCollider, _chest.Server_OpenChest);
        Link_Siblings(_chest.gameObject);
        _chest.gameObject.SetActive(true);
        return _chest;
    }

    // The hub's world portal, a volume where the interact key opens the zone list, and the list: a window of entries,
    // one a map, and the page buttons.
    private static void New_WorldPortal(MapInstance _hub, Vector3 _position)
    {
        WorldPortal _worldPortal = New_Object<WorldPortal>("_worldPortal", _hub.transform);
        _worldPortal.gameObject.AddComponent<NetworkIdentity>();
        _worldPortal._worldPortalSlots = new[] { Resources.Load<ScriptableMapData>("Maps/Field"), Resources.Load<ScriptableMapData>("Maps/Dungeon") };
        _worldPortal._worldPortalCollider = New_Box("_worldPortalCollider", _worldPortal.transform, _position + Vector3.up, new Vector3(4f, 4f, 4f), true);
        _worldPortal.gameObject.SetActive(true);

        ZoneSelectionManager _zoneSelection = New_Object<ZoneSelectionManager>("_zoneSelection", _hub.transform);
        Place_Controls(_zoneSelection, _zoneSelection.transform);
        _zoneSelection._worldPortal = _worldPortal;
        Wire(_zoneSelection, ("_previousPageButton", () => _zoneSelection.Change_ZoneSelectionPage(-1)), ("_nextPageButton", () => _zoneSelection.Change_ZoneSelectionPage(1)));
        for (int i = 0; i < 4; i++)
        {
            ZoneSelectionEntry _entry = New_Object<ZoneSelectionEntry>("_zoneEntry" + i, _zoneSelection._zoneSelectElement.transform);
            Place_Controls(_entry, _entry.transform);
            _entry._zoneSelector = New_Group("_zoneSelector", _entry.transform);
            _entry.gameObject.AddComponent<Button>().onClick.AddPersistentListener(_entry.Select_Entry);
            _entry.gameObject.SetActive(true);
            _zoneSelection._zoneSelectPrefabs.Add(_entry.gameObject);
        }
        _zoneSelection.gameObject.SetActive(true);
    }

    // A friendly NPC standing on the map with its name tag; made active by the caller.
    private static NetNPC New_NPC(MapInstance _map, string _name, string _npcName, Vector3 _position)
    {
        NetNPC _npc = New_Object<NetNPC>(_name, _map.transform);
        _npc.transform.position = _position;
        _npc.gameObject.AddComponent<NetworkIdentity>();
        _npc.gameObject.AddComponent<Animator>();
        _npc._npcName = _npcName;
        NameTagElement _nameTag = New_Group("_nameTag", _npc.transform).AddComponent<NameTagElement>();
        _nameTag._nicknameText = _nameTag.gameObject.AddComponent<Text>();
        Set_Hidden(_npc, "_nameTagElement", _nameTag);
        return _npc;
    }

    // A map's waypoint: walking onto it attunes its map for the world portal's zone list.
    private static void New_Waypoint(MapInstance _map, string _name, Vector3 _position, string _mapData)
    {
        WorldPortalWaypoint _waypoint = New_Object<WorldPortalWaypoint>(_name, _map.transform);
        _waypoint.transform.position = _position;
        _waypoint._scriptMapData = Resources.Load<ScriptableMapData>(_mapData);
        _waypoint._unattunedVisualObject = New_Group("_unattunedVisual", _waypoint.transform);
        _waypoint._initAttuneEffect = _waypoint._attunedEffect = _waypoint._unattunedVisualObject.AddComponent<ParticleSystem>();
        _waypoint._attunedAsrc = _waypoint._unattunedAsrc = _waypoint._initAttunementAsrc = _waypoint.gameObject.AddComponent<AudioSource>();
        _waypoint.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        _waypoint.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        _waypoint.gameObject.SetActive(true);
    }

    // A portal: its volume, which the interact key reaches, sends a player to the spawn point of the given tag in a map.
    private static Portal New_Portal(MapInstance _map, string _name, Vector3 _position, string _scene, string _spawnTag, string _caption)
    {
        Portal _portal = New_Object<Portal>(_name, _map.transform);
        _portal.transform.position = _position;
        _portal.gameObject.AddComponent<NetworkIdentity>();
        _portal._scenePortal = new ScenePortalData { _subScene = _scene, _spawnPointTag = _spawnTag, _portalCaptionTitle = _caption };
        _portal._portalVisualContainer = New_Group("_portalVisual", _portal.transform);
        _portal._portalEffect = _portal._portalVisualContainer.AddComponent<ParticleSystem>();
        New_Box("_portalCollider", _portal.transform, _position + Vector3.up, new Vector3(2f, 2f, 2f), true);
        _portal.gameObject.SetActive(true);
        return _portal;
    }

    // An arena, as a dungeon's pattern spawns it: its ground north of the spawn, two waves of slimes from its spawner
    // and the chest that the last wave's end shows.
    private static GameObject New_ArenaPrefab()
    {
        GameObject _prefab = EngineLoop.NewPrefab("_slimeArena");
        _prefab.AddComponent<NetworkIdentity>();
        CreepArena _arena = _prefab.AddComponent<CreepArena>();
        BoxCollider _ground = _prefab.AddComponent<BoxCollider>();
        _ground.center = new Vector3(0f, 1f, 20f);
        _ground.size = new Vector3(12f, 4f, 12f);
        _ground.isTrigger = true;
        _arena._arenaResetTime = 5f;
        _arena._creepArenaActiveEffect = New_Group("_arenaActiveEffect", _prefab.transform).AddComponent<ParticleSystem>();
        Transform _west = New_Group("_westSpawn", _prefab.transform).transform, _east = New_Group("_eastSpawn", _prefab.transform).transform;
        _west.position = new Vector3(-3f, 0f, 20f);
        _east.position = new Vector3(3f, 0f, 20f);
        ScriptableCreep _slime = Resources.Load<ScriptableCreep>("Creeps/Slime");
        _arena._creepArenaSlots = new[] { new CreepArenaSlot { _zoneDifficulty = ZoneDifficulty.EASY, _creepArenaWaves = new[] {
            new CreepArenaWave { _creepPool = new[] { _slime }, _waveSpawnPositions = new[] { _west } },
            new CreepArenaWave { _creepPool = new[] { _slime, _slime }, _waveSpawnPositions = new[] { _west, _east } } } } };
        CreepSpawner _spawner = New_Group("_arenaSpawner", _prefab.transform).AddComponent<CreepSpawner>();
        _spawner._creepArena = _arena;
        _spawner._spawnerWorldTime = WorldTime.NULL;
        _spawner._creepToSpawn = _slime;
        _spawner._creepCount = 1;
        _spawner._preventRespawning = true;
        New_Group("_spawnPos", _spawner.transform).AddComponent<CreepSpawnFlag>();
        ItemDropEntity_Chest _chest = New_LootChest(_prefab.transform, new Vector3(0f, 0f, 24f));
        _chest.name = "ItemDropChest";
        _chest._isChestHidden = true;
        _arena._creepArenaChests = new[] { _chest };
        return _prefab;
    }

    // Each component field that names another component of the same object, and is left empty (or holds a blank
    // placeholder from outside the object), points at it; a field of the component's own type, or a network identity,
    // names another object.
    private static void Link_Siblings(GameObject _object)
    {
        foreach (MonoBehaviour _component in _object.GetComponents<MonoBehaviour>())
            foreach (FieldInfo _field in _component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (typeof(Component).IsAssignableFrom(_field.FieldType) && _field.FieldType != _component.GetType() && _field.FieldType != typeof(NetworkIdentity) && !(_field.GetValue(_component) is Component _held && _held.transform.IsChildOf(_object.transform))
                    && _object.GetComponent(_field.FieldType) is Component _sibling)
                    _field.SetValue(_component, _sibling);
    }

    // A serialized private field of a component, set as the scene would set it.
    private static void Set_Hidden(object _owner, string _field, object _value)
    {
        _owner.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_owner, _value);
    }

    private static void Add_Options(Dropdown _dropdown, params string[] _options)
    {
        foreach (string _option in _options)
            _dropdown.options.Add(new Dropdown.OptionData(_option));
    }

    // The default keys, as the scene gives them; a saved input profile replaces them at start.
    private static void Set_DefaultKeys(InputControlManager _input)
    {
        _input._up = KeyCode.W; _input._down = KeyCode.S; _input._left = KeyCode.A; _input._right = KeyCode.D;
        _input._jump = KeyCode.Space; _input._dash = KeyCode.LeftShift; _input._lockDirection = KeyCode.LeftControl;
        _input._attack = KeyCode.Mouse0; _input._chargeAttack = KeyCode.Mouse1; _input._block = KeyCode.Q;
        _input._target = KeyCode.Tab; _input._interact = KeyCode.E; _input._flagPvp = KeyCode.P; _input._resetCamera = KeyCode.Mouse2;
        _input.actionBar_0 = KeyCode.Alpha1; _input.actionBar_1 = KeyCode.Alpha2; _input.actionBar_2 = KeyCode.Alpha3;
        _input.actionBar_3 = KeyCode.Alpha4; _input.actionBar_4 = KeyCode.Alpha5; _input.actionBar_5 = KeyCode.Alpha6;
        _input._recall = KeyCode.R; _input._quickSwapWeapon = KeyCode.V; _input._sheatheWeapon = KeyCode.Z; _input._sit = KeyCode.C;
        _input.gamepad_InitActionbar = KeyCode.JoystickButton4;
        _input._consumableSlot_0 = KeyCode.F1; _input._consumableSlot_1 = KeyCode.F2; _input._consumableSlot_2 = KeyCode.F3;
        _input._consumableSlot_3 = KeyCode.F4; _input._consumableSlot_4 = KeyCode.F5;
        _input._tabMenu = KeyCode.BackQuote; _input._lexiconHotkey = KeyCode.L; _input._itemMenuHotkey = KeyCode.I;
        _input._statMenuHotkey = KeyCode.U; _input._skillMenuHotkey = KeyCode.K; _input._questMenuHotkey = KeyCode.J;
        _input._whoMenuHotkey = KeyCode.O; _input._hideUI = KeyCode.F10; _input._hostConsole = KeyCode.F12;
    }

    // A key-bind button of the settings' input tab; clicking it waits for the next key.
    private static KeyBindButton New_KeyBindButton(SettingsManager _settingsManager, int _index, string _inputReference, KeyCode _defaultKey, Transform _parent)
    {
        Button _button = New_Group(_inputReference, _parent).AddComponent<Button>();
        _button.onClick.AddListener(() => _settingsManager.OnClick_KeybindButton(_index));
        return new KeyBindButton
        {
            _inputReference = _inputReference,
            _keyBind = _defaultKey.ToString(),
            _defaultKeyBind = _defaultKey.ToString(),
            _button = _button,
            _buttonLabel = _button.gameObject.AddComponent<Text>(),
            _isRebindable = true,
        };
    }

    // One row of the lobby list: the lobby's name, its players, its ping, and the button that joins it.
    private static GameObject New_LobbyEntryPrefab()
    {
        GameObject _prefab = EngineLoop.NewPrefab("_lobbyListEntry");
        LobbyDataEntry _entry = _prefab.AddComponent<LobbyDataEntry>();
        _entry._joinLobbyButton = _prefab.AddComponent<Button>();
        _entry._lobbyNameText = New_Group("_lobbyNameText", _prefab.transform).AddComponent<Text>();
        _entry._lobbyPlayerCountText = New_Group("_lobbyPlayerCountText", _prefab.transform).AddComponent<Text>();
        _entry._lobbyPingText = New_Group("_lobbyPingText", _prefab.transform).AddComponent<Text>();
        _entry._lobbyTagIcon = _prefab.AddComponent<Image>();
        return _prefab;
    }

    // One row of the character select list; the manager instantiates it for each saved character.
    private static GameObject New_CharacterSelectEntryPrefab()
    {
        GameObject _prefab = EngineLoop.NewPrefab("_characterSelectEntry");
        CharacterSelectListDataEntry _entry = _prefab.AddComponent<CharacterSelectListDataEntry>();
        _entry._dataNameText = _prefab.AddComponent<Text>();
        return _prefab;
    }

    // A race's model: blank art, three ear, tail and misc pieces. A display model stands on the character select and
    // creation screens; the other is the prefab a player wears, kept inactive until its player links it.
    private static PlayerRaceModel New_RaceModel(ScriptablePlayerRace _race, Transform _parent, bool _isDisplay)
    {
        PlayerRaceModel _model = _isDisplay ? New_Object<PlayerRaceModel>("_raceDisplayModel_" + _race._raceName, _parent)
            : EngineLoop.NewPrefab(_race._raceName + "_raceModel").AddComponent<PlayerRaceModel>();
        _model._scriptablePlayerRace = _race;
        _model._isCharacterCreationDisplay = _isDisplay;
        _model._baseMovementMultiplier = 1f;
        _model._earDisplays = New_Pieces<SkinnedMeshRenderer>("_ear", _model.transform);
        _model._tailDisplays = New_Pieces<SkinnedMeshRenderer>("_tail", _model.transform);
        _model._miscDisplays = New_Pieces<MeshRenderer>("_misc", _model.transform);
        _model._equipDisplay = _model.gameObject.AddComponent<RaceModelEquipDisplay>();
        _model._equipDisplay._pRM = _model;
        // the helm worn on the head, shown while one is equipped
        _model._equipDisplay._helmMesh = New_Group("_helm", _model.transform).AddComponent<MeshFilter>();
        _model._equipDisplay._helmMesh.gameObject.AddComponent<MeshRenderer>().enabled = false;
        if (_isDisplay)
            _model._equipDisplay._pEquip = _model.gameObject.AddComponent<PlayerEquipment>();
        _model.gameObject.AddComponent<RenderModify>();
        _model.gameObject.SetActive(_isDisplay);
        return _model;
    }

    private static T[] New_Pieces<T>(string _name, Transform _parent) where T : Component
    {
        T[] _pieces = new T[3];
        for (int i = 0; i < _pieces.Length; i++)
            _pieces[i] = New_Group(_name + i, _parent).AddComponent<T>();
        return _pieces;
    }
}
