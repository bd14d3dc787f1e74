using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Scripted intro that fades out the virus chamber, parks Loop, plays three narrated messages and
/// then arms the waypoint with four expected events. It deactivates itself one second after
/// finishing.
/// </summary>
public class LoopIntro : MonoBehaviour
{
    public GameObject loop;
    public GameObject loopCodePanel; //this script will be added to the program area so that will have access to both the code and program area 
    public GameObject loopText;
    public GameObject tabPanel;
    public GameObject controlPanel;



    public AudioClip powerDown;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
    public string message1;
    public string message2;
    public string message3;
    public bool demoOnly;
    public GameObject nextTutorial;


    public GameObject platformToGo;
    public GameObject virusChamber;
    public GameObject wayPoint;



    private void Start()
    {
        StartCoroutine(RunIntro());
    }

    /// <summary>
    /// Fades a sprite from its current alpha towards aValue over about aTime seconds. With aTime
    /// 2.0 at 60 fps, t grows by roughly 0.0083 per frame, so the loop runs for about 120 frames.
    /// </summary>
    IEnumerator FadeTo(GameObject child, float aValue, float aTime)
    {
        float alpha = child.transform.GetComponent<SpriteRenderer>().color.a;
        print("alph is " + alpha);
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            // Colour is forced to white, so only the alpha survives from the sprite's original
            // colour.
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            child.transform.GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
        // Each child's fade ends by deactivating the whole chamber, so the first fade to finish
        // hides it.
        virusChamber.SetActive(false);
    }


    IEnumerator RunIntro()
    {
        //destrpy blocks if the are there
        Transform[] allBlocks = loopCodePanel.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren returns a snapshot array that includes the panel itself, so
        // destroying entries while looping is fine. Only the three block tags are removed.
        foreach (Transform child in allBlocks)
        {
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                Destroy(child.gameObject);
            }
        }

        //have background chamber fade out

        Transform[] allChildren = virusChamber.GetComponentsInChildren<Transform>();
        // One fade coroutine per transform, including the chamber root. Each one needs a
        // SpriteRenderer.
        foreach (Transform child in allChildren)
        {
            StartCoroutine(FadeTo(child.gameObject, 0, 2.0f));
        }



        // Speeds and jump are zeroed first so Loop settles; the controller is turned off only
        // after onGround is reached.
        loop.GetComponent<PlayerInput>().runSpeed = 0; //stop loop from moving

        loop.GetComponent<PlayerInput>().currentSpeed = 0;
        loop.GetComponent<PlayerInput>().jumpHeight = 0;



        while (!loop.GetComponent<PlayerInput>().onGround)
        {
            yield return null;
        }

        loop.GetComponent<PlayerInput>().iCanMove = false;
        loop.GetComponent<CharacterController>().enabled = false;
        loop.GetComponent<ProgrammableObject>().enabled = true;


        //play power down sound
        GetComponent<AudioSource>().clip = powerDown;
        GetComponent<AudioSource>().Play();

        //make the block loop clickable again
        loop.GetComponent<ProgrammableObject>().notClickable = false;

        if (platformToGo)
        {
            platformToGo.SetActive(false);
        }

        float audioLength = GetComponent<AudioSource>().clip.length;
        // Waits for the whole clip plus a one-second gap.
        yield return new WaitForSeconds(audioLength + 1);



        loopText.SetActive(true);
        tabPanel.SetActive(true);
        controlPanel.SetActive(true);

        GetComponentInChildren<Text>().text = message1;
        GetComponent<AudioSource>().clip = clip1;
        GetComponent<AudioSource>().Play();
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 0.5f);

        GetComponentInChildren<Text>().text = message2;
        GetComponent<AudioSource>().clip = clip2;
        GetComponent<AudioSource>().Play();
        audioLength = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLength + 0.5f);

        // In demo mode the third message is skipped and movement is handed back. Otherwise Loop
        // stays frozen here.
        if (!demoOnly)
        {
            GetComponentInChildren<Text>().text = message3;
            GetComponent<AudioSource>().clip = clip3;
            GetComponent<AudioSource>().Play();
            audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength + 0.5f);
        }

        if (demoOnly)
        {
            loop.GetComponent<PlayerInput>().iCanMove = true;
            loop.GetComponent<CharacterController>().enabled = true;

        }

        // These four event names are added before canUpload is set, so an upload sees the complete
        // list.
        wayPoint.GetComponent<WayPointSend>().wayPointList.Add("key_pressed"); // Key_Pressed


        wayPoint.GetComponent<WayPointSend>().wayPointList.Add("change_x_plus"); //be carefull to watch out fot this if using other moldels that do not have x or y axis movement - could cause errors
        wayPoint.GetComponent<WayPointSend>().wayPointList.Add("change_x_minus"); //be carefull to watch out fot this if using other moldels that do not have x or y axis movement - could cause errors
        wayPoint.GetComponent<WayPointSend>().wayPointList.Add("change_y_plus"); //be carefull to watch out fot this if using other moldels that do not have x or y axis movement - could cause errors
        wayPoint.GetComponent<WayPointSend>().canUpload = true;

        Invoke("DelayedDestroy", 1);

    }

    void DelayedDestroy()
    {
        if (nextTutorial)
        {
            nextTutorial.SetActive(true);
        }

        gameObject.SetActive(false);

    }


}
