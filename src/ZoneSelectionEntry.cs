/*
 * One button in the zone selection list, whose title text is the key to its map data. Whenever the
 * data is missing or its caption differs from the title, Update searches the world portal's slots
 * for a map whose caption equals the title, and clears both when none matches. Selecting an entry
 * stores its _dataID as the portal's chosen slot and marks only this entry as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoneSelectionEntry : MonoBehaviour
{
    public ScriptableMapData _scriptMapData = null;
    public Text _zoneTitleText = null;
    public Image _zoneIcon = null;
    public GameObject _zoneSelector = null;
    public bool _isSelected = false;
    /// <summary>
    /// -1 marks an entry with no map; Select_Entry passes it on as is.
    /// </summary>
    public int _dataID = -1;

    public void Awake()
    {
        if (_scriptMapData != null)
        {
            // The icon is set only here, not when Update rebinds the data.
            _zoneIcon.sprite = _scriptMapData._mapSelectionIcon;
        }
    }


    public void Update()
    {
        _zoneSelector.SetActive(_isSelected);

        if(_scriptMapData == null || _scriptMapData._mapCaptionTitle != _zoneTitleText.text)
        {
            bool _mapDataChange = false;
            foreach(ScriptableMapData _sMapData in ZoneSelectionManager._current._worldPortal._worldPortalSlots)
            {
                if (_sMapData._mapCaptionTitle == _zoneTitleText.text)
                {
                    _scriptMapData = _sMapData;
                    _mapDataChange = true;
                    break;
                }
            }

            if (_mapDataChange == false)
            {
                _scriptMapData = null;
                _zoneTitleText.text = "";
            }
        }
    }

    // Click trigger for zone selection
    public void Select_Entry()
    {
        if (ZoneSelectionManager._current)
        {
            ZoneSelectionManager._current._worldPortal._selectedPortalEntry = _dataID;

            foreach (GameObject _entry in ZoneSelectionManager._current._zoneSelectPrefabs)
                _entry.GetComponent<ZoneSelectionEntry>()._isSelected = _entry == gameObject;
        }
    }
}
