/*
 * Tests of the menu flow: floor-search messages, menu layout by screen orientation, the credits
 * panel, the tutorial that follows Play Game, the back key's undo order and the theme-song fades.
 * Each test works through the scene with the SceneTest helpers (Find, Click, Hold, Escape,
 * FindFloor, FinishTutorial). It moves time with EngineHost, where Run advances the given seconds
 * and Frame advances one frame. It then checks which objects are active, what the texts say, and
 * the static UXManager state. Scripts react only when a frame runs, so the asserts after a change
 * follow a Frame or Run call, or come after a helper that runs frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BootyTraps.Tests
{
	public class MenuTests : SceneTest
	{
		[Fact]
		public void J1_FloorSearchShowsTheMessagesThenTheLowestPlaneIsTheFloor()
		{
			// Before any plane is found, only the searching message shows and both menu buttons
			// stay hidden.
			Text message = Find<Text>("Searching Message");
			Assert.True(message.gameObject.activeInHierarchy);
			Assert.False(Find("Play Game").activeSelf);
			Assert.False(Find("Credits").activeSelf);
			// The 0.2 s step straddles the 10 s mark. The first text still shows at 9.9 s and the
			// second shows by 10.1 s. The next 10 s brings the third text, by 20.1 s.
			EngineHost.Run(9.9f);
			Assert.Equal("Mop the floor with yer phone to find it!", message.text);
			EngineHost.Run(0.2f);
			Assert.Equal("Keep mopping, you swab!", message.text);
			EngineHost.Run(10f);
			Assert.Equal("You daft? Keep mopping!", message.text);

			// The two planes sit at y -0.4 and -1.3, and the lower one, -1.3, must win. The floor
			// marker is placed at that plane's pose, so x 1 and z 2 come from it as well.
			GoogleARCore.Session.AddPlane(new Pose(new Vector3(0f, -0.4f, 0f), Quaternion.identity));
			GoogleARCore.Session.AddPlane(new Pose(new Vector3(1f, -1.3f, 2f), Quaternion.identity));
			// One frame lets the scripts pick up the new planes before the asserts.
			EngineHost.Frame();
			Assert.Equal(-1.3f, UXManager.floorHeight);
			AssertNear(new Vector3(1f, -1.3f, 2f), Find<FloorVisualizer>("Floor(Clone)").transform.position);
			Assert.False(message.gameObject.activeSelf);
			Assert.True(Find("Play Game").activeSelf);
			Assert.True(Find("Credits").activeSelf);
			// The last vibration, the one sent when the floor is found, has amplitude 255.
			Assert.Equal(255, AndroidDevice.vibrations[AndroidDevice.vibrations.Count - 1].amplitude);
		}

		[Fact]
		public void J1_MenuButtonsFollowOrientationAndTheTitleHidesInLandscapeLeftWithAFloor()
		{
			// In portrait the buttons sit at 120 and 0. In LandscapeLeft they move to 55 and -10
			// after one frame.
			Assert.Equal(120f, Find<RectTransform>("Play Game").anchoredPosition.y);
			Assert.Equal(0f, Find<RectTransform>("Credits").anchoredPosition.y);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			EngineHost.Frame();
			Assert.Equal(55f, Find<RectTransform>("Play Game").anchoredPosition.y);
			Assert.Equal(-10f, Find<RectTransform>("Credits").anchoredPosition.y);
			Assert.True(Find("Title").activeSelf);
			// The title hides only in LandscapeLeft once a floor exists. Switching to
			// LandscapeRight brings it back.
			FindFloor();
			Assert.False(Find("Title").activeSelf);
			Screen.orientation = ScreenOrientation.LandscapeRight;
			EngineHost.Frame();
			Assert.True(Find("Title").activeSelf);
		}

		[Fact]
		public void J2_CreditsOpenAndCloseByButtonOrBackKey()
		{
			FindFloor();
			Click("Credits");
			Assert.True(Find("Credits Panel").activeSelf);
			Assert.False(Find("Play Game").activeSelf);
			Assert.False(Find("Credits").activeSelf);
			Click("Credits Back");
			Assert.False(Find("Credits Panel").activeSelf);
			Assert.True(Find("Play Game").activeSelf);
			Assert.True(Find("Credits").activeSelf);
			Click("Credits");
			// The back key closes the credits just as the Credits Back button does.
			Escape();
			Assert.False(Find("Credits Panel").activeSelf);
			Assert.True(Find("Credits").activeSelf);
		}

		[Fact]
		public void J3_PlayGameStartsTheTutorialThatEndsWithTheChestPlaced()
		{
			FindFloor();
			Click("Play Game");
			Assert.False(Find("Main Menu").activeSelf);
			Assert.False(Find("Title").activeSelf);
			TreasureChest chest = Find<TreasureChest>("Treasure Chest(Clone)");
			Assert.Same(chest, UXManager.selectedTrap);
			// The chest stands 1 m ahead at y -1.2, the floor height the placement tests also
			// expect after FindFloor.
			AssertNear(new Vector3(0f, -1.2f, 1f), chest.transform.position);
			Text tut = Find<Text>("Tutorial Text");
			Assert.Equal("Welcome! Here's yer Booty!", tut.text);
			Assert.False(Find("Trash").activeSelf);
			// The hint changes only after the 4 s welcome.
			EngineHost.Run(4f);
			Assert.Equal("Hold this button!", tut.text);
			Outline outline = Find<Outline>("Horizontal");
			// The button outline pulses, so its effect colour differs from one frame to the next.
			Color pulse = outline.effectColor;
			EngineHost.Frame();
			Assert.NotEqual(pulse, outline.effectColor);
			// During the tutorial, Deselect leaves the chest selected.
			Click("Deselect");
			Assert.Same(chest, UXManager.selectedTrap);

			// The hints come in the order of the loop below. Pressing a button shows the next hint
			// and releasing it shows the one after. For example, releasing Horizontal gives "Now
			// hold this button!".
			string[] hints = { "Move yer phone or yer finger!", "Now hold this button!", "Move yer finger up or down!",
				"At last, this here button!", "Move yer finger left or right!", "Tap on empty area to place yer chest!" };
			int hint = 0;
			foreach (string button in new[] { "Horizontal", "Vertical", "Rotate" })
			{
				Hold(button, true);
				Assert.Equal(hints[hint++], tut.text);
				Hold(button, false);
				Assert.Equal(hints[hint++], tut.text);
			}
			// After the last hint, Deselect works. It drops the chest, closes the tutorial panel
			// and shows the trash button.
			Click("Deselect");
			Assert.Null(UXManager.selectedTrap);
			Assert.False(Find("Tutorial Panel").activeSelf);
			Assert.True(Find("Trash").activeSelf);
		}

		[Fact]
		public void TutorialHintsAdvanceOnlyTheFirstTime()
		{
			FindFloor();
			Click("Play Game");
			Text tut = Find<Text>("Tutorial Text");
			Hold("Horizontal", true);
			EngineHost.Run(4f);
			// Held before the 4 s wait ended: the hold hint is skipped.
			Assert.Equal("Move yer phone or yer finger!", tut.text);
			Hold("Horizontal", false);
			Hold("Vertical", true);
			Hold("Vertical", false);
			Hold("Horizontal", true);
			Hold("Horizontal", false);
			Assert.Equal("At last, this here button!", tut.text);
			Assert.False(Find<UXManager>("Managers").canDeselect);
		}

		[Fact]
		public void J13_BackKeyRunsTheNewestActionAndQuitsWhenNoneIsLeft()
		{
			// The back key undoes the newest action first. While a new beam is being placed it
			// erases the beam and returns placement to Idle. In Play mode it returns to Edit.
			FinishTutorial();
			TreasureChest chest = Find<TreasureChest>("Treasure Chest(Clone)");
			Look(90f, 0f);
			Click("Place Beam");
			Trap beam = UXManager.selectedTrap;
			Escape();
			Assert.Equal(Trap.State.Erased, beam.state);
			Assert.Equal(UXManager.PlacementMode.Idle, UXManager.placementMode);

			Place<FishTrap>("Place Fish", -90f);
			Click("Play");
			Escape();
			Assert.Equal(UXManager.Mode.Edit, UXManager.mode);

			// The next back key leaves the game for the main menu with the title song. It erases
			// the chest and hides the tutorial. With nothing left, one more back key quits.
			Escape();
			Assert.True(Find("Main Menu").activeSelf);
			Assert.True(Find("Title").activeSelf);
			Assert.Equal("Title Song", Find<AudioSource>("Managers").clip.name);
			Assert.Equal(Trap.State.Erased, chest.state);
			Assert.False(Find("Tutorial").activeSelf);

			Assert.True(EscapeQuits());
		}

		[Fact]
		public void J14_ThemeSongFadesOutAndInAtHalfASecond()
		{
			FindFloor();
			AudioSource song = Find<AudioSource>("Managers");
			Click("Play Game");
			EngineHost.Run(1f);
			// The asserts fit a fade of 0.5 volume per second from full: 0.5 at 1 s and 0 at 2 s.
			// The extra 0.1 s leaves a margin.
			Assert.InRange(song.volume, 0.45f, 0.55f);
			EngineHost.Run(1.1f);
			Assert.Equal(0f, song.volume);

			// Per the asserts, LoadSong(false) puts in the win song, and FadeIn starts it playing
			// and brings it back to about half volume in 1 s.
			Find<ThemeSongManager>("Managers").LoadSong(false);
			ThemeSongManager.FadeIn();
			EngineHost.Run(1f);
			Assert.InRange(song.volume, 0.45f, 0.55f);
			Assert.Equal("Win Song", song.clip.name);
			Assert.True(song.isPlaying);
		}
	}
}
