/*
 * Shows the trap selection panel only in Edit mode, with no placement in progress and the main
 * menu closed. It also enables the play button once enough traps exist. Awake subscribes to the
 * three state events and the trap count event, and OnDestroy removes them.
 */
using MaterialUI;

using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    public class TrapSelectionManager : MonoBehaviour {
        
        public MaterialButton playButton;
        public Text promptText;
        
        private void CheckActiveStates () {
            // Hiding the object does not end its subscriptions, so the next event can show it
            // again.
            gameObject.SetActive (!MainMenuManager.isActive
                && UXManager.placementMode == UXManager.PlacementMode.Idle 
                && UXManager.mode == UXManager.Mode.Edit);
        }
        
        private void OnTrapCountChanged () {
            // More than one trap is needed. With 0 or 1 traps the button is off and the first
            // prompt shows, and with 2 traps it turns on.
            bool isPlayable = TrapManager.trapCount > 1;

            playButton.interactable = isPlayable;
            promptText.text = isPlayable
                ? "Place more traps or press play!"
                : "Place traps to protect yer Booty!";
        }
        
        private void Awake () {
            MainMenuManager.OnActiveChanged += CheckActiveStates;
            UXManager.OnModeChanged += CheckActiveStates;
            UXManager.OnPlacementModeChanged += CheckActiveStates;
            TrapManager.OnTrapCountChanged += OnTrapCountChanged;
        }

        private void OnDestroy () {
            MainMenuManager.OnActiveChanged -= CheckActiveStates;
            UXManager.OnModeChanged -= CheckActiveStates;
            UXManager.OnPlacementModeChanged -= CheckActiveStates;
            TrapManager.OnTrapCountChanged -= OnTrapCountChanged;
        }
    }
}
