/*
 * Drives a trap's warning: ActivateWarning starts the looping sound, light, particles and shaking,
 * and TurnOffWarning stops them and puts the shaken part back. Shaking runs only after Activate
 * has recorded the part's world position. Update jitters the part in bursts of two random nudges
 * and then snaps it home.
 */
using UnityEngine;

public class PopTrapWarningTrigger : MonoBehaviour
{

    public float shakeAmount = 5f;
    private float shakeTime = .05f;
    private int timesToShake = 2;

    public GameObject partToShake;
    public GameObject mainTrapTriggerPart;

    public AudioSource soundToLoop;
    public GameObject lightToTurnOn;
    public GameObject particleEffect;

    private bool shakeTrap;
    private bool activated;

    private Transform shakePartTransform;

    private Vector3 originalPosition;

    private float shakingTimer;
    private int shakeCount;
    private bool playerInTrigger;


    private void Awake()
    {
        if (lightToTurnOn != null)
        {
            lightToTurnOn.SetActive(false);
        }

        // Scales the inspector value to world units; for example, 5 becomes 0.005 per axis.
        shakeAmount *= .001f;
    }

    public void Activate()
    {
        //Grab the shake part's transform first thing
        if (partToShake != null)
        {
            shakePartTransform = partToShake.transform;
            // Snap-backs restore this world position, so they return the part to where it was at
            // Activate. Before Activate the transform is null, and both shaking and snap-back do
            // nothing.
            originalPosition = shakePartTransform.position;
        }

        activated = true;
    }

    private void Update()
    {
        if (shakeTrap && activated)
        {
            //Wait until the shake timer is complete to shake again
            if (shakingTimer >= shakeTime)
            {
                ShakeTrap();
                shakeCount++;
                shakingTimer = 0;
            }
            else
            {
                // The timer grows only on frames without a shake. A shake therefore falls on the
                // first frame after 0.05 s has built up, and the timer then restarts from 0.
                shakingTimer += Time.deltaTime;
            }


            // After two shakes the part returns home, so the offset never grows beyond two random
            // steps.
            if (shakeCount >= timesToShake)
            {
                ReturnToOriginalPosition(originalPosition);
                shakeCount = 0;
            }
        }
        
    }

    public void ActivateWarning()
    {
        shakeTrap = true;

        PlaySound(true);
        LightUp(true);
        LoopParticleEffect(true);
    }

    public void TurnOffWarning()
    {
         shakeTrap = false;

        PlaySound(false);
        LightUp(false);
        LoopParticleEffect(false);

        ReturnToOriginalPosition(originalPosition);
    }

    private void ShakeTrap()
    {
        //Shake the trap on local space. 
        if (shakePartTransform != null)
        {
            shakePartTransform.Translate(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
        }
    }

    private void ReturnToOriginalPosition(Vector3 originalPosition)
    {
        //Puts the pop trap part back to its original position. 
        if (shakePartTransform != null)
        {
            shakePartTransform.position = originalPosition;
        }
    }

    private void LightUp(bool on)
    {
        if (lightToTurnOn != null)
        {
            lightToTurnOn.SetActive(on);
        }
    }

    private void PlaySound(bool playing)
    {
        if (soundToLoop != null)
        {
            if (playing)
            {
                soundToLoop.Play();
            }
            else
            {
                soundToLoop.Stop();
            }
        }
    }

    private void LoopParticleEffect(bool show)
    {
        if (particleEffect != null)
        {
            particleEffect.SetActive(show);
        }
    }

    public bool IsPlayerInTrigger()
    {
        return playerInTrigger;
    }
}
