/*
 * Runs a narrated, once-only tutorial that shows how to put an object's icon into the Objects
 * Panel, started when any collider enters this object's 2D trigger. OnTriggerEnter2D starts
 * Disable, which waits until Loop is grounded and freezes its movement. Disable then shows a
 * pointer under CodeArea and steps through text lines and clips clip1 to clip7 in order, waiting
 * about each clip's length. WaitForObjectPanel and WaitForIconPut poll once per frame until the
 * scene manager shows objectPanel, or until a slot gets an icon. The tutorial ends by letting Loop
 * move again and deactivating this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TUIOsharp;
using TUIOsharp.DataProcessors;
using UnityEngine.UI;

public class TeachObjects : MonoBehaviour {

	public GameObject objectTab;
	public GameObject theSwitch;
	public GameObject Loop;
	public GameObject startPoint;
	public GameObject switchIcon;
	GameObject aPointer;
	public GameObject pointer;
	public GameObject pointerStart;
	public GameObject objectPanel;
	public GameObject sceneManager;
	public GameObject tutorialText;
	GameObject theSwitchIcon; //replica of the object icon
	GameObject theSwitchIconV2; //another replica of the object icon
	public GameObject powerCount;

	public AudioClip clip1; //This is the first audio clip to play
	public AudioClip clip2; //This is the second audio clip to play
	public AudioClip clip3; //This is the third audio clip to play
	public AudioClip clip4; //This is the fourth audio clip to play
	public AudioClip clip5; //This is the fifth audio clip to play
	public AudioClip clip6; //This is the sixth audio clip to play
	public AudioClip clip7; //This is the seventh audio clip to play
	/// <summary>
	/// Set on the first trigger entry and never reset in this class, so later entries start
	/// nothing.
	/// </summary>
	bool running;
	GameObject blockMouse;

	// Use this for initialization
	void Start () {
		// Looked up by name once; Disable calls setActive on its BlockClick before the
		// demonstration and notActive before the player's turn.
		blockMouse = GameObject.Find("BlockMouse");
	}

	IEnumerator WaitForObjectPanel()
	{	
		// Panels are compared by name, not by reference, and the loop yields one frame per check.
		while (sceneManager.GetComponent<SceneManagement>().activePanel.name != objectPanel.name)
		{
			//keep looping until the object panel is active
			print ("waiting");
			print (sceneManager.GetComponent<SceneManagement>().activeCodePanel.name);
			print (objectPanel.name);
			yield return null;
		}
	}

	IEnumerator WaitForIconPut()
	{	
		bool iconWasPut = false;
		while (!iconWasPut)
		{
			print ("wait for put");

			foreach (Transform child in objectPanel.transform) {
				// An icon in "Slot (1)" does not count; once any other slot has a child, the flag
				// stays true and the loop ends after this frame.
				if (child.name != "Slot (1)")
				{
					if (child.transform.childCount > 0)
					{
						print (child.name);
						iconWasPut = true;
					}
				}
			}
			//keep looping until an icon is put in a slot
			yield return null;
		}
	}


	IEnumerator WaitForGrounded()
	{	
		while (Loop.GetComponent<PlayerInput>().onGround == false)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Takes no Collider2D argument, so any body entering the trigger can start the tutorial.
	/// </summary>
	void OnTriggerEnter2D () {
		if (running == false)
		{
			running = true;
			StartCoroutine(Disable());
		}
	}
	
	/// <summary>
	/// Plays whatever clip is currently assigned, then destroys this object one second after the
	/// clip's length.
	/// </summary>
	IEnumerator SkipTut() {

		GetComponent<AudioSource>().Play();
		float audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1);
		Destroy (gameObject);
	}

	//this is where we actually run the tutorial
	IEnumerator Disable() {

		GameObject emptySlot = null;
		// The player must land first, or it would be frozen in mid-air when the speeds below are
		// zeroed.
		while (Loop.GetComponent<PlayerInput>().onGround == false)
		{
			yield return null;
		}

		// Zeroing run speed, current speed and jump height and clearing iCanMove freezes Loop for
		// the demonstration.
		Loop.GetComponent<PlayerInput>().runSpeed = 0f;
		Loop.GetComponent<PlayerInput>().currentSpeed = 0f;
		Loop.GetComponent<PlayerInput>().jumpHeight = 0f;
		Loop.GetComponent<PlayerInput>().iCanMove = false; //so we can't do anything else
		GameObject codeArea = GameObject.Find("CodeArea");
		aPointer = Instantiate (pointer, pointerStart.transform.position, Quaternion.identity) as GameObject;
		aPointer.transform.SetParent(codeArea.transform);
		// SetParent keeps the world scale, so local scale is reset to take on CodeArea's scale.
		aPointer.transform.localScale = new Vector3 (1f, 1f, 1f);

		tutorialText.SetActive(true);
		tutorialText.GetComponentInChildren<Text>().text = "You can keep objects in the 'Objects Panel' to access later in the game.";
		GetComponent<AudioSource>().clip = clip1;
		GetComponent<AudioSource>().Play();
		float audioLength = GetComponent<AudioSource>().clip.length;
		// Each step holds its text for the clip length plus padding, e.g. a 3 s clip with +1 gives
		// 4 s.
		yield return new WaitForSeconds(audioLength+1);

		// The 'Objects Tab' step and its wait are skipped when the object panel is already
		// showing.
		if (sceneManager.GetComponent<SceneManagement>().activePanel != objectPanel.gameObject)
		{
			aPointer.GetComponent<MoveTutPointer>().MovePointerTo(objectTab, aPointer.transform.position, 2f, true, true);
			tutorialText.GetComponentInChildren<Text>().text = "Click on the 'Objects Tab'.";
			GetComponent<AudioSource>().clip = clip2;
			GetComponent<AudioSource>().Play();
			audioLength = GetComponent<AudioSource>().clip.length;
			yield return new WaitForSeconds(audioLength);
			//wait until object panel is activated

			yield return StartCoroutine(WaitForObjectPanel());
		}

		blockMouse.GetComponent<BlockClick>().setActive();
		tutorialText.GetComponentInChildren<Text>().text = "Hold the left button down for a few seconds on an object.";
		aPointer.GetComponent<MoveTutPointer>().MovePointerTo(theSwitch, aPointer.transform.position, 2f, false, false);
		GetComponent<AudioSource>().clip = clip3;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength);

		// The icon copy takes the switch's current icon sprite, rides along with the pointer, and
		// as first sibling draws behind the pointer's own image.
		theSwitchIcon = Instantiate (switchIcon, aPointer.transform.position, Quaternion.identity) as GameObject;
		theSwitchIcon.GetComponent<Image>().sprite = theSwitch.GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[theSwitch.GetComponent<ProgrammableObject>().currentSpriteIndex];
		theSwitchIcon.transform.SetParent(aPointer.transform);
		theSwitchIcon.transform.localScale = new Vector3 (1f, 1f, 1f);
		theSwitchIcon.transform.SetAsFirstSibling();

		//ok find an empty panel
		foreach (Transform child in objectPanel.transform) {
			// The null check keeps the first child with no children, not the last.
			if (child.transform.childCount == 0 && emptySlot == null)
			{
				emptySlot = child.gameObject;
			}
		}

		tutorialText.GetComponentInChildren<Text>().text = "Drag the small icon to an empty slot in the 'Objects Panel'.";
		aPointer.GetComponent<MoveTutPointer>().MovePointerTo(emptySlot, aPointer.transform.position, 2f, true, false);
		GetComponent<AudioSource>().clip = clip4;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1);

		//it's dropped
		theSwitchIconV2 = Instantiate (switchIcon, emptySlot.transform.position, Quaternion.identity) as GameObject;
		theSwitchIconV2.GetComponent<Image>().sprite = theSwitch.GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[theSwitch.GetComponent<ProgrammableObject>().currentSpriteIndex];
		theSwitchIconV2.transform.SetParent(emptySlot.transform);
		theSwitchIconV2.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy (theSwitchIcon);

		yield return new WaitForSeconds (2);

		tutorialText.GetComponentInChildren<Text>().text = "You can click the object here to access its code panel.";
		GetComponent<AudioSource>().clip = clip5;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1.5f);

		tutorialText.GetComponentInChildren<Text>().text = "Now it's your turn. Remember to hold the left button down for a few seconds.";
		GetComponent<AudioSource>().clip = clip6;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1);
		Destroy (aPointer);
		Destroy (theSwitchIconV2);

		print ("empty slot "+emptySlot.name);
		// After the demo icon is removed, the slot's ObjectHolder name fields are emptied and
		// iconOver cleared.
		emptySlot.GetComponent<ObjectHolder>().iconName = string.Empty;
		emptySlot.GetComponent<ObjectHolder>().myCharacterLinkedToObject = string.Empty;
		emptySlot.GetComponent<ObjectHolder>().iconOver = false;

		// Destroy takes effect at frame end, so this wait lets the demo slot lose its child before
		// WaitForIconPut starts checking slots.
		yield return new WaitForSeconds (1);

		blockMouse.GetComponent<BlockClick>().notActive();

		yield return StartCoroutine(WaitForIconPut());

		// Only iCanMove is restored here; the speeds zeroed earlier are not set back in this
		// class.
		Loop.GetComponent<PlayerInput>().iCanMove = true; //so I can move if correct action taken
		tutorialText.GetComponentInChildren<Text>().text = "Well Done! That's correct.";
		GetComponent<AudioSource>().clip = clip7;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength+1);
		tutorialText.SetActive(false);

		// Deactivating hides the trigger and ends this object's coroutines; running stays true.
		gameObject.SetActive(false);
	}
}
