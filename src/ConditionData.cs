/*
 * Serializable runtime state of one applied condition: its asset, spawned effect object, the
 * sender's network identity, a stat structure, and current duration and repeat-rate timers.
 */
using System;
using Mirror;
using UnityEngine;

[Serializable]
public class ConditionData
{
	public ScriptableCondition _scriptableCondition;

	public GameObject _conditionEffectObject;

	public NetworkIdentity _senderOfConditionID;

	public StatStruct _statStruct;

	[Space]
	public float _currentDuration;

	public float _currentRepeatRate;
}
