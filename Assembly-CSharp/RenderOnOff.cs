using UnityEngine;

public class RenderOnOff : MonoBehaviour
{
    public Renderer rend;
    public bool hit;
    float displayTime = 2f;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        rend.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
        // Shows the renderer for about one second per hit, while displayTime counts down from 2 to
        // 1.
        if(hit == true && displayTime > 1f)
        {
            rend.enabled = true;
            displayTime -= Time.deltaTime;
        }
        else 
        {
            // Any other frame hides the renderer and clears hit, so hit must be set again to show
            // it.
            rend.enabled = false;
            hit = false;
            displayTime = 2f;
            
        }
       
       
    }
}
