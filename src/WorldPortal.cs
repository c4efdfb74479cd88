/*
 * A portal that lets the local player pick a zone. Pressing interact inside its collider claims
 * the shared zone list and opens it. When an entry index is set, the portal sends the player to
 * that map if its waypoint is attuned, or shows a message otherwise.
 */
using UnityEngine;
using Mirror;

public class WorldPortal : NetworkBehaviour
{
    [Header("World Portal Entity")]
    public ScriptableMapData[] _worldPortalSlots;
    public AudioSource[] _cachedAudioSources;
    [SerializeField] public Collider _worldPortalCollider;
    public int _selectedPortalEntry;


    [ContextMenu("Allocate World Portal Data")]
    public void Allocate_PortalData()
    {

    }
    public void Awake()
    {
        _cachedAudioSources = GetComponentsInChildren<AudioSource>();
        // -1 means no zone has been chosen from the list.
        _selectedPortalEntry = -1;
    }
    public void Update()
    {
        Player _player = Player._mainPlayer;
        ZoneSelectionManager _zoneSelection = ZoneSelectionManager._current;
        if (_player == null || _zoneSelection == null)
            return;

        // the interact key in the portal opens the zone list
        if (!_zoneSelection._isOpen && !_player._inChat && _worldPortalCollider.bounds.Contains(_player.transform.position) && Input.GetKeyDown(InputControlManager.current._interact))
        {
            _zoneSelection._worldPortal = this;
            _selectedPortalEntry = -1;
            _zoneSelection.Refresh_ZoneEntries();
            _zoneSelection._isOpen = true;
        }

        // a zone chosen from the list: one whose map the player has attuned sends it there
        if (_zoneSelection._worldPortal == this && _selectedPortalEntry >= 0)
        {
            ScriptableMapData _map = _worldPortalSlots[_selectedPortalEntry];
            // The choice is cleared before the attunement check, so a rejected zone is not retried
            // every frame.
            _selectedPortalEntry = -1;
            if (!_player._waypointAttunements.Contains(_map._mapLockID))
            {
                _player._cB.Init_GameLogicMessage(_map._mapCaptionTitle + " is not attuned. Find its waypoint first.");
                return;
            }

            _zoneSelection._isOpen = false;
            // The list closes and a scene transport command goes to the server with the player's
            // current zone difficulty.
            _player.Cmd_SceneTransport(_map._subScene, _map._spawnPointTag, _player._statusEntity._netZoneDifficulty);
        }
    }
}
