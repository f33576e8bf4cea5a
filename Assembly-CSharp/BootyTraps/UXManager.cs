/*
 * Runs the AR game flow: switching between edit, play, pause and game-over, and moving a selected
 * trap through its placement steps. Mode and placement mode are static properties that other
 * scripts read, and each change fires the static OnModeChanged or OnPlacementModeChanged callback.
 * Update dispatches on placement mode. Idle picks the lowest tracked plane as the floor and lets a
 * touch select traps in Edit mode. Horizontal, Vertical and Rotation steer the selected trap from
 * the camera's gaze and touch drags. Edit, Erase and Deselect are pushed to and popped from
 * BackStackManager as states are entered and left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleARCore;
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
	public class UXManager : MonoBehaviour
	{
		public enum Mode
		{
			Edit,
			Play,
			Pause,
			GameOver
		}

		public enum PlacementMode
		{
			Idle,
			EditNone,
			Horizontal,
			Vertical,
			Rotation
		}

		public static Action OnPlacementModeChanged; // Visual changes
		public static Action OnModeChanged; // Visual changes
		public static Action<bool> OnFloorEvent = null;
		private List<TrackedPlane> trackedPlanes = new List<TrackedPlane>();
		/// <summary>
		/// Rebuilt at the floor's height once IdleUpdate finds a tracked plane; the placement
		/// raycasts hit this plane.
		/// </summary>
		private Plane floorPlane = new Plane();
		/// <summary>
		/// Cleared once a floor is built, so the floor is chosen only once.
		/// </summary>
		private bool updateFloor = true;
		/// <summary>
		/// Alpha change per second; at 8, a full fade from 1 to 0 takes 0.125 s.
		/// </summary>
		private const float FADE_VISUALIZATION_COLOR_SPEED = 8f;

		private FloorVisualizer floor;

		public static Trap selectedTrap { get; private set; }

		public static PlacementMode placementMode { get; private set; }
		public static Mode mode { get; private set; }
		/// <summary>
		/// Y of the chosen floor plane's center, or 0 while no plane is tracked.
		/// </summary>
		public static float floorHeight { get; private set; }

		// Cached camera.transform, gets set in Awake()
		public static Transform arCameraTransform { get; private set; }

		[SerializeField, Tooltip("The Transform which represents the mobile device's pose in the physical world.")]
		private Camera _arCamera;

		[SerializeField]
		private Camera _arCameraOrtho;

		[SerializeField]
		private PlacementGizmo placementGizmo;

		[SerializeField]
		private GameObject _floorPrefab;

		[SerializeField]
		private Color _visualizationColor;

		public Button trash;

		public GameObject tutParent;
		public Text tut;
		bool tutFinished;
		
		public GameObject gameOverMan;
		public Text gameOverText;

		public bool canDeselect;

		public void Play()
		{
			Player.Activate(3);
			TrapManager.ActivateAll();
			mode = Mode.Play;

			if (OnModeChanged != null)
			{
				OnModeChanged();
			}

			Android.System.Vibrator.Vibrate(100, 255);
			// Started by name, so this string must match the LastTut method.
			this.StartCoroutine("LastTut");

			// Edit is pushed here, and Edit pops itself when it runs.
			BackStackManager.Push(Edit);
		}

		IEnumerator LastTut()
		{
			// From now on Edit may hide the tutorial panel.
			tutFinished = true;

			tutParent.SetActive(true);
			tut.text = "Let yer friends try to get yer Booty!";

			yield return new WaitForSeconds(6);
			tutParent.SetActive(false);
		}

		public void Pause()
		{
			TrapManager.SuspendAll();
			mode = Mode.Pause;

			if (OnModeChanged != null)
			{
				OnModeChanged();
			}
		}

		public void Edit()
		{
			TrapManager.ResetAll();
			// Checked before mode is overwritten below.
			if (mode == Mode.GameOver)
			{
				DamageFlashManager.Reset();
			}
			mode = Mode.Edit;

			if (OnModeChanged != null)
			{
				OnModeChanged();
			}

			BackStackManager.Pop(Edit);

			gameOverMan.SetActive(false);

			if (tutFinished)
			{
				tutParent.SetActive(false);
			}

			// Stop any treasure chests and the like
			GameObject chestGO = GameObject.FindGameObjectWithTag("Chest");
			if (chestGO != null)
			{
				// Reset chest
				TreasureChest chest = chestGO.GetComponent<TreasureChest>();

				// Only an open chest is rewound: its lid is closed, its particles stopped, its
				// flag cleared and the theme faded out.
				if (chest.isOpen)
				{
					chest.lid.transform.localEulerAngles = Vector3.zero;
					chest.ps.Stop();
					chest.isOpen = false;
					ThemeSongManager.FadeOut();
				}
			}
		}

		public void GameOver()
		{
			TrapManager.SuspendAll();
			mode = Mode.GameOver;

			//show my gameover man
			if (OnModeChanged != null)
			{
				OnModeChanged();
			}
			gameOverMan.SetActive(true);
			
			gameOverText.text = "HarHarARRR! You ain't gettin' my Booty!";
		}

		public void Clear()
		{
			TrapManager.EraseAll();
		}

		public void BeginPlacingTrap(GameObject trapPrefab)
		{
			// Ignored unless nothing is selected, so a trap cannot be created while another is
			// being placed.
			if (placementMode == PlacementMode.Idle)
			{
				if (OnPlacementModeChanged != null)
				{
					OnPlacementModeChanged();
				}

				// Needs floor to exist already; the trap is created at the floor plane's height.
				selectedTrap = TrapManager.Create(trapPrefab, floor.trackedPlane.CenterPose.position.y);
				selectedTrap.Select();

				// Exact type check, so a subclass of FishTrap does not get the lift.
				if (selectedTrap.GetType() == typeof(FishTrap))
				{
					selectedTrap.SetVerticalOffset(0.333f);
				}

				placementGizmo.SetTargetAndMode(selectedTrap, Vector3.zero, selectedTrap.placementGizmoScale, PlacementGizmo.Mode.Horizontal);
			
				// Erase is pushed here and popped again in Deselect.
				BackStackManager.Push(Erase);
				// Placement starts in EditNone, which turns the gizmo off even though Horizontal
				// was just set.
				SetPlacementModeNone();

				// Initialize in direction of arcam transform
				Vector3 forwardVector = _arCamera.transform.forward;
				// Flattened and normalized so the trap spawns one unit in front of the camera
				// whatever its pitch. For example, a camera at (0,1.5,0) facing (0,-0.6,0.8) gives
				// the horizontal position (0,1).
				forwardVector.y = 0;
				forwardVector.Normalize();

				Vector3 newPos = _arCamera.transform.position + forwardVector;
				selectedTrap.SetHorizontal(new Vector2(newPos.x, newPos.z));
				selectedTrap.SetHorizontalOffset(Vector2.zero);
				selectedTrap.LookAt(_arCamera.transform);
			}
		}

		public void Erase()
		{
			selectedTrap.Erase();

			Deselect();
		}

		/// <summary>
		/// Also serves as the exit from each placement step: calling a step's setter while already
		/// in that step falls back here.
		/// </summary>
		public void SetPlacementModeNone()
		{
			placementMode = PlacementMode.EditNone;
			placementGizmo.SetMode(PlacementGizmo.Mode.Off);

			if (OnPlacementModeChanged != null)
			{
				OnPlacementModeChanged();
			}
			Android.System.Vibrator.Vibrate(100, 128);
		}

		public void SetPlacementModeHorizontal()
		{
			// Works as a toggle: a second press returns to EditNone.
			if (placementMode != PlacementMode.Horizontal)
			{
				placementMode = PlacementMode.Horizontal;
				placementGizmo.SetMode(PlacementGizmo.Mode.Horizontal);

				if (OnPlacementModeChanged != null)
				{
					OnPlacementModeChanged();
				}

				// Continue from previous vertical pos
				selectedTrap.MaintainHorizontalOffset(GetHorizontal());
				Android.System.Vibrator.Vibrate(100, 128);
			}
			else
			{
				SetPlacementModeNone();
			}
		}

		public void SetPlacementModeVertical()
		{
			if (placementMode != PlacementMode.Vertical)
			{
				placementMode = PlacementMode.Vertical;
				placementGizmo.SetMode(PlacementGizmo.Mode.Vertical);

				if (OnPlacementModeChanged != null)
				{
					OnPlacementModeChanged();
				}

				selectedTrap.MaintainVerticalOffset(GetVertical());
				Android.System.Vibrator.Vibrate(100, 128);
			}
			else
			{
				SetPlacementModeNone();
			}
		}

		public void SetPlacementModeRotation()
		{
			if (placementMode != PlacementMode.Rotation)
			{
				placementMode = PlacementMode.Rotation;
				placementGizmo.SetMode(PlacementGizmo.Mode.Rotation);

				if (OnPlacementModeChanged != null)
				{
					OnPlacementModeChanged();
				}

				selectedTrap.MaintainRotationOffset(_arCamera.transform);
				Android.System.Vibrator.Vibrate(100, 128);
			}
			else
			{
				SetPlacementModeNone();
			}
		}

		/// <summary>
		/// Does nothing while canDeselect is false.
		/// </summary>
		public void Deselect()
		{
			if (canDeselect)
			{
				placementMode = PlacementMode.Idle;

				if (OnPlacementModeChanged != null)
				{
					OnPlacementModeChanged();
				}

				placementGizmo.SetMode(PlacementGizmo.Mode.Off);

				if (selectedTrap != null)
				{
					selectedTrap.Deselect();
					// The trash button is hidden while a treasure chest is selected, and shown
					// again here.
					if (selectedTrap.GetType() == typeof(TreasureChest))
					{
						trash.gameObject.SetActive(true);
					}
				}

				selectedTrap = null;
				Android.System.Vibrator.Vibrate(100, 128);
				BackStackManager.Pop(Erase);
				// Pops both entries that selection may have pushed.
				BackStackManager.Pop(Deselect);
			}
		}

		private void Awake()
		{
			// Statics outlive this object, so they are reset on each Awake.
			mode = Mode.Edit;
			placementMode = PlacementMode.Idle;
			arCameraTransform = _arCamera.transform;
		}

		private void Start()
		{
			// Announces the initial state so that listeners sync before any change happens.
			if (OnFloorEvent != null)
			{
				OnFloorEvent(false);
			}

			if (OnPlacementModeChanged != null)
			{
				OnPlacementModeChanged();
			}

			if (OnModeChanged != null)
			{
				OnModeChanged();
			}
		}

		private void Update()
		{
			// EditNone has no case, so nothing runs each frame between placement steps.
			switch (placementMode)
			{
				case PlacementMode.Idle:
					IdleUpdate();
					break;
				case PlacementMode.Horizontal:
					HorizontalUpdate();
					break;
				case PlacementMode.Vertical:
					VerticalUpdate();
					break;
				case PlacementMode.Rotation:
					OrientationUpdate();
					break;
			}
		}

		private void IdleUpdate()
		{
			// Fades the floor visualization out while idle, the reverse of the fade-in in
			// HorizontalUpdate.
			if (_visualizationColor.a > 0f)
			{
				_visualizationColor.a = Mathf.Clamp01(_visualizationColor.a - Time.deltaTime * FADE_VISUALIZATION_COLOR_SPEED);

				if (floor)
				{
					floor.material.SetColor("_Color", _visualizationColor);
				}
			}

			if (updateFloor)
			{
				// Polled every idle frame until a plane appears; each poll that finds none reports
				// OnFloorEvent(false).
				Session.GetTrackables<TrackedPlane>(trackedPlanes, TrackableQueryFilter.All);
				if (trackedPlanes.Count > 0)
				{
					// The lowest center y wins. For example, planes at y -1.2 and -0.4 give the
					// -1.2 plane, which becomes the floor.
					TrackedPlane lowestTrackedPlane = trackedPlanes[0];

					for (int i = 1; i < trackedPlanes.Count; i++)
					{
						if (trackedPlanes[i].CenterPose.position.y < lowestTrackedPlane.CenterPose.position.y)
						{
							lowestTrackedPlane = trackedPlanes[i];
						}
					}

					floor = Instantiate(_floorPrefab).GetComponent<FloorVisualizer>();
					floor.Initialize(lowestTrackedPlane, _visualizationColor);

					floorHeight = floor.trackedPlane.CenterPose.position.y;
					floorPlane = new Plane(Vector3.up, floor.trackedPlane.CenterPose.position);

					updateFloor = false;

					if (OnFloorEvent != null)
					{
						OnFloorEvent(true);
					}
				}
				else
				{
					floor = null;
					floorHeight = 0f;

					if (OnFloorEvent != null)
					{
						OnFloorEvent(false);
					}
				}
			}
			if (!MainMenuManager.isActive)
			{
				if (mode == Mode.Edit) // Select and edit premade trap
				{
					// Only the Began phase of the first touch selects, and only when at least one
					// trap exists.
					if (Input.touchCount > 0 && TrapManager.trapCount > 0)
					{
						Touch touch = Input.GetTouch(0);

						if (touch.phase == TouchPhase.Began)
						{
							Ray mouseRay = _arCamera.ScreenPointToRay(touch.position);

							RaycastHit hit;
							// Reaches 20 units and is limited to the Trap Collision layer; the
							// Trap tag check then filters the hits on that layer.
							if (Physics.Raycast(mouseRay, out hit, 20f, 1 << LayerMask.NameToLayer("Trap Collision")))
							{
								if (hit.transform.tag == "Trap")
								{
									selectedTrap = hit.transform.GetComponentInParent<Trap>();

									selectedTrap.Select();


									placementGizmo.SetTargetAndMode(selectedTrap, Vector3.zero, selectedTrap.placementGizmoScale, PlacementGizmo.Mode.Horizontal);
									SetPlacementModeNone();
									BackStackManager.Push(Erase);

									if (selectedTrap.GetType() == typeof(TreasureChest))
									{
										trash.gameObject.SetActive(false);
									}
								}
							}
						}
					}
				}
			}
		}

		private void HorizontalUpdate()
		{
			if (_visualizationColor.a < 1f)
			{
				_visualizationColor.a = Mathf.Clamp01(_visualizationColor.a + Time.deltaTime * FADE_VISUALIZATION_COLOR_SPEED);
				if (floor)
				{
					floor.material.SetColor("_Color", _visualizationColor);
				}
			}

			selectedTrap.SetHorizontal(GetHorizontal());
			// _Focus receives the trap's floor position, its horizontal plus the drag offset.
			floor.material.SetVector("_Focus", new Vector4(selectedTrap.horizontal.x + selectedTrap.horizontalOffset.x, selectedTrap.horizontal.y + selectedTrap.horizontalOffset.y, 0f, 0f));

			if (Input.touchCount > 0)
			{
				// Apply input last so we don't "ghost drag" the target position
				Touch touch = Input.GetTouch(0);

				// The orthographic camera turns the touch and its previous position into ray
				// origins. Both rays use the AR camera's forward, so only the screen drag differs
				// between them.
				Vector3 screenPoint = new Vector3(touch.position.x, touch.position.y, -15f);
				Vector3 prevScreenPoint = new Vector3(touch.position.x - touch.deltaPosition.x, touch.position.y - touch.deltaPosition.y, -15f);

				Ray ray0 = new Ray(_arCameraOrtho.ScreenToWorldPoint(screenPoint), _arCamera.transform.forward);
				Ray ray1 = new Ray(_arCameraOrtho.ScreenToWorldPoint(prevScreenPoint), _arCamera.transform.forward);

				float enter0;
				float enter1;

				// The two hit points differ only by the drag, so delta is the finger's movement
				// across the floor in x and z.
				if (floorPlane.Raycast(ray0, out enter0) && floorPlane.Raycast(ray1, out enter1))
				{
					var hitPoint0 = ray0.origin + _arCamera.transform.forward * enter0;
					var hitPoint1 = ray1.origin + _arCamera.transform.forward * enter1;

					var delta = new Vector2(hitPoint0.x - hitPoint1.x, hitPoint0.z - hitPoint1.z);

					// Scaled by 0.25; for example, a 0.4-unit drag moves the offset by 0.1.
					selectedTrap.SetHorizontalOffset(selectedTrap.horizontalOffset + delta * 0.25f);
				}
			}
		}

		private void VerticalUpdate()
		{
			// The base height follows the camera's gaze each frame; the drag changes only the
			// offset.
			selectedTrap.SetVertical(GetVertical());

			// An upward swipe raises the trap: 100 pixels of y drag add 0.1 to the offset.
			if (Input.touchCount > 0)
			{
				// Apply input last so we don't "ghost drag" the target position
				selectedTrap.SetVerticalOffset(selectedTrap.verticalOffset + (Input.GetTouch(0).deltaPosition.y) * 0.001f);
			}
		}

		private void OrientationUpdate()
		{
			selectedTrap.LookAt(_arCamera.transform);

			// A horizontal drag turns the trap: dragging 10 pixels right lowers the rotation
			// offset by 10.
			if (Input.touchCount > 0)
			{
				// Apply input last so we don't "ghost drag" the target orientation
				selectedTrap.SetRotationOffset(selectedTrap.rotationOffset - Input.GetTouch(0).deltaPosition.x);
			}
		}

		private Vector2 GetHorizontal()
		{
			// Find raycast intersection
			Vector2 targetHorizontal = selectedTrap.horizontal;

			// If the gaze ray misses the floor, for example when looking above the horizon, the
			// trap keeps its current horizontal position.
			float enter;
			if (floorPlane.Raycast(new Ray(_arCamera.transform.position, _arCamera.transform.forward), out enter))
			{
				Vector3 targetPosition = _arCamera.transform.position + _arCamera.transform.forward * enter;
				targetHorizontal = new Vector2(targetPosition.x, targetPosition.z);
			}

			return targetHorizontal;
		}

		private float GetVertical()
		{
			// Calculate distance between ARCamera and selectedTrap center if
			// ARCamera was at selectedTrap's horizontal level.
			Vector3 fromPos = _arCamera.transform.position;
			Vector3 toPos = new Vector3(selectedTrap.transform.position.x, _arCamera.transform.position.y, selectedTrap.transform.position.z);
			// This is the horizontal distance only, because toPos shares the camera's height.
			float distance = Vector3.Distance(fromPos, toPos);

			// Angle between the camera's forward and the horizontal plane
			float angle = Vector3.Angle(_arCamera.transform.forward, new Vector3(_arCamera.transform.forward.x, 0f, _arCamera.transform.forward.z));

			// Add appropriate amount to the camera's y position
			// tan(90 - angle) is the reciprocal of tan(angle), so this is distance * tan(angle).
			// Looking straight up or down gives angle 90 and divides by zero.
			float yAdjust = distance / Mathf.Tan((90f - angle) * Mathf.Deg2Rad);

			// Vector3.Angle is unsigned, so a downward gaze flips the adjustment. For example, a
			// trap 2 m away seen 45° down gives the camera's y minus 2.
			if (_arCamera.transform.forward.y < 0)
			{
				yAdjust *= -1;
			}

			return _arCamera.transform.position.y + yAdjust;
		}
	}
}
