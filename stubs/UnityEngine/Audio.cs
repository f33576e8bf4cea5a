// Stand-in for the Unity engine's audio and particles: nothing is heard or drawn, the sources and
// systems keep their state.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		float sourceVolume = 1f;

		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

		/// <summary>
		/// Plays until Stop, even without a clip; Unity's ends with the clip.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		float lifetime = 5f;
		float speed = 5f;

		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public MainModule main { get { return new MainModule { system = this }; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public struct MainModule
		{
			internal ParticleSystem system;

			public float startLifetime { get { return system.lifetime; } set { system.lifetime = value; } }
			public float startSpeed { get { return system.speed; } set { system.speed = value; } }
		}
	}
}
