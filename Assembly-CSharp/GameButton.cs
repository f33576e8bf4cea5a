using UnityEngine;
using UnityEngine.SceneManagement;

public class GameButton : MonoBehaviour
{
    public string level;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void WhenClicked()
    {
        // level must name a scene in the build settings, or nothing loads.
        SceneManager.LoadScene(level);
    }
}
