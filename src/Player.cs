using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Mirror;
using TMPro;
using Steamworks;

public partial class Player : NetworkBehaviour
{
    public static Player _mainPlayer;

    [HideInInspector] public PlayerMove _pMove;
    [HideInInspector] public PlayerStats _pStats;
    [HideInInspector] public PlayerPvp _pPvp;
    [HideInInspector] public PlayerCombat _pCombat;
    [HideInInspector] public PlayerCasting _pCasting;
    [HideInInspector] public PlayerInventory _pInventory;
    [HideInInspector] public PlayerEquipment _pEquipment;
    [HideInInspector] public PlayerVisual _pVisual;
    [HideInInspector] public PlayerTargeting _pTargeting;
    [HideInInspector] public PlayerSound _pSound;
    [HideInInspector] public StatusEntity _statusEntity;
    [HideInInspector] public ChatBehaviour _cB;
    public NetworkTransformUnreliable _netTransform;

    [SerializeField] public GameObject[] _NonLocalPlayerDisableObjects;
    public GameObject _interactColliderObject;

    [Header("Debug")]
    [Scene]
    [SerializeField] public string _debugMapTeleport;
    [SerializeField] public ZoneDifficulty _debugDifficulty;


    [Header("Player General Params")]
    [SyncVar]
    public string _nickname;
    [SyncVar]
    public int _latency;
    [SyncVar]
    public string _steamID;

    [SyncVar]
    public bool _isHostPlayer;

    [SyncVar (hook = nameof(OnPlayerAfkChange))]
    public bool _isAfk;

    public float _knockbackBuffer;
    public float _steamIDCheckBuffer;
    public float _afkBufferTimer;
    public float _highLatencyCheckBuffer;
    public float _noLatencyCheckBuffer;

    [Space]
    [SyncVar(hook = nameof(OnGameConditionChange))]
    public GameCondition _currentGameCondition;
    [SyncVar(hook = nameof(OnPlayerConditionChange))]
    public PlayerCondition _currentPlayerCondition;
    public PlayerAction _currentPlayerAction;

    [Header("Player Party Params")]
    [SyncVar]
    public PartyInviteStatus _partyInviteStatus;
    [SyncVar(hook = nameof(OnPartyObjectChange))]
    public PartyObjectBehavior _partyObject;
    [SyncVar] public Player _invitedByPlayer;

    [SerializeField] public SpriteRenderer _partyIndicatorIcon;

    public Player _cachedInvitedPlayer;
    public float _partyDeclineBuffer;


    [Header("Player Map Instancing")]
    [SyncVar]
    public ZoneType _playerZoneType;
    [SyncVar(hook = nameof(OnPlayerMapInstanceChange))]
    public MapInstance _playerMapInstance;

    [SyncVar]
    public string _mapName;

    [SerializeField] public Transform _minimapIcon;


    public int _lastPatternIndex;

    [Space]
    public List<string> _waypointAttunements;

    [Header("Recall Data")]
    [SyncVar]
    public string _recalledSpawnPointTag;
    [Scene]
    public string _recalledMapInstance;
    public string _recalledMapInstanceName;
    public string _cachedSpawnPointTag;

    [Header("Local Conditions")]
    [Tooltip("This is set to true when the player is loading into a map or connecting to the server.")]
    public bool _bufferingStatus;
    [Tooltip("This is set to true when the player is looking in the Tab menu or on the general game menu.")]
    public bool _inUI;
    [Tooltip("This is set to true when the player is currently in the chat input field box.")]
    public bool _inChat;

    [Header("Hurt / Iframe Buffering")]
    public float _currentHurtBuffer;
    public float _spawnBuffer;
    public float _currentIFrameBuffer;

    [SyncVar(hook = nameof(OnPlayerHurt))]
    public bool _isHurt;
    [SyncVar(hook = nameof(OnPlayerIFrame))]
    public bool _inIFrame;

    public bool _isHidden;
    public bool _isInSaveLoop;

    public void OnPlayerAfkChange(bool _oldBool, bool _newBool)
    {
    }

