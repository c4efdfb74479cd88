/*
 * A serializable set of object references for network and local items, creeps, parties and server
 * info.
 */
using UnityEngine;

[System.Serializable]
public class NetworkObjectLibrary
{
    public GameObject _networkItemObject;
    public GameObject _localItemObject;
    public GameObject _creepObject;
    public GameObject _partyObject;
    public GameObject _serverInfoObject;
}
