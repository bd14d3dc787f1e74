/*
 * Runs a scripted hacking tutorial as one coroutine started from Start. Each stage shows the next
 * entry of textClip, plays the matching entry of audioClips, and steers a tutorial pointer toward
 * a target. The player stays frozen throughout, while the click blocker is lifted only where the
 * player must act: once to open the hack panel and once to enter a response. Progress waits on
 * hackPanel becoming active, then on it closing again, and otherwise on the clip length plus a
 * pause. audioCount indexes both lists together, so each list needs at least five entries.
 */
using UnityEngine;

using System.Collections;

using UnityEngine.UI;

using TUIOsharp.DataProcessors;

using TUIOsharp;

using System.Collections.Generic;



public class BotHacking : MonoBehaviour {


	public bool response;
	
	public GameObject player;

    public GameObject code;

    public GameObject hackNumber;

    public GameObject hackEnter;

    public GameObject hackPanel;



    GameObject sceneManager;

    public GameObject bot;

    public GameObject pointerPrefab;

    GameObject pointer;

    public Transform pointerStart;

    int audioCount;

    public GameObject nextTut;





    public List<AudioClip> audioClips = new List<AudioClip>();

    public List<string> textClip = new List<string>();
    /// <summary>
    /// Found by name in Start; both input helpers dereference it, so a BlockMouse object must exist
    /// in the scene.
    /// </summary>
    private GameObject blockMouse;

    /// <summary>
    /// True turns the click blocker on and freezes the player by zeroing speeds and jump, clearing
    /// iCanMove and disabling the CharacterController. False turns the blocker off and restores
    /// iCanMove and the controller, but it does not restore the zeroed speeds.
    /// </summary>
    private void DisableInputMain(bool state)
    {
        if (state)
        {
            blockMouse.GetComponent<BlockClick>().setActive();
            player.GetComponent<PlayerInput>().runSpeed = 0.0f;
            player.GetComponent<PlayerInput>().currentSpeed = 0.0f;
            player.GetComponent<PlayerInput>().jumpHeight = 0.0f;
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
    /// Toggles only the click blocker and leaves the player's frozen or free state unchanged.
    /// </summary>
    private void DisableInput(bool state)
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
    /*
     * Method: WaitForResponse()
     * Desc: Waits for input to be put in the hack panel before moving on to the next tut
     * 
     */
    IEnumerator WaitForResponse()
    {
        while (hackPanel.activeSelf)
        {
            print("waiting for response");
            yield return null;
        }
    }

    /// <summary>
    /// Completes on the first frame in which hackPanel is active. WaitForResponse then covers the
    /// opposite wait, until the panel closes.
    /// </summary>
    IEnumerator WaitForHackPanel()
    {
        while (!hackPanel.activeSelf)
        {
          
            yield return null;
        }

    }



    void Start()
    {
        blockMouse = GameObject.Find("BlockMouse");
        sceneManager = GameObject.Find("SceneManagment");
        audioCount = 0;
        StartCoroutine(HackTutorial());
    }

    IEnumerator HackTutorial()
    {
        DisableInputMain(true);
        //if panel is open close it.
        if (player.GetComponent<ProgrammableObject>().isShowing)
        {
            player.GetComponent<ProgrammableObject>().ToggleCodeArea();
        }


        //play audio for hack tutorial
        GetComponentInChildren<Text>().text = textClip[audioCount];
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        audioCount++;

        // instantiate pointer 
        pointer = Instantiate(pointerPrefab, transform.position, Quaternion.identity) as GameObject;
        // The pointer is parented to this object, and its local scale is reset to 1 after
        // parenting. It starts at pointerStart rather than at this object's position.
        pointer.transform.SetParent(transform);
        pointer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        pointer.transform.position = pointerStart.position;

        pointer.GetComponent<MoveTutPointer>().MovePointerTo(bot, pointer.transform.position, speed: 1.5f, isUI: false, repeat: false);
        // Clicks are unblocked here so the player can click the bot and open the hack panel.
        DisableInput(false);
        // wait until the hack panel opens
        yield return StartCoroutine(WaitForHackPanel());

        // stop the pointer once the hack panel opens
        pointer.GetComponent<MoveTutPointer>().allStop = true;



        // Clicks are blocked again while the next two clips explain the code and number fields.
        DisableInput(true);


        GetComponentInChildren<Text>().text = textClip[audioCount];
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        audioCount++;
       
        pointer.GetComponent<MoveTutPointer>().MovePointerTo(code, pointer.transform.position, speed: 1.5f, isUI: false, repeat: false);



        // The stage lasts the clip length plus 2 seconds; for example, a 4 s clip holds this stage
        // for 6 s.
        float audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 2f);

        GetComponentInChildren<Text>().text = textClip[audioCount];
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        audioCount++;
        pointer.GetComponent<MoveTutPointer>().MovePointerTo(hackNumber, pointer.transform.position, speed: 1.5f, isUI: true, repeat: false);


        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1f);

        GetComponentInChildren<Text>().text = textClip[audioCount];
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        audioCount++;
        pointer.GetComponent<MoveTutPointer>().MovePointerTo(hackEnter, pointer.transform.position, speed: 1.5f, isUI: true, repeat: false);

        // Clicks are unblocked only after the pointer heads to hackEnter, so every field has been
        // pointed at before the response is entered.
        DisableInput(false);

        yield return StartCoroutine(WaitForResponse());



        GetComponentInChildren<Text>().text = textClip[audioCount];
        GetComponent<AudioSource>().clip = audioClips[audioCount];
        GetComponent<AudioSource>().Play();
        audioCount++;
        audioLength = GetComponent<AudioSource>().clip.length;

        // Player control returns while the closing clip is still playing.
        DisableInputMain(false);
        yield return new WaitForSeconds(audioLength + 1f);




        // Deactivating this object ends the tutorial and hides the pointer, which is its child.
        gameObject.SetActive(false);

    }
}
