/*
 * Serializable threat entry linking a networked object and a player to a threat value that the
 * inspector limits to between 0 and 150.
 */
using System;
using Mirror;
using UnityEngine;

[Serializable]
public class CreepThreatSlot
{
	public NetworkIdentity _netObj;

	public Player _player;

	[Range(0f, 150f)]
	public float _currentThreat;
}
