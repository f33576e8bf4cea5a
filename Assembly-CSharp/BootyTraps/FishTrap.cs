/*
 * Drives a launching head. On detonation it plays sparks and sounds, slides the extension part
 * out, resets, pulls the part back, and then deactivates. In play mode, deactivation rearms the
 * trap at once. The moving-out loop sound starts on detonation and on reset, and stops on suspend
 * and on deactivate. A warning trigger taken from warningTriggerPart during activation receives
 * the begin-warning and end-warning calls.
 */
using UnityEngine;

namespace BootyTraps
{
    public class FishTrap : Trap
    {
        /// <summary>
        /// Extension units per second. extension spans 0 to 1, so each sweep out or back takes 1 /
        /// EXTENSION_SPEED seconds, which is one second here.
        /// </summary>
        const float EXTENSION_SPEED = 1;

        [Header("Fish Trap")]
        public Transform extensionTransform;

        public GameObject headObject;

        public float retractedPosition, extendedPosition;

        float extension;

        public GameObject dead;
        public GameObject warningTriggerPart;
        public Vector3 direction;

        public AudioSource launchSound;
        public AudioSource movingOutLoop;
        public AudioSource fullyOutSound;
        public AudioSource slowReturnSound;
        public AudioSource resetSound;


        PopTrapWarningTrigger warningTrigger;

        public override void Select()
        {
            headObject.layer = LayerMask.NameToLayer("Outline");
        }

        public override void Deselect()
        {
            // Deselect puts the head on the "Trap Collision" layer rather than "Default".
            headObject.layer = LayerMask.NameToLayer("Trap Collision");
        }

        protected override void OnActivated()
        {
            if (warningTriggerPart != null)
            {
                // The component is fetched again on each activation. If warningTriggerPart is
                // null, warningTrigger keeps any earlier value, and the warning handlers skip a
                // null one.
                warningTrigger = warningTriggerPart.GetComponent<PopTrapWarningTrigger>();
                warningTrigger.Activate();
            }
        }

        protected override void OnDeactivate()
        {
            movingOutLoop.Stop();

            // Automatically activate the trap in play mode
            if (UXManager.mode == UXManager.Mode.Play)
            {
                Activate();
            }
        }

        protected override void OnDetonate()
        {
            ParticleManager.PlaySparks(extensionTransform.position, transform.rotation, 1f, 0.5f, 1f);

            launchSound.Play();
            movingOutLoop.Play();
        }

        protected override void OnSuspend()
        {
            if (movingOutLoop.isPlaying)
            {
                movingOutLoop.Stop();
            }
        }

        protected override void OnReset()
        {
            if (!movingOutLoop.isPlaying)
            {
                movingOutLoop.Play();
            }
        }

        protected override void OnErase()
        {
            ParticleManager.PlayDustRipple(transform.position, Quaternion.identity, 0.5f, 0.6f, 1f);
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
            // This test sees the previous frame's value, so Reset is called on the frame after
            // extension reaches 1. The clamp below holds extension at 1 meanwhile.
            if (extension >= 1)
            {
                Reset();
            }
            extension = Mathf.Min(extension + Time.deltaTime * EXTENSION_SPEED, 1);

            // Lerps from retractedPosition on the local up axis to extendedPosition on the local
            // forward axis. At extension 0.5, the part sits midway between those two points.
            extensionTransform.localPosition = Vector3.Lerp(Vector3.up * retractedPosition, Vector3.forward * extendedPosition, extension);
        }

        protected override void WhileResetting()
        {
            // Mirrors detonation: Deactivate runs on the frame after extension falls to 0.
            if (extension <= 0)
            {
                Deactivate();
            }
            extension = Mathf.Max(extension - Time.deltaTime * EXTENSION_SPEED, 0);

            extensionTransform.localPosition = Vector3.Lerp(Vector3.up * retractedPosition, Vector3.forward * extendedPosition, extension);
        }

        protected override void WhileErased()
        {
        }

        protected override void OnBeginWarning()
        {
            if (warningTrigger != null)
            {
                warningTrigger.ActivateWarning();
            }
        }

        protected override void OnEndWarning()
        {
            if (warningTrigger != null)
            {
                warningTrigger.TurnOffWarning();
            }
        }

        void Start()
        {
            ParticleManager.PlayDustRipple(transform.position, Quaternion.identity, 0.5f, 0.4f, 3f);
        }
    }
}
