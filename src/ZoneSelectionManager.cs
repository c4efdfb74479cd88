/*
 * Controls a world portal's zone selection list. While _isOpen is set, Update shows the list, and
 * it closes once the local player is gone or outside the portal collider's bounds. Entries are
 * filled from _worldPortal._worldPortalSlots, either one to one by Refresh_ZoneEntries or 20 at a
 * time by Change_ZoneSelectionPage. Entries with no slot are blanked with _dataID -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZoneSelectionManager : MonoBehaviour
{
    // Singleton
    public static ZoneSelectionManager _current = null;

    public WorldPortal _worldPortal = null;
    public List<GameObject> _zoneSelectPrefabs;
    public List<GameObject> _zoneSelectContentContainers;


    [Header("Zone Select Management")]
    [SerializeField]
    public MenuElement _zoneSelectElement = null;
    [SerializeField]
    public Button _previousPageButton = null;
    [SerializeField]
    public Button _nextPageButton = null;
    [SerializeField]
    public GameObject _zoneSelectPrefab = null;
    [SerializeField]
    public GameObject _contentContainerPrefab = null;
    [SerializeField]
    public Transform _mainContainer = null;
    public int _currentZoneSelectionPage = 0;
    public bool _isOpen = false;


    /// <summary>
    /// Reads never go below 0, while the field stores whatever is written: stepping back from page
    /// 0 stores -1 but reads as 0.
    /// </summary>
    public int CurrentZoneSelectionPage { get => _currentZoneSelectionPage < 0 ? 0 : _currentZoneSelectionPage; set => _currentZoneSelectionPage = value; }

    public void Awake()
    {
        _current = this;
    }


    public void Update()
    {
        // the list shows while it is open, and closes when its player leaves the portal
        if (_isOpen && (Player._mainPlayer == null || !_worldPortal._worldPortalCollider.bounds.Contains(Player._mainPlayer.transform.position)))
            _isOpen = false;

        // EnableElement is called only when the panel's state differs from _isOpen.
        if (_zoneSelectElement.isEnabled != _isOpen)
            _zoneSelectElement.EnableElement(_isOpen);
    }
    

    public void Refresh_ZoneEntries()
    {
        for (int i = 0; i < _zoneSelectPrefabs.Count; i++)
        {
            // Entry i shows slot i; entries past the last slot are emptied.
            if (i >= _worldPortal._worldPortalSlots.Length)
            {
                if (_zoneSelectPrefabs[i].TryGetComponent(out ZoneSelectionEntry _zoneEntry))
                {
                    _zoneEntry._scriptMapData = null;
                    _zoneEntry._zoneTitleText.text = "";
                    _zoneEntry._dataID = -1;
                }
            }
            else
            {
                if (_zoneSelectPrefabs[i].TryGetComponent(out ZoneSelectionEntry _zoneEntry))
                {
                    _zoneEntry._scriptMapData = _worldPortal._worldPortalSlots[i];
                    _zoneEntry._zoneTitleText.text = _zoneEntry._scriptMapData._mapCaptionTitle;
                    _zoneEntry._dataID = i;
                }
            }
        }
    }

    // Change zone selection page from Left/Right arrows
    public void Change_ZoneSelectionPage(int _value)
    {
        CurrentZoneSelectionPage += _value;

        // Page p starts at slot p × 20. With 45 slots, page 2 shows slots 40 to 44 and blanks the
        // remaining entries.
        int tally = CurrentZoneSelectionPage * 20;

        for (int i = 0; i < _zoneSelectPrefabs.Count; i++, tally++)
        {
            if(tally >= _worldPortal._worldPortalSlots.Length)
            {
                if (_zoneSelectPrefabs[i].TryGetComponent(out ZoneSelectionEntry _zoneEntry))
                {
                    _zoneEntry._scriptMapData = null;
                    _zoneEntry._zoneTitleText.text = "";
                    _zoneEntry._dataID = -1;
                }
            }
            else
            {
                if (_zoneSelectPrefabs[i].TryGetComponent(out ZoneSelectionEntry _zoneEntry))
                {
                    _zoneEntry._scriptMapData = _worldPortal._worldPortalSlots[tally];
                    _zoneEntry._zoneTitleText.text = _zoneEntry._scriptMapData._mapCaptionTitle;
                    _zoneEntry._dataID = tally;
                }
            }
        }

        // Previous is disabled on page 0. Next stays enabled while slots remain past this page:
        // with 45 slots, page 1 gives 40 < 45 (enabled) and page 2 gives 60 < 45 (disabled).
        _previousPageButton.interactable = CurrentZoneSelectionPage != 0;

        _nextPageButton.interactable = (CurrentZoneSelectionPage * 20) + 20 < _worldPortal._worldPortalSlots.Length;
    }
}
