/*
 * Controls a scene portal whose look depends on quest state and whose use depends on level. At
 * Awake, Client_PortalRuntime decides whether the portal shows. With a quest override,
 * Handle_QuestOverrideConditions first writes _scenePortal._isAllowed from the local player's
 * quest progress. A closed portal has its audio, particles and visuals switched off. On the
 * server, interacting checks the level window for the chosen difficulty, resets the player's
 * movement and casting, and moves the player to the portal's subscene.
 */
using UnityEngine;
using Mirror;

public class Portal : NetworkBehaviour, IInteractable
{
    [Header("Portal Parameters")]
    public ScenePortalData _scenePortal;
    [Space(10f)]
    [SyncVar] public bool _netDisablePortal;
    public bool _isPortalOpen; // <-- Exclusively used to set visuals.
    public bool _disableIfSoloMode;

    [Header("Visual")]
    public GameObject _portalVisualContainer;
    public ParticleSystem _portalEffect;
    public AudioSource[] _aSrcCache;

    [Header("Quest Attunement")]
    public ScriptableQuest _scriptQuestOverride;
    public bool _openPortalIfQuestComplete;
    public bool _openPortalIfOnQuest;

#region Unet
    protected override void OnValidate() 
    {
        // Editor-side preview: an open portal shows its visuals and restarts its effect.
        if (_isPortalOpen) 
        {
            _portalVisualContainer.SetActive(true);
            _portalEffect.Stop();
            _portalEffect.Play();
        }
    }

    [ServerCallback]
    public void Toggle_NetDisabler(bool _isTrue) 
    {
        _netDisablePortal = _isTrue;
    }

    public void Awake() 
    {
        Client_PortalRuntime();
    }

    public virtual void Update() {}

    [ClientCallback]
    public void Client_PortalRuntime() 
    {
        _isPortalOpen = false;

        // Set Scene Data to Portal
        if (_scenePortal != null)
        {
            // The local player is only needed for the quest check below.
            var playerController = NetActions.LocalPlayer();

            // Is ON same map
            _scenePortal._isDirectPortal = true;

            PortalRuntimeStatus _portalStatus = new PortalRuntimeStatus();

            // Is the portal in an Outdungeon Location
            if (_scriptQuestOverride == null)
                _portalStatus = PortalRuntimeStatus.CanOpen;    
            else 
            {
                // A Quest is being processed before dealing with portal activation.
                if (_scriptQuestOverride != null)
                {
                    Handle_QuestOverrideConditions(playerController);
                    _portalStatus = _scenePortal._isAllowed ? PortalRuntimeStatus.CanOpen : PortalRuntimeStatus.Closed; // as the quest's conditions allow
                }
                else 
                    _portalStatus = PortalRuntimeStatus.CanOpen;    
            }

            // DisableArrs Up
            if (_portalStatus == PortalRuntimeStatus.Closed)
            {
                // A closed portal fetches its audio sources again, disables each, clears and stops
                // the particles, hides the container and returns before the open check.
                _aSrcCache = _portalVisualContainer.GetComponents<AudioSource>();
                { 
                    for (int i = 0; i < _aSrcCache.Length; ++i)
                        _aSrcCache[i].enabled = false;
                }

                _portalEffect.Clear();
                _portalEffect.Stop();
                _portalVisualContainer.SetActive(false);
                return;
            }

            // A network-disabled portal stays shut; the open branch runs only when the portal was
            // not already open, enabling the audio and playing the effect.
            if (_netDisablePortal || _portalStatus != PortalRuntimeStatus.CanOpen)
            {
                _isPortalOpen = false;
            }
            else if (!_netDisablePortal && _portalStatus == PortalRuntimeStatus.CanOpen && !_isPortalOpen)
            {
                _aSrcCache = _portalVisualContainer.GetComponents<AudioSource>();
                { 
                    for (int i = 0; i < _aSrcCache.Length; ++i)
                        _aSrcCache[i].enabled = true;
                }

                _isPortalOpen = true;
                _portalEffect.Play();

                // Enable Portal VSFx
                _portalVisualContainer.SetActive(true);
            }
        }
    }

