// Stand-in for the Unity engine's player loop (Awake, Start, trigger events, Update, coroutines,
// LateUpdate, OnRenderImage, deferred Destroy and OnDestroy), plus EngineHost: what the host (the
// example and the tests) does in the engine's and the device's place: step frames, touch, press keys,
// enter Play Mode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMessage(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + parameters;
			MethodInfo found;
			if (!messages.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				}
				messages[key] = found;
			}
			return found;
		}

		/// <summary>Calls the message if the script has it; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), name, args.Length);
			if (method != null && !behaviour.destroyed)
			{
				try
				{
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		/// <summary>Awake for every script not yet awoken on the active objects from root down.</summary>
		internal static void Awaken(GameObject root)
		{
			if (loading || root.destroyed || !root.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in root.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && !behaviour.awoken)
				{
					behaviour.awoken = true;
					Send(behaviour, "Awake");
				}
			}
			foreach (Transform child in root.transform.children.ToArray())
			{
				Awaken(child.gameObject);
			}
		}

		static List<MonoBehaviour> Running()
		{
			var running = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
			{
				if (o.activeInHierarchy)
				{
					running.AddRange(o.components.OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken));
				}
			}
			return running;
		}

		/// <summary>Steps the routine; false once it has finished.</summary>
		internal static bool Advance(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.routine.MoveNext())
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			// Any yield but WaitForSeconds, a nested coroutine too, resumes next frame; Unity
			// waits for a nested one to finish.
			var wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.afterFrame = Time.frameCount;
			coroutine.untilTime = wait == null ? 0f : Time.time + wait.seconds;
			return true;
		}

		internal static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			// Real time steps with the frame clock in this stub; Unity's follows the wall clock.
			Time.realtimeSinceStartup += Time.deltaTime;

			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour behaviour in running.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Physics.SendTriggers();
			foreach (MonoBehaviour behaviour in running)
			{
				if (behaviour.isActiveAndEnabled)
				{
					Send(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && Time.frameCount > coroutine.afterFrame && Time.time >= coroutine.untilTime
					&& !coroutine.owner.destroyed && !Advance(coroutine))
				{
					coroutines.Remove(coroutine);
				}
			}
			foreach (MonoBehaviour behaviour in running)
			{
				if (behaviour.isActiveAndEnabled)
				{
					Send(behaviour, "LateUpdate");
				}
			}
			foreach (Camera camera in running.Select(b => b.GetComponent<Camera>()).Where(c => c != null && c.isActiveAndEnabled).Distinct().ToArray())
			{
				foreach (MonoBehaviour behaviour in camera.gameObject.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToArray())
				{
					Send(behaviour, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 24), null);
				}
			}
			foreach (KeyValuePair<Object, float> pending in destroyQueue.ToArray())
			{
				if (Time.time >= pending.Value)
				{
					destroyQueue.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
			Input.EndFrame();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject destroying)
			{
				destroying.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => Send(b, "OnDestroy"));
			}
			else if (obj is MonoBehaviour behaviour && behaviour.awoken)
			{
				Send(behaviour, "OnDestroy");
			}
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				gameObject.transform.parent = null;
				gameObject.components.ForEach(c => c.destroyed = true);
				objects.Remove(gameObject);
				coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				coroutines.RemoveAll(c => c.owner == component);
			}
		}
	}

	/// <summary>Not part of Unity: the host's controls over the stand-in engine and device.</summary>
	public static class EngineHost
	{
		public const float FrameRate = 30f;

		/// <summary>Every live object, active or not, in the order made.</summary>
		public static IEnumerable<GameObject> objects { get { return Engine.objects.ToArray(); } }

		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Round(seconds * FrameRate); frames > 0; frames--)
			{
				Engine.Frame();
			}
		}

		/// <summary>
		/// Like entering Play Mode: the old objects go, the engine's clock and input start over, and
		/// the scripts' static fields are set back to their initial values (a domain reload).
		/// </summary>
		public static void EnterPlayMode(params Assembly[] scripts)
		{
			foreach (GameObject o in Engine.objects.ToArray())
			{
				Engine.DestroyNow(o);
			}
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Time.time = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Input.Clear();
			Screen.orientation = ScreenOrientation.Portrait;
			Physics.overlaps.Clear();
			GoogleARCore.Session.planes.Clear();
			AndroidDevice.vibrations.Clear();
			foreach (Type type in scripts.SelectMany(a => a.GetTypes()))
			{
				if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					continue;
				}
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					}
				}
				if (type.TypeInitializer != null)
				{
					// Reflection runs a type initializer only once; a call through its address runs it again.
					unsafe
					{
						((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
					}
				}
			}
		}

		public static void Touch(Vector2 position) { Input.Press(position); }
		public static void Drag(Vector2 delta) { Input.Move(delta); }
		public static void Lift() { Input.Release(); }
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		public static void Mouse(Vector3 position, int button, bool down)
		{
			Input.mousePosition = position;
			(down ? Input.buttonsDown : Input.buttonsUp).Add(button);
		}
	}

	public static class Time
	{
		public static float deltaTime = 1f / EngineHost.FrameRate;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<int> buttonsDown = new HashSet<int>();
		internal static HashSet<int> buttonsUp = new HashSet<int>();

		public static int touchCount { get { return touches.Count; } }
		public static Vector3 mousePosition { get; internal set; }

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

		internal static void Press(Vector2 position)
		{
			// Only one finger: a new touch replaces the old and fingerId stays 0; Unity tracks
			// several.
			touches.Clear();
			touches.Add(new Touch { position = position, phase = TouchPhase.Began });
		}

		internal static void Move(Vector2 delta)
		{
			if (touches.Count > 0)
			{
				Touch touch = touches[0];
				touch.position += delta;
				touch.deltaPosition = delta;
				touch.phase = TouchPhase.Moved;
				touches[0] = touch;
			}
		}

		internal static void Release()
		{
			if (touches.Count > 0)
			{
				Touch touch = touches[0];
				touch.deltaPosition = Vector2.zero;
				touch.phase = TouchPhase.Ended;
				touches[0] = touch;
			}
		}

		/// <summary>Keys and buttons count for one frame; a lifted finger is gone, a held one rests.</summary>
		internal static void EndFrame()
		{
			keysDown.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch touch = touches[i];
				touch.deltaPosition = Vector2.zero;
				touch.phase = TouchPhase.Stationary;
				touches[i] = touch;
			}
		}

		internal static void Clear()
		{
			touches.Clear();
			EndFrame();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The size changes at once here; Unity applies it when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static event Action quitting;
		public static event LogCallback logMessageReceived;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static void Quit()
		{
			// Only raises quitting and frames go on; Unity's player then exits.
			if (quitting != null)
			{
				quitting();
			}
		}

		internal static void Log(string message, string stackTrace, LogType type)
		{
			Console.WriteLine(message);
			if (logMessageReceived != null)
			{
				logMessageReceived(message, stackTrace, type);
			}
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// These pass an empty stack trace to logMessageReceived, where Unity gives the calling
		/// stack.
		/// </summary>
		public static void Log(object message) { Application.Log(message.ToString(), "", LogType.Log); }
		public static void LogError(object message) { Application.Log(message.ToString(), "", LogType.Error); }
		public static void LogException(Exception exception) { Application.Log(exception.ToString(), exception.StackTrace, LogType.Exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
