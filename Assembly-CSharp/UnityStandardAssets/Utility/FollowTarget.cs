/*
 * Each LateUpdate, after Update-time movement, puts this object at target's position plus offset
 * and leaves rotation untouched.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset = Vector3.zero;

        private void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
