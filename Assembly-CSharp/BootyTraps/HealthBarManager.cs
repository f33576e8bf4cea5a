/*
 * Static SetHealth works once Awake has stored the instance and shows one heart per point: 3 or
 * more shows all, 2 hides heartA, 1 keeps only heartC, and 0 or less hides all.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    public class HealthBarManager : MonoBehaviour
    {
        static HealthBarManager self;
        
        public RectTransform heartA;
        public RectTransform heartB;
        public RectTransform heartC;

        public static void SetHealth (int health)
        {
            self.heartA.gameObject.SetActive(health > 2);
            self.heartB.gameObject.SetActive(health > 1);
            self.heartC.gameObject.SetActive(health > 0);
        }

        void Awake()
        {
            self = this;
        }
    }
}
