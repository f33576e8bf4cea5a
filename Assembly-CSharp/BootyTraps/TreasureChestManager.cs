using UnityEngine;

namespace BootyTraps {
    public class TreasureChestManager : MonoBehaviour {
        public UXManager uxManager;
        // Public property that represents the chest prefab.
        public GameObject chestPrefab;

        /// <summary>
        /// The chest is placed through the same flow used for traps.
        /// </summary>
        public void SpawnChest () {

            // Has UXManager start placing the chest.
            uxManager.BeginPlacingTrap (chestPrefab);
        }
    }
}
