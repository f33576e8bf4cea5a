/*
 * Runs a RectTransform's AnimatedProperty entries through a small state machine. Start initializes
 * every entry against the same RectTransform, and Update animates them only while the state is
 * Active. AnimateIn and AnimateOut record a start time and then run a 2-second transition. At the
 * end of it the object becomes Active, or it is deactivated and marked Inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
	[RequireComponent(typeof(RectTransform))]
	public class PropertyAnimator : MonoBehaviour
	{
		private const float ANIMATE_DURATION_SECONDS = 2f;
		
		[System.Serializable]
		public enum State
		{
			AnimatingIn,
			Active,
			AnimatingOut,
			Inactive
		};

		public State state = State.Active;
		public AnimatedProperty[] animatedProperties;

		private RectTransform rectTransform;
		private float animateStart;

		public void AnimateIn()
		{
			state = State.AnimatingIn;
			animateStart = Time.realtimeSinceStartup;
			// Activated after the time is recorded so that Update can run the transition; an
			// inactive object gets no Update.
			gameObject.SetActive(true);
		}

		public void AnimateOut()
		{
			state = State.AnimatingOut;
			animateStart = Time.realtimeSinceStartup;
		}

		private void Awake()
		{
			rectTransform = transform as RectTransform;
		}

		private void Start()
		{
			// Calling through the index changes the struct in the array itself; a foreach variable
			// would only be a copy.
			for (int i = 0; i < animatedProperties.Length; i++)
			{
				animatedProperties[i].Initialize(rectTransform);
			}
		}

		private void Update()
		{
			switch (state)
			{
				case State.Active:
					var time = Time.realtimeSinceStartup;
					for (int i = 0; i < animatedProperties.Length; i++)
					{
						animatedProperties[i].Animate(rectTransform, time);
					}
					break;
				case State.AnimatingIn:
					var inLerp = (Time.realtimeSinceStartup - animateStart) / ANIMATE_DURATION_SECONDS;

					if (inLerp < 1f)
					{
						Animate(inLerp);
					}
					else
					{
						state = State.Active;
					}
					break;
				case State.AnimatingOut:
					var outLerp = (Time.realtimeSinceStartup - animateStart) / ANIMATE_DURATION_SECONDS;

					if (outLerp < 1f)
					{
						// Runs from 1 down toward 0. For example, 0.5 s into the 2 s transition
						// out gives 0.75.
						Animate(1f - outLerp);
					}
					else
					{
						gameObject.SetActive(false);
						state = State.Inactive;
					}
					break;
			}
		}

		private void Animate(float lerp)
		{

		}
	}
}
