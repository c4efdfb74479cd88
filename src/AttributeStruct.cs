/*
 * Serializable value holding an attribute's name, numeric ID and current value.
 */
using System;

[Serializable]
public struct AttributeStruct
{
	public string _attributeName;

	public int _attributeID;

	public int _attributeValue;

	public int allocated;
}
