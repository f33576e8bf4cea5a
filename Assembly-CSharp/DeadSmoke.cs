using UnityEngine;

public class DeadSmoke : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes the object two seconds after it first becomes active.
        Destroy(gameObject, 2f);
    }
}
