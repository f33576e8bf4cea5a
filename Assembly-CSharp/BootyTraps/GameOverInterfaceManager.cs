/*
 * Shows its GameObject only while UXManager is in GameOver mode, following the static mode-changed
 * event. The object must start active so that Awake runs and subscribes.
 */
using UnityEngine;

namespace BootyTraps
{
    public class GameOverInterfaceManager : MonoBehaviour
    {
        bool canShow;

        void Awake ()
        {
            UXManager.OnModeChanged += OnModeChanged;
        }

        void OnDestroy ()
        {
            UXManager.OnModeChanged -= OnModeChanged;
        }

        void OnModeChanged()
        {
            gameObject.SetActive(UXManager.mode == UXManager.Mode.GameOver);
        }
    }
}
