/*
 * Acts when something enters this object's 2D trigger. If the camera's first target is not Loop,
 * it freezes Loop, shows a hint and a repeating pointer aimed at Loop, and waits until Loop's own
 * code panel is the active one before restoring movement and praising the player. If the camera
 * already follows Loop, it only plays the keepGoing clip. Either way, the object destroys itself
 * after that clip's length plus one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class ClickBackOnLoop : MonoBehaviour {

    public GameObject Loop;

    public GameObject pointer;

    GameObject aPointer;

    public AudioClip keepGoing;
    public GameObject sceneManager;

    public GameObject tutorialText;

    public GameObject pointerStart;
    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Waits in two phases: first until any code panel is active, then until the active panel's
    /// name is Loop's name plus "CodePanel". For example, a Loop named "Loop" needs
    /// "LoopCodePanel".
    /// </summary>
    IEnumerator WaitForCodePanel() {
        while (!sceneManager.GetComponent<SceneManagement>().activeCodePanel) {
            print("step1");
            yield return null;
        }
        while (sceneManager.GetComponent<SceneManagement>().activeCodePanelName != Loop.name + "CodePanel")
        {
            print("waiting");
            yield return null;
        }
    }

    void OnTriggerEnter2D() {
        //check maincamera target
        GameObject camera = GameObject.Find("MainCamera");
        // Only the first camera target is compared, and only by name.
        if (camera.GetComponent<ProCamera2D>().CameraTargets[0].TargetTransform.name != Loop.name) {
            StartCoroutine(Disable());
            GameObject codeArea = GameObject.Find("CodeArea");
            //instantiate pointer
            aPointer = Instantiate(pointer, pointerStart.transform.position, Quaternion.identity) as GameObject;
            aPointer.transform.SetParent(codeArea.transform);
            aPointer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            //play audio here
            GetComponent<AudioSource>().Play();
            tutorialText.SetActive(true);
            tutorialText.GetComponentInChildren<Text>().text = "Click on Switch to follow her again.";
            aPointer.GetComponent<MoveTutPointer>().MovePointerTo(Loop, aPointer.transform.position, speed: 2.0f, isUI: false, repeat: true);

        }
        else {
            StartCoroutine(SkipTut());
        }
    }

    IEnumerator SkipTut() {
        GetComponent<AudioSource>().clip = keepGoing;
        GetComponent<AudioSource>().Play();

        float audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1f);
        Destroy(this.gameObject);
    }


    IEnumerator Disable() {
        // Speeds and jump are zeroed here, but only iCanMove is restored after the wait.
        Loop.GetComponent<PlayerInput>().runSpeed = 0.0f;
        Loop.GetComponent<PlayerInput>().currentSpeed = 0.0f;
        Loop.GetComponent<PlayerInput>().jumpHeight = 0.0f;
        Loop.GetComponent<PlayerInput>().iCanMove = false;

        yield return StartCoroutine(WaitForCodePanel());
        Loop.GetComponent<PlayerInput>().iCanMove = true;
        // The pointer and hint are removed only after the correct panel is open.
        Destroy(aPointer.gameObject);
        tutorialText.GetComponentInChildren<Text>().text = "Well done! Keep going...";
        GetComponent<AudioSource>().clip = keepGoing;
        GetComponent<AudioSource>().Play();

        float audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1f);
        tutorialText.SetActive(false);
        Destroy(this.gameObject);


    }
}
