/*
 * Carries one shake sample as separate position and rotation offset vectors.
 */
using UnityEngine;

namespace MilkShake
{
	public struct ShakeResult
	{
		public Vector3 PositionShake;

		public Vector3 RotationShake;
	}
}
