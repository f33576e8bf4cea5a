using System;
using System.Collections.Generic;
using System.Linq;
using BootyTraps.Example;
using GoogleARCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state, as it does under Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BootyTraps.Tests
{
	/// <summary>
	/// Each test enters Play Mode afresh with the example's scene; an exception logged by any script
	/// fails the test.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		protected readonly List<string> log = new List<string>();
		readonly List<string> exceptions = new List<string>();

		protected SceneTest()
		{
			Application.logMessageReceived += OnLog;
			BootyTrapsScene.Load();
			EngineHost.Frame();
		}

		void OnLog(string message, string stackTrace, LogType type)
		{
			(type == LogType.Exception ? exceptions : log).Add(message);
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			Assert.Empty(exceptions);
		}

		/// <summary>Loads a scene of a few objects, set up as a scene asset would set them.</summary>
		protected static void LoadScene(Action build)
		{
			SceneManager.Register("Test Scene", build);
			SceneManager.LoadScene("Test Scene");
		}

		protected static GameObject Find(string name) { return BootyTrapsScene.Find(name); }
		protected static T Find<T>(string name) { return BootyTrapsScene.Find<T>(name); }
		protected static Transform Phone { get { return Find("First Person Camera").transform; } }

		protected static void Click(string button)
		{
			Assert.True(BootyTrapsScene.Click(button), button + " is not on screen");
			EngineHost.Frame();
		}

		protected static void Hold(string button, bool down)
		{
			Assert.True(BootyTrapsScene.Pointer(button, down, !down), button + " is not on screen");
			EngineHost.Frame();
		}

		protected static void Escape()
		{
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
		}

		/// <summary>Presses the back key; true if the app quit.</summary>
		protected static bool EscapeQuits()
		{
			bool quit = false;
			Action onQuit = () => quit = true;
			Application.quitting += onQuit;
			Escape();
			Application.quitting -= onQuit;
			return quit;
		}

		protected static void Look(float yaw, float pitch)
		{
			Phone.rotation = Quaternion.Euler(pitch, yaw, 0f);
		}

		protected static void FindFloor()
		{
			Session.AddPlane(new Pose(new Vector3(0f, BootyTrapsScene.FloorHeight, 0f), Quaternion.identity));
			EngineHost.Frame();
		}

		/// <summary>Finds the floor, presses Play Game and holds each toolbar button in turn.</summary>
		protected static void FinishTutorial()
		{
			FindFloor();
			Click("Play Game");
			foreach (string button in new[] { "Horizontal", "Vertical", "Rotate" })
			{
				Hold(button, true);
				Hold(button, false);
			}
			Click("Deselect");
		}

		/// <summary>Places a trap one metre in front of the phone turned to yaw, and deselects it.</summary>
		protected static T Place<T>(string button, float yaw) where T : Trap
		{
			Look(yaw, 0f);
			Click(button);
			var trap = (T)UXManager.selectedTrap;
			Click("Deselect");
			return trap;
		}

		protected static int Hearts
		{
			get { return new[] { "Heart A", "Heart B", "Heart C" }.Count(h => Find(h).activeSelf); }
		}

		protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);
		}
	}
}
