/*
 * Moves a beam back and forth along the trap's up axis while the trap runs, and damages the player
 * when the trap detonates. The base position is captured at Start and again on each Deselect, so
 * moving the trap during placement updates it, and deactivation snaps the beam back to it. While
 * resetting, the beam keeps moving and the trap rearms itself after a delay.
 */
using UnityEngine;

namespace BootyTraps
{
    public class BeamTrap : Trap
    {
        [Header("Beam Trap")]
        public Transform extensionTransform;

        public GameObject outlineObject;
        
        public Vector3 retractedPosition;
        public Vector3 extendedPosition;

        float extension;

        public float extensionSpeed = 1f;

        public float triggerDistance = 1;

        public AudioSource Ssource;
        public AudioSource Esource;

        public GameObject dead;

        [Header("Updated?")]
        public GameObject beam;
        
        public float moveSpeed = 10;
        public float moveLength = 5;
        private Vector3 start;
        float timer;
        float delay = 2f;

        void Start()
        {
            start = beam.transform.position;
        }

        public override void Select()
        {
            outlineObject.layer = LayerMask.NameToLayer("Outline");
        }

        public override void Deselect()
        {
            outlineObject.layer = LayerMask.NameToLayer("Default");
            start = beam.transform.position;
        }

        protected override void OnActivated()
        {
        }

        protected override void OnDeactivate()
        {
            beam.transform.position = start;
        }

        protected override void OnDetonate()
        {
            Player.Damage();
        }

        protected override void OnReset()
        {
        }

        protected override void OnErase()
        {
            // Spawns the dead object at the trap's position when the trap is erased.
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
            // PingPong runs from 0 to moveLength and back. With moveSpeed 10 and moveLength 5, one
            // round trip takes one second, so for start.y 0 the beam sweeps between -1 and 4 units
            // along transform.up.
            beam.transform.localPosition = transform.up * (start.y - 1f + Mathf.PingPong(Time.time * moveSpeed, moveLength));
        }

        protected override void WhileSuspended()
        {
        }

        protected override void WhileDetonating()
        {
            beam.transform.localPosition = transform.up * (start.y - 1f + Mathf.PingPong(Time.time * moveSpeed, moveLength));
            Reset();
        }

        protected override void WhileResetting()
        {
            beam.transform.localPosition = transform.up * (start.y - 1f + Mathf.PingPong(Time.time * moveSpeed, moveLength));
            // timer adds frame time until it reaches delay (2 s). It is zeroed before Activate, so
            // the next reset waits the full delay again.
            if (timer < delay)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0;
                Activate();
            }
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
