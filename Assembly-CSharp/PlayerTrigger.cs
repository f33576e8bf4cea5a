using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    GameObject spear;
    GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        canvas = GameObject.Find("Canvas");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity calls this only when one of the two colliders is a trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("PLAYER Is HIT");
        // Tag comparison is exact and case-sensitive.
        if(other.gameObject.tag == "Spear" || other.gameObject.tag == "Disk")
        {
            Debug.Log("PLAYER Is HIT");
        }
        
    }
}
