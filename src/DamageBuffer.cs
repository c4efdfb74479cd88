/*
 * Serializable pairing of a game object with a float output buffer value.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageBuffer
{
	public GameObject _entity;

	public float _currentOutputBuffer;
}
