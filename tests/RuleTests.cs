/*
 * Calls individual components directly rather than through the interface, checking trap state
 * guards, placement height limits and offset rebasing, counting on trap removal, back stack pops,
 * the vibration bridge across Android API levels, and the cloud anchor room messages and helper.
 * The scene tests start from the finished tutorial; the back stack, vibration and message tests do
 * not.
 */
using System;
using System.Collections.Generic;
using GoogleARCore.Examples.CloudAnchors;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace BootyTraps.Tests
{
	public class RuleTests : SceneTest
	{
		/// <summary>
		/// Detonate and BeginWarning do nothing while Suspended, and EndWarning does nothing
		/// either, so isWarning stays set. Detonate from Activated clears the warning and costs one
		/// health. After Erase, each of the four state changes leaves the trap Erased.
		/// </summary>
		[Fact]
		public void TrapStatesFollowTheirGuardsAndErasedIsFinal()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			Click("Play");
			beam.Suspend();
			beam.Detonate();
			Assert.Equal(Trap.State.Suspended, beam.state);
			beam.BeginWarning();
			Assert.False(beam.isWarning);
			beam.Activate();
			beam.BeginWarning();
			Assert.True(beam.isWarning);
			beam.Suspend();
			beam.EndWarning();
			Assert.True(beam.isWarning);
			beam.Activate();
			beam.Detonate();
			Assert.False(beam.isWarning);
			Assert.Equal(Trap.State.Detonated, beam.state);
			Assert.Equal(2, Player.health);

			beam.Erase();
			foreach (Action change in new Action[] { beam.Activate, beam.Suspend, beam.Reset, beam.Detonate })
			{
				change();
				Assert.Equal(Trap.State.Erased, beam.state);
			}
		}

		[Fact]
		public void PlaceableStaysAboveTheFloorAndRebasesWithoutMoving()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			// A vertical of -1 puts the trap at y -1 with its horizontal part tipped 90 degrees
			// about x.
			beam.SetVertical(-1f);
			Assert.Equal(-1f, beam.transform.position.y, 4);
			Assert.True(Quaternion.Angle(Quaternion.Euler(90f, 0f, 0f), beam.horizontalTransform.localRotation) < 0.1f);
			// An offset of -0.5 is clamped to -0.2, which lowers the trap to -1.2 and returns the
			// horizontal part to identity.
			beam.SetVerticalOffset(-0.5f);
			Assert.Equal(-0.2f, beam.verticalOffset, 4);
			Assert.Equal(-1.2f, beam.transform.position.y, 4);
			Assert.Equal(Quaternion.identity, beam.horizontalTransform.localRotation);
			// With the offset at -0.2, a vertical of -1.18 is not taken, and vertical stays at -1.
			beam.SetVertical(-1.18f);
			Assert.Equal(-1f, beam.vertical);

			Vector3 position = beam.transform.position;
			// Moving horizontal by +2 in x while keeping the offset sets the offset to -2, so
			// horizontal plus offset is unchanged; a later +0.5 offset moves the trap by exactly
			// 0.5.
			beam.MaintainHorizontalOffset(beam.horizontal + new Vector2(2f, 0f));
			Assert.Equal(-2f, beam.horizontalOffset.x, 4);
			beam.SetHorizontalOffset(beam.horizontalOffset + new Vector2(0.5f, 0f));
			AssertNear(position + new Vector3(0.5f, 0f, 0f), beam.transform.position);
		}

		/// <summary>
		/// The first Remove only erases the trap and leaves the count and the event alone; the
		/// second takes it out of the count and fires OnTrapCountChanged once.
		/// </summary>
		[Fact]
		public void TrapManagerCountsARemovedTrapOutOnlyOnceItIsErased()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			int count = TrapManager.trapCount;
			int changes = 0;
			TrapManager.OnTrapCountChanged += () => changes++;
			TrapManager.Remove(beam);
			Assert.Equal(Trap.State.Erased, beam.state);
			Assert.Equal(count, TrapManager.trapCount);
			Assert.Equal(0, changes);
			TrapManager.Remove(beam);
			Assert.Equal(count - 1, TrapManager.trapCount);
			Assert.Equal(1, changes);
		}

		/// <summary>
		/// Pop(a) with b on top does nothing, so Escape runs b. Once the stack is empty, Pop(a)
		/// still does nothing, and the back key quits without running anything.
		/// </summary>
		[Fact]
		public void BackStackPopRemovesOnlyAMatchingTop()
		{
			var ran = new List<string>();
			Action a = () => ran.Add("a");
			Action b = () => ran.Add("b");
			BackStackManager.Push(a);
			BackStackManager.Push(b);
			BackStackManager.Pop(a);
			Escape();
			Assert.Equal(new[] { "b" }, ran);
			BackStackManager.Pop(a);
			Assert.True(EscapeQuits());
			Assert.Equal(new[] { "b" }, ran);
		}

		/// <summary>
		/// The amplitude is clamped: 300 becomes 255 and 0 becomes 1, while the one-argument form
		/// uses 128. At API 25 only the duration is sent, recorded with amplitude -1.
		/// </summary>
		[Fact]
		public void J16_VibrationSendsAClampedOneShotFromApi26AndThePlainDurationBelow()
		{
			AndroidDevice.vibrations.Clear();
			Android.System.Vibrator.Vibrate(100, 300);
			Android.System.Vibrator.Vibrate(50, 0);
			Android.System.Vibrator.Vibrate(20);
			Assert.Equal(new[] { 255, 1, 128 }, AndroidDevice.vibrations.ConvertAll(v => v.amplitude));
			Assert.Equal(new long[] { 100, 50, 20 }, AndroidDevice.vibrations.ConvertAll(v => v.milliseconds));

			AndroidDevice.sdkInt = 25;
			try
			{
				// Play Mode is entered again so the game reads the lowered level; the finally puts
				// 28 back for the tests that follow.
				EngineHost.EnterPlayMode(typeof(UXManager).Assembly);
				Android.System.Vibrator.Vibrate(100, 200);
				AndroidDevice.Vibration plain = Assert.Single(AndroidDevice.vibrations);
				Assert.Equal(100, plain.milliseconds);
				Assert.Equal(-1, plain.amplitude);
			}
			finally
			{
				AndroidDevice.sdkInt = 28;
			}
		}

		/// <summary>
		/// Both messages are written into one buffer and read back in the same order, which only
		/// works if each Deserialize consumes exactly what its Serialize wrote.
		/// </summary>
		[Fact]
		public void J21_RoomMessagesRoundTripAndTheHelperMissesAndAnchors()
		{
			var writer = new NetworkWriter();
			new AnchorIdFromRoomRequestMessage { RoomId = 42 }.Serialize(writer);
			new AnchorIdFromRoomResponseMessage { Found = true, AnchorId = "anchor-7" }.Serialize(writer);
			var reader = new NetworkReader(writer.ToArray());
			var request = new AnchorIdFromRoomRequestMessage();
			request.Deserialize(reader);
			var response = new AnchorIdFromRoomResponseMessage();
			response.Deserialize(reader);
			Assert.Equal(42, request.RoomId);
			Assert.True(response.Found);
			Assert.Equal("anchor-7", response.AnchorId);

			// The helper finds no plane at the screen centre, and CreateAnchor makes an object
			// named User Anchor at the given position and rotation.
			var helper = new ARKitHelper();
			Pose hit;
			Assert.False(helper.RaycastPlane(Camera.main, 0.5f, 0.5f, out hit));
			Component anchor = helper.CreateAnchor(new Pose(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f)));
			Assert.Equal("User Anchor", anchor.gameObject.name);
			AssertNear(new Vector3(1f, 2f, 3f), anchor.transform.position);
			Assert.Equal(90f, anchor.transform.eulerAngles.y, 3);
		}
	}
}
