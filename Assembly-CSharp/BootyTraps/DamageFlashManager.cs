/*
 * Tints the attached Image from a static timer that any code can start. Flash is for damage,
 * GameOver for the end of a game, and Reset for a restart that also restores three health through
 * Player.Activate. Update counts the timer down and recolors the image in the current mode until
 * the timer reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps
{
    [RequireComponent(typeof(Image))]
    public class DamageFlashManager : MonoBehaviour
    {
        enum Mode { Damage, GameOver, Reset }

        static float duration;
        static float countdown = 0;
        static Mode mode;

        Image flashImage;

        public static void Flash (float durationSeconds)
        {
            countdown = duration = durationSeconds;
            mode = Mode.Damage;
        }

        public static void GameOver (float durationSeconds)
        {
            countdown = duration = durationSeconds;
            mode = Mode.GameOver;
        }

        public static void Reset ()
        {
            countdown = duration = 1f;
            mode = Mode.Reset;
            Player.Activate(3);
        }

        void Awake ()
        {
            flashImage = GetComponent<Image>();
        }

        void Update ()
        {
            if (countdown > 0f)
            {
                switch(mode)
                {
                    case Mode.Damage:
                        countdown = Mathf.Max(countdown - Time.deltaTime, 0f);
                        // countdown/duration falls from 1 to 0, so the green and blue channels
                        // fade from sin(1)/2 ≈ 0.42 to black.
                        float ratio1 = Mathf.Lerp(0f, 1f, Mathf.Sin(countdown / duration) / 2);
                        flashImage.color = new Color(0, ratio1, ratio1);
                        break;
                    case Mode.GameOver:
                        countdown = Mathf.Max(countdown - Time.deltaTime, 0f);
                        // Rises from about 0.04 to 0.25 and then holds, because updates stop at
                        // zero; a dim tint stays until Reset.
                        float ratio2 = 1f - Mathf.Lerp(0.5f, 1f, (Mathf.Sin(countdown / duration) + 1) / 2);
                        flashImage.color = new Color(0, ratio2, ratio2);
                        break;
                    case Mode.Reset:
                        countdown = Mathf.Max(countdown - Time.deltaTime, 0f);
                        // Fades from about 0.21 to 0, clearing the tint that GameOver left.
                        float ratio3 = Mathf.Lerp(0f, 0.5f, (Mathf.Sin(countdown / duration) + 1) / 2) - 0.25f;
                        flashImage.color = new Color(0, ratio3, ratio3);
                        break;
                }
            }
        }
    }
}
