using Android.System;

using System;

using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    /// <summary>
    /// Main menu: shows the title and the floor-search message, then reveals Play and Credits once
    /// a floor is found. Leaving the menu pushes Back onto the back stack so the menu can be
    /// restored later.
    /// </summary>
    public class MainMenuManager : MonoBehaviour {
        public static Action OnActiveChanged = null;

        /// <summary>
        /// True while the menu is showing. Other screens, such as TrapSelectionManager, read it
        /// after OnActiveChanged fires.
        /// </summary>
        public static bool isActive {
            get;
            private set;
        }

        public Text searchingForFloorMessage;
        private float searchingMessageDelaySeconds = 10f; // the amount of seconds in total before it changes messages.
        public RectTransform playGameButton;
        public RectTransform creditsButton;
        public RectTransform title;
        public RectTransform credits;
        public GameObject tutorial;
        public TutorialManager tutorialManager;
        /// <summary>
        /// A copy of the starting delay, taken in Start, because searchingMessageDelaySeconds
        /// itself is counted down and then reloaded from this value.
        /// </summary>
        private float delaySeconds; // the total amount of time to count back.
        private bool floor;
        private bool alternate;
        public ThemeSongManager songManager;

        public void OnPlayGamePressed () {
            // Set before the tutorial starts so listeners see the menu as inactive.
            // OnActiveChanged is not invoked here; it is only invoked in Start and Back.
            isActive = false;

            title.gameObject.SetActive(false);
            tutorial.SetActive(true);
            // Setup escaping back to the menu, beneath the chest's Erase that the tutorial pushes.
            BackStackManager.Push (Back);
            tutorialManager.StartTut();

            Vibrator.Vibrate(100, 128);

            ThemeSongManager.FadeOut();
            // Deactivating this object stops Update, so the search-message timer and button layout
            // freeze until Back reactivates it.
            gameObject.SetActive (false);
        }

        /// <summary>
        /// Function is attached to the Credits Menu Button
        /// </summary>
        public void OnCreditsPressed () {
            credits.gameObject.SetActive (true);
            playGameButton.gameObject.SetActive (false);
            creditsButton.gameObject.SetActive (false);
            
            Vibrator.Vibrate(100, 128);

            // Setup escaping back to the menu from Credits.
            BackStackManager.Push (OnCreditsClosed);
        }

        /// <summary>
        /// Function is attached to the Credits back Button
        /// </summary>
        public void OnCreditsClosed () {
            credits.gameObject.SetActive (false);
            playGameButton.gameObject.SetActive (true);
            creditsButton.gameObject.SetActive (true);
            
            Vibrator.Vibrate(100, 128);

            // Escape back to the menu.
            BackStackManager.Pop (OnCreditsClosed);
        }

        void Awake () {
            isActive = true;
            // Subscribed in Awake and removed in OnDestroy, so the handler stays registered for the
            // life of this object.
            UXManager.OnFloorEvent += OnFloorChangedEvent;
        }

        void OnDestroy () {
            UXManager.OnFloorEvent -= OnFloorChangedEvent;
        }

        void Start () {
            // Saves the initial 10 seconds before Update starts counting the working field down.
            delaySeconds = searchingMessageDelaySeconds;

            if (OnActiveChanged != null) {
                OnActiveChanged.Invoke ();
            }
        }

        void Update () {
            // The title is hidden only in landscape-left with a floor found. Landscape-right and
            // portrait always show it.
            title.gameObject.SetActive (!(floor && Screen.orientation == ScreenOrientation.LandscapeLeft)); // if there is a floor and it's in landscape mode, hide the title
            
            // While no floor is found, the message switches every 10 seconds between two lines,
            // starting with the first. Once the countdown reaches zero it reloads from
            // delaySeconds and flips alternate.
            if (!floor && searchingMessageDelaySeconds > 0) {
                searchingMessageDelaySeconds -= Time.deltaTime;
                if (searchingMessageDelaySeconds <= 0) { // once it gets down to 0
                    if(!alternate) {
                        searchingForFloorMessage.text = "Keep mopping, you swab!";
                    }
                    else {
                        searchingForFloorMessage.text = "You daft? Keep mopping!";
                    }
                    searchingMessageDelaySeconds = delaySeconds;
                    alternate = !alternate;
                }
            }

            // Buttons sit higher in portrait (120 and 0) than in landscape (55 and -10). Only y
            // changes; x is kept.
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
                playGameButton.anchoredPosition = new Vector2(playGameButton.anchoredPosition.x, 120);
                creditsButton.anchoredPosition = new Vector2(creditsButton.anchoredPosition.x, 0);
            } else {
                playGameButton.anchoredPosition = new Vector2(playGameButton.anchoredPosition.x, 55);
                creditsButton.anchoredPosition = new Vector2(creditsButton.anchoredPosition.x, -10);
            }
        }

        /// <summary>
        /// Event function that is called once the floor event is triggered.
        ///
        /// Will change the floor indicator.
        /// </summary>
        private void OnFloorChangedEvent (bool floorExists) {
            floor = floorExists;
            if (floorExists) {
                // Stronger vibration (255 against the usual 128) marks that a floor was found.
                Vibrator.Vibrate (100, 255);
                searchingForFloorMessage.gameObject.SetActive (false);
                playGameButton.gameObject.SetActive(true);
                creditsButton.gameObject.SetActive(true);
            } else {
                searchingForFloorMessage.gameObject.SetActive (true);
                playGameButton.gameObject.SetActive(false);
                creditsButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Restores the menu when backing out of play: reactivates it, restarts the title song with
        /// a fade-in, erases every object tagged "Chest" and hides the tutorial.
        /// </summary>
        private void Back() {
            isActive = true;
            title.gameObject.SetActive(true);

            if (OnActiveChanged != null) {
                OnActiveChanged.Invoke ();
            }
            Vibrator.Vibrate(100, 128);

            gameObject.SetActive (true);
            songManager.LoadSong(true);
            ThemeSongManager.FadeIn();
            GameObject[] chests;
            chests = GameObject.FindGameObjectsWithTag("Chest");
            if(chests.Length > 0) {
                for(int i = 0; i < chests.Length; i++) {
                    chests[i].GetComponent<TreasureChest>().Erase();
                }
            }

            tutorial.SetActive(false);
        }
    }
}
