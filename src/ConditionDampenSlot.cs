/*
 * Serializable pairing of a condition type with a float time-dampen value.
 */
using System;

[Serializable]
public class ConditionDampenSlot
{
	public ConditionType conditionType;

	public float _timeDampen;
}
