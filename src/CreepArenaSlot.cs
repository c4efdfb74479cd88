/*
 * Serializable arena setup: a tag hidden in the inspector, a zone difficulty and an array of
 * waves.
 */
using System;
using UnityEngine;

[Serializable]
public class CreepArenaSlot
{
	[HideInInspector]
	public string _arenaSlotTag;

	public ZoneDifficulty _zoneDifficulty;

	public CreepArenaWave[] _creepArenaWaves;
}
