/*
 * A Button that reports press and release separately through onPointerDown and onPointerUp while
 * interactable. Clicks are swallowed, so onClick never fires from the pointer, and the base press
 * visuals are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace BootyTraps
{
    public class ClutchButton : Button
    {
        public ButtonClickedEvent onPointerDown = null;
        public ButtonClickedEvent onPointerUp = null;

        public override void OnPointerClick (PointerEventData eventData) {}

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (interactable) { onPointerDown.Invoke(); }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (interactable) { onPointerUp.Invoke(); }
        }
    }
}
