/*
 * Base state machine for placeable traps. Each frame, Update calls the subclass hook for the
 * current state. Public transitions set the state, switch the optional warning, trigger and
 * collider components, then call the matching On hook. Once Erased, the trap shrinks over
 * _eraseTimeout, removes itself from TrapManager and destroys its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BootyTraps
{
    public abstract class Trap : Placeable
    {
        public enum State { Inert, Activated, Suspended, Detonated, Resetting, Erased }

        public State state { get; private set; }
        public bool isWarning { get; private set; }
        [Header("Miscellaneous")][SerializeField] private float _eraseTimeout = 1f;

        [Header("Triggers (optional)")][SerializeField] private TrapWarning _warning = null;
        [SerializeField] private TrapTrigger _trigger = null;
        [SerializeField] private TrapCollider _collider = null;

        float _eraseTimer;
        Vector3 _scale;

        /// <summary>
        /// Derived overrides need to call base.Awake(); otherwise the erase timer starts at 0 and
        /// the components keep their inspector state.
        /// </summary>
        protected virtual void Awake()
        {
            _eraseTimer = _eraseTimeout;
            state = State.Inert;
            SetTriggers(false, false, false);
        }

        protected virtual void Update()
        {
            switch (state)
            {
                case State.Inert:
                    WhileInert();
                    break;
                case State.Activated:
                    WhileActivated();
                    break;
                case State.Suspended:
                    WhileSuspended();
                    break;
                case State.Detonated:
                    WhileDetonating();
                    break;
                case State.Resetting:
                    WhileResetting();
                    break;
                case State.Erased:
                    WhileErased();
                    // The timer counts down from _eraseTimeout, and the scale shrinks linearly
                    // from the size captured in Erase. For example, a timeout of 1 with 0.25 s
                    // left gives 25% scale.
                    if ((_eraseTimer -= Time.deltaTime) < 0)
                    {
                        TrapManager.Remove(this);
                        Destroy(gameObject);
                    } else
                    {
                        float ratio = _eraseTimer / _eraseTimeout;
                        transform.localScale = _scale * ratio;
                    }
                    break;
            }
        }

        public abstract void Select();
        public abstract void Deselect();

        protected abstract void WhileInert();
        protected abstract void WhileActivated();
        protected abstract void WhileSuspended();
        protected abstract void WhileDetonating();
        protected abstract void WhileResetting();
        protected abstract void WhileErased();

        protected abstract void OnActivated();
        protected abstract void OnSuspend();
        protected abstract void OnDetonate();
        protected abstract void OnReset();
        protected abstract void OnErase();
        protected abstract void OnDeactivate();
        protected abstract void OnBeginWarning();
        protected abstract void OnEndWarning();

        /// <summary>
        /// Every transition except Erase is ignored once Erased, so an erased trap cannot come
        /// back. Detonate and the warning calls act only from Activated, the one state with all
        /// three components on.
        /// </summary>
        public void Activate()
        {
            if (state != State.Erased)
            {
                state = State.Activated;
                SetTriggers(true, true, true);
                OnActivated();
            }
        }

        public void Suspend()
        {
            if (state != State.Erased)
            {
                state = State.Suspended;
                SetTriggers(false, false, false);
                OnSuspend();
            }
        }

        public void Detonate()
        {
            // EndWarning runs first because it only acts while the state is still Activated.
            // Detonated keeps only the collider enabled.
            if (state == State.Activated)
            {
                if (isWarning) { EndWarning(); }
                state = State.Detonated;
                SetTriggers(false, false, true);
                OnDetonate();
            }
        }

        public void Reset()
        {
            if (state != State.Erased)
            {
                state = State.Resetting;
                SetTriggers(false, false, false);
                OnReset();
            }
        }

        public void Erase()
        {
            state = State.Erased;
            SetTriggers(false, false, false);
            // Erase has no state guard, so it works from any state.
            _scale = transform.localScale;
            OnErase();
        }

        protected void Deactivate()
        {
            if (state != State.Erased)
            {
                state = State.Inert;
                SetTriggers(false, false, false);
                OnDeactivate();
            }
        }

        public void BeginWarning()
        {
            // isWarning changes only while Activated, and Detonate is the only transition that
            // clears it.
            if (state == State.Activated)
            {
                isWarning = true;
                OnBeginWarning();
            }
        }

        public void EndWarning()
        {
            if (state == State.Activated)
            {
                isWarning = false;
                OnEndWarning();
            }
        }

        void SetTriggers(bool warning, bool trigger, bool collider)
        {
            // Unassigned components are skipped, so each of the three is optional.
            if (_trigger != null) { _trigger.enabled = trigger; }
            if (_collider != null) { _collider.enabled = collider; }
            if (_warning != null) { _warning.enabled = warning; }
        }

        void OnBeforeRenderSilhouettes(int layerMask)
        {
        }

        void OnAfterRenderSilhouettes(int layerMask)
        {
        }
    }
}
