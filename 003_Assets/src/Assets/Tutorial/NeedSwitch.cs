/*
 * Runs one scripted tutorial step on a coroutine. It freezes the player and mouse input, plays
 * narration from audioClips in order, reveals the switch icon and spawns a guide pointer. If the
 * objects panel is not already showing, it prompts for the Objects tab and waits until
 * SceneManagement reports that panel. It then points at the switch icon, hands control back and
 * waits until the active player is named Switch. Finally it shows nextTut and switches this object
 * off. Start must run first, because the coroutine uses the objects Start looks up by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NeedSwitch : MonoBehaviour
{
    public bool response;
    public GameObject player;

    private GameObject sceneManager;
    private GameObject objectTab;

    public GameObject switchIcon;

    public GameObject pointerPrefab;
    private GameObject pointer;
    public Transform pointerStart;


    private int audioCount;
    public List<AudioClip> audioClips = new List<AudioClip>();

    public GameObject nextTut;
    GameObject blockMouse;

    IEnumerator WaitForResponse()
    {
        while (!response)
        {
            print("waiting for response");
            yield return null;
        }
    }


    IEnumerator WaitForTab(string panelName)
    {

        while (sceneManager.GetComponent<SceneManagement>().activePanel.name != panelName)
        {
            yield return null;
        }
    }

    IEnumerator WaitForPlayer(string playerName)
    {

        while (sceneManager.GetComponent<SceneManagement>().activePlayer.name != playerName)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Locking (true) also zeroes runSpeed, currentSpeed and jumpHeight. Unlocking only restores
    /// iCanMove and the CharacterController, so those three values are not put back here.
    /// </summary>
    void DisableInputMain(bool state)
    {

        if (state)
        {
            blockMouse.GetComponent<BlockClick>().setActive();
            player.GetComponent<PlayerInput>().runSpeed = 0;
            player.GetComponent<PlayerInput>().currentSpeed = 0;
            player.GetComponent<PlayerInput>().jumpHeight = 0;
            player.GetComponent<PlayerInput>().iCanMove = false;
            player.GetComponent<CharacterController>().enabled = false;
        }


        else
        {
            blockMouse.GetComponent<BlockClick>().notActive();
            player.GetComponent<PlayerInput>().iCanMove = true;
            player.GetComponent<CharacterController>().enabled = true;
        }
    }

    /// <summary>
    /// Mouse-only version of DisableInputMain, used to open and close the mouse around the tab
    /// prompt without touching the player.
    /// </summary>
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



    void Start()
    {
        blockMouse = GameObject.Find("BlockMouse");

        sceneManager = GameObject.Find("SceneManagment");
        objectTab = GameObject.Find("ObjectsTab");

        audioCount = 0;

        StartCoroutine(BeginNeedSwitch());
    }



    IEnumerator BeginNeedSwitch()
    {

        DisableInputMain(true);

        // audioClips needs at least three entries. Index 0 plays here, index 1 plays only when the
        // tab prompt runs, and index 2 always plays before the switch prompt, because audioCount
        // is bumped on both paths.
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        float audioLength = GetComponent<AudioSource>().clip.length;

        // This local shadows the switchIcon field. The object found by name is the one made
        // draggable, made fully opaque and later targeted by the pointer.
        GameObject switchIcon = GameObject.Find("SwitchGIcon");
        switchIcon.GetComponent<IconDraggable>().enabled = true;
        Color c = switchIcon.GetComponent<Image>().color;
        c.a = 1f;
        switchIcon.GetComponent<Image>().color = c;

        yield return new WaitForSeconds(audioLength + 1);


        audioCount++;

        pointer = Instantiate(pointerPrefab, transform.position, Quaternion.identity) as GameObject;
        pointer.transform.SetParent(this.transform);

        // SetParent keeps world scale by default, so the scale is reset to 1 under this transform
        // before the pointer is moved to pointerStart.
        pointer.transform.localScale = new Vector3(1, 1, 1);

        pointer.transform.position = pointerStart.position;

        //if the objects panel wasnt open they have to open it
        if (sceneManager.GetComponent<SceneManagement>().activePanel.name != objectTab.name.Replace("Tab", "Panel"))
        {

            GetComponentInChildren<Text>().text = "Click the Objects Tab";
            GetComponent<AudioSource>().clip = audioClips[audioCount];
            GetComponent<AudioSource>().Play();

            pointer.GetComponent<MoveTutPointer>().MovePointerTo(objectTab, pointer.transform.position, 1.5f, true, false);

            DisableInput(false);
            yield return StartCoroutine(WaitForTab(objectTab.name.Replace("Tab", "Panel")));
            pointer.GetComponent<MoveTutPointer>().allStop = true; //stop the pointers movement or will keep going after tute
            DisableInput(true);
        }

        //have someone else click
        audioCount++;

        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();

        pointer.GetComponent<MoveTutPointer>().MovePointerTo(switchIcon, pointer.transform.position, 1.5f, true, false);

        DisableInputMain(false);


        yield return StartCoroutine(WaitForPlayer("Switch"));

        nextTut.SetActive(true);

        gameObject.SetActive(false);
    }
}
