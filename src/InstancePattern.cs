/*
 * Describes one pattern layout: a container object, spawn and respawn points, and its networked,
 * teleporter and local objects.
 */
using UnityEngine;
using Mirror;

[System.Serializable]
public class InstancePattern
{
    /// <summary>
    /// HideInInspector hides the tag, but Unity still serializes this public field.
    /// </summary>
    [HideInInspector] public string _patternTag;
    public GameObject _patternContainerObject;

    [Space]
    public SpawnPoint _setSpawnPoint;
    public SpawnPoint _setRespawnPoint;

    [Space]
    public NetworkIdentity[] _netObjects;
    public Teleporter[] _teleporters;
    public PatternInstanceObject[] _localObjects;

    [Space]
    public GameObject[] _setArenas;
    public GameObject[] _row_FIRST_JUMPIN_ARENAS;
    public Dialog _setDialogue;
}
