/*
 * Runs a timed poison cycle while activated. The cycle waits, warns with light, sound, particles
 * and shaking, pushes the damage volume out with smoke, holds it there, dissipates, then resets
 * and starts over. Each Update calls the base Update first, then advances one step of the phase
 * machine in TrapLoop, but only while the activated flag is set. Most phases are one-frame steps
 * that start effects and set the next phase. The timed phases share a single timer that is zeroed
 * at each transition. Rest positions for the shaking part and the damage volume are captured on
 * Deselect and restored on reset.
 */
using UnityEngine;

namespace BootyTraps
{
    public class PoisonTrap : Trap
    {
        /// <summary>
        /// phase starts at the default, the first value, so wait must stay first.
        /// </summary>
        private enum VolumeTrapPhase
        {
            wait,
            activateWarning,
            warning,
            diasbleWarning,
            beginFire,
            fire,
            hold,
            dissipate,
            waitForDissipate,
            reset
        }

        [Header("Poison Trap")]
        public GameObject outlineObject;

        public float warningTime = 3f;
        public float shakeAmount = 5f;
        /// <summary>
        /// shakeTime is the number of seconds between shake steps. timesToShake 2 gives three
        /// shakes per burst, because the count test is &lt;=.
        /// </summary>
        float shakeTime = 0.05f;
        int timesToShake = 2;
        public float timeToWaitBetweenFiring = 3f;

        public float moveSpeed = 1.5f;
        public float distanceToMove = 2f;
        public float waitWhileOutTime = 5f;
        float dissipateTime = 2f;

        /// <summary>
        /// Set by OnActivated and cleared by OnDeactivate. This flag alone decides whether TrapLoop
        /// runs.
        /// </summary>
        public bool activated;

        public Transform partToShake;

        public Transform damageVolume;

        public GameObject smoke;

        public GameObject dead;

        public Vector3 moveDirection;

        public GameObject lightToTurnOn;
        public GameObject warningParticleEffect;

        public AudioSource warningSound;
        public AudioSource fireSound;
        public AudioSource soundWhileOut;
        public AudioSource disperseSound;
        

        VolumeTrapPhase phase;
        float timer;
        float shakeTimer;
        /// <summary>
        /// Travel is summed from speed and frame time, not measured from positions. OnReset zeroes
        /// it.
        /// </summary>
        float currentDistanceFromOrigin;
        int shakeCount;
        Vector3 originalPositionShakePart;
        Vector3 originalPositionMovePart;

        ParticleSystem smokeParticleSystem;

        public override void Select()
        {
            outlineObject.layer = LayerMask.NameToLayer("Outline");
        }

        public override void Deselect()
        {
            outlineObject.layer = LayerMask.NameToLayer("Default");
            // The positions at the end of placement become the rest positions that Warning and
            // OnReset restore. If Deselect never runs, they stay at the origin.
            if (partToShake != null)
            {
                originalPositionShakePart = partToShake.position;
            }
            if (damageVolume != null)
            {
                originalPositionMovePart = damageVolume.position;
            }
        }

        protected override void OnActivated()
        {
            activated = true;
            // Expects a child path TrapBase/Place carrying a ParticleSystem. Transform.Find
            // returns null when a name is missing, and the chained call then throws.
            transform.Find("TrapBase").Find("Place").GetComponent<ParticleSystem>().Play();
        }

        void Start()
        {
            if (smoke != null) {smokeParticleSystem = smoke.GetComponent<ParticleSystem>();}
            if (lightToTurnOn != null){lightToTurnOn.SetActive(false);}
            // Scales the inspector value down to a small offset: 5 becomes 0.005 units per axis
            // for each shake.
            shakeAmount *= 0.001f;
        }

        protected override void Update()
        {
            base.Update();
            if (activated)
            {
                TrapLoop();
            }
        }

        void TrapLoop()
        {
            // Phases advance in declaration order: wait, activateWarning, warning, diasbleWarning,
            // beginFire, fire, hold, dissipate, waitForDissipate, reset, and then back to wait.
            switch(phase)
            {
                case VolumeTrapPhase.wait:
                    Wait(timeToWaitBetweenFiring);
                    break;
                case VolumeTrapPhase.activateWarning:
                    ActivateWarning();
                    break;
                case VolumeTrapPhase.warning:
                    Warning();
                    break;
                case VolumeTrapPhase.diasbleWarning:
                    DisableWarning();
                    break;
                case VolumeTrapPhase.beginFire:
                    BeginFire();
                    break;
                case VolumeTrapPhase.fire:
                    Fire(moveDirection, moveSpeed);
                    break;
                case VolumeTrapPhase.hold:
                    Wait(waitWhileOutTime);
                    break;
                case VolumeTrapPhase.dissipate:
                    Dissipate();
                    break;
                case VolumeTrapPhase.waitForDissipate:
                    Wait(dissipateTime);
                    break;
                case VolumeTrapPhase.reset:
                    OnReset();
                    break;

                default:
                    break;
            }
        }

        void Wait(float waitTime)
        {
            // Counts up until timer reaches waitTime, so the phase changes on the following frame.
            // For example, with waitTime 3 and 0.02 s frames, the change comes after about 150
            // frames. The next phase depends on which timed phase made the call.
            if (timer < waitTime)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0;
                if (phase == VolumeTrapPhase.wait)
                {
                    phase = VolumeTrapPhase.activateWarning;
                }
                else if (phase == VolumeTrapPhase.hold)
                {
                    phase = VolumeTrapPhase.dissipate;
                }
                else if (phase == VolumeTrapPhase.waitForDissipate)
                {
                    phase = VolumeTrapPhase.reset;
                }
            }
        }

