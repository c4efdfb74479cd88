/*
 * A host console row for one loaded map instance, built by HostConsole.Create_InstanceListEntry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mirror;

public class HC_InstanceListEntry : ListDataEntry
{
    [Header("Host Console Instance List Entry")]
    public NetworkIdentity _netId;
    public MapInstance _mapInstance;
    public PatternInstanceManager _patternInstance;

    public void Apply_MapInstanceData()
    {
        // For example, a map named Grove with two peers and no pattern instance reads "Grove (2)".
        // The count is taken when the label is applied.
        _dataNameText.text = _mapInstance._mapName + " (" + _mapInstance._peersInInstance.Count + ")"
            + (_patternInstance != null ? " " + _patternInstance._setDungeonDifficulty : "");
    }
}
