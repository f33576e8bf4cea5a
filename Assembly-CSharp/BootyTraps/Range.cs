/*
 * Holds a min/max pair that can clamp a value into the range or interpolate across it. Mathf.Lerp
 * clamps its input to 0..1.
 */
using System;
using UnityEngine;

namespace BootyTraps
{
	[Serializable]
	public struct Range
	{
		public float min;
		public float max;

		public Range(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public float Clamp(float value)
		{
			return Mathf.Clamp(value, min, max);
		}

		public float Lerp(float value)
		{
			return Mathf.Lerp(min, max, value);
		}
	}

}