        void ActivateWarning()
        {
            // The next phase is set first, so these one-time effects fire on exactly one frame.
            phase = VolumeTrapPhase.warning;
            if (warningSound != null)
            {
                warningSound.Play();
            }
            LightUp(true);
            WarningParticleEffect(true);
        }

        void Warning()
        {
            if (timer <= warningTime)
            {
                timer += Time.deltaTime;
                // shakeTimer runs apart from timer. Every shakeTime seconds, one step runs: a
                // random shake while shakeCount is 0, 1 or 2, then on the fourth step the part
                // snaps back and the count restarts. Translate moves relative to the current
                // position, so the three shakes add up before the snap back.
                if (shakeTimer >= shakeTime)
                {
                    if (shakeCount <= timesToShake)
                    {
                        shakeCount++;
                        Shake();
                    }
                    else
                    {
                        shakeCount = 0;
                        if (partToShake != null)
                        {
                            partToShake.position = originalPositionShakePart;
                        }
                    }
                    shakeTimer = 0;
                }
                else
                {
                    shakeTimer += Time.deltaTime;
                }
            }
            else
            {
                // Zeroes both timers and restores the part, so the next timed phase starts from 0
                // with the part at its captured position.
                timer = 0;
                shakeTimer = 0;
                if (partToShake != null)
                {
                    partToShake.position = originalPositionShakePart;
                }
                phase = VolumeTrapPhase.diasbleWarning;
            }
        }

        void DisableWarning()
        {
            phase = VolumeTrapPhase.beginFire;
            if (warningSound != null)
            {
                warningSound.Stop();
            }
            LightUp(false);
            WarningParticleEffect(false);
        }

        void BeginFire()
        {
            phase = VolumeTrapPhase.fire;
            if (smokeParticleSystem != null)
            {
                smokeParticleSystem.Play();
            }
            if (fireSound != null)
            {
                fireSound.Play();
            }
        }

        void Fire(Vector3 direction, float speed)
        {
            // Each frame, the damage volume moves along direction in its own local space. With
            // moveSpeed 1.5 and distanceToMove 2, travel ends after about 1.33 s. Because the test
            // is <=, it can overshoot by up to one frame's step.
            if (currentDistanceFromOrigin <= distanceToMove)
            {
                if (damageVolume != null)
                {
                    damageVolume.Translate(direction * (speed * Time.deltaTime));
                }
                currentDistanceFromOrigin += speed * Time.deltaTime;
            }
            else
            {
                phase = VolumeTrapPhase.hold;
                if (damageVolume != null)
                {
                    // The damage volume is enabled only once travel ends, and OnReset hides it
                    // again.
                    damageVolume.gameObject.SetActive(true);
                }
                if (soundWhileOut != null)
                {
                    soundWhileOut.Play();
                }
            }
        }

        void Dissipate()
        {
            // waitForDissipate then allows dissipateTime (2 s) before the reset phase.
            phase = VolumeTrapPhase.waitForDissipate;
            if (smokeParticleSystem != null)
            {
                smokeParticleSystem.Stop();
            }
            if (soundWhileOut != null)
            {
                soundWhileOut.Stop();
            }
            if (disperseSound != null)
            {
                disperseSound.Play();
            }
        }

        protected override void OnReset()
        {
            // Restores both parts, zeroes the travel and the timer, stops the smoke and the
            // while-out sound, returns to wait, hides the damage volume, and then calls Activate()
            // for the next cycle.
            if (damageVolume != null)
            {
                damageVolume.position = originalPositionMovePart;
            }
            if (partToShake != null)
            {
                partToShake.position = originalPositionShakePart;
            }
            currentDistanceFromOrigin = 0;
            timer = 0;
            if (smokeParticleSystem != null)
            {
                smokeParticleSystem.Stop();
            }
            if (soundWhileOut != null)
            {
                soundWhileOut.Stop();
            }
            phase = VolumeTrapPhase.wait;
            if (damageVolume != null)
            {
                damageVolume.gameObject.SetActive(false);
            }
            Activate();
        }

        void LightUp(bool on)
        {
            if (lightToTurnOn != null)
            {
                lightToTurnOn.SetActive(on);
            }
        }

        void WarningParticleEffect(bool show)
        {
            if (warningParticleEffect != null)
            {
                warningParticleEffect.SetActive(show);
            }
        }

        void Shake()
        {
            if (partToShake != null)
            {
                // Each axis gets its own random offset within plus or minus shakeAmount, applied
                // in the part's local space.
                partToShake.Translate(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
            }
        }

        protected override void OnDeactivate()
        {
            activated = false;
            // Uses the same child path as OnActivated. Clearing activated stops TrapLoop at
            // whatever phase it had reached, and phase is not reset here.
            transform.Find("TrapBase").Find("Place").GetComponent<ParticleSystem>().Stop();
        }

        protected override void OnDetonate()
        {
            Player.Damage();
        }

        protected override void OnErase()
        {
            Instantiate(dead, transform.position, Quaternion.identity);
        }

        protected override void OnSuspend()
        {
        }

        protected override void WhileInert()
        {
        }

        protected override void WhileActivated()
        {
        }

        protected override void WhileSuspended()
        {
        }

        protected override void WhileDetonating()
        {
            // Calls the base Reset on every detonating frame. The damage itself comes from
            // OnDetonate.
            Reset();
        }

        protected override void WhileResetting()
        {
        }

        protected override void WhileErased()
        {
        }

        protected override void OnBeginWarning()
        {
            
        }

        protected override void OnEndWarning()
        {
            
        }
    }
}
