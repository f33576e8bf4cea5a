/*
 * Walks the player through placing the first chest, one prompt at a time. StartTut runs the Chest
 * coroutine, which spawns the chest and, on the first run, outlines the horizontal button. Each
 * Holding call then changes the text and drops that button's outline, and each Stop call marks its
 * step done and outlines the next button, going horizontal, vertical, then rotation. The first
 * flags make each step run once. StopRotateTut leads to placing the chest, ChestPlaced hides the
 * tutorial, and ChestReached plays the win song and shows the end panel.
 */
using System.Collections;
using MaterialUI;
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    public class TutorialManager : MonoBehaviour {

        public GameObject tutParent;
        public UnityEngine.UI.Text tut;
        public GameObject gameOverMan;
        public UnityEngine.UI.Text gameOverText;

        public TreasureChestManager chestManager;

        public PlacementToolbarManager widgets;
        public UXManager uxManager;
        public Button trash;
        public bool firstHorizontal = false;
        public bool firstVertical = false;
        public bool firstRotate = false;

        public bool firstTut = true;

        public ThemeSongManager songManager;
        public ButtonOutlineAnimationManager outline;

        void Awake() {
            // Hidden at load so that only ChestReached shows the end panel.
            gameOverMan.SetActive(false);
        }
        void Start() {
            tutParent.SetActive(false);
        }

        public void StartTut() {
          // The coroutine is started by its method name as a string, so renaming Chest means
          // changing this string too.
          StartCoroutine("Chest");   
        }


        IEnumerator Chest() {
            tutParent.SetActive(true);

            tut.text = "Welcome! Here's yer Booty!";
            chestManager.SpawnChest();
            // The trash button stays hidden until ChestPlaced shows it again.
            trash.gameObject.SetActive(false);
            // WaitForSeconds uses scaled time, so the next prompt waits four seconds of game time.
            yield return new WaitForSeconds(4);
            // Nothing here sets firstTut back to true, so on a later StartTut the welcome text
            // stays and no button is outlined.
            if(firstTut) {
                tut.text = "Hold this button!";
                outline.Add(widgets.horizontalImage.GetComponent<Outline>());
            }
        }

        public void HoldingHorizontalButton() {
            if (!firstHorizontal) {
                tut.text = "Move yer phone or yer finger!";
                if(firstTut) {
                    // firstTut is cleared only here, so the horizontal outline is removed just
                    // once.
                    firstTut = false;
                    outline.Remove(widgets.horizontalImage.GetComponent<Outline>());
                }
            }
        }

        public void StopHorizontalTut() {
            if (!firstHorizontal) {
                firstHorizontal = true;
                tut.text = "Now hold this button!";
                outline.Add(widgets.verticalImage.GetComponent<Outline>());
            }
        }

        public void HoldingVerticalButton() {
            if (!firstVertical) {
                outline.Remove(widgets.verticalImage.GetComponent<Outline>());
                tut.text = "Move yer finger up or down!";
            }  
        }

        public void StopVerticalTut() {
            if (!firstVertical) {
                firstVertical = true;
                tut.text = "At last, this here button!";
                outline.Add(widgets.rotationImage.GetComponent<Outline>());
            }
        }

        public void HoldingRotateButton() {
            if (!firstRotate) {
                tut.text = "Move yer finger left or right!";
                outline.Remove(widgets.rotationImage.GetComponent<Outline>());
            }
        }

        public void StopRotateTut() {
            if (!firstRotate) {
                firstRotate = true;
                // canDeselect is set only after the last tool step, in the same call that shows
                // the tap prompt.
                uxManager.canDeselect = true;
                tut.text = "Tap on empty area to place yer chest!";
            }
        }

        public void ChestPlaced() {
            tutParent.SetActive(false);
            trash.gameObject.SetActive(true);
        }

        public void ChestReached() {
            // OnPlayGamePressed fades the theme out, so after switching to the win clip a FadeIn
            // is needed for it to be heard.
            songManager.LoadSong(false);
            ThemeSongManager.FadeIn();
            
            gameOverMan.SetActive(true);
            gameOverText.text = "Arr! You've captured me treasure!";
        }
    }
}
