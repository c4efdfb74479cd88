/*
 * Serializable wave definition pairing creep assets with the transforms they spawn at.
 */
using System;
using UnityEngine;

[Serializable]
public class CreepArenaWave
{
	public ScriptableCreep[] _creepPool;

	public Transform[] _waveSpawnPositions;
}
