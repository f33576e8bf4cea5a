// Stand-in for the ARCore SDK (the AR device): the session reports the planes that the device has
// found; here the host adds them.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleARCore
{
	public enum TrackableQueryFilter { All, New, Updated }

	public abstract class Trackable { }

	public class TrackedPlane : Trackable
	{
		public TrackedPlane(Pose centerPose) { CenterPose = centerPose; }

		public Pose CenterPose { get; private set; }
	}

	public static class Session
	{
		internal static List<Trackable> planes = new List<Trackable>();

		/// <summary>Not part of ARCore: the device finds a plane.</summary>
		public static TrackedPlane AddPlane(Pose centerPose)
		{
			var plane = new TrackedPlane(centerPose);
			planes.Add(plane);
			return plane;
		}

		/// <summary>Clears the list and fills it with the trackables of that type found so far.</summary>
		public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter = TrackableQueryFilter.All) where T : Trackable
		{
			trackables.Clear();
			foreach (Trackable trackable in planes)
			{
				if (trackable is T found)
				{
					trackables.Add(found);
				}
			}
		}
	}
}
