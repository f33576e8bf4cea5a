/*
 * Keeps the placed traps in one static list and runs group actions on them. Create instantiates a
 * trap under the manager's transform, adds it to the list and tells listeners the count changed.
 * The Activate, Suspend, Reset and Erase loops pass each call to every trap in the list. Awake
 * clears the list and stores the transform, and Start sends the first count event.
 */
using System;
using System.Collections.Generic;

using Android.System;

using UnityEngine;

namespace BootyTraps {
    public class TrapManager : MonoBehaviour {
        public static int trapCount {
            get {
                return traps.Count;
            }
        }

        public static Action OnTrapCountChanged = null;

        private static List<Trap> traps = new List<Trap> ();
        private static Transform self;

        public static Trap Create (GameObject trapPrefab, float y) {
            Trap trap = Instantiate (trapPrefab, self, false).GetComponent<Trap>();
            trap.SetVertical (y);
            traps.Add (trap);
            
            if (OnTrapCountChanged != null) {
                OnTrapCountChanged.Invoke ();
            }
            
            Vibrator.Vibrate (100, 255);

            return trap;
        }

        public static void ActivateAll () {
            for (int i = 0; i < traps.Count; i++) {
                traps [i].Activate ();
            }
        }

        public static void SuspendAll () {
            for (int i = 0; i < traps.Count; i++) {
                traps [i].Suspend ();
            }
        }

        public static void ResetAll () {
            for (int i = 0; i < traps.Count; i++) {
                traps[i].Reset ();
            }
        }

        public static void EraseAll () {
            for (int i = 0; i < traps.Count; i++) {
                traps[i].Erase ();
            }
            // The list is cleared here without sending an OnTrapCountChanged event.
            traps.Clear ();
        }

        public static void Remove (Trap trap) {
            // Removal takes two calls. A trap that is not yet Erased is only erased and stays in
            // the list. A call once its state is Erased takes it out and fires the count event.
            if (trap.state != Trap.State.Erased) {
                trap.Erase ();
            }
            else {
                traps.Remove (trap);
                
                if (OnTrapCountChanged != null) {
                    OnTrapCountChanged.Invoke ();
                }
            }
        }

        private void Awake () {
            self = transform;
            // The list is static, so clearing it here keeps traps from an earlier load out of the
            // count.
            traps.Clear ();
        }

        private void Start () {
            if (OnTrapCountChanged != null) {
                OnTrapCountChanged.Invoke ();
            }
        }
    }
}
