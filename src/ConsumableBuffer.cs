/*
 * Serializable pairing of a consumable asset with its own float buffer timer.
 */
using System;

[Serializable]
public class ConsumableBuffer
{
	public ScriptableConsumable _scriptableConsumable;

	public float _bufferTimer;
}
