/*
 * RunIntro plays a six-part spoken introduction while Loop is held still. After 3 seconds it
 * zeroes Loop's speeds, waits until Loop is on the ground, and then disables its input and
 * CharacterController. Each message stays up for its clip length plus one second. Before the sixth
 * message, loopImage is swapped for arrowKeys and control is returned. The object deactivates once
 * Loop's runSpeed is non-zero again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameIntro : MonoBehaviour {

    public GameObject loop;
    public GameObject loopCodePanel;
    public GameObject loopText;
    public GameObject tabPanel;
    public GameObject controlPanel;

	public AudioClip powerDown;
	public AudioClip clip1;
	public AudioClip clip2;
	public AudioClip clip3;
	public AudioClip clip4;
    public AudioClip clip5;
	public AudioClip clip6;

    public string message1;
    public string message2;
    public string message3;
    public string message4;
    public string message5;
    public string message6;

    public GameObject nextTutorial;

    public GameObject arrowKeys;

    public GameObject loopImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator RunIntro() {
        yield return new WaitForSeconds(3f);
        loop.GetComponent<PlayerInput>().runSpeed = 0.0f;
        loop.GetComponent<PlayerInput>().currentSpeed = 0.0f;
        loop.GetComponent<PlayerInput>().jumpHeight = 0.0f;
        // Input and the controller are cut only after onGround is true; until then the zeroed
        // speeds are the only restraint.
        while (!loop.GetComponent<PlayerInput>().onGround) {
            yield return null;
        }

        loop.GetComponent<PlayerInput>().iCanMove = false;
        loop.GetComponent<CharacterController>().enabled = false;


        loopText.SetActive(true);

        GetComponentInChildren<Text>().text = message1;
        GetComponent<AudioSource>().clip = clip1;
        GetComponent<AudioSource>().Play();

        // For example, a 3.5 s clip keeps message1 on screen for 4.5 s.
        float audioLenghth = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLenghth + 1f);

        
        GetComponentInChildren<Text>().text = message2;
        GetComponent<AudioSource>().clip = clip2;
        GetComponent<AudioSource>().Play();


        audioLenghth = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLenghth + 1f);
		
		GetComponentInChildren<Text>().text = message3;
        GetComponent<AudioSource>().clip = clip3;
        GetComponent<AudioSource>().Play();


        audioLenghth = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLenghth + 1f);
		
		GetComponentInChildren<Text>().text = message4;
        GetComponent<AudioSource>().clip = clip4;
        GetComponent<AudioSource>().Play();


        audioLenghth = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLenghth + 1f);


        GetComponentInChildren<Text>().text = message5;
        GetComponent<AudioSource>().clip = clip5;
        GetComponent<AudioSource>().Play();


        audioLenghth = GetComponent<AudioSource>().clip.length;
        yield return new WaitForSeconds(audioLenghth + 1f);
        loopImage.SetActive(false);
        arrowKeys.SetActive(true);

        GetComponentInChildren<Text>().text = message6;
        GetComponent<AudioSource>().clip = clip6;
        GetComponent<AudioSource>().Play();

        audioLenghth = GetComponent<AudioSource>().clip.length;
        // Control returns while message6 is still playing.
        loop.GetComponent<PlayerInput>().iCanMove = true;
        loop.GetComponent<CharacterController>().enabled = true;
     
        yield return new WaitForSeconds(audioLenghth + 1f);

        // runSpeed was zeroed above and is not reset in this method, so this loop ends only when
        // other code sets it to a non-zero value.
        while (loop.GetComponent<PlayerInput>().runSpeed == 0.0f) {
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
