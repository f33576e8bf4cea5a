/*
 * Gives callers a plane raycast that returns false with a default Pose, and creates anchors as
 * bare GameObjects placed at a given pose.
 */
using GoogleARCore;
using UnityEngine;

#pragma warning disable 414  // Disable warnings for unused ARKit variables.

namespace GoogleARCore.Examples.CloudAnchors
{
    /// <summary>
    /// Provides plane raycasting and anchor creation; raycasting always misses here.
    /// </summary>
    public class ARKitHelper
    {
        public bool RaycastPlane( Camera camera, float x, float y, out Pose hitPose )
        {
            hitPose = new Pose();
            return false;
        }

        /// <summary>
        /// The returned Transform belongs to a new object named "User Anchor" with no other
        /// components, set once to the pose's position and rotation.
        /// </summary>
        public Component CreateAnchor(Pose pose)
        {
            GameObject gameObject = new GameObject("User Anchor");
            gameObject.transform.position = pose.position;
            gameObject.transform.rotation = pose.rotation;
            return gameObject.transform;
        }
    }
}
