// Stand-ins for Unity's SceneManager (scenes are registered by the host, as code that builds them)
// and for the old UNet message classes (MessageBase, NetworkWriter, NetworkReader): a real binary
// round trip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Not part of Unity: the host registers the code that builds a scene.</summary>
		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>
		/// Destroys the current scene's objects and builds the named one; its scripts awake once it is
		/// whole. An unknown name logs an error and loads nothing.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Action build;
			if (sceneName == null || !scenes.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject o in EngineHost.objects)
			{
				Engine.DestroyNow(o);
			}
			Engine.loading = true;
			try
			{
				build();
			}
			finally
			{
				Engine.loading = false;
			}
			foreach (GameObject o in EngineHost.objects)
			{
				if (o.transform.parent == null)
				{
					Engine.Awaken(o);
				}
			}
		}
	}
}

namespace UnityEngine.Networking
{
	public abstract class MessageBase
	{
		public virtual void Serialize(NetworkWriter writer) { }
		public virtual void Deserialize(NetworkReader reader) { }
	}

	public class NetworkWriter
	{
		readonly MemoryStream stream = new MemoryStream();
		readonly BinaryWriter writer;

		public NetworkWriter() { writer = new BinaryWriter(stream); }

		public void Write(int value) { writer.Write(value); }
		public void Write(bool value) { writer.Write(value); }
		public void Write(string value) { writer.Write(value ?? ""); }

		public byte[] ToArray()
		{
			writer.Flush();
			return stream.ToArray();
		}
	}

	public class NetworkReader
	{
		readonly BinaryReader reader;

		public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }

		public int ReadInt32() { return reader.ReadInt32(); }
		public bool ReadBoolean() { return reader.ReadBoolean(); }
		public string ReadString() { return reader.ReadString(); }
	}
}
