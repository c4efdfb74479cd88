/*
 * Pairs a party member's GameObject with whether that member leads.
 */
using UnityEngine;

[System.Serializable]
public class PartyShortcutEntry
{
    public bool _isPartyLeader;
    public GameObject _playerObject;
}
