// Stand-in for the Unity engine's physics: box colliders, Rigidbody (a body that gets trigger
// events), raycasts against the colliders, trigger enter / exit events, and LayerMask's layer names,
// read from the project's ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Vector3 boxCenter;
		internal Vector3 boxSize = Vector3.one;

		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal Bounds bounds
		{
			get
			{
				var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(boxCenter + Vector3.Scale(boxSize / 2f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					b.min = new Vector3(Math.Min(b.min.x, corner.x), Math.Min(b.min.y, corner.y), Math.Min(b.min.z, corner.z));
					b.max = new Vector3(Math.Max(b.max.x, corner.x), Math.Max(b.max.y, corner.y), Math.Max(b.max.z, corner.z));
				}
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
		public Vector3 size { get { return boxSize; } set { boxSize = value; } }
	}

	public class Rigidbody : Component { }

	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Always the collider's own transform here. Unity instead gives the transform of the
		/// attached Rigidbody when there is one.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// On a miss, hitInfo keeps distance PositiveInfinity with a null collider. Unity
			// leaves the hit at its default, with distance 0.
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float distance;
				if (Hit(collider, ray, out distance) && distance <= maxDistance && distance < hitInfo.distance)
				{
					hitInfo = new RaycastHit { distance = distance, point = ray.GetPoint(distance), collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}

		static IEnumerable<Collider> Colliders()
		{
			return EngineHost.objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.live);
		}

		/// <summary>Slab test in the box's own space; a ray that starts inside the box misses it.</summary>
		static bool Hit(Collider collider, Ray ray, out float distance)
		{
			Transform t = collider.transform;
			Vector3 origin = t.InverseTransformPoint(ray.origin) - collider.boxCenter;
			Vector3 direction = Transform.Divide(Quaternion.Inverse(t.rotation) * ray.direction, t.lossyScale);
			Vector3 half = collider.boxSize / 2f;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] h = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-9f)
				{
					if (Math.Abs(o[i]) > h[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i];
				float t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near >= 0f && near <= far;
		}

		/// <summary>
		/// Enter and exit for each pair of live colliders, one a trigger and one on a Rigidbody, whose
		/// boxes start or stop overlapping. A collider switched off or destroyed inside sends no exit.
		/// </summary>
		internal static void SendTriggers()
		{
			Collider[] colliders = Colliders().ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.GetComponentInParent<Rigidbody>() != null || b.GetComponentInParent<Rigidbody>() != null)
						&& a.bounds.Intersects(b.bounds))
					{
						now.Add(Tuple.Create(a, b));
					}
				}
			}
			foreach (Tuple<Collider, Collider> pair in now.Where(p => !overlaps.Contains(p)).ToArray())
			{
				Send(pair, "OnTriggerEnter");
			}
			foreach (Tuple<Collider, Collider> pair in overlaps.Where(p => !now.Contains(p) && p.Item1.live && p.Item2.live).ToArray())
			{
				Send(pair, "OnTriggerExit");
			}
			overlaps = now;
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			foreach (MonoBehaviour behaviour in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Send(behaviour, message, pair.Item2);
			}
			foreach (MonoBehaviour behaviour in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Send(behaviour, message, pair.Item1);
			}
		}
	}

	public static class LayerMask
	{
		static string[] layers;

		/// <summary>The layer's index in the project's TagManager.asset; -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
				layers = File.ReadAllLines(path).SkipWhile(l => l.Trim() != "layers:").Skip(1)
					.TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().Substring(1).Trim()).ToArray();
			}
			return Array.IndexOf(layers, layerName);
		}
	}
}
