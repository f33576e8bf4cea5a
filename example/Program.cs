using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleARCore;
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps.Example
{
	/// <summary>
	/// The example host: loads the game's scene and turns each typed line into what the AR device
	/// and the touch screen would give, then prints what a player would see.
	/// </summary>
	public static class Program
	{
		static readonly string[] texts = { "Searching Message", "Tutorial Text", "Prompt", "Game Over Text" };
		static readonly string[] buttons = { "Play Game", "Credits", "Credits Back", "Play", "Place Beam", "Place Fish", "Place Poison", "Clear",
			"Horizontal", "Vertical", "Rotate", "Trash", "Edit", "Pause", "Back To Edit" };
		static int vibrationsShown;

		public static void Main()
		{
			bool quit = false;
			Application.quitting += () => quit = true;
			BootyTrapsScene.Load();
			EngineHost.Frame();
			Print();

			string line;
			while (!quit && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line.Trim());
				try
				{
					Run(words[0], words.Skip(1).ToArray());
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
				{
					Console.WriteLine("  ? plane Y | move X Y Z | look YAW PITCH | click|down|up NAME | touch X Y | drag DX DY | lift | key escape | wait SECONDS");
					continue;
				}
				Print();
			}
			if (quit)
			{
				Console.WriteLine("  (the app quit)");
			}
		}

		static void Run(string command, string[] args)
		{
			Transform phone = BootyTrapsScene.Find("First Person Camera").transform;
			string name = string.Join(" ", args);
			switch (command)
			{
				case "plane":
					Session.AddPlane(new Pose(new Vector3(0f, Number(args[0]), 0f), Quaternion.identity));
					break;
				case "move":
					phone.position = new Vector3(Number(args[0]), Number(args[1]), Number(args[2]));
					break;
				case "look":
					phone.rotation = Quaternion.Euler(Number(args[1]), Number(args[0]), 0f);
					break;
				case "click":
				case "down":
				case "up":
					if (!BootyTrapsScene.Pointer(name, command != "up", command != "down"))
					{
						Console.WriteLine("  (" + name + " is not on screen)");
					}
					break;
				case "touch":
					EngineHost.Touch(new Vector2(Number(args[0]), Number(args[1])));
					break;
				case "drag":
					EngineHost.Drag(new Vector2(Number(args[0]), Number(args[1])));
					break;
				case "lift":
					EngineHost.Lift();
					break;
				case "key":
					EngineHost.PressKey(KeyCode.Escape);
					break;
				case "wait":
					EngineHost.Run(Number(args[0]));
					return;
				default:
					throw new FormatException();
			}
			EngineHost.Frame();
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		static void Print()
		{
			foreach (string text in texts)
			{
				GameObject shown = BootyTrapsScene.Find(text);
				if (shown != null && shown.activeInHierarchy && shown.GetComponent<Text>().text != "")
				{
					Console.WriteLine("  " + text + ": \"" + shown.GetComponent<Text>().text + "\"");
				}
			}
			IEnumerable<string> onScreen = buttons.Where(b => BootyTrapsScene.Find(b).activeInHierarchy
				&& BootyTrapsScene.Find<Selectable>(b).interactable);
			Console.WriteLine("  buttons: " + string.Join(", ", onScreen));
			int hearts = new[] { "Heart A", "Heart B", "Heart C" }.Count(h => BootyTrapsScene.Find(h).activeInHierarchy);
			Console.WriteLine("  hearts: " + hearts + "  mode: " + UXManager.mode + "  placement: " + UXManager.placementMode
				+ "  traps: " + TrapManager.trapCount);
			foreach (AndroidDevice.Vibration vibration in AndroidDevice.vibrations.Skip(vibrationsShown))
			{
				Console.WriteLine("  vibrates " + vibration.milliseconds + " ms" + (vibration.amplitude < 0 ? "" : " at " + vibration.amplitude));
			}
			vibrationsShown = AndroidDevice.vibrations.Count;
		}
	}
}
