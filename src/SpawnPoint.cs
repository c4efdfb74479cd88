/*
 * A spawn location with a tag and transform, keeping known players; the server pass only drops
 * destroyed or missing player objects from that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [Header("Spawn Point")]
    public string _spawnTransformTag;
    public Transform _spawnTransform;
    public List<GameObject> _knownPlayers = new List<GameObject>();

    public void Server_ManageActiveSpawnPoint(List<SpawnPoint> _spawnPoints)
    {
        _knownPlayers.RemoveAll(_p => _p == null);
    }
}
