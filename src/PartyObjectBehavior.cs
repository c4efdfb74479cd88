/*
 * Holds a party's synced leader, member list and limits, and on the server prunes stale members
 * from the list about every two seconds.
 */
using Mirror;
using UnityEngine;

public class PartyObjectBehavior : NetworkBehaviour
{
    [Header("Party Object")]
    [SyncVar] public Player _partyLeaderPlayer;
    [SyncVar] public bool _inPatternInstance;
    [SyncVar] public int _maxPartyLimit;
    public readonly SyncList<Player> _syncPartyPeers = new SyncList<Player>();
    private bool _beginListIteration;
    private float _iterationBuffer;
    
    public void Update() 
    {
        if (isServer)
            Iterate_PartyPeerList();
    }

    [ServerCallback]
    public void Iterate_PartyPeerList()
    {
        if (_syncPartyPeers.Count > 0)
        {
            if (_iterationBuffer > 0f) 
            {
                if (_beginListIteration)
                    _beginListIteration = false;
                
                _iterationBuffer -= 1f * Time.deltaTime;
            }
            else 
            {
                // Once the two-second buffer runs out, members that are null or point to another
                // party object are removed, and the buffer is refilled.
                if (!_beginListIteration)
                {
                    for (int i = 0; i < _syncPartyPeers.Count; ++i)
                    {
                        if (_syncPartyPeers[i] == null || _syncPartyPeers[i]._partyObject != this)
                        {
                            Debug.Log("PeerReferencePurge: " + (_syncPartyPeers[i] == null ? "a lost peer" : _syncPartyPeers[i].gameObject.name));
                            // i-- keeps the index on the element that slid into the removed slot.
                            _syncPartyPeers.RemoveAt(i--);
                        }
                    }

                    _beginListIteration = true;
                }
                
                _iterationBuffer = 2f;
            }
        }
    }
}
