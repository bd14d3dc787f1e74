/*
 * Slides a door object between two marker transforms over two seconds and sets the spin flag of
 * the LoadingDoor on the LoadingCircle. Start finds the objects, then waits half a second before
 * SetUpDoor reads the markers and places the door according to isShowing. OperateDoor flips
 * isShowing, picks the target and starts the move. Update advances the move each frame until it
 * ends, and then it stops the ring.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadDoorOpen : MonoBehaviour
{

    private float lerpTime = 2f;
    private float currentLerpTime;
    public bool running;
    public GameObject gManager;
    public GameObject circle;
    public GameObject text;
    private AsyncOperation ao;
    public Transform doorOpenPos;
    public Transform doorClosedPos;
    private Vector3 openPos;
    private Vector3 closedPos;
    private Vector3 startPos;
    private Vector3 endPos;
    public GameObject ring;
    public bool isShowing;
    // Use this for initialization
    void Start()
    {
        gManager = GameObject.Find("GameManager");
        ring = GameObject.Find("LoadingCircle");
        // openPos and closedPos are only set once SetUpDoor runs after this half-second delay.
        Invoke("SetUpDoor", 0.5f);
    }

    void SetUpDoor()
    {
        openPos = doorOpenPos.position;
        closedPos = doorClosedPos.position;
        if (isShowing)
        {
            ring.GetComponent<LoadingDoor>().isStatic = false;
            transform.position = closedPos;
            
        }
        else
        {
            ring.GetComponent<LoadingDoor>().isStatic = true;
            transform.position = openPos;
            
        }
        startPos = transform.position;
        endPos = openPos;
    }

    void Update()
    {
        if (running == true)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                running = false;
                ring.GetComponent<LoadingDoor>().isStatic = true;
            }

            // perc runs from 0 to 1. With lerpTime 2, a door 0.5 s into its move has perc 0.25 and
            // sits a quarter of the way from startPos to endPos.
            float perc = currentLerpTime / lerpTime;
            transform.position = Vector3.Lerp(startPos, endPos, perc);
        }
    }


    public void OperateDoor()
    {
        if (isShowing == true)
        {
            // Starting from the current position lets a door that is reversed mid-move carry on
            // from where it is.
            startPos = transform.position;
            endPos = openPos;
        }
        else
        {
            GameObject.Find("LoadingCircle").GetComponent<LoadingDoor>().currentAmount = 0f;
            startPos = transform.position;
            endPos = closedPos;
            
        }
        isShowing = !isShowing;
        currentLerpTime = 0f;
        ring.GetComponent<LoadingDoor>().isStatic = false;
        running = true;
    }

}
