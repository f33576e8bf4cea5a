/*
 * Lets the user place a beam trap with the mouse. SwitchSize picks a small, medium or large
 * preview and prefab, and the preview follows the point under the cursor. Holding the right button
 * shows the preview, and releasing it spawns the chosen prefab at the preview's pose. Each frame,
 * CheckRotation first probes for surfaces around the preview with short rays from its child
 * markers.
 */
using UnityEngine;


public class Test :     MonoBehaviour
{
    public GameObject preview;
    public GameObject previewS;
    public GameObject previewM;
    public GameObject previewL;
    public GameObject beamTrap;
    public GameObject beamTrapS;
    public GameObject beamTrapM;
    public GameObject beamTrapL;
    public GameObject top;
    public GameObject bottom;
    public GameObject left;
    public GameObject right;

    bool pick = false;
    // Start is called before the first frame update
    void Start()
    {
        preview.SetActive(false);

        // Markers are looked up by name under preview, replacing any inspector values, so preview
        // needs children named Top, Bottom, Left and Right.
        top = preview.transform.Find("Top").gameObject;
        bottom = preview.transform.Find("Bottom").gameObject;
        left = preview.transform.Find("Left").gameObject;
        right = preview.transform.Find("Right").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        CheckRotation();


        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Without a hit, the preview keeps its last position.
        if (Physics.Raycast(ray, out hit))
            //If the ray hits the plane, then the GameObject sets its position to the position of the hit point
            //of the plane
            preview.transform.position = hit.point;

        //Right GameObject trap placement. 
        if (Input.GetMouseButtonDown(1) && pick == true)
        {
            preview.SetActive(true);
        }

        if (Input.GetMouseButtonUp(1) && pick == true)
        {
            preview.SetActive(false);
            // Renaming drops the "(Clone)" suffix that Instantiate adds. Clearing pick means
            // another SwitchSize call is needed before the next placement.
            GameObject clone = Instantiate(beamTrap, preview.transform.position, preview.transform.rotation);
            clone.name = beamTrap.name;
            pick = false;
        }

        if (Input.GetMouseButtonDown(1))
        {

        }


    }

    void CheckRotation()
    {

        RaycastHit hit;
        // Rays go along each marker's backward axis and reach 1 unit. Hits above or below only
        // draw a debug ray.
        Vector3 forwardDirTop = -top.transform.forward;
        Vector3 forwardDirBottom = -bottom.transform.forward;

        if (Physics.Raycast(bottom.transform.position, forwardDirBottom, out hit, 1f))
        {
            Debug.DrawRay(bottom.transform.position, forwardDirBottom, Color.red);
        }
        else if (Physics.Raycast(top.transform.position, forwardDirTop, out hit, 1f))
        {
            Debug.DrawRay(top.transform.position, forwardDirTop, Color.red);
        }
        else
        {
        }

        Vector3 forwardDirLeft = -left.transform.forward;
        Vector3 forwardDirRight = -right.transform.forward;

        if (Physics.Raycast(left.transform.position, forwardDirLeft, out hit, 1f))
        {
            Debug.DrawRay(left.transform.position, forwardDirLeft, Color.red);
        }
        else if (Physics.Raycast(right.transform.position, forwardDirRight, out hit, 1f))
        {
            Debug.DrawRay(right.transform.position, forwardDirRight, Color.red);
        }
        else
        {
            // When neither side ray hits, the preview turns every frame by this object's Euler
            // angles with 90° taken from Y. At zero rotation, that is -90° about its local Y each
            // frame until a side ray finds a surface.
            FixingRotationHor();
        }

    }

    void FixingRotationVert()
    {
        preview.transform.Rotate(transform.rotation.x - 90f, transform.rotation.y, transform.rotation.z);
    }

    void FixingRotationHor()
    {
        preview.transform.Rotate(transform.eulerAngles.x, transform.eulerAngles.y - 90f, transform.eulerAngles.z);
    }

    public void SwitchSize(int choice)
    {
        previewS.SetActive(false);
        previewM.SetActive(false);
        previewL.SetActive(false);

        pick = true;

        // Choices other than 1, 2 and 3 leave every size preview hidden and beamTrap unchanged,
        // though pick is still set.
        if (choice == 1)
        {
            previewS.SetActive(true);
            beamTrap = beamTrapS;
        }

        if (choice == 2)
        {
            previewM.SetActive(true);
            beamTrap = beamTrapM;
        }

        if (choice == 3)
        {
            previewL.SetActive(true);
            beamTrap = beamTrapL;
        }
    }
}
