/*
 * While open, grows the Eye's Y scale each frame until it passes 0.3, then hides its own mesh and
 * its parent's. Hit shows both again, restarts the scale at 0, plays particles and runs Flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eye : MonoBehaviour
{

    bool open = true;
    public float speed;

    public Renderer a;
    public ParticleSystem hit;
    // Start is called before the first frame update
    void Start()
    {
        a = transform.parent.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.localScale.y < 0.3f && open)
        {
            // Growth is per frame, not per second: speed 2 adds 0.01 each frame and reaches 0.3
            // from 0 in 30 frames.
            transform.localScale += new Vector3(0, speed * 0.005f, 0);
        }
        else if (transform.localScale.y > 0.3f)
        {
            ToggleEye(false);
            open = false;
        }
    }

    void ToggleEye(bool toggle)
    {
        transform.parent.GetComponent<MeshRenderer>().enabled = toggle;
        transform.GetComponent<MeshRenderer>().enabled = toggle;
    }

    public void Hit()
    {
        ToggleEye(true);
        StartCoroutine("Flash");
        transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
        hit.Play();
    }

    /// <summary>
    /// The parent's material is white for 0.1 s, then black. Reopening after another 0.6 s lets
    /// growth resume.
    /// </summary>
    IEnumerator Flash()
    {
        a.material.color = new Color(255, 255, 255);
        yield return new WaitForSeconds(.1f);
        a.material.color = Color.black;
        yield return new WaitForSeconds(.6f);
        open = true;

    }
}