    public void OnPlayerHurt(bool _oldBool, bool _newBool)
    {
        if (_oldBool == false && _newBool == true)
        {
            // Just got hurt
            if (isLocalPlayer)
            {
                FlashPlayerLowHealth();
            }
        }
    }

    public void OnPlayerIFrame(bool _oldBool, bool _newBool)
    {
    }

    public void OnGameConditionChange(GameCondition _oldCondition, GameCondition _newCondition)
    {
        
    }

    public void OnPlayerConditionChange(PlayerCondition _oldCondition, PlayerCondition _newCondition)
    {
        
    }

    public void OnPlayerMapInstanceChange(MapInstance _old, MapInstance _new)
    {

    }

    public void OnPartyObjectChange(PartyObjectBehavior _old, PartyObjectBehavior _new)
    {
        if (_new != null)
        {
            Debug.Log("Joined Party");
            _currentGameCondition = GameCondition.PARTY_GROUP;
            _partyIndicatorIcon.transform.gameObject.SetActive(true);
            _partyIndicatorIcon.color = Color.green;

            if (isLocalPlayer)
            {
                Chat_Display._current.Init_NewChatText("You have joined a party!", "blue", "#FFA03D");
                SteamAchievementManager.current.AddStatValue("STAT_Player_Joined_Parties");
            }
        }
        if (_new == null)
        {
            Debug.Log("Left Party");
            _currentGameCondition = GameCondition.NORMAL_ANGEL;
            _partyIndicatorIcon.transform.gameObject.SetActive(false);

            if (isLocalPlayer)
            {
                Chat_Display._current.Init_NewChatText("You have left a party.", "blue", "#FFA03D");
            }
        }
    }

    public void Awake()
    {
        Menu_Manager._current.Local_SetLobbyRefreshingWindowStatus(true);
    }

    public void Start()
    {
        OnGameConditionChange(GameCondition.NORMAL_ANGEL, GameCondition.NORMAL_ANGEL);

        if (MainMenu._current != null)
        {
            MainMenu._current.MainMenu_Local_CleanUpUI();
            return;
        }

        if (DisableClientParams._current != null)
        {
            DisableClientParams._current.Init_ServerClientSideCleanUp();
        }

        Chat_Display._current.Init_DisplayServerMessage(_nickname + " has spawned.");

        if (isServer == true && isLocalPlayer == true)
        {
            BaseServerCmdList._current.Init_ServerLoadCache();
        }

        if (isClient == true && isLocalPlayer == true)
        {
            Menu_Manager._current.Local_SetLobbyRefreshingWindowStatus(false);
        }


        if (isLocalPlayer == false)
        {
            Ui_Minimap._current.Clear_MinimapPlayerIcons();
            Ui_Minimap._current.Init_GenerateMinimapPlayerIcons();
        }
    }

    public void Init_SaveData()
    {
        if (_isInSaveLoop == true)
        {
            StartCoroutine(IE_SaveData());
        }
        else
        {
            DataPersistenceManager._current.SaveGame();
        }
    }

    [Command]
    public void Cmd_SetSteamID(string _id)
    {
        _steamID = _id;
    }

