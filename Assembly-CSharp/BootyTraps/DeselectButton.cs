/*
 * A Button that fires onClick only when the release comes within 0.125 s of the press; longer
 * holds do nothing. The emptied overrides drop the usual click, hover and press handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BootyTraps
{
    public class DeselectButton : Button
    {
        float start;

        public override void OnPointerDown (PointerEventData eventData)
        {
            start = Time.realtimeSinceStartup;
        }

        public override void OnPointerUp (PointerEventData eventData)
        {
            if (Time.realtimeSinceStartup - start < 0.125f)
            {
                onClick.Invoke();
            }
        }

        public override void OnPointerClick (PointerEventData eventData) {}
        public override void OnPointerEnter (PointerEventData eventData) {}
        public override void OnPointerExit (PointerEventData eventData) {}
    }
}
