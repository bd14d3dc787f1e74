/*
 * Runs a one-time tutorial when the player enters this trigger, but only if the switch's code
 * panel already holds a Power block. In that case it opens a code panel and enables the delete
 * trigger. It then spawns a pointer under the start point, and a coroutine plays two voiced hints
 * while the pointer moves. Otherwise the trigger simply destroys itself. The pointer made in
 * OnTriggerEnter2D is kept in a field so the coroutine can move and later destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
public class GoBackDelete : MonoBehaviour {
 
    public GameObject powerBlock;
    public GameObject DeletePowerTrigger;
    public GameObject door;
    public GameObject Loop;
    public GameObject startPoint;
    public GameObject powerCount;
    GameObject aPointer;
    public GameObject pointer;
    public GameObject panelToShow;
    public GameObject switch1;
    public AudioClip clip1;
    public AudioClip clip2;
    public GameObject tutorialText;
    /// <summary>
    /// Set to true once any matching child is found; nothing here resets it.
    /// </summary>
    bool canRun = false;
 
    void Start () {
 
    }
 
    void Update () {
}
 
    void OnTriggerEnter2D() {
        GameObject panel = GameObject.Find("Switch1CodePanel");
        // Without the includeInactive flag this returns only active transforms, including the
        // panel's own, so inactive Power children are not counted.
        Transform[] allChildren = panel.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allChildren.Length; i++) {
            if (allChildren[i].name.Contains("Power")) {
                canRun = true;
            }
        }
        if (canRun == true) {
            panelToShow.GetComponent<CodePanelCode>().ShowMe();
            DeletePowerTrigger.SetActive(true);
            aPointer = Instantiate(pointer, transform.position, Quaternion.identity);
            // SetParent keeps world scale by default, so the scale is reset to one afterwards.
            aPointer.transform.SetParent(startPoint.transform);
            aPointer.transform.SetAsFirstSibling();
            aPointer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            aPointer.transform.position = startPoint.transform.position;
            StartCoroutine(Disable());
        }
        else {
            // No Power block in the panel, so the tutorial is dropped for good.
            Destroy(gameObject);
        }
    }
    IEnumerator Disable() {
        Loop.GetComponent<PlayerInput>().runSpeed = 0;
        Loop.GetComponent<PlayerInput>().currentSpeed = 0;
        Loop.GetComponent<PlayerInput>().jumpHeight = 0;
        Loop.GetComponent<PlayerInput>().iCanMove = false;
        tutorialText.SetActive(true);
        tutorialText.GetComponentInChildren<Text>().text = "You need a Power Block to operate the switch.";
        GetComponent<AudioSource>().clip = clip1;
        GetComponent<AudioSource>().Play();
        aPointer.GetComponent<MoveTutPointer>().MovePointerTo(powerBlock, aPointer.transform.position, 2.0f, true, true);
        float audioLength = GetComponent<AudioSource>().clip.length;
        // Waits for the clip plus one second, so a 3-second clip gives a 4-second pause before the
        // next hint.
        yield return new WaitForSeconds(audioLength + 1.0f);
        tutorialText.GetComponentInChildren<Text>().text = "Go back to the last switch to take the Power Block from it.";
        GetComponent<AudioSource>().clip = clip2;
        GetComponent<AudioSource>().Play();
        aPointer.GetComponent<MoveTutPointer>().MovePointerTo(door, aPointer.transform.position, 2.0f, false, true);
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 1.0f);
        tutorialText.SetActive(false);
        Loop.GetComponent<PlayerInput>().iCanMove = true;
        // Removing the pointer and this trigger keeps the sequence from running again.
        Destroy(aPointer);
        Destroy(gameObject);
    }
}
