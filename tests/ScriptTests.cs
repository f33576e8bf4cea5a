/*
 * Tests the game's smaller scripts one at a time. Each test builds a few objects in a LoadScene
 * callback, set up the way a scene asset would set them, then advances frames or time. It then
 * checks transforms, materials, renderers, audio and the log. Objects made inside the callback are
 * captured into locals, so the test body can reach them after the load. Make creates a named
 * object with the given components under a parent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

namespace BootyTraps.Tests
{
	/// <summary>The other scripts, on objects set up as a scene would.</summary>
	public class ScriptTests : SceneTest
	{
		/// <summary>
		/// SetParent with false keeps the local values, so positions set afterwards are relative to
		/// the parent; a null parent leaves the object at the root.
		/// </summary>
		static GameObject Make(string name, Transform parent, params System.Type[] types)
		{
			var o = new GameObject(name, types);
			o.transform.SetParent(parent, false);
			return o;
		}

		/// <summary>
		/// The parent swaps in a ClipSurface material carrying its albedo, and parent and child get
		/// the same clipping centre and forward. With the plane at (1, 2, 3) turned 90 degrees
		/// about y, forward is +x, and the 0.5 offset along it gives the centre (1.5, 2, 3).
		/// </summary>
		[Fact]
		public void J18_ParentAndChildClipAlongTheSamePlane()
		{
			var albedo = new Texture2D();
			MaterialClipper clipper = null;
			Renderer child = null;
			Transform plane = null;
			LoadScene(() =>
			{
				plane = new GameObject("Clipping Plane").transform;
				clipper = Make("Clipped", null, typeof(MeshRenderer), typeof(MaterialClipper)).GetComponent<MaterialClipper>();
				clipper.albedo = albedo;
				clipper.clipSurfaceShader = Shader.Find("BootyTraps/ClipSurface");
				clipper.clippingTransform = plane;
				clipper.offset = 0.5f;
				child = Make("Clipped Child", clipper.transform, typeof(MeshRenderer), typeof(MaterialClipperChild)).GetComponent<Renderer>();
				child.GetComponent<MaterialClipperChild>().parent = clipper;
			});
			EngineHost.Frame();
			plane.position = new Vector3(1f, 2f, 3f);
			plane.rotation = Quaternion.Euler(0f, 90f, 0f);
			EngineHost.Frame();

			Material parentMaterial = clipper.GetComponent<Renderer>().sharedMaterial;
			Assert.Equal("BootyTraps/ClipSurface", parentMaterial.shader.name);
			Assert.Same(albedo, parentMaterial.GetTexture("_MainTex"));
			foreach (Material material in new[] { parentMaterial, child.sharedMaterial })
			{
				AssertNear(new Vector3(1.5f, 2f, 3f), material.GetVector("_ClippingCenter"));
				AssertNear(Vector3.right, material.GetVector("_WorldForward"));
			}
		}

		/// <summary>
		/// RenderBehind gives each child renderer its own material at queue 2002, so the two
		/// siblings no longer share one, and RenderBehindFurther uses 2007. The shared source
		/// material stays at 2000.
		/// </summary>
		[Fact]
		public void J19_RenderBehindSetsTheQueueOnEachChildsOwnMaterialCopy()
		{
			var shared = new Material(Shader.Find("Standard"));
			GameObject behind = null;
			GameObject further = null;
			LoadScene(() =>
			{
				behind = new GameObject("Behind", typeof(RenderBehind));
				further = new GameObject("Further", typeof(RenderBehindFurther));
				// Behind appears twice so it gets two parts, letting the test check that their
				// materials are separate copies.
				foreach (GameObject parent in new[] { behind, behind, further })
				{
					Make("Part", parent.transform, typeof(MeshRenderer)).GetComponent<Renderer>().sharedMaterial = shared;
				}
			});
			EngineHost.Frame();
			Renderer[] behindParts = behind.transform.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().ToArray();
			Assert.All(behindParts, r => Assert.Equal(2002, r.sharedMaterial.renderQueue));
			Assert.NotSame(behindParts[0].sharedMaterial, behindParts[1].sharedMaterial);
			Assert.Equal(2007, further.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial.renderQueue);
			Assert.Equal(2000, shared.renderQueue);
		}

		/// <summary>
		/// The colour is a lerp from colorA to colorB by (sin(4t) + 1) / 2 of real time, so only
		/// blue is compared, to four places. Remove then sets black and an effect distance of 0.5
		/// on each axis.
		/// </summary>
		[Fact]
		public void J20_OutlinesSwingBetweenTheirColoursAndRemoveSetsBlack()
		{
			var animator = Find<ButtonOutlineAnimationManager>("Managers");
			Outline outline = Find<Outline>("Vertical");
			animator.Add(outline);
			EngineHost.Frame();
			Color expected = Color.Lerp(animator.colorA, animator.colorB, (Mathf.Sin(Time.realtimeSinceStartup * 4f) + 1f) / 2f);
			Assert.Equal(expected.b, outline.effectColor.b, 4);
			animator.Remove(outline);
			EngineHost.Frame();
			Assert.Equal(Color.black, outline.effectColor);
			Assert.Equal(Vector2.one * 0.5f, outline.effectDistance);
		}

		/// <summary>
		/// Speed 2 and range 0 to 0.4 give an offset of 0.4 · (sin(2t) + 1) / 2. It is added to
		/// anchored x, from 10, and to alpha, from 0.5, while y stays at 20. The spinner at 90
		/// degrees per second reaches 45 after 0.5 s.
		/// </summary>
		[Fact]
		public void J20_PropertyAnimatorRunsItsPropertiesAndTimesItsTransitions()
		{
			PropertyAnimator animator = null;
			RotateBeam spinner = null;
			LoadScene(() =>
			{
				GameObject animated = Make("Animated", null, typeof(RectTransform), typeof(Image), typeof(PropertyAnimator));
				((RectTransform)animated.transform).anchoredPosition = new Vector2(10f, 20f);
				animated.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
				animator = animated.GetComponent<PropertyAnimator>();
				animator.animatedProperties = new[]
				{
					new AnimatedProperty { properties = new[] { Property.AnchoredPositionX, Property.Transparency }, speed = 2f, range = new Range(0f, 0.4f) }
				};
				spinner = Make("Spinner", null, typeof(RotateBeam)).GetComponent<RotateBeam>();
				spinner.spinSpeed = 90f;
			});
			EngineHost.Run(0.5f);
			float lerp = 0.4f * (Mathf.Sin(Time.realtimeSinceStartup * 2f) + 1f) / 2f;
			var rect = (RectTransform)animator.transform;
			Assert.Equal(10f + lerp, rect.anchoredPosition.x, 4);
			Assert.Equal(20f, rect.anchoredPosition.y);
			Assert.Equal(0.5f + lerp, animator.GetComponent<Image>().color.a, 4);
			Assert.InRange(spinner.transform.localEulerAngles.y, 44.9f, 45.1f);

			// AnimateOut takes between 1.9 and 2.1 s to reach Inactive and hide the object;
			// AnimateIn shows it at once and is Active within 2.1 s.
			animator.AnimateOut();
			EngineHost.Run(1.9f);
			Assert.Equal(PropertyAnimator.State.AnimatingOut, animator.state);
			EngineHost.Run(0.2f);
			Assert.Equal(PropertyAnimator.State.Inactive, animator.state);
			Assert.False(animator.gameObject.activeSelf);
			animator.AnimateIn();
			Assert.True(animator.gameObject.activeSelf);
			EngineHost.Run(2.1f);
			Assert.Equal(PropertyAnimator.State.Active, animator.state);
		}

		/// <summary>
		/// SwitchSize(2) shows only the M preview and picks the M beam prefab. Holding the right
		/// button moves the preview to where the mouse ray meets the ground. Releasing it hides the
		/// preview and leaves one active clone of Beam M with the preview's position and rotation.
		/// Pressing again leaves the preview hidden.
		/// </summary>
		[Fact]
		public void J22_TheChosenBeamPreviewFollowsTheMouseAndRightClickPlacesIt()
		{
			Test sizer = null;
			LoadScene(() =>
			{
				GameObject camera = Make("Main Camera", null, typeof(Camera));
				camera.tag = "MainCamera";
				camera.transform.position = new Vector3(0f, 5f, 0f);
				camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
				Make("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(20f, 0.1f, 20f);
				Transform prefabs = Make("Beam Prefabs", null).transform;
				// The prefab holder is inactive so its templates stay hidden; the clone check then
				// picks the one Beam M that is not the template.
				prefabs.gameObject.SetActive(false);
				sizer = Make("Sizer", null, typeof(Test)).GetComponent<Test>();
				sizer.preview = Make("Preview", null);
				// Side markers half a unit above the preview's origin: 0.1 to the front and back,
				// 0.5 to the left and right.
				foreach (var (side, x, z) in new[] { ("Top", 0f, 0.1f), ("Bottom", 0f, -0.1f), ("Left", -0.5f, 0f), ("Right", 0.5f, 0f) })
				{
					Make(side, sizer.preview.transform).transform.localPosition = new Vector3(x, 0.5f, z);
				}
				sizer.previewS = Make("Preview S", null);
				sizer.previewM = Make("Preview M", null);
				sizer.previewL = Make("Preview L", null);
				sizer.beamTrapS = Make("Beam S", prefabs);
				sizer.beamTrapM = Make("Beam M", prefabs);
				sizer.beamTrapL = Make("Beam L", prefabs);
			});
			EngineHost.Frame();
			sizer.SwitchSize(2);
			Assert.Equal(new[] { false, true, false }, new[] { sizer.previewS, sizer.previewM, sizer.previewL }.Select(p => p.activeSelf));
			Assert.Same(sizer.beamTrapM, sizer.beamTrap);

			var mouse = new Vector3(700f, 1200f, 0f);
			Ray ray = Camera.main.ScreenPointToRay(mouse);
			// The ground box is 0.1 thick and centred at 0, so its top is at 0.05. The distance
			// along the ray to that height is (origin.y - 0.05) divided by the downward y of the
			// direction.
			Vector3 hit = ray.GetPoint((ray.origin.y - 0.05f) / -ray.direction.y);
			EngineHost.Mouse(mouse, 1, true);
			EngineHost.Frame();
			Assert.True(sizer.preview.activeSelf);
			AssertNear(hit, sizer.preview.transform.position);
			EngineHost.Mouse(mouse, 1, false);
			EngineHost.Frame();
			Assert.False(sizer.preview.activeSelf);
			GameObject clone = EngineHost.objects.Single(o => o.name == "Beam M" && o != sizer.beamTrapM);
			Assert.True(clone.activeInHierarchy);
			AssertNear(sizer.preview.transform.position, clone.transform.position);
			Assert.Equal(sizer.preview.transform.rotation, clone.transform.rotation);

			EngineHost.Mouse(mouse, 1, true);
			EngineHost.Frame();
			Assert.False(sizer.preview.activeSelf);

			// A wall behind the right side alone: the side check meets it, so the preview keeps its turn.
			sizer.preview.transform.rotation = Quaternion.identity;
			GameObject wall = Make("Wall", null, typeof(BoxCollider));
			wall.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
			// The 0.2 box sits level with the right marker and half a unit back along z.
			wall.transform.position = sizer.preview.transform.position + new Vector3(0.5f, 0.5f, -0.5f);
			EngineHost.Frame();
			Assert.Equal(Quaternion.identity, sizer.preview.transform.rotation);
		}

		/// <summary>
		/// The eye's local y scale starts at 0.12 and is 0.17 after the first frame at speed 10.
		/// </summary>
		[Fact]
		public void J23_TheEyeOpensUntilPastThreeTenthsThenHidesAndAHitFlashesIt()
		{
			Eye eye = null;
			Renderer socket = null;
			LoadScene(() =>
			{
				socket = Make("Socket", null, typeof(MeshRenderer)).GetComponent<Renderer>();
				GameObject eyeObject = Make("Eye", socket.transform, typeof(MeshRenderer), typeof(ParticleSystem), typeof(Eye));
				eyeObject.transform.localScale = new Vector3(1f, 0.12f, 1f);
				eye = eyeObject.GetComponent<Eye>();
				eye.speed = 10f;
				eye.hit = eyeObject.GetComponent<ParticleSystem>();
			});
			EngineHost.Frame();
			Assert.Equal(0.17f, eye.transform.localScale.y, 4);
			// Between 0.1 and 0.2 s it opens past 0.3, and both the socket and eye renderers are
			// turned off.
			EngineHost.Run(0.1f);
			Assert.True(socket.enabled);
			EngineHost.Run(0.1f);
			Assert.False(socket.enabled);
			Assert.False(eye.GetComponent<Renderer>().enabled);

			// A hit shows both renderers, closes the eye to 0, plays the hit particles and tints
			// the socket red. The tint is back to black within 0.15 s. The eye stays shut at 0.65
			// s and has begun to open by 0.75 s.
			eye.Hit();
			Assert.True(socket.enabled);
			Assert.True(eye.GetComponent<Renderer>().enabled);
			Assert.Equal(0f, eye.transform.localScale.y);
			Assert.True(eye.hit.isPlaying);
			Assert.True(socket.material.color.r > 0f);
			EngineHost.Run(0.15f);
			Assert.Equal(Color.black, socket.material.color);
			EngineHost.Run(0.5f);
			Assert.Equal(0f, eye.transform.localScale.y);
			EngineHost.Run(0.1f);
			Assert.True(eye.transform.localScale.y > 0f);
		}

		/// <summary>
		/// RenderOnOff shows its renderer once hit is set, and within 1.1 s hides it again and
		/// clears hit. FollowTarget sits at the target plus the offset, (1, 3, 3).
		/// </summary>
		[Fact]
		public void J24_RenderOnOffPlayerTriggerDeadSmokeAndFollowTarget()
		{
			RenderOnOff marker = null;
			GameObject smoke = null;
			FollowTarget follower = null;
			GameObject spear = null;
			LoadScene(() =>
			{
				marker = Make("Hit Marker", null, typeof(MeshRenderer), typeof(RenderOnOff)).GetComponent<RenderOnOff>();
				smoke = Make("Smoke", null, typeof(DeadSmoke));
				follower = Make("Follower", null, typeof(FollowTarget)).GetComponent<FollowTarget>();
				follower.target = Make("Target", null).transform;
				follower.target.position = new Vector3(1f, 2f, 3f);
				follower.offset = new Vector3(0f, 1f, 0f);
				Make("Player", null, typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerTrigger));
				spear = Make("Spear", null, typeof(BoxCollider));
				spear.tag = "Spear";
				spear.GetComponent<BoxCollider>().isTrigger = true;
				spear.transform.position = new Vector3(10f, 0f, 0f);
			});
			EngineHost.Frame();
			Assert.False(marker.rend.enabled);
			marker.hit = true;
			EngineHost.Frame();
			Assert.True(marker.rend.enabled);
			EngineHost.Run(1.1f);
			Assert.False(marker.rend.enabled);
			Assert.False(marker.hit);
			AssertNear(new Vector3(1f, 3f, 3f), follower.transform.position);

			// The log is cleared so that only messages from the spear moving onto the player
			// remain; this one overlap logs the line twice.
			log.Clear();
			spear.transform.position = Vector3.zero;
			EngineHost.Frame();
			Assert.Equal(new[] { "PLAYER Is HIT", "PLAYER Is HIT" }, log);
			// Unity's overloaded equality makes a destroyed object compare equal to null, so this
			// shows DeadSmoke destroys its object within one second.
			Assert.True(smoke != null);
			EngineHost.Run(1f);
			Assert.True(smoke == null);
		}

		[Fact]
		public void J25_VolumeFallsWithDistanceFromTheFirstPersonCamera()
		{
			ToonWorld speaker = null;
			LoadScene(() =>
			{
				// The speaker's distance is taken from an object of this name, placed at the
				// origin.
				Make("First Person Camera", null);
				speaker = Make("Speaker", null, typeof(AudioSource), typeof(ToonWorld)).GetComponent<ToonWorld>();
				speaker.MixLevel = 1f;
				speaker.min_distance = 1f;
				speaker.max_distance = 5f;
				speaker.order = 2f;
			});
			AudioSource source = speaker.GetComponent<AudioSource>();
			// Cases as (mix, distance, volume): between min 1 and max 5, distance 3 gives 0.75;
			// inside min gives 1; beyond max gives 0; halving the mix halves 0.75 to 0.375. The
			// values fit 1 - ((3 - 1) / 4) to the power 2, that is 1 - 0.25.
			foreach (var (mixLevel, distance, volume) in new[] { (1f, 3f, 0.75f), (1f, 0.5f, 1f), (1f, 6f, 0f), (0.5f, 3f, 0.375f) })
			{
				speaker.MixLevel = mixLevel;
				speaker.transform.position = new Vector3(0f, 0f, distance);
				EngineHost.Frame();
				Assert.Equal(volume, source.volume, 4);
			}
		}

		/// <summary>
		/// An unregistered name only logs a message containing it and leaves the scene as it is. A
		/// registered one replaces the scene, so the button is gone and the Level 2 marker exists.
		/// </summary>
		[Fact]
		public void J26_GameButtonLoadsTheNamedSceneAndNothingForAnUnknownName()
		{
			// Registered before the button is clicked, so the name is known when the button asks
			// for that scene.
			SceneManager.Register("Level 2", () => new GameObject("Level 2 Marker"));
			GameButton button = null;
			LoadScene(() => button = Make("Button", null, typeof(GameButton)).GetComponent<GameButton>());
			button.level = "Nowhere";
			button.WhenClicked();
			Assert.NotNull(Find("Button"));
			Assert.Contains(log, line => line.Contains("Nowhere"));
			button.level = "Level 2";
			button.WhenClicked();
			Assert.Null(Find("Button"));
			Assert.NotNull(Find("Level 2 Marker"));
		}
	}
}
