/*
 * Serializable reference type, despite its name, holding a stat structure and three float scaling
 * values set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class AttributeModifierStruct
{
	public StatStruct _statStruct;

	[Space]
	public float _statBaseMultiplier;

	public float _statIncreasePercentage;

	public float _statDampen;
}
