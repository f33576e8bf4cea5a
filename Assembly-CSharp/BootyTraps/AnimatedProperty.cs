/*
 * Drives a sine-wave offset on chosen RectTransform values and on a Graphic's alpha. Initialize
 * takes a snapshot of the base anchored position, rotation, scale, pivot and alpha, and records
 * which groups the properties array touches. It must run before Animate, because Animate adds its
 * offsets to those snapshots. Each Animate call maps a sine of real time through range and sums
 * that value into every listed property. It then writes back only the groups flagged in
 * Initialize, so values that no listed property names are left alone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
	[Serializable]
	public struct AnimatedProperty
	{
		/// <summary>
		/// Every listed property gets the same offset, and a property listed twice gets it twice,
		/// because Animate adds with +=.
		/// </summary>
		public Property[] properties;

		public float speed;
		public float offset;
		public Range range;

		private Vector2 anchoredPosition;
		private Vector3 eulerAngles;
		private Vector3 localScale;
		private Vector2 pivot;
		/// <summary>
		/// Base alpha read in Initialize; it stays 0 when no Graphic is attached.
		/// </summary>
		private float transparency;

		/// <summary>
		/// Set only in Initialize; they stop Animate from overwriting groups that no listed
		/// property uses.
		/// </summary>
		private bool usesAnchoredPosition;
		private bool usesEulerAngles;
		private bool usesLocalScale;
		private bool usesPivot;
		
		public void Initialize(RectTransform rectTransform)
		{
			anchoredPosition = rectTransform.anchoredPosition;
			// This is the world-space rotation, and Animate writes its result back to rotation,
			// not to localRotation.
			eulerAngles = rectTransform.rotation.eulerAngles;
			localScale = rectTransform.localScale;
			pivot = rectTransform.pivot;

			Graphic graphic = rectTransform.GetComponent<Graphic>();
			if (graphic != null)
			{
				transparency = graphic.color.a;
			}

			foreach (var property in properties)
			{
				if (property == Property.AnchoredPositionX || property == Property.AnchoredPositionY)
				{
					usesAnchoredPosition = true;
				}

				if (property == Property.RotationX || property == Property.RotationY || property == Property.RotationZ)
				{
					usesEulerAngles = true;
				}

				if (property == Property.ScaleX || property == Property.ScaleY || property == Property.ScaleZ)
				{
					usesLocalScale = true;
				}

				if (property == Property.PivotX || property == Property.PivotY)
				{
					usesPivot = true;
				}
			}
		}

		public void Animate(RectTransform transform, float time)
		{
			// The sine in -1..1 is shifted to 0..1. For example, a sine of 0 gives 0.5, so a range
			// of 0..10 yields 5.
			var unitLerp = (Mathf.Sin(Time.realtimeSinceStartup * speed + offset) + 1f) / 2f;
			var lerp = range.Lerp(unitLerp);
			
			Vector2 positionLerp = Vector2.zero;
			Vector3 eulerLerp = Vector3.zero;
			Vector3 scaleLerp = Vector3.zero;
			Vector2 pivotLerp = Vector2.zero;
			
			foreach (var property in properties)
			{
				switch (property)
				{
					case Property.AnchoredPositionX:
						positionLerp.x += lerp;
						break;
					case Property.AnchoredPositionY:
						positionLerp.y += lerp;
						break;
					case Property.RotationX:
						eulerLerp.x += lerp;
						break;
					case Property.RotationY:
						eulerLerp.y += lerp;
						break;
					case Property.RotationZ:
						eulerLerp.z += lerp;
						break;
					case Property.ScaleX:
						scaleLerp.x += lerp;
						break;
					case Property.ScaleY:
						scaleLerp.y += lerp;
						break;
					case Property.ScaleZ:
						scaleLerp.z += lerp;
						break;
					case Property.PivotX:
						pivotLerp.x += lerp;
						break;
					case Property.PivotY:
						pivotLerp.y += lerp;
						break;
					// Alpha is written straight away for each entry, from the base alpha, instead
					// of being summed like the vector groups.
					case Property.Transparency:
						Graphic graphic = transform.GetComponent<Graphic>();

						if (graphic != null)
						{
							var color = graphic.color;
							color.a = transparency + lerp;
							graphic.color = color;
						}
						break;
				}
			}

			// Offsets are always added to the Initialize snapshot, not to the current value, so
			// repeated frames do not build up drift.
			if (usesAnchoredPosition)
			{
				transform.anchoredPosition = anchoredPosition + positionLerp;
			}

			if (usesEulerAngles)
			{
				transform.rotation = Quaternion.Euler(eulerAngles + eulerLerp);
			}

			if (usesLocalScale)
			{
				transform.localScale = localScale + scaleLerp;
			}

			if (usesPivot)
			{
				transform.pivot = pivot + pivotLerp;
			}
		}

	}
}
