/*
 * Spins its transform around its local Y axis at spinSpeed degrees per second.
 */
using UnityEngine;

namespace BootyTraps
{
		public class RotateBeam : MonoBehaviour
		{
				public float spinSpeed = 10;
				
				void Update ()
				{
						transform.Rotate (0, spinSpeed * Time.deltaTime, 0);
				}
		}
}
