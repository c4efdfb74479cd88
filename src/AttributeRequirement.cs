/*
 * Serializable value pairing a stat attribute asset with a required point count.
 */
using System;

[Serializable]
public struct AttributeRequirement
{
	public ScriptableStatAttribute _scriptAttribute;

	public int _requiredAttributePoints;
}
