/*
 * When something enters this trigger while the parent Trap is detonated, it damages the player,
 * and it resets the trap if Player.Damage returns false.
 */
using UnityEngine;

namespace BootyTraps
{
	[RequireComponent(typeof(Collider))]
	public class TrapCollider : MonoBehaviour
	{
		protected Trap trap { get; private set; }

		private void Awake()
		{
			trap = GetComponentInParent<Trap>();
		}

		protected virtual void OnTriggerEnter(Collider other)
		{
			if (trap.state == Trap.State.Detonated)
			{
				if (!Player.Damage())
				{
					trap.Reset();
				}
			}
		}
	}
}
