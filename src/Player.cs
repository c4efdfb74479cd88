/*
 * Central networked player component on Mirror: it caches its sibling player components, holds
 * synchronized state such as name, latency, Steam ID, AFK, game and player conditions, party and
 * map instance, and runs per-frame bookkeeping. On the owning client, Update measures latency and
 * input and asks the server for a matching game condition, while the Handle_* methods run every
 * frame on every peer for timers, zone changes and party UI. Map travel goes through
 * Server_SceneTransport, which updates recall data, instance peer lists and conditions, hands the
 * connection to MapInstancingManager and places the player at a spawn point by RPC. Party invites
 * run from Cmd_InviteToParty through Pend_PartyInvite to Server_AnswerPartyInvite, which builds or
 * joins a PartyObjectBehavior.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Mirror;
using TMPro;
using Steamworks;

public partial class Player : NetworkBehaviour
{
    /// <summary>
    /// Set to the local player's own instance in OnStartAuthority.
    /// </summary>
    public static Player _mainPlayer;
    public static int _playerPVP_LevelDifference = 10;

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
    [HideInInspector] public PlayerQuesting _pQuest;
    /// <summary>
    /// Turned off during a scene transport and turned back on by RpcHandleNewSpawnPoint once the
    /// player is placed, so no position syncs while the player is being moved.
    /// </summary>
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
    /// <summary>
    /// Half the measured round trip in milliseconds, written through Cmd_SetLatency; Update
    /// compares it against thresholds of 75 and 150.
    /// </summary>
    [SyncVar]
    public int _latency;
    [SyncVar]
    public string _steamID;

    [SyncVar]
    public bool _isHostPlayer;

    [SyncVar (hook = nameof(OnPlayerAfkChange))]
    public bool _isAfk;

    public float _knockbackBuffer;
    /// <summary>
    /// _steamIDCheckBuffer schedules a latency and Steam ID resend every 10 seconds,
    /// _afkBufferTimer spaces AFK checks 10 seconds after input, and the two latency buffers delay
    /// condition changes after a spike.
    /// </summary>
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
    /// <summary>
    /// Reads StatusEntity, so it needs the reference cached in Awake.
    /// </summary>
    public bool isDead => _statusEntity._isDead;
    /// <summary>
    /// Based on connectionToClient, which Mirror sets only on the server.
    /// </summary>
    public bool isDisconnecting => connectionToClient == null;

    [Header("Player Party Params")]
    [SyncVar]
    public PartyInviteStatus _partyInviteStatus;
    [SyncVar(hook = nameof(OnPartyObjectChange))]
    public PartyObjectBehavior _partyObject;
    /// <summary>
    /// The player who sent the pending invite; set by the inviter's Cmd_InviteToParty and cleared
    /// on decline, on leaving or when the invite window closes.
    /// </summary>
    [SyncVar] public Player _invitedByPlayer;

    [SerializeField] public SpriteRenderer _partyIndicatorIcon;

    /// <summary>
    /// On the inviter it holds the invited player; on the invited local client,
    /// Handle_PartyInviteStatus sets it to this player to mark the invite window as shown.
    /// </summary>
    public Player _cachedInvitedPlayer;
    /// <summary>
    /// Seconds before an unanswered invite is declined; Pend_PartyInvite starts it at 30 and Update
    /// counts it down on the server.
    /// </summary>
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
    /// <summary>
    /// Spawn tag of the latest transport; for example tag "Gate" with difficulty HARD makes
    /// Cmd_ReturnToRecalledInstance store "Gate_HARD".
    /// </summary>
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
    /// <summary>
    /// Invulnerability time left, set by Set_IFrame; at zero the local client asks the server to
    /// end the i-frame.
    /// </summary>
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
        // Only the false-to-true transition reacts; clearing the flag back to false does nothing.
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
        // a dead player stops where it fell; the death prompt opens for the local one
        if (_newCondition == PlayerCondition.DEAD && isLocalPlayer)
            _pMove.Reset_PlayerControllerParams();
    }

    public void OnPlayerMapInstanceChange(MapInstance _old, MapInstance _new)
    {
        // Remote players and a cleared instance are ignored; only the local player's new map
        // updates the title display.
        if (!isLocalPlayer || !_new)
            return;

        InGameUI._current._setInstance = _new;
        InGameUI._current.Init_MapTitleDisplay();
    }

    public void OnPartyObjectChange(PartyObjectBehavior _old, PartyObjectBehavior _new)
    {
        if (isLocalPlayer && PartyUIManager._current != null)
            PartyUIManager._current._partyObject = _new;
        // Runs on every client, so each peer's party icon and its copy of the game condition
        // follow the synced party object.
        if (_new != null)
        {
            Debug.Log("Joined Party");
            _currentGameCondition = GameCondition.PARTY_GROUP;
            _partyIndicatorIcon.transform.gameObject.SetActive(true);
            _partyIndicatorIcon.color = Color.green;

            if (isLocalPlayer)
            {
                _cB.Init_GameLogicMessage("You have joined a party!");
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
                _cB.Init_GameLogicMessage("You have left a party.");
            }
        }
    }

    public void Awake()
    {
        // Every sibling component is cached once here, and most methods below rely on these
        // references.
        _pMove = GetComponent<PlayerMove>();
        _pStats = GetComponent<PlayerStats>();
        _pPvp = GetComponent<PlayerPvp>();
        _pCombat = GetComponent<PlayerCombat>();
        _pCasting = GetComponent<PlayerCasting>();
        _pInventory = GetComponent<PlayerInventory>();
        _pEquipment = GetComponent<PlayerEquipment>();
        _pVisual = GetComponent<PlayerVisual>();
        _pTargeting = GetComponent<PlayerTargeting>();
        _pSound = GetComponent<PlayerSound>();
        _statusEntity = GetComponent<StatusEntity>();
        _cB = GetComponent<ChatBehaviour>();
        _pQuest = GetComponent<PlayerQuesting>();

        // Every Player that wakes, local or remote, asks for the load screen; Start hides it again
        // only for the local player.
        LoadSceneManager._current.Init_LoadScreen();
    }

    public void Start()
    {
        OnGameConditionChange(GameCondition.NORMAL_ANGEL, GameCondition.NORMAL_ANGEL);

        if (MainMenuManager._current != null)
        {
            MainMenuManager._current.Set_MenuCondition(3);
        }

        // Shown on each client for every Player that spawns, remote ones included.
        ChatBehaviour._current.New_ChatMessage(_nickname + " has spawned.");

        if (isClient == true && isLocalPlayer == true)
        {
            LoadSceneManager._current.Disable_LoadScreen();
        }
    }

    public void Init_SaveData()
    {
        // With the loop flag set the periodic coroutine starts; otherwise a single save runs at
        // once.
        if (_isInSaveLoop == true)
        {
            StartCoroutine(IE_SaveData());
        }
        else
        {
            ProfileDataManager._current.Init_SaveRoutine();
        }
    }

    // While the save loop runs, the character is saved every half minute.
    public IEnumerator IE_SaveData()
    {
        // The first save comes 30 seconds after start, not immediately; clearing _isInSaveLoop
        // ends the loop after its current wait.
        while (_isInSaveLoop)
        {
            yield return new WaitForSeconds(30f);
            ProfileDataManager._current.Init_SaveRoutine();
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
            // the character's attuned waypoints, from its file
            _waypointAttunements = new List<string>(ProfileDataManager._current._characterFile._waypointAttunementProfile ?? new string[0]);
            // Set before Init_SaveData so the autosave coroutine starts rather than a one-off
            // save.
            _isInSaveLoop = true;
            Init_SaveData();

            if (SteamManager.Initialized)
            {
                var _CSteamID = SteamUser.GetSteamID();

                if (NetworkManager.singleton != null)
                {
                    if (InGameUI._current != null)
                    {
                        InGameUI._current._text_mainPlayerLevel.text = _pStats._currentLevel.ToString();
                    }

                    // Sent only when a NetworkManager exists; Update resends it every 10 seconds
                    // in any case.
                    Cmd_SetSteamID(_CSteamID.ToString());
                }
            }

            if (MainMenuManager._current != null &&
                MainMenuManager._current._inGameUIObject != null)
            {
                MainMenuManager._current._inGameUIObject.SetActive(true);
            }

            if (SteamAchievementManager.current != null)
            {
                SteamAchievementManager.current.AddStatValue("STAT_Player_Sluggin_it_Out");
            }

            // On a listen host this branch and the client branch below both run.
            if (isServer)
            {
                _currentPlayerAction = PlayerAction.INCOMBAT;
                MapInstancingManager._current.Add_Instance(_playerMapInstance);

                // The host's own player is marked as host only if its connection is the only one
                // at this moment.
                if (NetworkServer.connections.Count == 1)
                {
                    _isHostPlayer = true;
                    Debug.Log("Host Player initialized.");
                }
                else
                {
                    _isHostPlayer = false;
                    Debug.Log("This is not the host player!");
                }
            }

            if (isClient)
            {
                _currentPlayerAction = PlayerAction.INCOMBAT;

                if (CameraFunction._current != null)
                {
                    CameraFunction._current._fogInSceneCamera = Camera.main;
                }


                // Holds off the first latency-based condition check for two seconds after spawn.
                _noLatencyCheckBuffer = 2;

                _cB.Cmd_SendChatMessage(_nickname + " has spawned.", ChatBehaviour.ChatChannel.GLOBAL);
                Init_CameraResetParams();
                FlashPlayerLowHealth();
            }
        }
        else
        {
            // Remote copies lose their PlayerMove, so only the owner's movement script runs.
            if (NetworkClient.active == true && GetComponent<PlayerMove>() != null)
                Destroy(GetComponent<PlayerMove>());
        }
    }

    public void Update()
    {
        // The block below runs only on the owning client; the Handle_* calls after it run for
        // every Player.
        if (isLocalPlayer && NetworkClient.active == true)
        {
            // Has no floor, so it keeps going negative.
            _knockbackBuffer -= Time.deltaTime;

            if(_steamIDCheckBuffer > 0)
            {
                _steamIDCheckBuffer -= Time.deltaTime;
            }
            else
            {
                // Every 10 seconds the latency is measured again and the Steam ID resent.
                _steamIDCheckBuffer = 10;
                Cache_Latency();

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
                if (InGameUI._current != null)
                {
                    if (InGameUI._current._escapeMenuElement.isEnabled == false)
                    {
                        // With no key held at the check the player is marked AFK, and because the
                        // timer is not reset the check repeats every frame until input returns.
                        if (Input.anyKey == true)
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
                        // An open escape menu never counts as AFK.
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

                // A latency of -1 or lower skips the condition checks.
                if (isLocalPlayer == true && _latency > -1)
                {
                    // Bands: 75 to 149 is high latency and 150 or more extreme; for example a 300
                    // ms round trip stores 150 and counts as extreme.
                    if (_latency >= 75 && _latency < 150)
                    {
                        // After a spike the next check waits one second, and normal conditions
                        // return only after about four more seconds of latency below 75.
                        _noLatencyCheckBuffer = 1f;
                        _highLatencyCheckBuffer = 4;

                        // Compared first so the Command is sent only when the condition would
                        // change.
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

                            // Below 75 the condition follows the zone: a safe zone gives chatting
                            // or normal angel, any other zone gives AFK out of combat or normal
                            // devil in combat.
                            if(_playerZoneType == ZoneType.Safe)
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

        // Each of these checks its own callback attribute and local or server state, so calling
        // all four every frame is harmless where they do not apply.
        Handle_ClientConditions();
        Handle_ServerConditions();
        Handle_PartyInviteStatus();
        Handle_PartyIndicatorDisplay();

        // an invite left unanswered for its time is declined
        if (isServer && _partyInviteStatus == PartyInviteStatus.INVITED && (_partyDeclineBuffer -= Time.deltaTime) <= 0f)
            Server_AnswerPartyInvite(PartyInviteStatus.DECLINED);
    }

    [Command]
    public void Cmd_SetLatency(int _ping)
    {
        // Halves the round trip from Cache_Latency into a one-way estimate; for example 120
        // becomes 60.
        _latency = _ping / 2;
    }

    [ClientCallback]
    public void Cache_Latency()
    {
        // NetworkTime.rtt is in seconds; multiplying by 1000 and truncating gives whole
        // milliseconds.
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
        }
    }

    public void Player_OnDeath()
    {
        // no more casting or targeting once dead
        if (_pCasting._isCasting)
            _pCasting.Cmd_InitCastInterrupt();

        _pTargeting.Client_EndTarget();
        _pMove.Apply_MovementLockCondition(MovementLockType.HARD_LOCK, 0.5f);
    }

    [ClientCallback]
    public void Handle_ClientConditions()
    {
        if (isLocalPlayer)
        {
            // Each timer counts down locally and at zero asks the server to clear the synced flag,
            // sending only while that flag still reads as set.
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
                    Cmd_EndIFrame();
            }

            if (_pCasting != null)
            {
                // Casting or active PVP means combat; otherwise a living player is in safety, and
                // a dead one keeps its last action.
                if (_pCasting._isCasting == true || _currentGameCondition == GameCondition.PVP_ACTIVE)
                {
                    _currentPlayerAction = PlayerAction.INCOMBAT;
                }
                else
                {
                    if (_currentPlayerCondition != PlayerCondition.DEAD)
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
            if (_playerMapInstance != null)
            {
                // Acts only while the instance's zone type and the cached _playerZoneType
                // disagree; the game condition is then set from the cached type.
                if (_playerMapInstance._zoneType != _playerZoneType)
                {
                    if (isLocalPlayer)
                    {
                        if (_playerZoneType == ZoneType.Safe)
                        {
                            if (CameraFunction._current != null)
                            {
                                CameraFunction._current.Init_OutOfSafetyZoneEffects();
                            }
                        }
                        else
                        {
                            if (CameraFunction._current != null)
                            {
                                CameraFunction._current.Init_OutOfSafetyZoneEffects();
                            }
                        }
                    }

                    if (_playerZoneType == ZoneType.Safe)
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
                Server_SceneTransport(_debugMapTeleport, null, _debugDifficulty);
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
        // Removes a leftover spirit drone and camera target, then lifts the player 2 units, for
        // example from y 10 to 12.
        if (_pCombat != null && _pCombat._spiritDrone != null)
        {
            Destroy(_pCombat._spiritDrone);
        }

        if (CameraFunction._current != null)
        {
            if (CameraFunction._current._cameraTarget != null)
                Destroy(CameraFunction._current._cameraTarget);
        }
        
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2f, gameObject.transform.position.z);
    }

    [Command]
    public void Cmd_Respawn()
    {
        _statusEntity.Server_HandleReset();
        // Respawn always leads to the hub map's respawn point at the player's current zone
        // difficulty, and the player is then marked active.
        Server_SceneTransport(MapInstancingManager._current._hubMap, MapInstancingManager._current._hubRespawnPointTag, _statusEntity._netZoneDifficulty);

        RequestPlayerCondition(PlayerCondition.ACTIVE);
    }

    [Command]
    public void Cmd_ReturnToRecalledInstance()
    {
        // The recorded name joins the last spawn tag and the difficulty with an underscore.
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
            if (MapInstancingManager._current != null)
            {
                // A dead player's scene is not recorded, so the recall target stays the last scene
                // left alive.
                if (_currentPlayerCondition != PlayerCondition.DEAD)
                    _recalledMapInstance = gameObject.scene.name;

                Debug.Log(_recalledMapInstance);

                if (_pCombat != null && _pCombat._spiritDrone != null)
                {
                    _pCombat.Spirit_CleanUp();
                }


                // Cleanup Player Stats and Zones

                _statusEntity._netZoneDifficulty = _difficultyValue;
                _cachedSpawnPointTag = _spawnTag;

                // Leaving a non-safe zone removes the player from that instance's peer list before
                // the move.
                if (_playerZoneType != ZoneType.Safe)
                {
                    _playerMapInstance._peersInInstance.Remove(netIdentity);
                }


                // Load into new map

                MapInstancingManager._current.Init_SendPeer_ToScene(connectionToClient, gameObject.scene.name, _subScene, _spawnTag, _statusEntity._netZoneDifficulty);
                // The new zone type is copied from whatever _playerMapInstance holds once the
                // hand-off returns.
                _playerZoneType = _playerMapInstance._zoneType;


                // Cleanup Player Stats and Zones for new map

                if (_pCombat != null)
                {
                    _pCombat._healingBufferClock = -5;
                    _pCombat._healingBufferCheck = false;

                    if (_currentPlayerCondition != PlayerCondition.DEAD)
                    {
                        _currentPlayerAction = PlayerAction.INSAFETY;
                    }
                }


                // Because the condition is SPAWNING by the next check, every arrival in a safe
                // zone refills health, mana and stamina, whether or not the player was dead.
                _currentPlayerCondition = PlayerCondition.SPAWNING;

                if (_playerZoneType == ZoneType.Safe)
                {
                    if (_currentPlayerCondition != PlayerCondition.DEAD)
                    {
                        _statusEntity._currentHealth = _statusEntity._maxHealth;
                        _statusEntity._currentMana = _statusEntity._maxMana;
                        _statusEntity._currentStamina = _statusEntity._maxStamina;
                    }

                    _currentGameCondition = GameCondition.NORMAL_ANGEL;

                    MapInstancingManager._current.Add_Instance(_playerMapInstance);
                }
                else
                {
                    _currentPlayerAction = PlayerAction.INCOMBAT;

                    _currentGameCondition = GameCondition.NORMAL_DEVIL;

                    // Non-safe arrivals join the instance's peer list, matching the removal when
                    // they leave.
                    _playerMapInstance._peersInInstance.Add(netIdentity);
                }


                // Position sync stays off until RpcHandleNewSpawnPoint places the player on each
                // client and turns it back on.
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
            // Starts the invitee's 30-second decline timer and INVITED status, then records who
            // invited whom on both players.
            _targetPlayer.Pend_PartyInvite();
            _targetPlayer._invitedByPlayer = this;
            _cachedInvitedPlayer = _targetPlayer;
            Target_PartyInviteSent();
        }
    }

    [Command]
    public void Cmd_LeaveParty()
    {
        if (_partyObject != null)
        {
            _partyObject._syncPartyPeers.Remove(this);

            // a party left with one member is gone
            if (_partyObject._syncPartyPeers.Count <= 1)
            {
                // With one member or none left, for example a pair minus the leaver, every
                // remaining member's party is cleared and the shared object is destroyed.
                foreach (Player _peer in _partyObject._syncPartyPeers)
                    _peer._partyObject = null;
            NetworkServer.Destroy(_partyObject.gameObject);
            }
        }

        // The inviter, if still set, gets the message on its own client.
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
        // Records the answer, then acts on it with the same status.
        Server_AnswerPartyInvite(_status);
    }

    // An accepted invite joins the inviter's party, made with the inviter as its leader when it has none; a declined one is
    // dropped.
    [ServerCallback]
    public void Server_AnswerPartyInvite(PartyInviteStatus _status)
    {
        _partyInviteStatus = _status;
        // Acceptance does nothing when the inviter is gone or this player already has a party; a
        // decline only forgets the inviter and leaves the status at DECLINED.
        if (_status == PartyInviteStatus.ACCEPTED && _invitedByPlayer != null && _partyObject == null)
        {
            PartyObjectBehavior _party = _invitedByPlayer._partyObject;
            if (_party == null)
            {
                // The first acceptance creates the party on the server, spawns it across the
                // network with the inviter as leader, and adds the inviter before the invitee.
                _party = Instantiate(AtlyssNetworkManager._current._networkObjectLibrary._partyObject).GetComponent<PartyObjectBehavior>();
                _party._partyLeaderPlayer = _invitedByPlayer;
                NetworkServer.Spawn(_party.gameObject);
                _party._syncPartyPeers.Add(_invitedByPlayer);
                _invitedByPlayer._partyObject = _party;
            }
            _party._syncPartyPeers.Add(this);
            _partyObject = _party;
        }
        else if (_status == PartyInviteStatus.DECLINED)
            _invitedByPlayer = null;
    }

    [ClientCallback]
    public void Handle_PartyIndicatorDisplay()
    {
        // The local player's own party icon shows green; other players' show cyan.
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
            // On the invited local client, the first INVITED frame opens the window, and setting
            // _cachedInvitedPlayer to this player keeps it from reopening every frame.
            if (_partyInviteStatus == PartyInviteStatus.INVITED)
            {
                if (_cachedInvitedPlayer == null)
                {
                    _cachedInvitedPlayer = this;

                    if (PartyUIManager._current != null)
                        PartyUIManager._current._invitedByPrompt.text = _invitedByPlayer._nickname;

                    if (PartyUIManager._current != null)
                    {
                        PartyUIManager._current.Init_PartyInviteWindow();
                    }
                }
            }
            else
            {
                // Once the status leaves INVITED, only a window this player opened for itself is
                // reset and closed.
                if (_cachedInvitedPlayer != null)
                {
                    if (_cachedInvitedPlayer == this)
                    {
                        if (PartyUIManager._current != null)
                            PartyUIManager._current._invitedByPrompt.text = "NICKNAME";

                        if (PartyUIManager._current != null && PartyUIManager._current._partyInviteElement.isEnabled)
                        {
                            PartyUIManager._current._partyInviteElement.EnableElement(false);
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
                    if(PartyUIManager._current._partyInviteElement.isEnabled)
                    {
                        PartyUIManager._current._partyInviteElement.EnableElement(false);
                    }

                    _cachedInvitedPlayer = null;
                    _invitedByPlayer = null;
                }
            }
        }
    }

    [ServerCallback]
    public void Pend_PartyInvite()
    {
        // 30 seconds before Update declines the invite on the server.
        _partyDeclineBuffer = 30;
        _partyInviteStatus = PartyInviteStatus.INVITED;
    }

    [Command]
    public void RequestGameCondition(GameCondition _condition)
    {
        // Any condition the owning client sends is stored as it is.
        _currentGameCondition = _condition;
    }

    [ServerCallback]
    public void RequestPlayerCondition(PlayerCondition _condition)
    {
        _currentPlayerCondition = _condition;
    }

    [Command]
    public void Cmd_InitHurtCondition(bool _isTrue)
    {
        _isHurt = _isTrue;
    }

    [TargetRpc]
    public void Target_StartedIFrame()
    {
        // A TargetRpc runs on the owning client, so this sets that client's copy of the flag.
        _inIFrame = true;
    }

    [Command]
    public void Cmd_EndIFrame()
    {
        _inIFrame = false;
    }

    [ClientRpc]
    public void RpcHandleNewSpawnPoint(string _spawnTag)
    {
        // Runs on every client, each placing its copy at the tag's spawn point and resuming
        // position sync.
        _playerMapInstance.SendPeer_ToSpawnPoint(gameObject, _spawnTag);
        _netTransform.enabled = true;
    }

    [TargetRpc]
    public void Target_PartyInviteSent()
    {
        _cB.Init_GameLogicMessage("Sent a party invite to " + _cachedInvitedPlayer._nickname + ".");
    }

    [TargetRpc]
    public void Target_NotifyInviteFailure(string _message)
    {
        _cB.Init_GameLogicMessage(_message);
    }

    /// <summary>
    /// It has no Command attribute, so it runs only on the peer that calls it, showing the text as
    /// a tutorial message and ringing the lexicon bell.
    /// </summary>
    public void Cmd_UpdateLexicon(string _lexiconInfo)
    {
        TutorialManager._current.Init_TutorialMessage(_lexiconInfo, null);
        _pSound._aSrcLexicon.PlayOneShot(_pSound._lexiconBell);
    }

    /// <summary>
    /// Moves only the owning client's copy.
    /// </summary>
    [TargetRpc]
    public void Move_Player(Vector3 _position)
    {
        transform.position = _position;
    }

    [ServerCallback]
    public void Server_SendPeerOnEnter(PeerEnterType _peerEnterType, NetworkIdentity _peer)
    {
        // The message goes to _peer and names this player; peers without a ChatBehaviour are
        // skipped.
        ChatBehaviour _peerChat = _peer.GetComponent<ChatBehaviour>();

        if (_peerChat != null)
            _peerChat.Target_GameLogicMessage(_nickname + (_peerEnterType == PeerEnterType.ENTER ? " has entered the area." : " has left the area."));
    }
}
