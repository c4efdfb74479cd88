/*
 * Serializable pairing of a networked object with its floating value display.
 */
using System;
using Mirror;

[Serializable]
public class DamageNumberSlot
{
	public NetworkIdentity _netObj;

	public FloatingValue _floatValue;

	public FloatTextColor _floatTextColor;
}
