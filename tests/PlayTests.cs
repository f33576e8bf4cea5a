/*
 * Drives the example scene through its play rules by moving the phone camera, pressing buttons and
 * advancing engine time, then checking trap states, hearts, interface text and animated positions.
 * Each test first finishes the tutorial through the base class. It then places a trap with the
 * phone turned to yaw 90 or -90 and presses Play. Helpers here find the spawned chest and the
 * pooled ripple effects. Most timings are checked by running just short of a threshold and then
 * just past it, so each pair of Run calls brackets the moment a transition happens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BootyTraps.Tests
{
	public class PlayTests : SceneTest
	{
		/// <summary>
		/// Looks the chest up by its instantiated name on every read, so it returns whichever clone
		/// the scene holds at that moment.
		/// </summary>
		static TreasureChest Chest { get { return Find<TreasureChest>("Treasure Chest(Clone)"); } }

		/// <summary>
		/// Gathers every dust ripple particle system anywhere under Managers; the pooling test
		/// counts these to tell reuse of a stopped system from creation of a new one.
		/// </summary>
		static ParticleSystem[] Ripples()
		{
			return Find("Managers").transform.GetComponentsInChildren(typeof(ParticleSystem)).Cast<ParticleSystem>()
				.Where(p => p.name == "Dust Ripple(Clone)").ToArray();
		}

		/// <summary>
		/// Teleports the phone camera and runs one frame, so trigger checks see the new position
		/// before the caller asserts.
		/// </summary>
		static void WalkTo(float x, float y, float z)
		{
			Phone.position = new Vector3(x, y, z);
			EngineHost.Frame();
		}

		/// <summary>
		/// Edit starts at y 112 and, just over two seconds after Play, has slid to the mirrored
		/// -112; a tap brings it back within 0.6 s.
		/// </summary>
		[Fact]
		public void J7_PlayArmsEveryTrapPauseSuspendsAndEditResets()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			Click("Play");
			Assert.Equal(UXManager.Mode.Play, UXManager.mode);
			Assert.Equal(3, Hearts);
			Assert.Equal(Trap.State.Activated, beam.state);
			Assert.Equal(Trap.State.Activated, Chest.state);
			Assert.Equal("Let yer friends try to get yer Booty!", Find<Text>("Tutorial Text").text);
			RectTransform edit = Find<RectTransform>("Edit");
			Assert.Equal(112f, edit.anchoredPosition.y);
			EngineHost.Run(2.1f);
			Assert.InRange(edit.anchoredPosition.y, -112.01f, -111.99f);
			// A touch at the screen centre, held for one frame and then lifted, is what brings the
			// Edit button back up.
			EngineHost.Touch(new Vector2(540f, 960f));
			EngineHost.Frame();
			EngineHost.Lift();
			EngineHost.Run(0.6f);
			Assert.InRange(edit.anchoredPosition.y, 111.99f, 112.01f);
			Assert.True(Find("Tutorial Panel").activeSelf);
			// The hint panel is still shown 0.6 s after the tap but has closed 3.5 s later.
			EngineHost.Run(3.5f);
			Assert.False(Find("Tutorial Panel").activeSelf);

			Click("Pause");
			Assert.Equal(UXManager.Mode.Pause, UXManager.mode);
			Assert.Equal(Trap.State.Suspended, beam.state);
			Assert.Equal(Trap.State.Suspended, Chest.state);
			// The back key from Pause lands in Edit rather than resuming play, and the beam goes
			// to Resetting rather than straight back to Activated.
			Escape();
			Assert.Equal(UXManager.Mode.Edit, UXManager.mode);
			Assert.Equal(Trap.State.Resetting, beam.state);
			Assert.True(Find("Trap Selection").activeSelf);
		}

		[Fact]
		public void J8_TheBeamBobsAndCostsAHeartThenRearmsTwoSecondsLater()
		{
			FinishTutorial();
			BeamTrap beam = Place<BeamTrap>("Place Beam", 90f);
			Click("Play");
			Vector3 before = beam.beam.transform.localPosition;
			EngineHost.Run(0.1f);
			Vector3 after = beam.beam.transform.localPosition;
			Assert.NotEqual(before, after);
			// A near-zero cross product with transform.up means the 0.1 s displacement is parallel
			// to the trap's up axis, so the bob moves only along it.
			Assert.True(Vector3.Cross(after - before, beam.transform.up).magnitude < 0.001f);

			// Placed at yaw 90, the beam sits one metre along +x, so moving the phone there sets
			// it off.
			WalkTo(1f, 0f, 0f);
			Assert.Equal(2, Hearts);
			Assert.Equal(Trap.State.Resetting, beam.state);
			// Still Resetting at 1.9 s and Activated at 2.1 s, which pins the rearm delay between
			// those two times.
			EngineHost.Run(1.9f);
			Assert.Equal(Trap.State.Resetting, beam.state);
			EngineHost.Run(0.2f);
			Assert.Equal(Trap.State.Activated, beam.state);
		}

		[Fact]
		public void J9_TheFishTrapWarnsFiresExtendsRetractsAndRearms()
		{
			FinishTutorial();
			FishTrap fish = Place<FishTrap>("Place Fish", 90f);
			PopTrapWarningTrigger warning = fish.warningTriggerPart.GetComponent<PopTrapWarningTrigger>();
			Vector3 rest = fish.warningTriggerPart.transform.position;
			// The phone is moved out of range before Play, so the trap arms with nobody near it.
			WalkTo(-2f, 0f, 0f);
			Click("Play");
			// At x -0.2 the warning starts, but the trap does not fire; firing needs the phone at
			// 0.8.
			WalkTo(-0.2f, 0f, 0f);
			bool shook = false;
			// On any single frame the shaking part may sit at its rest position, so the loop ORs
			// the displacement over 15 frames.
			for (int frame = 0; frame < 15; frame++)
			{
				EngineHost.Frame();
				shook |= Vector3.Distance(rest, fish.warningTriggerPart.transform.position) > 0f;
			}
			Assert.True(shook);
			Assert.True(warning.soundToLoop.isPlaying);
			Assert.True(warning.lightToTurnOn.activeSelf);
			Assert.True(warning.particleEffect.activeSelf);
			// Leaving the zone ends the warning at once: the sound and light stop, and the part
			// returns exactly to its rest position.
			WalkTo(-2f, 0f, 0f);
			Assert.False(warning.soundToLoop.isPlaying);
			Assert.False(warning.lightToTurnOn.activeSelf);
			Assert.Equal(rest, fish.warningTriggerPart.transform.position);

			WalkTo(0.8f, 0f, 0f);
			Assert.Equal(Trap.State.Detonated, fish.state);
			Assert.True(fish.launchSound.isPlaying);
			Assert.True(Find<ParticleSystem>("Sparks(Clone)").isPlaying);
			// Half a second after firing, the extension is out between 0.45 and 0.6. It is
			// Resetting by 1.1 s and Activated 1.1 s after that, with the extension back at zero.
			EngineHost.Run(0.5f);
			Assert.InRange(fish.extensionTransform.localPosition.z, 0.45f, 0.6f);
			EngineHost.Run(0.6f);
			Assert.Equal(Trap.State.Resetting, fish.state);
			EngineHost.Run(1.1f);
			Assert.Equal(Trap.State.Activated, fish.state);
			Assert.Equal(0f, fish.extensionTransform.localPosition.z);

			// The head meets a player in its path while fired.
			WalkTo(0f, -0.87f, 0f);
			// Fires without the phone walking through the trigger; one second later a heart is
			// gone and the trap is Resetting.
			fish.Detonate();
			EngineHost.Run(1f);
			Assert.Equal(2, Hearts);
			Assert.Equal(Trap.State.Resetting, fish.state);
		}

		/// <summary>
		/// With the warning part removed, the trap still sets isWarning at -0.2 and detonates at
		/// 0.8, so neither path depends on that part.
		/// </summary>
		[Fact]
		public void J9_AFishTrapWithoutAWarningPartWarnsAndFires()
		{
			FinishTutorial();
			FishTrap fish = Place<FishTrap>("Place Fish", 90f);
			fish.warningTriggerPart = null;
			WalkTo(-2f, 0f, 0f);
			Click("Play");
			WalkTo(-0.2f, 0f, 0f);
			Assert.True(fish.isWarning);
			WalkTo(0.8f, 0f, 0f);
			Assert.Equal(Trap.State.Detonated, fish.state);
		}

		[Fact]
		public void J10_ThePoisonTrapWaitsWarnsFiresHoldsDissipatesAndRepeats()
		{
			FinishTutorial();
			PoisonTrap poison = Place<PoisonTrap>("Place Poison", 90f);
			Transform volume = poison.damageVolume;
			Vector3 rest = volume.position;
			Click("Play");
			Assert.True(poison.transform.Find("TrapBase").Find("Place").GetComponent<ParticleSystem>().isPlaying);
			// The first warning begins between 2.9 and 3.2 s after Play.
			EngineHost.Run(2.9f);
			Assert.False(poison.lightToTurnOn.activeSelf);
			EngineHost.Run(0.3f);
			Assert.True(poison.lightToTurnOn.activeSelf);
			Assert.True(poison.warningSound.isPlaying);
			Assert.True(poison.warningParticleEffect.activeSelf);
			// The warning ends between 6.0 and 6.3 s. At that point the smoke and the fire sound
			// start, while the damage volume is still hidden.
			EngineHost.Run(2.8f);
			Assert.True(poison.lightToTurnOn.activeSelf);
			EngineHost.Run(0.3f);
			Assert.False(poison.lightToTurnOn.activeSelf);
			Assert.True(poison.smoke.GetComponent<ParticleSystem>().isPlaying);
			Assert.True(poison.fireSound.isPlaying);
			Assert.False(volume.gameObject.activeSelf);
			EngineHost.Run(0.7f);
			// 0.7 s after firing, the volume has travelled 1.5 times 0.8, that is 1.2, from rest,
			// give or take 0.1.
			Assert.InRange(Vector3.Distance(rest, volume.position), 1.5f * 0.8f - 0.1f, 1.5f * 0.8f + 0.1f);
			EngineHost.Run(0.7f);
			// By 1.4 s it is shown at full reach, 2 units along -x, to within 0.06.
			Assert.True(volume.gameObject.activeSelf);
			AssertNear(rest + new Vector3(-2f, 0f, 0f), volume.position, 0.06f);
			Assert.True(poison.soundWhileOut.isPlaying);
			// The hold ends between 4.7 and 5.1 s later: the smoke stops and the disperse sound
			// plays while the volume is still out.
			EngineHost.Run(4.7f);
			Assert.True(poison.smoke.GetComponent<ParticleSystem>().isPlaying);
			EngineHost.Run(0.4f);
			Assert.False(poison.smoke.GetComponent<ParticleSystem>().isPlaying);
			Assert.True(poison.disperseSound.isPlaying);
			Assert.True(volume.gameObject.activeSelf);
			// 2.1 s later the volume is hidden and back at rest, and the trap is Activated again.
			EngineHost.Run(2.1f);
			Assert.False(volume.gameObject.activeSelf);
			AssertNear(rest, volume.position);
			Assert.Equal(Trap.State.Activated, poison.state);
			// 3.2 s more brings the next warning light, the same wait as the first one after Play.
			EngineHost.Run(3.2f);
			Assert.True(poison.lightToTurnOn.activeSelf);
		}

		[Fact]
		public void J10_APlayerInThePoisonLosesAHeart()
		{
			FinishTutorial();
			PoisonTrap poison = Place<PoisonTrap>("Place Poison", 90f);
			Vector3 rest = poison.damageVolume.position;
			WalkTo(-1f, 0f, 0f);
			Click("Play");
			// The phone at x -1 lies in the volume's path; it is still unhit at 7.4 s, and by 7.7
			// s one heart is gone.
			EngineHost.Run(7.4f);
			Assert.Equal(3, Hearts);
			EngineHost.Run(0.3f);
			Assert.Equal(2, Hearts);
			// A hit cuts the cycle short: the volume is hidden and back at rest, and the smoke and
			// the out sound have stopped.
			Assert.False(poison.damageVolume.gameObject.activeSelf);
			AssertNear(rest, poison.damageVolume.position);
			Assert.False(poison.smoke.GetComponent<ParticleSystem>().isPlaying);
			Assert.False(poison.soundWhileOut.isPlaying);

			// Met late in the hold, the trap still waits the whole time before its next warning.
			WalkTo(-3f, 0f, 0f);
			EngineHost.Run(11.5f);
			// Stepping back in while the volume is out for its hold costs another heart at once.
			WalkTo(-1f, 0f, 0f);
			Assert.Equal(1, Hearts);
			// 2.5 s after that hit no warning has begun yet.
			EngineHost.Run(2.5f);
			Assert.False(poison.lightToTurnOn.activeSelf);
		}

		[Fact]
		public void J11_ReachingTheChestWinsOpensTheLidAndEditClosesIt()
		{
			FinishTutorial();
			Place<BeamTrap>("Place Beam", 90f);
			TreasureChest chest = Chest;
			AudioSource song = Find<AudioSource>("Managers");
			Click("Play");
			// Moving the phone to (0, 0, 1) reaches the chest and wins.
			WalkTo(0f, 0f, 1f);
			Assert.Equal("Arr! You've captured me treasure!", Find<Text>("Game Over Text").text);
			Assert.True(Find("Game Over Panel").activeSelf);
			Assert.Equal("Win Song", song.clip.name);
			// The song volume is higher 0.2 s after the win than at the win, so the win song fades
			// in.
			float volume = song.volume;
			EngineHost.Run(0.2f);
			Assert.True(song.volume > volume);
			// The chest particles start between 3.7 and 4.1 s after the win, with the lid swung to
			// about 164 degrees about z.
			EngineHost.Run(3.5f);
			Assert.False(chest.ps.isPlaying);
			EngineHost.Run(0.4f);
			Assert.True(chest.ps.isPlaying);
			Assert.InRange(chest.lid.transform.localEulerAngles.z, 163f, 165.01f);

			// Edit at once snaps the lid shut, stops the particles and clears isOpen, and the song
			// volume then falls.
			Click("Edit");
			Assert.Equal(Vector3.zero, chest.lid.transform.localEulerAngles);
			Assert.False(chest.ps.isPlaying);
			Assert.False(chest.isOpen);
			volume = song.volume;
			EngineHost.Run(0.2f);
			Assert.True(song.volume < volume);
		}

		[Fact]
		public void J12_ThreeHitsEndTheGameAndEditRestoresTheHearts()
		{
			FinishTutorial();
			Place<BeamTrap>("Place Beam", 90f);
			Click("Play");
			Image flash = Find<Image>("Damage Flash");
			// Two hits, each followed by stepping away and waiting 2.1 s. Green flash between 0.3
			// and 0.45 right after a hit, zero after the wait, so the beam has rearmed before the
			// next.
			for (int hit = 1; hit < 3; hit++)
			{
				WalkTo(1f, 0f, 0f);
				Assert.Equal(3 - hit, Hearts);
				Assert.InRange(flash.color.g, 0.3f, 0.45f);
				WalkTo(0f, 0f, 0f);
				EngineHost.Run(2.1f);
				Assert.Equal(0f, flash.color.g);
			}
			// The third hit ends the game: zero hearts, GameOver mode, the chest suspended and the
			// losing text shown.
			WalkTo(1f, 0f, 0f);
			Assert.Equal(0, Hearts);
			Assert.Equal(UXManager.Mode.GameOver, UXManager.mode);
			Assert.Equal(Trap.State.Suspended, Chest.state);
			Assert.Equal("HarHarARRR! You ain't gettin' my Booty!", Find<Text>("Game Over Text").text);
			Assert.True(Find("Game Over Interface").activeSelf);
			// Two seconds into GameOver the flash green holds at 0.25 instead of fading to zero.
			EngineHost.Run(2f);
			Assert.InRange(flash.color.g, 0.249f, 0.251f);

			// Back To Edit restores all three hearts, and the flash fades to zero within 1.1 s.
			Click("Back To Edit");
			Assert.Equal(3, Hearts);
			Assert.False(Find("Game Over Interface").activeSelf);
			EngineHost.Run(1.1f);
			Assert.InRange(flash.color.g, -0.001f, 0.001f);
		}

		[Fact]
		public void J15_ParticleSystemsArePooledUnderTheManagerAndReusedOnceStopped()
		{
			FinishTutorial();
			// The trap is selected without Place, so it stays selected while its ripple is
			// checked.
			Look(90f, 0f);
			Click("Place Fish");
			// Selecting a placement plays exactly one ripple, at the trap's position, with a start
			// lifetime of 0.4.
			ParticleSystem ripple = Assert.Single(Ripples());
			Assert.True(ripple.isPlaying);
			AssertNear(UXManager.selectedTrap.transform.position, ripple.transform.position);
			Assert.Equal(0.4f, ripple.main.startLifetime);

			// After a manual stop and Escape, no second system appears; the same one plays again
			// with a lifetime of 0.6.
			ripple.Stop();
			Escape();
			Assert.Single(Ripples());
			Assert.True(ripple.isPlaying);
			Assert.Equal(0.6f, ripple.main.startLifetime);

			// A second placement while the first ripple is still playing adds a second pooled
			// system.
			Place<FishTrap>("Place Fish", -90f);
			Assert.Equal(2, Ripples().Length);
		}
	}
}
