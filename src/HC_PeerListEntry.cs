/*
 * A host console row for one connected player. Clicking it makes it HostConsole's selected peer,
 * and each frame it lights its highlight only while it is that selection.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HC_PeerListEntry : ListDataEntry
{
    [Header("Host Console Peer List Entry")]
    public NetworkIdentity _netId;
    public Player _peerPlayer;

    public Button _entryButton;
    public Image _highLightSelect;

    public void Awake()
    {
        _entryButton.onClick.AddListener(Select_Entry);
    }

    public void Select_Entry()
    {
        HostConsole._current._selectedPeerEntry = this;
    }

    public void Update()
    {
        _isHighlighted = HostConsole._current._selectedPeerEntry == this;
        _highLightSelect.enabled = _isHighlighted;
    }

    public void Apply_PeerDataEntry()
    {
        // For example, connection 3 for player Ann reads "3: Ann". This number is the connection
        // id, not the row index that /kick and /ban take.
        _dataNameText.text = _dataID + ": " + _peerPlayer._nickname;
    }
}