    /// <summary>
    /// No progress entry leaves the portal disallowed; a quest in progress allows it only with
    /// _openPortalIfOnQuest; a finished quest only with _openPortalIfQuestComplete.
    /// </summary>
    public void Handle_QuestOverrideConditions(Player _p) 
    {
        // Entries are matched by _questTag against the override quest's _questName; Find returns
        // null when none match.
        var _questProgress = _p._pQuest._questProgressData.Find(_q => _q._questTag == _scriptQuestOverride._questName);

        // Set the portal to not be allowed to be opened.
        _scenePortal._isAllowed = false;

        if (_questProgress != null)
        {
            if (!_questProgress._questComplete)
            {
                if (_openPortalIfOnQuest)
                { 
                    _scenePortal._isAllowed = true;
                }
                else 
                {
                    if (_openPortalIfQuestComplete)
                        _scenePortal._isAllowed = false;
                    else 
                    {
                        _scenePortal._isAllowed = false;
                    }
                }
            }
            else 
            {
                // By default, this portal isn't setup to be in the active quest portal sending..
                _scenePortal._isAllowed = false;
                if (_openPortalIfQuestComplete)
                    _scenePortal._isAllowed = true;
            }
        }
    }

    // The interact key at the portal: the player goes at the difficulty it plays at.
    public void Init_PickupItem(NetworkIdentity _netID)
    {
        // The difficulty comes from the interacting player's own StatusEntity.
        Server_InteractPortal(_netID, _netID.GetComponent<StatusEntity>()._netZoneDifficulty);
    }

    [ServerCallback]
    public void Server_InteractPortal(NetworkIdentity _netID, ZoneDifficulty _setDifficulty) 
    {
        // !=  Party Portal
        {
            var getPlayer = _netID.GetComponent<Player>();

            // a dungeon portal takes a player within the level window of the difficulty alone
            int _level = getPlayer._pStats._currentLevel;
            // EASY and NORMAL use their own bounds; any other difficulty uses the hard bounds.
            int _minLevel = _setDifficulty == ZoneDifficulty.EASY ? _scenePortal._easyLevelRequirement : _setDifficulty == ZoneDifficulty.NORMAL ? _scenePortal._normalLevelRequirement : _scenePortal._hardLevelRequirement;
            int _maxLevel = _setDifficulty == ZoneDifficulty.EASY ? _scenePortal._maxEasyLevel : _setDifficulty == ZoneDifficulty.NORMAL ? _scenePortal._maxNormalLevel : _scenePortal._maxHardLevel;
            // Only DUNGEON portals check level, inclusive at both ends: with NORMAL bounds of 10
            // and 20, a level 25 player gets "You must be level 10 to 20 ..." and stops here.
            if (_scenePortal._portalType == PortalType.DUNGEON && (_level < _minLevel || _level > _maxLevel))
            {
                getPlayer._cB.Target_RecieveMessage("You must be level " + _minLevel + " to " + _maxLevel + " to enter " + _scenePortal._portalCaptionTitle + " on " + _setDifficulty + ".");
                return;
            }

            // Movement and casting are reset before the disable and scene checks, so they happen
            // even when no transport follows.
            _netID.GetComponent<Player>()._pMove.Reset_PlayerControllerParams();
            _netID.GetComponent<Player>()._pCasting.Reset_CastConditions();

            if (NetworkServer.active && _netID.isClient) 
            {
                if (!_netDisablePortal)
                {
                    if (!string.IsNullOrEmpty(_scenePortal._subScene))
                    {
                        // Transport uses the subscene and spawn point tag from _scenePortal, with
                        // the difficulty passed in.
                        getPlayer.Server_SceneTransport(_scenePortal._subScene, _scenePortal._spawnPointTag, _setDifficulty);
                        return;
                    }
                    else getPlayer._cB.Target_RecieveMessage("<color=red>ERROR: Cannot interact with portal NAME[" + name + "]. Missing portal scene data.</color>");
                }
            }
        }
    }

    public virtual void OnDrawGizmos() 
    {
    }
#endregion
}
