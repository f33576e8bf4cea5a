using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    /// <summary>
    /// Watches for an object entering the trigger.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class TrapTrigger : MonoBehaviour
    {
        protected Trap trap { get; private set; }
        
        void Awake()
        {
            // Finds the Trap on this object or a parent.
            trap = GetComponentInParent<Trap>();
        }

        /// <summary>
        /// Any collider entering detonates the trap, with no filtering by tag or layer.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            trap.Detonate();
        }
    }
}