    public override void OnStartAuthority()
    {
        if (isLocalPlayer)
        {
            _mainPlayer = this;

            if (SteamManager.Initialized)
            {
                var _CSteamID = SteamUser.GetSteamID();

                if (NetworkManager.singleton != null)
                {
                    if (HUD_Manager._current != null)
                    {
                        Menu_Local_Features._current._localPlayerUI_nicknameText.text = _nickname;
                        Menu_Local_Features._current._localPlayerUI_levelText.text = _pStats._level.ToString();
                        Menu_Local_Features._current._classPanelText.text = _pStats._combatClassData._className;
                        Menu_Local_Features._current._playerPanelMenu._characterPortrait.sprite = _pStats._combatClassData._icon;

                        Ui_Minimap._current.Init_GenerateMinimapPlayerIcons();
                    }

                    Cmd_SetSteamID(_CSteamID.ToString());
                }
            }

            if (HUD_Manager._current != null &&
                HUD_Manager._current._localPlayerUIPanels != null)
            {
                HUD_Manager._current._localPlayerUIPanels.SetActive(true);
            }

            if (SteamHandler._current != null)
            {
                SteamAchievementManager.current.AddStatValue("STAT_Player_Sluggin_it_Out");
            }

            if (DataPersistenceManager._current != null) // Gets the Conditions for achivements from JSON data
            {
                if (DataPersistenceManager._current._gameData._achivedPlayerTutorialSite == false)
                {
                    Handle_TutorialSite_Achievements._current._hoverboardObject.SetActive(false);
                    Handle_TutorialSite_Achievements._current._stormgarmObject.SetActive(false);
                    Handle_TutorialSite_Achievements._current._spire1Object.SetActive(true);
                }
                else
                {
                    Handle_TutorialSite_Achievements._current._stormgarmObject.SetActive(true);
                    Handle_TutorialSite_Achievements._current._spire1Object.SetActive(false);
                    Handle_TutorialSite_Achievements._current._hoverboardObject.SetActive(true);
                }


                if (DataPersistenceManager._current._gameData._achivedPlayerPortalWaypointPurchase == false)
                {
                    Handle_WaypointSite_Achievements._current._fogAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._foggygateObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._graveyardAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._lighthouseAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._ironbarkLandingAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._pineBarrensAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._heartwoodAttunementObject.SetActive(false);
                    Handle_WaypointSite_Achievements._current._stumpBuddyAttunementObject.SetActive(false);
                }
                else
                {
                    Handle_WaypointSite_Achievements._current._fogAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._foggygateObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._graveyardAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._lighthouseAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._ironbarkLandingAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._pineBarrensAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._heartwoodAttunementObject.SetActive(true);
                    Handle_WaypointSite_Achievements._current._stumpBuddyAttunementObject.SetActive(true);
                }


                if (DataPersistenceManager._current._gameData._achivedGrimedWaySpireOne == false)
                {
                    Handle_GrimedWay_Achievements._current._spire1Object.SetActive(false);
                }
                else
                {
                    Handle_GrimedWay_Achievements._current._spire1Object.SetActive(true);
                }

                if (DataPersistenceManager._current._gameData._achivedGrimedWaySpireTwo == false)
                {
                    Handle_GrimedWay_Achievements._current._spire2Object.SetActive(false);
                }
                else
                {
                    Handle_GrimedWay_Achievements._current._spire2Object.SetActive(true);
                }

                if (DataPersistenceManager._current._gameData._achivedGrimedWaySpireThree == false)
                {
                    Handle_GrimedWay_Achievements._current._spire3Object.SetActive(false);
                }
                else
                {
                    Handle_GrimedWay_Achievements._current._spire3Object.SetActive(true);
                }
            }


            if (isServer)
            {
                _currentPlayerAction = PlayerAction.INCOMBAT;
                MenuPauseManager._current.MenuPauseState(false);
                MapInstance_Handler._current.Add_Instance(_playerMapInstance);

                if (NetworkServer.connections.Count == 1)
                {
                    MapInstance_Handler._current.Init_SkipBufferMapPopulation(_playerMapInstance.gameObject);

                    _isHostPlayer = true;
                    Debug.Log("Host Player initialized.");
                }
                else
                {
                    _isHostPlayer = false;
                    Debug.Log("This is not the host player!");
                }

                if (UI_Spawn_Boss_Features._current != null)
                {
                    Debug.Log("Init");
                    UI_Spawn_Boss_Features._current.Init_BossFeatures();
                }
            }

            if (isClient)
            {
                _currentPlayerAction = PlayerAction.INCOMBAT;

                if (MapInstance_Handler._current != null)
                {
                    if (_playerMapInstance != MapInstance_Handler._current.Get_PlayerMapInstance())
                        MapInstance_Handler._current.Player_JoinInstance(_playerMapInstance);
                }

                if (PlayerInput_Manager._current != null)
                {
                    PlayerInput_Manager._current.Start_TabInventory();
                }

                if (HUD_Manager._current != null)
                {
                    if (HUD_Manager._current._inCombatOverlayObj != null)
                    {
                        HUD_Manager._current._inCombatOverlayObj.SetActive(false);
                        HUD_Manager._current._inCombatAssetObj.SetActive(false);
                        HUD_Manager._current._inCombatObj.SetActive(false);
                    }                        
                }

                if (_cB != null)
                {
                    _cB.Init_DisplaySteamName();
                }

                if (CameraManager._current != null)
                {
                    CameraManager._current._fogInSceneCamera = Camera.main;
                }


                _noLatencyCheckBuffer = 2;

                _cB.Cmd_SendChatMessage(_nickname + " has spawned.");
                Init_CameraResetParams();
                FlashPlayerLowHealth();
                Ui_Minimap._current.Init_GenerateMinimapPlayerIcons();

                if (DataPersistenceManager._current != null && DataPersistenceManager._current._gameData._serverPlayers.Length > 0)
                {
                    foreach (ServerPlayerData data in DataPersistenceManager._current._gameData._serverPlayers)
                    {
                        if (data._steamID == _steamID)
                        {
                            _statusEntity._netZoneDifficulty = data._lastPerkDifficulty;
                            _statusEntity.OnZoneDifficultyChange(_statusEntity._netZoneDifficulty, _statusEntity._netZoneDifficulty);

                            _playerMapInstance = data._playerMapInstance;

                            _pStats.Set_CurrentHealthCount(data._currentHealth, _pStats._maxHealth);
                            _pStats.Set_CurrentManaCount(data._currentMana);
                            _pStats.CurrentStamCount = data._currentStam;
                        }
                    }
                }
            }
        }
        else
        {
            if (NetworkClient.active == true && GetComponent<PlayerMove>() != null)
                Destroy(GetComponent<PlayerMove>());
        }
    }

