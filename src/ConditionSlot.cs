/*
 * Serializable condition asset paired with an application chance that the inspector limits to
 * between 0 and 1.
 */
using System;
using UnityEngine;

[Serializable]
public class ConditionSlot
{
	public ScriptableCondition _scriptableCondition;

	[Range(0f, 1f)]
	public float _chance;
}
