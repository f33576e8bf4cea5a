/*
 * Tests of trap placement after the tutorial. They cover where a new trap appears and which way it
 * faces, and how the held Horizontal, Vertical and Rotate buttons move, raise and turn it with
 * drags. They also cover selecting by a tap, erasing with Trash or Clear, the trap selection menu,
 * and the outline layer and camera. Look sets the phone camera's yaw and pitch and Place puts down
 * a trap of a type. The local Drag helper sends a full touch gesture at a fixed screen point.
 * Positions are checked against the floor height -1.2 that the tutorial leaves.
 */
using MaterialUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace BootyTraps.Tests
{
	public class PlacementTests : SceneTest
	{
		/// <summary>
		/// Touches at (540, 960), moves by the delta, then lifts, with a frame after each step. The
		/// scripts therefore see the touch begin, move and end on separate frames. A zero delta
		/// acts as a tap.
		/// </summary>
		static void Drag(Vector2 delta)
		{
			EngineHost.Touch(new Vector2(540f, 960f));
			EngineHost.Frame();
			EngineHost.Drag(delta);
			EngineHost.Frame();
			EngineHost.Lift();
			EngineHost.Frame();
		}

		/// <summary>
		/// World yaw as Quaternion.eulerAngles gives it, in 0 to 360. That is why facing -90° is
		/// checked as 269.9 to 270.1.
		/// </summary>
		static float Yaw(Trap trap) { return trap.transform.eulerAngles.y; }

		[Fact]
		public void J4_ATrapAppearsOneMetreAheadOnTheFloorFacingTheCameraOutlined()
		{
			FinishTutorial();
			// From (0.5, 0, -0.3) looking along +x (yaw 90), 1 m ahead on the floor is (1.5, -1.2,
			// -0.3). Facing back at the camera gives yaw 270.
			Phone.position = new Vector3(0.5f, 0f, -0.3f);
			Look(90f, 0f);
			Click("Place Beam");
			var beam = (BeamTrap)UXManager.selectedTrap;
			AssertNear(new Vector3(1.5f, -1.2f, -0.3f), beam.transform.position);
			Assert.InRange(Yaw(beam), 269.9f, 270.1f);
			Assert.Equal(LayerMask.NameToLayer("Outline"), beam.outlineObject.layer);

			// Starting another placement while a trap is selected adds no trap and keeps the
			// current selection.
			int count = TrapManager.trapCount;
			Find<UXManager>("Managers").BeginPlacingTrap(Find("Fish Trap"));
			Assert.Equal(count, TrapManager.trapCount);
			Assert.Same(beam, UXManager.selectedTrap);

			Click("Deselect");
			Look(180f, 0f);
			Click("Place Fish");
			// Looking along -z from z -0.3 puts the fish 1 m ahead at z -1.3. It rests 0.333 above
			// the floor.
			AssertNear(new Vector3(0.5f, -1.2f + 0.333f, -1.3f), UXManager.selectedTrap.transform.position);
			Assert.InRange(Yaw(UXManager.selectedTrap), -0.1f, 0.1f);
			Click("Deselect");
			Click("Place Poison");
			Assert.Equal(LayerMask.NameToLayer("Outline"), ((PoisonTrap)UXManager.selectedTrap).outlineObject.layer);
		}

		[Fact]
		public void J4_HeldToolbarButtonsMoveRaiseAndTurnTheTrap()
		{
			FinishTutorial();
			Look(0f, 0f);
			Click("Place Beam");
			Trap beam = UXManager.selectedTrap;
			Transform gizmo = Find("Placement Gizmo").transform;

			Look(0f, 45f);
			Hold("Horizontal", true);
			Assert.Equal(UXManager.PlacementMode.Horizontal, UXManager.placementMode);
			Assert.Equal(1f, Find<Image>("Horizontal").color.a);
			Assert.Equal(0.5f, Find<Image>("Vertical").color.a);
			Assert.Equal("Horizontal Handle", gizmo.GetComponent<MeshFilter>().mesh.name);
			AssertNear(new Vector3(0f, -1.2f, 1f), beam.transform.position);
			Drag(new Vector2(100f, 0f));
			// 100 px on the orthographic camera is 0.52 m on the floor; a quarter of it moves the trap.
			AssertNear(new Vector3(0.13f, -1.2f, 1f), beam.transform.position);
			// With Horizontal held, turning the view 10° moves the trap with it without any drag.
			// The gizmo follows the trap.
			Look(10f, 45f);
			EngineHost.Frame();
			AssertNear(new Vector3(0.13f + 0.2084f, -1.2f, 1f - 0.0182f), beam.transform.position);
			AssertNear(beam.transform.position, gizmo.position);
			// The gizmo's scale animates, so after 0.2 s it has changed and lies between 0.5 and
			// 0.6.
			float scale = gizmo.localScale.x;
			EngineHost.Run(0.2f);
			Assert.NotEqual(scale, gizmo.localScale.x);
			Assert.InRange(gizmo.localScale.x, 0.5f, 0.6f);
			Hold("Horizontal", false);
			Assert.Equal(UXManager.PlacementMode.EditNone, UXManager.placementMode);

			Hold("Vertical", true);
			Assert.Equal("Vertical Handle", gizmo.GetComponent<MeshFilter>().mesh.name);
			float distance = new Vector2(beam.transform.position.x, beam.transform.position.z).magnitude;
			Look(10f, 30f);
			EngineHost.Frame();
			// Expected height is -1.2 + d(1 - tan pitch). At 45° the bracket is 0, so the trap
			// stays on the floor. At 30° it is about 0.423, so a trap 1 m out rises about 0.42 m.
			Assert.InRange(beam.transform.position.y, -1.2f + distance * (1f - Mathf.Tan(30f * Mathf.Deg2Rad)) - 0.01f, -1.2f + distance * (1f - Mathf.Tan(30f * Mathf.Deg2Rad)) + 0.01f);
			float height = beam.transform.position.y;
			// With Vertical held, a 100 px drag up raises the trap 0.1 m. A drag of -5000 px stops
			// at the floor, -1.2, rather than going below it.
			Drag(new Vector2(0f, 100f));
			Assert.InRange(beam.transform.position.y, height + 0.099f, height + 0.101f);
			Drag(new Vector2(0f, -5000f));
			Assert.InRange(beam.transform.position.y, -1.2001f, -1.1999f);
			Hold("Vertical", false);

			Hold("Rotate", true);
			float facing = Yaw(beam);
			Drag(new Vector2(30f, 0f));
			// With Rotate held, a 30 px drag to the right lowers the yaw by 30°. The double modulo
			// absorbs the wrap: facing 0 gives yaw 330, and (0 - 30 - 330) % 360 = -0, then +360
			// and % 360 give 0.
			Assert.InRange(((facing - 30f - Yaw(beam)) % 360f + 360f) % 360f, 0f, 0.1f);
			Hold("Rotate", false);
			Assert.Equal(UXManager.PlacementMode.EditNone, UXManager.placementMode);
		}

		[Fact]
		public void J4_AQuickTapDeselectsButALongerPressDoesNot()
		{
			FinishTutorial();
			Click("Place Beam");
			// A press held 0.2 s keeps the selection, while a Click deselects.
			Hold("Deselect", true);
			EngineHost.Run(0.2f);
			Hold("Deselect", false);
			Assert.NotNull(UXManager.selectedTrap);
			Click("Deselect");
			Assert.Null(UXManager.selectedTrap);
		}

		[Fact]
		public void J5_TouchingAPlacedTrapSelectsItTheTrashErasesItAndClearErasesAll()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			int count = TrapManager.trapCount;
			// From this view, a tap at the touch point lands on the beam placed at yaw 90 and
			// selects it.
			Look(90f, 50.19f);
			Drag(Vector2.zero);
			Assert.Same(beam, UXManager.selectedTrap);
			Assert.True(Find("Trash").activeSelf);
			Click("Trash");
			Assert.Equal(Trap.State.Erased, beam.state);
			Assert.NotNull(Find("Dead Smoke(Clone)"));
			// An erased trap shrinks: its scale is near half at 0.5 s, and by 1.1 s it is
			// destroyed and the trap count has dropped by one.
			EngineHost.Run(0.5f);
			Assert.InRange(beam.transform.localScale.x, 0.4f, 0.6f);
			EngineHost.Run(0.6f);
			Assert.True(beam == null);
			Assert.Equal(count - 1, TrapManager.trapCount);

			Look(0f, 50.19f);
			Drag(Vector2.zero);
			// The chest can be selected but not thrown away: the trash button hides while it is
			// selected and returns on Deselect.
			Assert.IsType<TreasureChest>(UXManager.selectedTrap);
			Assert.False(Find("Trash").activeSelf);
			Click("Deselect");
			Assert.True(Find("Trash").activeSelf);

			Place<FishTrap>("Place Fish", -90f);
			// Clear erases every trap, the chest included, so the count is 0 once the 1.1 s shrink
			// is over.
			Click("Clear");
			EngineHost.Run(1.1f);
			Assert.Equal(0, TrapManager.trapCount);
		}

		[Fact]
		public void J6_TrapSelectionShowsOffTheMenuInEditWithNothingSelected()
		{
			FindFloor();
			Assert.False(Find("Trap Selection").activeSelf);
			Click("Play Game");
			Assert.False(Find("Trap Selection").activeSelf);
			foreach (string button in new[] { "Horizontal", "Vertical", "Rotate" })
			{
				Hold(button, true);
				Hold(button, false);
			}
			Click("Deselect");
			Assert.True(Find("Trap Selection").activeSelf);
			// With no traps placed, Play is not interactable. Clicking it, if the click goes
			// through at all, must not enter Play mode.
			Assert.False(Find<MaterialButton>("Play").interactable);
			Assert.Equal("Place traps to protect yer Booty!", Find<Text>("Prompt").text);
			Assert.False(BootyTraps.Example.BootyTrapsScene.Click("Play") && UXManager.mode == UXManager.Mode.Play);
			// One trap is enough to enable Play and change the prompt.
			Place<BeamTrap>("Place Beam", 90f);
			Assert.True(Find<MaterialButton>("Play").interactable);
			Assert.Equal("Place more traps or press play!", Find<Text>("Prompt").text);
			Click("Play");
			Assert.False(Find("Trap Selection").activeSelf);

			// Loaded again, as a scene button loads it: only the new scene's scripts answer, with no
			// traps and nothing on the back stack.
			SceneManager.LoadScene(BootyTraps.Example.BootyTrapsScene.Name);
			EngineHost.Frame();
			Assert.False(Find("Trap Selection").activeSelf);
			Assert.Equal(0, TrapManager.trapCount);
			Assert.True(EscapeQuits());
		}

		[Fact]
		public void J17_TheSelectedTrapIsOnTheOutlineLayerThatTheOutlineCameraRenders()
		{
			FinishTutorial();
			Look(90f, 0f);
			Click("Place Beam");
			var beam = (BeamTrap)UXManager.selectedTrap;
			Assert.Equal(LayerMask.NameToLayer("Outline"), beam.outlineObject.layer);
			Phone.position = new Vector3(0.2f, 0.1f, 0.3f);
			EngineHost.Frame();
			// The outline camera stays disabled yet keeps up with the phone after a frame. It
			// renders only the Outline layer, clears to black and targets a screen-sized texture.
			Camera outlineCamera = Find<Camera>("Outline Camera");
			Assert.False(outlineCamera.enabled);
			Assert.Equal(1 << LayerMask.NameToLayer("Outline"), outlineCamera.cullingMask);
			Assert.Equal(CameraClearFlags.SolidColor, outlineCamera.clearFlags);
			Assert.Equal(Color.black, outlineCamera.backgroundColor);
			Assert.Equal(Screen.width, outlineCamera.targetTexture.width);
			Assert.Equal(Screen.height, outlineCamera.targetTexture.height);
			AssertNear(Phone.position, outlineCamera.transform.position);
			// Deselecting moves the trap's outline object back to the Default layer.
			Click("Deselect");
			Assert.Equal(LayerMask.NameToLayer("Default"), beam.outlineObject.layer);
		}
	}
}