    public void Update()
    {
        if (isLocalPlayer && NetworkClient.active == true)
        {
            _knockbackBuffer -= Time.deltaTime;

            if(_steamIDCheckBuffer > 0)
            {
                _steamIDCheckBuffer -= Time.deltaTime;
            }
            else
            {
                _steamIDCheckBuffer = 10;

                if(SteamManager.Initialized == true)
                {
                    var _CSteamID = SteamUser.GetSteamID();
                    Cmd_SetSteamID(_CSteamID.ToString());
                }
                
            }

            if (_afkBufferTimer > 0)
            {
                _afkBufferTimer -= Time.deltaTime;
            }
            else
            {
                if (MenuPauseManager._current != null)
                {
                    if (MenuPauseManager._current._isPaused == false)
                    {
                        if (InputHandler.anyInput == true)
                        {
                            _isAfk = false;
                            _afkBufferTimer = 10;
                        }
                        else
                        {
                            _isAfk = true;
                        }
                    }
                    else
                    {
                        _isAfk = false;
                        _afkBufferTimer = 10;
                    }
                }
            }
            


            if (_noLatencyCheckBuffer > 0)
            {
                _noLatencyCheckBuffer -= Time.deltaTime;
            }
            else
            {
                _noLatencyCheckBuffer = 0;

                if (isLocalPlayer == true && _latency > -1)
                {
                    if (_latency >= 75 && _latency < 150)
                    {
                        _noLatencyCheckBuffer = 1f;
                        _highLatencyCheckBuffer = 4;

                        if(_currentGameCondition != GameCondition.HIGH_LATENCY)
                            RequestGameCondition(GameCondition.HIGH_LATENCY);
                    }
                    else if(_latency >= 150)
                    {
                        _noLatencyCheckBuffer = 1f;
                        _highLatencyCheckBuffer = 4;

                        if (_currentGameCondition != GameCondition.EXTREME_LATENCY)
                            RequestGameCondition(GameCondition.EXTREME_LATENCY);
                    }
                    else
                    {
                        if (_highLatencyCheckBuffer <= 0)
                        {
                            _highLatencyCheckBuffer = 0;

                            if(_playerZoneType == ZoneType.SAFE)
                            {
                                if (_inChat == true)
                                {
                                    if (_currentGameCondition != GameCondition.AFK_CHATTING)
                                        RequestGameCondition(GameCondition.AFK_CHATTING);
                                }
                                else
                                {
                                    if (_currentGameCondition != GameCondition.NORMAL_ANGEL)
                                        RequestGameCondition(GameCondition.NORMAL_ANGEL);
                                }
                            }
                            else
                            {
                                if(_currentPlayerAction != PlayerAction.INCOMBAT)
                                {
                                    if (_currentGameCondition != GameCondition.AFK)
                                        RequestGameCondition(GameCondition.AFK);
                                }
                                else
                                {
                                    if (_currentGameCondition != GameCondition.NORMAL_DEVIL)
                                        RequestGameCondition(GameCondition.NORMAL_DEVIL);
                                }
                            }
                        }
                        else
                        {
                            _highLatencyCheckBuffer -= Time.deltaTime;
                        }                        
                    }
                }
            }
        }

        Handle_ClientConditions();
    }

