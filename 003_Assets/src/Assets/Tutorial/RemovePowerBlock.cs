/*
 * Runs a guided lesson on the switch's code panel from a single coroutine started in Start. It
 * freezes Loop, spawns a pointer under the CodeArea object and, if the switch panel is not the
 * active one, waits for the player to open it. It then finds the Show Hide block and plays a drag
 * demonstration with a copy of that block carried by the pointer. After that it reactivates the
 * panel's blocks and waits for a deletion to be counted. If a KeyPressed block remains, it asks
 * for that block to be deleted too. It then lets Loop move and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RemovePowerBlock : MonoBehaviour
{

    public GameObject powerBlock;
    public GameObject theSwitch;
    public GameObject Loop;
    public GameObject startPoint;
    public GameObject powerIcon;
    GameObject aPointer;
    public GameObject pointer;
    public GameObject switchPanel;
    public GameObject sceneManager;

    GameObject powerBlockTut;

    public GameObject powerCount;
    public GameObject keyCount;

    public GameObject tutorialText;
    public AudioClip clickOpenPanel;
    public AudioClip pressDown;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
    public AudioClip clip4;
    public AudioClip clip5;
    public AudioClip clip6;

    GameObject blockMouse;

    // Use this for initialization
    void Start()
    {
        blockMouse = GameObject.Find("BlockMouse");

        // switchPanel is taken from the switch's ProgrammableObject at start, replacing any
        // inspector value. Every later search and name check uses it.
        switchPanel = theSwitch.GetComponent<ProgrammableObject>().myCodeArea;

        StartCoroutine(Disable());

    }

    /// <summary>
    /// Waits in two stages: first until any code panel is active, then until the active panel's
    /// name matches switchPanel. Opening a different panel therefore does not pass.
    /// </summary>
    IEnumerator WaitForCodePanel()
    {
        while (!sceneManager.GetComponent<SceneManagement>().activeCodePanel)
        {
            print("step1");
            yield return null;
        }

        while (sceneManager.GetComponent<SceneManagement>().activeCodePanelName != switchPanel.name)
        {
            print("waiting");
            yield return null;
        }
    }


    /// <summary>
    /// Resumes once powerCount's blockCount leaves zero. If the count is already non-zero, the wait
    /// ends at once without yielding a frame.
    /// </summary>
    IEnumerator WaitForDelete()
    {
        while (powerCount.GetComponent<PrefabClick>().blockCount == 0)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Rescans only the direct children of switchPanel each frame. It finishes on the first frame
    /// in which no child name contains KeyPressed.
    /// </summary>
    IEnumerator WaitForKeyDelete()
    {
        bool keyWasDeleted = false;
        while (!keyWasDeleted)
        {
            keyWasDeleted = true;
            foreach (Transform child in switchPanel.transform)
            {
                if (child.name.Contains("KeyPressed"))
                {
                    keyWasDeleted = false;
                }
            }

            yield return null;
        }


    }

    void DisableInput(bool state)
    {

        if (state)
        {
            blockMouse.GetComponent<BlockClick>().setActive();
        }


        else
        {
            blockMouse.GetComponent<BlockClick>().notActive();
        }
    }



    void OnTriggerEnter2D()
    {


    }

    IEnumerator WaitForKeyDown(KeyCode keyCode)
    {
        while (!Input.GetKeyDown(keyCode))
        {
            yield return null;
        }
    }

    IEnumerator SkipTut()
    {
        GetComponent<AudioSource>().Play();
        float audioLength = GetComponent<AudioSource>().clip.length;

        yield return new WaitForSeconds(audioLength + 1);

        Destroy(this.gameObject);

    }

    IEnumerator Disable()
    {
        // Only movement values are frozen here, and the CharacterController stays enabled. At the
        // end only iCanMove is restored, so the zeroed speeds and jumpHeight are not put back by
        // this class.
        Loop.GetComponent<PlayerInput>().runSpeed = 0;
        Loop.GetComponent<PlayerInput>().currentSpeed = 0;
        Loop.GetComponent<PlayerInput>().jumpHeight = 0;
        Loop.GetComponent<PlayerInput>().iCanMove = false;

        GameObject ca = GameObject.Find("CodeArea");

        // The pointer is parented to CodeArea and its scale is reset, because SetParent keeps
        // world scale by default. It starts at Loop's position.
        aPointer = Instantiate(pointer, transform.position, Quaternion.identity) as GameObject;
        aPointer.transform.SetParent(ca.transform);

        aPointer.transform.localScale = new Vector3(1, 1, 1);
        aPointer.transform.position = Loop.transform.position;

        // Compares the panel object itself, while WaitForCodePanel compares names.
        if(sceneManager.GetComponent<SceneManagement>().activeCodePanel != switchPanel)
        {
            tutorialText.SetActive(true);
            tutorialText.GetComponentInChildren<Text>().text = "Click on the switch to open its code panel.";
            GetComponent<AudioSource>().clip = clickOpenPanel;
            GetComponent<AudioSource>().Play();
            aPointer.GetComponent<MoveTutPointer>().MovePointerTo(theSwitch, aPointer.transform.position, 2.0f, false, true);
            yield return StartCoroutine(WaitForCodePanel());
        }
        
        
        

        // Mouse input is blocked for the demonstration and released only after the blocks are
        // reactivated below.
        DisableInput(true);

        //delete power block - tell player to delete the power block
        tutorialText.SetActive(true);
        tutorialText.GetComponentInChildren<Text>().text = "Delete the code blocks from the door.";

        GetComponent<AudioSource>().clip = clip1;
        GetComponent<AudioSource>().Play();
        float audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1);

        // The search covers every descendant of switchPanel. If several names contain
        // ShowHide(Clone), the last one found is used.
        GameObject powerToRemove = null;

        //find the power block 
        foreach (Transform child in switchPanel.GetComponentsInChildren<Transform>())
        {
            print(child.name);
            if (child.name.Contains("ShowHide(Clone)"))
            {
                powerToRemove = child.gameObject;
            }

        }

        tutorialText.SetActive(true);
        tutorialText.GetComponentInChildren<Text>().text = "Drag the Show Hide Block out of the code panel to delete it.";

        GetComponent<AudioSource>().clip = clip2;
        GetComponent<AudioSource>().Play();
        audioLength = GetComponent<AudioSource>().clip.length;

        aPointer.GetComponent<MoveTutPointer>().MovePointerTo(powerToRemove, aPointer.transform.position, 2.0f, true, false);

        yield return new WaitForSeconds(audioLength + 1);

        // The copy is placed over the real block and has DragAndSnap disabled. It is then parented
        // to the pointer as its first child, so it rides along as the pointer moves to startPoint.
        powerBlockTut = Instantiate(powerBlock, powerToRemove.transform.position, Quaternion.identity) as GameObject;

        powerBlockTut.GetComponent<DragAndSnap>().enabled = false; //stop tutorial block from being manipulated

        powerBlockTut.transform.SetParent(aPointer.transform);

        powerBlockTut.transform.SetAsFirstSibling();
        powerBlockTut.transform.localScale = new Vector3(1, 1, 1);

        aPointer.GetComponent<MoveTutPointer>().MovePointerTo(startPoint, aPointer.transform.position, 2.0f, true, true);

        tutorialText.GetComponentInChildren<Text>().text = "The block will then be available for you to use.";

        GetComponent<AudioSource>().clip = clip3;
        GetComponent<AudioSource>().Play();
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1);

        //reactivate blocks
        Transform[] allBlocks = switchPanel.GetComponentsInChildren<Transform>();
        foreach (Transform child in allBlocks)
        {
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                child.GetComponent<CodeBlockStateChange>().Reactivate();
            }
        }

        DisableInput(false);

        // The clip is still clip3, so this waits its length plus one second again before the
        // deletion check begins.
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1);

        //wait for show/hide to be deleted
        yield return StartCoroutine(WaitForDelete());

        Destroy(aPointer);

        // The half-second pause lets the deletion settle before the panel's direct children are
        // scanned for a remaining KeyPressed block.
        yield return new WaitForSeconds(0.5f);

        bool theKeyWasDeleted = true;

        foreach (Transform child in switchPanel.transform)
        {
            if (child.name.Contains("KeyPressed"))
            {
                theKeyWasDeleted = false;
            }
        }

        // Skipped when no KeyPressed block is left. In that case clip5 never plays and the lesson
        // goes straight to the closing message.
        if (!theKeyWasDeleted)
        {

            tutorialText.GetComponentInChildren<Text>().text = "Well Done! Now delete the 'When Pressed' block.";

            GetComponent<AudioSource>().clip = clip5;
            GetComponent<AudioSource>().Play();
            audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength + 1);

            yield return StartCoroutine(WaitForKeyDelete());
        }


        tutorialText.GetComponentInChildren<Text>().text = "Great! Keep going.";

        GetComponent<AudioSource>().clip = clip6;
        GetComponent<AudioSource>().Play();
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1);

        Loop.GetComponent<PlayerInput>().iCanMove = true;
        tutorialText.SetActive(false);

        Destroy(this.gameObject);


    }
}
