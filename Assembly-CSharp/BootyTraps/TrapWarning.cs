using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    /// <summary>
    /// Watches for an object entering and exiting the trigger.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class TrapWarning : MonoBehaviour
    {
        protected Trap trap { get; private set; }
        
        void Awake()
        {
            trap = GetComponentInParent<Trap>();
        }

        /// <summary>
        /// Every collider entering or leaving calls the trap, with no filtering. Overlapping
        /// colliders each produce their own call.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            trap.BeginWarning();
        }

        void OnTriggerExit(Collider other)
        {
            trap.EndWarning();
        }
    }
}