    [Command]
    public void Cmd_SetLatency(int _ping)
    {
        _latency = _ping / 2;
    }

    [ClientCallback]
    public void Cache_Latency()
    {
        Cmd_SetLatency((int)(NetworkTime.rtt * 1000));
    }

    [Command]
    public void Cmd_InitAfkCondition(bool _isTrue)
    {
        _isAfk = _isTrue;
    }

    [ClientCallback]
    public void FlashPlayerLowHealth()
    {
        if(isLocalPlayer == true)
        {
            if (Hud_LowHealth._current != null)
            {
                Hud_LowHealth._current.Init_FlashComponent();
            }
        }
    }

    public void Player_OnDeath()
    {

    }

    [ClientCallback]
    public void Handle_ClientConditions()
    {
        if (isLocalPlayer)
        {
            if (_currentHurtBuffer > 0)
            {
                _currentHurtBuffer -= Time.deltaTime;
            }
            else
            {
                _currentHurtBuffer = 0;

                if (_isHurt == true)
                    Cmd_InitHurtCondition(false);
            }

            if (_currentIFrameBuffer > 0)
            {
                _currentIFrameBuffer -= Time.deltaTime;
            }
            else
            {
                _currentIFrameBuffer = 0;

                if (_inIFrame == true)
                    Target_EndedIFrame();
            }

            if (_pCasting != null)
            {
                if (_pCasting._isCasting == true || _currentGameCondition == GameCondition.PVP_ACTIVE)
                {
                    _currentPlayerAction = PlayerAction.INCOMBAT;
                }
                else
                {
                    if (_currentPlayerAction != PlayerAction.DEAD)
                        _currentPlayerAction = PlayerAction.INSAFETY;
                }
            }
        }
    }

    [ServerCallback]
    public void Handle_ServerConditions()
    {
        if (isServer)
        {
            if (MapInstance_Handler._current != null)
            {
                if (MapInstance_Handler._current.Get_ZoneType(_playerMapInstance) != _playerZoneType)
                {
                    if (isLocalPlayer)
                    {
                        if (_playerZoneType == ZoneType.SAFE)
                        {
                            if (Hud_LowHealth._current != null && Hud_LowHealth._current._onLowHealth == true)
                            {
                                Hud_LowHealth._current.Init_FlashComponent();
                            }

                            if (CameraManager._current != null)
                            {
                                CameraManager._current.Init_OutOfSafetyZoneEffects();
                            }
                        }
                        else
                        {
                            if (CameraManager._current != null)
                            {
                                CameraManager._current.Init_OutOfSafetyZoneEffects();
                            }
                        }
                    }

                    if (_playerZoneType == ZoneType.SAFE)
                    {
                        if (_currentGameCondition != GameCondition.NORMAL_ANGEL)
                            _currentGameCondition = GameCondition.NORMAL_ANGEL;
                    }
                    else
                    {
                        if (_currentGameCondition != GameCondition.NORMAL_DEVIL)
                            _currentGameCondition = GameCondition.NORMAL_DEVIL;
                    }
                }
            }
            
        }
    }

    [ServerCallback]
    public void Debug_MapTransition()
    {
        if (isServer)
        {
            if (_debugMapTeleport != null)
            {
                ZoneDifficulty debugDifficulty = _debugDifficulty;
                Server_SceneTransport(_debugMapTeleport, null, debugDifficulty);
            }
        }
    }


    [ServerCallback]
    public void Set_IFrame(float _time)
    {
        Target_StartedIFrame();
        _currentIFrameBuffer = _time;
    }

