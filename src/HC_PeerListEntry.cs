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
    }

    public void Select_Entry()
    {
    }

    public void Update()
    {
    }

    public void Apply_PeerDataEntry()
    {
    }
}
