using GoogleARCore;
using UnityEngine;

namespace BootyTraps
{
	/// <summary>
	/// Shows the tracked plane that UXManager took as the floor; UXManager tints its material.
	/// </summary>
	[RequireComponent(typeof(Renderer))]
	public class FloorVisualizer : MonoBehaviour
	{
		public TrackedPlane trackedPlane { get; private set; }
		public Material material { get; private set; }

		public void Initialize(TrackedPlane trackedPlane, Color color)
		{
			this.trackedPlane = trackedPlane;
			material = GetComponent<Renderer>().material;
			material.SetColor("_Color", color);

			transform.position = trackedPlane.CenterPose.position;
			transform.rotation = trackedPlane.CenterPose.rotation;
		}
	}
}
