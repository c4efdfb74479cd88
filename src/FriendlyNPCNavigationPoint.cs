using System;
using UnityEngine;

[Serializable]
public class FriendlyNPCNavigationPoint
{
	public Transform _waypoint;

	public float _distanceToStop;

	public string _animationOnStop;

	[Range(0f, 1f)]
	public float _chanceToAnimationOnStop;

	public float _bufferTime;
}
