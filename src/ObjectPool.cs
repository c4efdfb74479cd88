/*
 * Holds one tagged pool's serializable state: the prefab to spawn, a parent container, the
 * instance list with its own count field, and two timers with an inactivity flag.
 */
using Mirror;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ObjectPool
{
    public string _poolTag;
    public GameObject _spawnedPrefab;
    public GameObject _objectContainer;

    /// <summary>
    /// _objectCount is stored apart from this list, so it matches _objectPool.Count only while the
    /// code using it keeps the two in step.
    /// </summary>
    public List<GameObject> _objectPool;
    public int _objectCount;

    public float _timer;
    public float _inactivityTimer;
    public bool _flaggedInactivity;
}
