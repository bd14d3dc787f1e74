/*
 * Shows a level label on the loading ring, spins the ring while isStatic is off, and can load the
 * GameManager's chosen scene additively. Start writes "SB" for the LevelBuilder and PublishedScene
 * scenes and the level number for any other scene. LoadDoorOpen switches isStatic as the doors
 * move.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingDoor : MonoBehaviour {

	public Transform LoadingBar;

    [SerializeField]
    public float currentAmount;
    [SerializeField]
    private float speed;
    public bool running;
    public bool isStatic;
    public GameObject topHalf;
    public GameObject bottomHalf;
    public bool mainMenu;
    private int sceneIndex;

    private GameObject gManager;
    public GameObject ring;
    public AsyncOperation ao;
    private bool firstLoad = true;
	// Use this for initialization
	void Start ()
    {
        gManager = GameObject.Find("GameManager");
        if (gManager.GetComponent<GameManager>().sceneToStart == "LevelBuilder"
            || gManager.GetComponent<GameManager>().sceneToStart == "PublishedScene")
        {
            GetComponentInChildren<Text>().text = "SB";
        }
        else
        {
            GetComponentInChildren<Text>().text = gManager.GetComponent<GameManager>().levelNumber.ToString();
        }
    }

    void RunCircle()
    {
        running = true;
    }

    IEnumerator LoadAndOpen()
    {
        string scene = gManager.GetComponent<GameManager>().sceneToStart;

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        // Additive mode keeps the current scene loaded next to the new one, and the load runs at
        // low background priority.
        ao = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        yield return ao;

        yield return new WaitForSeconds(2f); // wait for doors to finish
    }

    void FixedUpdate()
    {
        if (!isStatic)
        {
            // Turns the ring by -200 degrees a second about z. With the default 0.02 s fixed step,
            // that is 4 degrees per call.
            ring.transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * -200f));
        }
    }
    public void LoadTheLevel()
    {
        StartCoroutine(LoadAndOpen());
    }
}