    [TargetRpc]
    public void Target_ResetCameraPositioning()
    {
        Init_CameraResetParams();
    }

    public void Init_CameraResetParams() // in case the spirit drone isnt destroyed via loading screen in time
    {
        if (_pCombat != null && _pCombat._spiritDrone != null)
        {
            Destroy(_pCombat._spiritDrone);
        }

        if (CameraManager._current != null)
        {
            if (CameraManager._current._cameraTarget != null)
                Destroy(CameraManager._current._cameraTarget);
        }
        
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2f, gameObject.transform.position.z);
    }

    [Command]
    public void Cmd_Respawn()
    {
        Server_SceneTransport(_cachedSpawnPointTag, null, _statusEntity._netZoneDifficulty);

        RequestPlayerCondition(PlayerCondition.NORMAL);
    }

    [Command]
    public void Cmd_ReturnToRecalledInstance()
    {
        _recalledMapInstanceName = _cachedSpawnPointTag + "_" + _statusEntity._netZoneDifficulty.ToString();

        Server_SceneTransport(_recalledMapInstance, _recalledSpawnPointTag, _statusEntity._netZoneDifficulty);
    }

    [Command]
    public void Cmd_SceneTransport(string _subScene, string _spawnTag, ZoneDifficulty _difficultyValue)
    {
        Server_SceneTransport(_subScene, _spawnTag, _difficultyValue);
    }

    [ServerCallback]
    public void Server_SceneTransport(string _subScene, string _spawnTag, ZoneDifficulty _difficultyValue)
    {
        if (isServer)
        {
            if (MapInstance_Handler._current != null)
            {
                if (_currentPlayerAction != PlayerAction.DEAD)
                    _recalledMapInstance = MapInstance_Handler._current.Get_CachedMapInstance(_mapName);

                Debug.Log(_recalledMapInstance);

                if (_pCombat != null && _pCombat._spiritDrone != null)
                {
                    _pCombat.Spirit_CleanUp();
                }


                // Cleanup Player Stats and Zones

                _statusEntity._netZoneDifficulty = _difficultyValue;
                _statusEntity._pStats._debuffEquipmentZoneBoost = false;

                if (_playerZoneType != ZoneType.SAFE)
                {
                    MapInstance_Handler._current.Remove_InstanceConnection(_playerMapInstance._mapName, _playerMapInstance, _statusEntity._netZoneDifficulty);
                    MapInstance_Handler._current.Remove_PlayerConnections();
                }


                // Load into new map

                _playerMapInstance = MapInstance_Handler._current.Instance_SceneTransport(_subScene, _statusEntity._netZoneDifficulty);
                _playerZoneType = MapInstance_Handler._current.Get_ZoneType(_playerMapInstance);


                // Cleanup Player Stats and Zones for new map

                if (_pCombat != null)
                {
                    _pCombat._healingBufferClock = -5;
                    _pCombat._healingBufferCheck = false;

                    if (_currentPlayerAction != PlayerAction.DEAD)
                    {
                        _currentPlayerAction = PlayerAction.INSAFETY;
                    }
                }


                _currentPlayerCondition = PlayerCondition.NONE;

                if (_playerZoneType == ZoneType.SAFE)
                {
                    if (_currentPlayerAction != PlayerAction.DEAD)
                    {
                        _pStats.Set_CurrentHealthCount(_pStats._maxHealth);
                        _pStats.Set_CurrentManaCount(_pStats._maxMana);
                        _pStats.CurrentStamCount = _pStats._maxStam;
                    }

                    _pStats.Init_EquipmentZoneBoost(false);
                    _currentGameCondition = GameCondition.NORMAL_ANGEL;

                    MapInstance_Handler._current.Add_Instance(_playerMapInstance);
                }
                else
                {
                    _currentPlayerAction = PlayerAction.INCOMBAT;

                    _pStats.Init_EquipmentZoneBoost(true);
                    _currentGameCondition = GameCondition.NORMAL_DEVIL;

                    MapInstance_Handler._current.Add_Connection(_playerMapInstance);
                    MapInstance_Handler._current.Add_PlayerInstance(_playerMapInstance);
                }


                Target_ResetCameraPositioning();
                _netTransform.enabled = false;
                RpcHandleNewSpawnPoint(_spawnTag);
            }
        }
    }

    [Command]
    public void Cmd_InviteToParty(Player _targetPlayer)
    {
        if (isServer)
        {
            _targetPlayer.Pend_PartyInvite();
            _targetPlayer._invitedByPlayer = this;
            _cachedInvitedPlayer = _targetPlayer;
            Target_GetBlockedPlayer();
        }
    }

    [Command]
    public void Cmd_LeaveParty()
    {
        if (_partyObject != null)
        {
            _partyObject._currentParty.Remove(this);

            NetworkServer.Destroy(_partyObject.gameObject);
        }

        if (_invitedByPlayer != null)
        {
           _invitedByPlayer.Target_NotifyInviteFailure(_nickname + " has left the party!");
        }

        _invitedByPlayer = null;
        _partyObject = null;
        RequestGameCondition(GameCondition.NORMAL_ANGEL);
    }

    [Command]
    public void Cmd_SetPartyInviteCondition(PartyInviteStatus _status)
    {
        _partyInviteStatus = _status;
    }

    [ClientCallback]
    public void Handle_PartyIndicatorDisplay()
    {
        if (isLocalPlayer)
        {
            if(_partyObject != null)
            {
                _partyIndicatorIcon.transform.gameObject.SetActive(true);
                _partyIndicatorIcon.color = Color.green;
            }
            else
            {
                _partyIndicatorIcon.transform.gameObject.SetActive(false);
            }
        }
        else
        {
            if (_partyObject != null)
            {
                _partyIndicatorIcon.transform.gameObject.SetActive(true);
                _partyIndicatorIcon.color = Color.cyan;
            }
            else
            {
                _partyIndicatorIcon.transform.gameObject.SetActive(false);
            }
        }
    }

    [ClientCallback]
    public void Handle_PartyInviteStatus()
    {
        if (isLocalPlayer)
        {
            if (_partyInviteStatus == PartyInviteStatus.INVITED)
            {
                if (_cachedInvitedPlayer == null)
                {
                    _cachedInvitedPlayer = this;

                    if (HUD_Manager._current != null)
                        HUD_Manager._current._invitedPartyPlayerName.text = _invitedByPlayer._nickname;

                    if (Menu_Manager._current != null)
                    {
                        Menu_Manager._current.Handlers_DisableAll();
                        Menu_Manager._current._invitedPromptUI.GetComponent<PromptUI>().Init_OpenUI();
                    }
                }
            }
            else
            {
                if (_cachedInvitedPlayer != null)
                {
                    if (_cachedInvitedPlayer == this)
                    {
                        if (HUD_Manager._current != null)
                            HUD_Manager._current._invitedPartyPlayerName.text = "NICKNAME";

                        if (Menu_Manager._current != null && Menu_Manager._current._invitedPromptUI.GetComponent<PromptUI>()._promptVisibiliy == PromptVisibility.VISIBLE)
                        {
                            Menu_Manager._current._invitedPromptUI.GetComponent<PromptUI>().Init_CloseUI();
                            Menu_Manager._current.Local_ReturnToPlayerMenu();
                        }

                        _cachedInvitedPlayer = null;
                        _invitedByPlayer = null;
                    }
                }                
            }
        }
        else
        {
            if (_cachedInvitedPlayer != null)
            {
                if (_cachedInvitedPlayer == this)
                {
                    if(Menu_Manager._current._invitedPromptUI.GetComponent<PromptUI>()._promptVisibiliy == PromptVisibility.VISIBLE)
                    {
                        Menu_Manager._current._invitedPromptUI.GetComponent<PromptUI>().Init_CloseUI();
                    }

                    _cachedInvitedPlayer = null;
                    _invitedByPlayer = null;
                }
            }
        }

        PartyDataManager._current.Init_OutLinePlayersInParty();
    }

    [ServerCallback]
    public void Pend_PartyInvite()
    {
        _partyDeclineBuffer = 30;
        _partyInviteStatus = PartyInviteStatus.INVITED;
    }
}
