/*
 * Sets its AudioSource's volume each frame from the distance to the object named "First Person
 * Camera": MixLevel within min_distance, silence at max_distance or beyond, and a falloff shaped
 * by order in between.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ToonWorld : MonoBehaviour
{

    private Vector3 pointer;
    private Transform listener;
    private AudioSource source;

    public float MixLevel;

    public float min_distance;
    public float max_distance;
    public float order;


    void Update()
    {
        listener = GameObject.Find("First Person Camera").transform;
        source = gameObject.GetComponent<AudioSource>();
        // Clamping writes back to the field, so any value set elsewhere is forced into 0..1.
        MixLevel = Mathf.Clamp(MixLevel, 0, 1);

        pointer = transform.position - listener.position;

        // If min_distance is not below max_distance, these two branches cover every distance, so
        // the curve's zero denominator is never reached.
        if (pointer.magnitude <= min_distance)
            source.volume = MixLevel;

        else if (pointer.magnitude >= max_distance)
            source.volume = 0;

        else
        {
            // Volume falls from MixLevel as distance grows; order shapes the curve. Example:
            // MixLevel 1, min 1, max 5, order 2, distance 3 gives 1 * (1 - 4/16) = 0.75.
            source.volume = MixLevel * (1 - Mathf.Pow(pointer.magnitude - min_distance, order) / Mathf.Pow(max_distance - min_distance, order));
        }
    }
}
