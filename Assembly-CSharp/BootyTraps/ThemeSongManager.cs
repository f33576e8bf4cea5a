/*
 * Plays the title or the win song on one AudioSource and fades its volume in or out. FadeOut and
 * FadeIn only set a shared static state. Update then moves the volume by 0.5 per second until it
 * reaches 0 or 1, so a full fade takes two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    [RequireComponent (typeof (AudioSource))]
    public class ThemeSongManager : MonoBehaviour {
        private const float SPEED_FADE = 0.5f;
        
        private enum State { In, FadeOut, Out, FadeIn }
        
        /// <summary>
        /// It starts as In, the enum's first value, so Update changes nothing until a fade is
        /// requested.
        /// </summary>
        private static State state;
        
        public AudioClip titleSong;
        public AudioClip winSong;
        private static AudioSource themeSong = null;

        public static void FadeOut () {
            state = State.FadeOut;
        }

        public static void FadeIn () {
            state = State.FadeIn;
        }

        void Awake () {
            themeSong = this.GetComponent<AudioSource> ();
        }

        /// <summary>
        /// The chosen clip plays from its start, and the volume is left unchanged, so after a
        /// FadeOut a FadeIn is needed for the song to be heard.
        /// </summary>
        public void LoadSong (bool isTitle) {
            if(isTitle) {
                themeSong.clip = titleSong;
            } else {
            themeSong.clip = winSong;
            }
            themeSong.Play ();
        }

        void Update () {
            switch (state) {
                case State.FadeOut:
                    themeSong.volume -= Time.deltaTime * SPEED_FADE;
                    if (themeSong.volume <= 0) {
                        state = State.Out;
                    }
                    break;
                case State.FadeIn:
                    themeSong.volume += Time.deltaTime * SPEED_FADE;
                    if (themeSong.volume >= 1) {
                        state = State.In;
                    }
                    break;
            }
        }
    }
}
