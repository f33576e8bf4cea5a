/*
 * Colours three placement tool icons to show the active placement mode, and hides the toolbar in
 * Idle mode. Awake subscribes to the placement-mode event and takes both colours from the
 * horizontal icon. Each event then shows or hides the object and sets one icon to the active
 * colour and the others to the dimmed one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BootyTraps {
    public class PlacementToolbarManager : MonoBehaviour {

        public Image horizontalImage;
        public Image verticalImage;
        public Image rotationImage;
        
        private Color activeColor;
        private Color inactiveColor;

        private void OnModeChanged () {
            // The object is only hidden, not destroyed, so the subscription made in Awake keeps it
            // reacting to later mode changes.
            gameObject.SetActive (UXManager.placementMode != UXManager.PlacementMode.Idle);
            
            switch (UXManager.placementMode) {
                case UXManager.PlacementMode.Horizontal:
                    horizontalImage.color = activeColor;
                    verticalImage.color = inactiveColor;
                    rotationImage.color = inactiveColor;
                    break;

                case UXManager.PlacementMode.Vertical:
                    horizontalImage.color = inactiveColor;
                    verticalImage.color = activeColor;
                    rotationImage.color = inactiveColor;
                    break;

                case UXManager.PlacementMode.Rotation:
                    horizontalImage.color = inactiveColor;
                    verticalImage.color = inactiveColor;
                    rotationImage.color = activeColor;
                    break;

                // EditNone dims every icon, and a mode with no case here keeps the colours it had
                // before.
                case UXManager.PlacementMode.EditNone:
                    horizontalImage.color = inactiveColor;
                    verticalImage.color = inactiveColor;
                    rotationImage.color = inactiveColor;
                    break;

            }
        }

        private void Awake () {
            UXManager.OnPlacementModeChanged += OnModeChanged;
            
            // The horizontal icon's colour at load becomes the active colour, and the inactive
            // colour is that colour with alpha 0.5. For white that gives (1, 1, 1, 0.5).
            activeColor = horizontalImage.color;
            inactiveColor = activeColor;
            inactiveColor.a = 0.5f;
        }

        private void OnDestroy () {
            UXManager.OnPlacementModeChanged -= OnModeChanged;
        }
    }
}
