/*
 * Serves as the tutorial's goal. The chest starts highlighted and reports to the TutorialManager
 * on the "Managers" object when placement ends and when it is detonated. On detonation, it also
 * swings the lid open and then plays a particle effect. Activation disables the damage collider,
 * and deactivation enables it again.
 */
using GoogleARCore.Examples.CloudAnchors;
using System.Collections;
using UnityEngine;

namespace BootyTraps
{
    public class TreasureChest : Trap
    {
        public float rotateSpeed = 50;
        private TutorialManager tutorialManager;
        public GameObject lid;
        public Collider damageCollider;
        public ParticleSystem ps;
        public bool isOpen;
        public GameObject outlineObject;

        void Start()
        {
            outlineObject.layer = LayerMask.NameToLayer("Outline");
            // GameObject.Find returns null when no object has that name, so in a scene without
            // "Managers" this line throws.
            tutorialManager = GameObject.Find("Managers").GetComponent<TutorialManager>();
        }

        public override void Deselect()
        {
            // Runs on every Deselect, so each end of placement reports ChestPlaced again.
            tutorialManager.ChestPlaced();
            outlineObject.layer = LayerMask.NameToLayer("Default");
        }

        public override void Select()
        {
            outlineObject.layer = LayerMask.NameToLayer("Outline");
        }

        protected override void OnActivated()
        {
            damageCollider.enabled = false;
            
        }

        protected override void OnBeginWarning()
        {
            
        }

        protected override void OnDeactivate()
        {
            damageCollider.enabled = true;
        }

        protected override void OnDetonate()
        {
            tutorialManager.ChestReached();
            isOpen = true;
            // Starts the coroutine by its name, so renaming Lid breaks this call.
            StartCoroutine("Lid");
        }

        protected override void OnEndWarning()
        {
            
        }

        protected override void OnErase()
        {
            
        }

        protected override void OnReset()
        {
        }

        protected override void OnSuspend()
        {
        }

        protected override void WhileActivated()
        {
        }

        protected override void WhileDetonating()
        {
            
        }

        protected override void WhileErased()
        {
        }

        protected override void WhileInert()
        {
        }

        protected override void WhileResetting()
        {
        }

        protected override void WhileSuspended()
        {
        }

        IEnumerator Lid()
        {
            float degreesRotated = 0;
            // Each step turns the lid about the world Z axis by rotateSpeed times frame time. At
            // rotateSpeed 50, the 195 degrees take about 3.9 s, and the last step can go slightly
            // past 195.
            while (degreesRotated < 195)
            {
                lid.transform.eulerAngles -= new Vector3(0, 0, rotateSpeed * Time.deltaTime);
                degreesRotated += rotateSpeed * Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }

            // particle
            ps.Play();
        }
    }
}
