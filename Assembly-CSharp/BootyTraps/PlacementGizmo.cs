/*
 * Shows a mesh over the trap being placed that matches the current edit step. UXManager calls
 * SetTargetAndMode or SetMode, and SetMode swaps the mesh only when the mode changes, unless
 * forced. Each LateUpdate, while a target is set, the gizmo follows the target's position plus
 * offset and turns according to mode. It also pulses its scale between the bounds of
 * oscillatingScale, added to targetScale.
 */
using UnityEngine;

namespace BootyTraps
{
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	public class PlacementGizmo : MonoBehaviour
	{
		public enum Mode
		{
			Off,
			Horizontal,
			Vertical,
			Rotation
		};

		public MeshFilter meshFilter { get; private set; }
		public MeshRenderer meshRenderer { get; private set; }
		public Mode mode { get; private set; }

		public Range oscillatingScale;
		public float oscillationRate;

		[SerializeField]
		private Mesh horizontalMesh;
		[SerializeField]
		private Mesh verticalMesh;
		[SerializeField]
		private Mesh rotationMesh;
		[SerializeField]
		private Transform arTransform;

		private Placeable target;
		private Vector3 offset = Vector3.zero;
		/// <summary>
		/// Default size until SetTarget supplies the target's own scale.
		/// </summary>
		private Vector3 targetScale = new Vector3(0.5f, 0.5f, 0.5f);

		public void SetMode(Mode mode, bool force = false)
		{
			// Skips reassigning the same mesh; force lets Start apply Off even though mode already
			// starts as Off.
			if (this.mode != mode || force)
			{
				this.mode = mode;
				switch (mode)
				{
					case Mode.Off:
						meshFilter.mesh = null;
						break;
					case Mode.Horizontal:
						meshFilter.mesh = horizontalMesh;
						break;
					case Mode.Vertical:
						meshFilter.mesh = verticalMesh;
						break;
					case Mode.Rotation:
						meshFilter.mesh = rotationMesh;
						break;
				}
			}
		}

		public void SetTargetAndMode(Placeable target, Vector3 offset, Vector3 targetScale, Mode mode)
		{
			// Mode is set before the target; both take effect in the next LateUpdate.
			SetMode(mode);
			SetTarget(target, offset, targetScale);
		}

		public void SetTarget(Placeable target, Vector3 offset, Vector3 targetScale)
		{
			this.target = target;
			this.offset = offset;
			this.targetScale = targetScale;
		}

		private void Awake()
		{
			meshFilter = GetComponent<MeshFilter>();
			meshRenderer = GetComponent<MeshRenderer>();
		}

		private void Start()
		{
			SetMode(Mode.Off, true); // Force update mesh on first frame
		}

		private void LateUpdate() // Every frame just after all Updates have been called on the trap & mode
		{
			if (target != null)
			{
				// Translation
				transform.position = target.transform.position + offset;

				// Rotation
				switch (mode)
				{
					// Faces the camera but keeps only the yaw, so the gizmo stays upright.
					case Mode.Horizontal:
						transform.LookAt(UXManager.arCameraTransform);
						var euler = transform.rotation.eulerAngles;
						transform.rotation = Quaternion.Euler(0f, euler.y, 0f);
						break;
					case Mode.Vertical:
						transform.LookAt(arTransform);
						transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f); // Lose the x and z
						break;
					case Mode.Rotation:
						// Yaw follows the trap's own rotation plus its offset instead of facing
						// anything.
						transform.rotation = Quaternion.Euler(0f, target.rotation + target.rotationOffset, 0f);
						break;
				}

				// Scale
				var gizmoScaleMod = oscillatingScale.Lerp((Mathf.Sin(Time.realtimeSinceStartup * oscillationRate) + 1f) / 2f);
				// Uses the same 0..1 sine mapping as AnimatedProperty. For example,
				// oscillatingScale 0..0.1 with targetScale 0.5 swings each axis between 0.5 and
				// 0.6.
				transform.localScale = new Vector3(targetScale.x + gizmoScaleMod, targetScale.y + gizmoScaleMod, targetScale.z + gizmoScaleMod);
			}
		}
	}
}
