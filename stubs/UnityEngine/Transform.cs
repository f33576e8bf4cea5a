// Stand-in for the Unity engine's Transform and RectTransform: a parent / child hierarchy with local
// and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			// Only world position and rotation are kept; localScale is left as it was. Unity also
			// adjusts the local scale to keep the world scale.
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		internal static Vector3 Divide(Vector3 v, Vector3 scale)
		{
			return new Vector3(scale.x == 0f ? 0f : v.x / scale.x, scale.y == 0f ? 0f : v.y / scale.y, scale.z == 0f ? 0f : v.z / scale.z);
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform Find(string childName)
		{
			// Matches only a direct child by exact name. Unity's Find also follows paths such as
			// "a/b".
			return children.Find(c => c.name == childName);
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
	}
}
