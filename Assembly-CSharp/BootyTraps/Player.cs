/*
 * Holds the player's health and AR transform in statics set by Awake. Damage lowers health,
 * updates the hearts and starts either a damage flash or, at zero, game over.
 */
using UnityEngine;

namespace BootyTraps
{
    public class Player : MonoBehaviour
    {
        private static Player self;
        
        public static Transform arTransform { get; private set; }
        public static int health { get; private set; }

        public UXManager uxManager;

        public static void Activate(int startingHealth)
        {
            health = startingHealth;

            HealthBarManager.SetHealth(health);
        }

        public static bool Damage()
        {
            health--;

            HealthBarManager.SetHealth(health);

            // Health 1 dropping to 0 gives game over, a 0.5 s flash and true; health 3 dropping to
            // 2 gives only a 1 s flash and false.
            if (health <= 0)
            {
                self.uxManager.GameOver();
                DamageFlashManager.GameOver(0.5f);
                return true;
            }
            else
            {
                DamageFlashManager.Flash(1f);

                return false;
            }
        }

        void Awake()
        {
            self = this;
            arTransform = this.transform;
        }
    }
}
