/*
 * Slides the edit button in while the screen is touched and back out once it has been idle. Each
 * touch marks the button as in and restarts a 1.5 second hold. When the hold runs out, a 0.5
 * second eased slide moves it to the out position. Mode events reset it to in for Play mode and
 * hide it for any other mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    public class PlayInterfaceManager : MonoBehaviour {
        public RectTransform editButton;

        private float inCountdown;
        private float transitionCountdown;
        
        private Vector2 inPosition = new Vector2 (0, 112);
        private Vector2 outPosition = new Vector2 (0, -112);
        private bool isIn = true;

        private void Awake () {
            UXManager.OnModeChanged += OnModeChanged;
        }

        private void OnDestroy () {
            UXManager.OnModeChanged -= OnModeChanged;
        }

        private void Update () {

            // A slide in starts only when the button was out, so touches while it is shown just
            // extend the hold.
            if (Input.touchCount > 0) { // If touch input is exerted
                if (!isIn) {
                    transitionCountdown = 0.5f;
                }
                isIn = true;
                inCountdown = 1.5f;
            }

            if (isIn) {
                if (transitionCountdown > 0) {
                    transitionCountdown = Mathf.Max (transitionCountdown - Time.deltaTime, 0f);
                    float f = ((transitionCountdown / 0.5f) - 0.5f) * Mathf.PI; // Map 0 to 0.5 -> -PI/2 to PI/2
                    // With t as the time left, f goes from 1 at t = 0.5 down to 0 at t = 0, and at
                    // t = 0.25 the sine is 0, so f is 0.5. The Lerp gives outPosition at f = 1, so
                    // the button eases from out to in.
                    f = Mathf.Lerp (0f, 1f, (Mathf.Sin (f) + 1f) / 2f);
                    editButton.anchoredPosition = Vector2.Lerp (inPosition, outPosition, f);

                } else if (inCountdown > 0) {
                    inCountdown = Mathf.Max (inCountdown - Time.deltaTime, 0f);

                } else {
                    // When the hold ends, the slide out begins on the next frame.
                    isIn = false;
                    transitionCountdown = 0.5f;
                }
            } else {
                if (transitionCountdown > 0) {
                    transitionCountdown = Mathf.Max (transitionCountdown - Time.deltaTime, 0f);
                    float f = ((transitionCountdown / 0.5f) - 0.5f) * Mathf.PI; // Map 0 to 0.5 -> -PI/2 to PI/2
                    f = Mathf.Lerp (0f, 1f, (Mathf.Sin (f) + 1f) / 2f);
                    // The ends are swapped here, so the same f moves the button from in to out.
                    editButton.anchoredPosition = Vector2.Lerp (outPosition, inPosition, f);
                }
            }
        }
        
        private void OnModeChanged () {
            if (UXManager.mode == UXManager.Mode.Play) {
                isIn = true;
                // Clearing the countdown puts the button straight in, with no slide.
                transitionCountdown = 0;
                inCountdown = 1.5f;
                editButton.anchoredPosition = inPosition;
                gameObject.SetActive (true);
            } else {
                gameObject.SetActive (false);
            }
        }
    }
}
