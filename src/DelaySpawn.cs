/*
 * Serializable settings for spawning an object after a time delay, with options for using an
 * object pool, copying the parent's rotation and adding a rotation adjustment.
 */
using System;
using UnityEngine;

[Serializable]
public class DelaySpawn
{
	[Header("Delay Spawn")]
	public float _timeDelay;

	public GameObject _objectToSpawn;

	public bool _useObjectPool;

	public bool _copyParentRotation;

	public Vector3 _rotationAdjust;
}
