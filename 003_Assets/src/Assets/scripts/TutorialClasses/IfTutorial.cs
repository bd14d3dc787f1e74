/*
 * Runs a voice-narrated tutorial in one of two modes: in one, the pointer walks across a list of
 * objects; in the other, the player drags a series of code blocks into a code panel, and each
 * drop, dropdown value and sign is checked. Start replaces the pointer prefab with an instance,
 * builds the tab list, registers with the scene manager and launches one of the two coroutines.
 * The coroutines advance blockCounter and messageCount through theBlocks and theElements in step,
 * and pause on small wait coroutines that poll a flag or scene state each frame. ResponseReceiver,
 * DropDownUpdate and SignUpdate are the entry points other components call, and they set response
 * only while the matching waiting flag is on. At the end, the tutorial restores input, code blocks
 * and the scene manager's tutorial state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IfTutorial : MonoBehaviour {

	public GameObject player;
	public GameObject tutObject;
	public Canvas magnifier;
	public string[] animations;
	/// <summary>
	/// Index into animations. It only grows, across all blocks, so animations needs one entry for
	/// each dropdown and sign prompt that is actually shown.
	/// </summary>
	private int animCounter;
	private Animator magnifierAnim;
	private int dropDownListCount;

	/// <summary>
	/// Blocks whose dropdowns get ReactivateDropdown at the end of RunTutorial. This class never
	/// adds to the list.
	/// </summary>
	public List<GameObject> dropDownBlocksUsed =new List<GameObject>();

	/// <summary>
	/// One entry per step, read at the same index as theBlocks. Each entry's messageText and
	/// voiceMessage lists are read together through messageCount, so voiceMessage must be at least
	/// as long as messageText.
	/// </summary>
	public List<TutElements> theElements = new List<TutElements>();

	/// <summary>
	/// Starts as a prefab reference. Start replaces it with a parented instance, so all later moves
	/// and the final Destroy act on that instance.
	/// </summary>
	public GameObject pointer;
	/// <summary>
	/// Read as the block placed in the previous step: its SnapPos becomes the next drop target, and
	/// its Dropdown, ChangeXBlock sign and Button are checked after a drop. It is not assigned in
	/// this class.
	/// </summary>
	public GameObject previousBlock;
	private int blockCount;
	public List<GameObject> theBlocks = new List<GameObject>();
	/// <summary>
	/// Built in Start from each block's DragAndSnap.myTab. A block without DragAndSnap adds
	/// nothing, which shifts later tabs away from their theBlocks index.
	/// </summary>
	public List<GameObject> theTabs = new List<GameObject>();
	 public GameObject sceneManager;

	/// <summary>
	/// Overwritten in Start with the code panel's dropMarker, so the Inspector value only matters
	/// until then.
	/// </summary>
	public GameObject blockDropPos;
	private GameObject dropPos;

	public GameObject topAttached;

	public GameObject myEndTrigger;

	public GameObject nextTutorial;
	public GameObject popOut;
	public string finalTextMessage;

	public AudioClip openCodePanel;
	public AudioClip startVoice;
	public AudioClip finalVoiceMessage;

	private GameObject codePanelToUse;
	private AudioClip voice;
	 private float audioLength;
	 private string messageNeeded;
	/// <summary>
	/// Set true by the three receiver methods when the input matches. WaitForResponse polls it, and
	/// the caller resets it to false after each wait.
	/// </summary>
	public bool response;
    /// <summary>
    /// RunTutorial turns on one of these three flags at a time, which decides whether a drop
    /// message, a dropdown value or a sign is accepted.
    /// </summary>
    private bool responseWaiting;
    private bool dropDownWaiting;
    private bool signWaiting;
    /// <summary>
    /// The current step. It indexes theBlocks, theElements and theTabs, and DropDownUpdate and
    /// SignUpdate also read it.
    /// </summary>
    private int blockCounter;
    /// <summary>
    /// Position within the current element's messages, reset to 0 at each step. In RunTutorial,
    /// index 0 is the drop instruction, the next is the dropdown prompt, and the one after that is
    /// the sign prompt, when those options are set.
    /// </summary>
    private int messageCount;
	/// <summary>
	/// Chooses RunPointerTutorial when true and RunTutorial when false.
	/// </summary>
	public bool pointAtTutorial;
	public bool shouldHideTextOnComplete;
    private GameObject blockMouse;
    /// <summary>
    /// Activated when RunTutorial finishes, so another tutorial can start.
    /// </summary>
    public GameObject autoStartTut;

	/// <summary>
	/// Yields each frame while the drop marker reports touchingBlock, then yields one more frame.
	/// </summary>
	private IEnumerator WaitForPushStop()
	{
		while (blockDropPos.GetComponent<TargetCollideCheck>().touchingBlock)
		{
			yield return null;
		}

		yield return null;
	}
	/// <summary>
	/// Lets the drop marker move. One second later, it deactivates every block tagged Action,
	/// MainControl or TempOff that is then under the code panel.
	/// </summary>
	private IEnumerator SetDropPos()
	{
		blockDropPos.GetComponent<TargetCollideCheck>().canMove = true;

		yield return new WaitForSeconds (1f);
		Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();

		foreach (Transform c in allBlocks)
		{
			if (c.tag == "Action" || c.tag == "MainControl"|| c.tag == "TempOff")
			{
				c.GetComponent<CodeBlockStateChange>().Deactivate();
			}
		}
	}


	void Start () {

		blockMouse = GameObject.Find ("BlockMouse");
        Vector3 curPos = this.transform.position;
        magnifierAnim =magnifier.GetComponent<Animator>();
        animCounter = 0;
        // The last child named PointerStartPos wins. If there is none, the pointer stays at this
        // object's position.
        foreach (Transform child in transform)
		{
			if (child.name =="PointerStartPos")
			{
				curPos = child.position;

			}
		}
		// Instantiate returns a new object, and the field is reassigned to it, so the prefab
		// reference is lost from here on.
		pointer = Instantiate(pointer, this.transform.position, Quaternion.identity);
		pointer.transform.SetParent(this.transform);
		pointer.transform.localScale = new Vector3 (1f,1f,1f);
		pointer.transform.position = curPos;
		foreach (GameObject g in theBlocks)
		{
			if (g.GetComponent<DragAndSnap>())
			{
				theTabs.Add( GameObject.Find(g.GetComponent<DragAndSnap>().myTab));

			}

		}


		sceneManager.GetComponent<SceneManagement> ().curentTutorial = this.gameObject;
		sceneManager.GetComponent<SceneManagement> ().tutorialRunning = true;

		// The chosen coroutine runs synchronously until its first yield, and neither touches
		// codePanelToUse before that, so assigning the panel after this call still works.
		if (!pointAtTutorial)
		{
			StartCoroutine(RunTutorial());
		}
		else
		{
			StartCoroutine(RunPointerTutorial());
		}
		// The code panel is found by name: a tutObject named Door gives DoorCodePanel. This must
		// come before SetDropPos starts, because that coroutine uses the marker taken from this
		// panel.
		codePanelToUse = GameObject.Find (tutObject.name+"CodePanel");
		blockDropPos = codePanelToUse.GetComponent<CodePanelSetUp>().dropMarker;


		StartCoroutine(SetDropPos());
		// The reserve count of every block in the scene manager's reserve list is set to zero.
		foreach (GameObject g in sceneManager.GetComponent<SceneManagement>().blocksWithReserve)
		{
			g.GetComponent<PrefabClick>().reserve = 0;
		}

    }
	/// <summary>
	/// With true, it calls BlockClick.setActive, zeroes the player's run speed, current speed and
	/// jump height, and turns off iCanMove and the CharacterController. With false, it calls
	/// notActive and turns iCanMove and the controller back on.
	/// </summary>
	void DisableInputMain(bool state)
	{
		if (state)
		{
			blockMouse.GetComponent<BlockClick> ().setActive ();
			player.GetComponent<PlayerInput>().runSpeed = 0 ;
			player.GetComponent<PlayerInput>().currentSpeed = 0 ;
			player.GetComponent<PlayerInput>().jumpHeight = 0 ;
			player.GetComponent<PlayerInput>() .iCanMove = false;
			player.GetComponent<CharacterController>().enabled = false;
		}
		else
		{
			blockMouse.GetComponent<BlockClick> ().notActive ();

			player.GetComponent<PlayerInput>() .iCanMove = true;

			player.GetComponent<CharacterController>().enabled = true;
		}
	}

	/// <summary>
	/// Flips the same BlockClick switch as DisableInputMain but leaves the player alone.
	/// RunTutorial passes false before waiting on the player and true afterward.
	/// </summary>
	void DisableInput(bool state)
	{
		if (state)
		{
			blockMouse.GetComponent<BlockClick> ().setActive ();
		}
		else
		{
			blockMouse.GetComponent<BlockClick> ().notActive ();

		}
	}

	/// <summary>
	/// Drop notifications arrive here. A match needs responseWaiting and the exact text: an element
	/// whose blockType is If waits for "Ifdropped".
	/// </summary>
	public void ResponseReceiver (string message)
	{
		if (responseWaiting && message == messageNeeded)
		{
			response = true;

		}

		print ("resp "+ message + " "+ messageNeeded);


	}
	public void DropDownUpdate (string ddValue)
	{

		print ("dd value is "+ ddValue);
		// Compared against the current step's element, so the expected value changes as soon as
		// blockCounter advances.
		if (dropDownWaiting && ddValue == theElements[blockCounter].DropDownValue)
		{
			response = true;
		}
	}
    public void SignUpdate(string theSign)
    {

        if (signWaiting && theSign == theElements[blockCounter].SignValue)
        {
            response = true;
        }
    }
	/// <summary>
	/// Returns once the AudioSource has started playing, not when it finishes.
	/// </summary>
	private IEnumerator WaitForAudio()
	{
		while (!GetComponent<AudioSource>().isPlaying)
		{
			yield return null;
		}
	}
	private IEnumerator WaitForResponse()
	{
		while (!response)
		{
			print ("waiting for response");
			yield return null;
		}
	}
	/// <summary>
	/// Polls the active panel's name each frame. RunTutorial passes the tab name with Tab replaced
	/// by Panel.
	/// </summary>
	private IEnumerator WaitForTab(string panelName)
	{
		while (sceneManager.GetComponent<SceneManagement>().activePanel.name != panelName)
		{
			yield return null;
		}
	}
	/// <summary>
	/// Works in two stages: first it waits until any code panel is active, then until that panel is
	/// the one named after tutObject. The first stage keeps the name check from reading a panel
	/// that is not there.
	/// </summary>
	private IEnumerator WaitForCodePanel()
	{
		while (!sceneManager.GetComponent<SceneManagement>().activeCodePanel)
		{
			yield return null;
		}
		while (sceneManager.GetComponent<SceneManagement>().activeCodePanelName != tutObject.name+"CodePanel")
		{
			yield return null;
		}
	}
	private IEnumerator WaitForGrounded()
	{
		while (!player.GetComponent<PlayerInput>().onGround)
		{
			yield return null;
		}
	}
	/// <summary>
	/// The do-while yields at least one frame before it checks isPlaying.
	/// </summary>
	private IEnumerator WaitForAnimation(Animation animation)
	{
		do
		{
			yield return null;
		} while (animation.isPlaying);

	}
	/// <summary>
	/// Pointer mode: nothing is dragged. The pointer visits each entry of theBlocks while that
	/// element's messages play.
	/// </summary>
	private IEnumerator RunPointerTutorial()
	{

		// With an end trigger, the player's ObjectTutorialCollider is switched on and aimed at it.
		// Without one, the collider is switched off and cleared.
		if (myEndTrigger)
		{
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().enabled = true;

			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = myEndTrigger;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = myEndTrigger.name;
		}
		else
		{
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().enabled = false;

			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = null;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = string.Empty;
		}
		blockCounter =0;
		bool openMenu = false;
		yield return StartCoroutine(WaitForGrounded());
		DisableInputMain(true);
		// The pause is the clip length plus 1.5 seconds, or 1.5 seconds alone when there is no
		// start voice.
		if (startVoice)
		{
		voice = startVoice;
		GetComponent<AudioSource>().clip = voice;
		GetComponent<AudioSource>().Play();
		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds (audioLength+1.5f);
		}
		else
		{
			yield return new WaitForSeconds (1.5f);
		}
		foreach (GameObject block in theBlocks)
		{
			messageCount =0;
			GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
			GetComponent<AudioSource>().clip =theElements[blockCounter].voiceMessage[messageCount];
			GetComponent<AudioSource>().Play();
			messageCount++;
			// The fourth MovePointerTo argument is true only for targets that have a
			// CanvasRenderer.
			if (block.GetComponent<CanvasRenderer>())
			{
				pointer.GetComponent<MoveTutPointer>().MovePointerTo (block, pointer.transform.position, 2f, true, true);
			}
			else
			{
				pointer.GetComponent<MoveTutPointer>().MovePointerTo (block, pointer.transform.position, 2f, false, true);
			}
			// Each visit to an entry named BurgerMenu toggles the menu tutorial, after the clip
			// plus 1.5 seconds: the first visit opens it and the next closes it.
			if (block.name == "BurgerMenu")
			{
				if (!openMenu)
				{
					audioLength = GetComponent<AudioSource>().clip.length;
					yield return new WaitForSeconds (audioLength+1.5f);
					GameObject.Find("MenuPanel").GetComponent<GameMenuPanel>().DisplayMenuTutorial(true);
					openMenu = true;
				}
				else
				{
					audioLength = GetComponent<AudioSource>().clip.length;
					yield return new WaitForSeconds (audioLength+1.5f);
					GameObject.Find("MenuPanel").GetComponent<GameMenuPanel>().DisplayMenuTutorial(false);
					openMenu = false;
				}
			}
			else
			{
				audioLength = GetComponent<AudioSource>().clip.length;
				yield return new WaitForSeconds (audioLength+2);
			}
			// Plays the element's remaining messages. It starts at 1 because message 0 was shown
			// above, and each message waits its clip length plus 2 seconds. For an element with
			// three messages, indices 1 and 2 play here.
			for (int i =1; i < theElements[blockCounter].messageText.Count; i++)
			{
				GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
				GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
				GetComponent<AudioSource>().Play();
				messageCount++;

				audioLength = GetComponent<AudioSource>().clip.length;
				yield return new WaitForSeconds (audioLength+2);


			}

			blockCounter++;
		}
		GetComponentInChildren<Text>().text = finalTextMessage;
		GetComponent<AudioSource>().clip = finalVoiceMessage;
		GetComponent<AudioSource>().Play();

		audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds (audioLength+2);
		// Without an end trigger, the tutorial object is deactivated once the final message has
		// played.
		if (!myEndTrigger)
		{
			this.gameObject.SetActive(false);
		}

		// Re-enables the panel blocks that SetDropPos deactivated before handing control back.
		Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();

		foreach (Transform c in allBlocks)
		{
			if (c.tag == "Action" || c.tag == "MainControl"|| c.tag == "TempOff")
			{
				c.GetComponent<CodeBlockStateChange>().Reactivate();
			}
		}
		sceneManager.GetComponent<SceneManagement> ().curentTutorial = null;
		sceneManager.GetComponent<SceneManagement> ().tutorialRunning = false;
		DisableInputMain(false);
		if (shouldHideTextOnComplete)
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
		Destroy(pointer);
		yield return null;
	}

	/// <summary>
	/// Drag mode: for each step, the player is guided to the right tab, the block icon and the drop
	/// target, and the step waits until the matching drop is reported.
	/// </summary>
	private IEnumerator RunTutorial()
	{
        // The menu button stays non-interactable until the end of this coroutine.
        GameObject menuBtn = GameObject.Find("BurgerMenu");
        menuBtn.GetComponent<Button>().interactable = false;
        if (myEndTrigger)
		{
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().enabled = true;

			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = myEndTrigger;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = myEndTrigger.name;
		}
		else
		{
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().enabled = false;

			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = null;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = string.Empty;
		}

		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine(WaitForGrounded());
		DisableInputMain(true);
		if (player)
		{
			voice = startVoice;
			GetComponent<AudioSource>().clip = voice;
			GetComponent<AudioSource>().Play();
			audioLength = startVoice ? startVoice.length : 0;
			yield return new WaitForSeconds(audioLength);
			yield return new WaitForSeconds (1f);
			// Skips the open-panel prompt when the right code panel is already open. Otherwise,
			// input is unlocked only while the player goes to tutObject and opens its panel, and
			// it is locked again once the player is grounded.
			if (sceneManager.GetComponent<SceneManagement>().activeCodePanel&& sceneManager.GetComponent<SceneManagement>().activeCodePanel.name == tutObject.name+"CodePanel")
			{
			}
			else
			{
				GetComponentInChildren<Text>().text = ("Click "+ tutObject.name + " to open the code panel");

				voice = openCodePanel;
				GetComponent<AudioSource>().clip = voice;
				GetComponent<AudioSource>().Play();
				audioLength = GetComponent<AudioSource>().clip.length;
				yield return new WaitForSeconds(audioLength);
				pointer.GetComponent<MoveTutPointer>().MovePointerTo (tutObject, pointer.transform.position, 1.5f, false, true);
				DisableInputMain(false);
				yield return StartCoroutine(WaitForCodePanel ());
				pointer.GetComponent<MoveTutPointer>().allStop = true;
				pointer.GetComponent<CanvasGroup>().alpha = 1;
				yield return StartCoroutine(WaitForGrounded());
				DisableInputMain(true);
			}
		}

		blockCounter =0;

		foreach (GameObject block in theBlocks)
		{
			messageCount = 0;
			// Tab and panel names are paired by replacing Tab with Panel: for ControlTab, the
			// panel must be ControlPanel and the text reads "Click the Control tab".
			if (sceneManager.GetComponent<SceneManagement>().activePanel.name != theTabs[blockCounter].name.Replace("Tab","Panel"))
			{
				GetComponentInChildren<Text>().text = ("Click the "+theTabs[blockCounter].name.Replace("Tab", string.Empty) + " tab");

				// Tab names outside these five leave voice holding its previous clip.
				switch (theTabs[blockCounter].name)
				{
				case "ControlTab":
					voice = Resources.Load("Audio/Tutorials/ControlTab") as AudioClip;
					break;
				case "MotionTab":
					voice = Resources.Load("Audio/Tutorials/MotionTab") as AudioClip;
					break;
				case "LooksTab":
					voice = Resources.Load("Audio/Tutorials/LooksTab") as AudioClip;
					break;
				case "SensingTab":
					voice = Resources.Load("Audio/Tutorials/SensingTab") as AudioClip;
					break;
				case "ObjectsTab":
					voice = Resources.Load("Audio/Tutorials/ObjectsTab") as AudioClip;
					break;
				}
				GetComponent<AudioSource>().clip = voice;
				GetComponent<AudioSource>().Play();

				pointer.GetComponent<MoveTutPointer>().MovePointerTo (theTabs[blockCounter], pointer.transform.position, 1.5f,true, false);
				DisableInput(false);

				yield return StartCoroutine(WaitForTab(theTabs[blockCounter].name.Replace("Tab","Panel")));
				pointer.GetComponent<MoveTutPointer>().allStop = true;
				DisableInput(true);
			}

			// Points at the palette icon named after the block: a block named If gives IfIcon.
			pointer.GetComponent<MoveTutPointer>().MovePointerTo (GameObject.Find (block.name + "Icon"), pointer.transform.position, 1f, true, false);

			yield return new WaitForSeconds (2f);

			// Guide blocks still referenced from earlier steps are reactivated before NextBlock
			// creates the guide for this step.
			for (int i =0; i < theElements.Count; i++)
			{
				if (theElements[i].block)
				{
					theElements[i].block.GetComponent<CodeBlockStateChange>().Reactivate();
				}
			}


			NextBlock(blockCounter);
			GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
			GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
			GetComponent<AudioSource>().Play();
			messageCount++;
			audioLength = GetComponent<AudioSource>().clip.length;
			// The first block goes onto the panel's drop marker, which is pushed down first. Later
			// blocks target the last SnapPos found under previousBlock, so each one attaches below
			// the one before.
			if (blockCounter !=0)
			{
				topAttached = previousBlock;
				Transform[] allChildren = previousBlock.GetComponentsInChildren<Transform>();
				for (int i = 0; i < allChildren.Length; i++)
				{
					if (allChildren[i].name =="SnapPos")
					{
						dropPos = allChildren[i].gameObject;
					}
				}

			}
			else
			{
				blockDropPos.GetComponent<TargetCollideCheck>().PushDown();
				dropPos = blockDropPos;


			}

			pointer.GetComponent<MoveTutPointer>().MovePointerTo (dropPos, pointer.transform.position, 2f,true, true);

			yield return new WaitForSeconds(2f);
			print ("drop it now");
			DisableInput(false);
			messageNeeded = theElements[blockCounter].blockType+ "dropped" ;
			responseWaiting = true;
			yield return StartCoroutine(WaitForResponse());
			pointer.GetComponent<MoveTutPointer>().allStop = true;
			responseWaiting = false;
			response = false;
			pointer.GetComponent<CanvasGroup>().alpha = 1;
			pointer.SetActive(false);
			// The translucent guide made by NextBlock is destroyed once the real drop is
			// confirmed.
			Destroy(theElements[blockCounter].block);

			if (theElements[blockCounter].DropDownOption)
			{

				// The magnifier and dropdown prompt appear only if the dropped block's caption
				// does not already match. The entry trigger fires, then two seconds later the next
				// named animation.
				if(previousBlock.GetComponentInChildren<Dropdown>().captionText.text != theElements[blockCounter].DropDownValue)
				{
					
					magnifierAnim.SetTrigger("entry");
					yield return new WaitForSeconds(2);
					
					magnifierAnim.SetTrigger(animations[animCounter]);
					animCounter++;
					dropDownWaiting = true;
					GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
					GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
					GetComponent<AudioSource>().Play();
					audioLength = GetComponent<AudioSource>().clip.length;
					DisableInput(false);
					print ("waiting fro dropdown"+theElements[blockCounter].DropDownValue);

					yield return StartCoroutine(WaitForResponse());
					pointer.GetComponent<MoveTutPointer>().allStop = true;
					dropDownWaiting = false;
					response = false;
					popOut.SetActive(false);
					DisableInput(true);
				}

				// Advanced whether or not the prompt was shown, so the sign prompt keeps its
				// index. With both options set, messages 0, 1 and 2 are drop, dropdown and sign.
				messageCount++;

				previousBlock.GetComponentInChildren<Dropdown>().enabled = false;

				if (theElements[blockCounter].changeSignOption)
				{
                    // Same pattern for the sign: the step waits only when the dropped block's sign
                    // differs from SignValue, and the block's Button is then disabled either way.
                    if (previousBlock.GetComponent<ChangeXBlock>().sign != theElements[blockCounter].SignValue)
                    {

                        signWaiting = true;
                        pointer.GetComponent<MoveTutPointer>().MovePointerTo(popOut, pointer.transform.position, 0.5f, true, false);
                        magnifierAnim.SetTrigger(animations[animCounter]);
                        animCounter++;
                        GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
                        GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
                        GetComponent<AudioSource>().Play();
                        audioLength = GetComponent<AudioSource>().clip.length;
                        DisableInput(false);
                        print("waiting fro sign" + theElements[blockCounter].SignValue);

                        yield return StartCoroutine(WaitForResponse());
                        pointer.GetComponent<MoveTutPointer>().allStop = true;
                        signWaiting = false;
                        response = false;
                        popOut.SetActive(false);
                        DisableInput(true);
                    }
                    previousBlock.GetComponentInChildren<Button>().enabled = false;
                    messageCount++;
                }
				// The magnifier exit trigger is set even when neither prompt was shown.
				pointer.SetActive(true);
				magnifierAnim.SetTrigger("exit");


				print ("exit triggered");
				voice = Resources.Load ("Audio/Tutorials/WellDoneCorrect") as AudioClip;

				GetComponent<AudioSource>().clip = voice;
				GetComponent<AudioSource>().Play();
				audioLength = GetComponent<AudioSource>().clip.length;
				yield return new WaitForSeconds(audioLength);

			}
			else
			{
				// With no dropdown option, the step only clears the response flags, locks input
				// and plays the well-done clip.
				responseWaiting = false;
				response = false;
				DisableInput(true);
				pointer.SetActive(true);
				voice= Resources.Load ("Audio/Tutorials/WellDoneCorrect") as AudioClip;

				GetComponent<AudioSource>().clip = voice;
				audioLength = GetComponent<AudioSource>().clip.length;
				GetComponent<AudioSource>().Play();
				yield return new WaitForSeconds(audioLength);
			}
			print ("next step");
			blockCounter++;
		}
		GetComponentInChildren<Text>().text = finalTextMessage;
		GetComponent<AudioSource>().clip = finalVoiceMessage;
		audioLength = GetComponent<AudioSource>().clip.length;
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (audioLength+1);

		if (!myEndTrigger)
		{
			this.gameObject.SetActive(false);
		}


		// Panel blocks are re-enabled, while any guide blocks still referenced by theElements are
		// deactivated.
		Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();
		foreach (Transform c in allBlocks)
		{
			if (c.tag == "Action" || c.tag == "MainControl"|| c.tag == "TempOff")
			{
				c.GetComponent<CodeBlockStateChange>().Reactivate();
			}
		}
		for (int i =0; i < theElements.Count; i++)
		{
			if (theElements[i].block)
			{
				theElements[i].block.GetComponent<CodeBlockStateChange>().Deactivate();
			}
		}
		DisableInputMain(false);
		sceneManager.GetComponent<SceneManagement> ().curentTutorial = null;
		sceneManager.GetComponent<SceneManagement> ().tutorialRunning = false;
		if (shouldHideTextOnComplete)
		{

			transform.GetChild(0).gameObject.SetActive(false);
			RemoveBlocks();
			Destroy(pointer);
		}
		menuBtn.GetComponent<Button>().interactable = true;
		// RemoveBlocks and Destroy(pointer) run here whatever the value of
		// shouldHideTextOnComplete.
		RemoveBlocks();
		Destroy(pointer);
		if (dropDownBlocksUsed.Count >0)
		{
			foreach (GameObject g in dropDownBlocksUsed)
			{
				g.GetComponent<CodeBlockStateChange>().ReactivateDropdown();
			}
		}
		// Leaves the drop marker free to move for play after the tutorial.
		blockDropPos.GetComponent<TargetCollideCheck>().canMove = true;
		if (autoStartTut)
		{
			autoStartTut.SetActive(true);
		}
		yield return null;
	}

	/// <summary>
	/// Builds the translucent guide for one step: an instance of theBlocks[blockCount], parented to
	/// the code panel, with collider, dragging and snapping off, which follows the pointer so the
	/// pointer's path shows the drag. The matching element records its blockType, dropdown, Button
	/// child, SnapPos and TouchingSlot.
	/// </summary>
	public void NextBlock(int blockCount)
	{
		theElements[blockCount].block = (GameObject)Instantiate(theBlocks[blockCount], pointer.transform.position, Quaternion.identity);

		theElements[blockCount].block.transform.SetParent(codePanelToUse.transform);
		theElements[blockCount].block.transform.localScale = new Vector3(1f,1f,1f);
		theElements[blockCount].block.GetComponent<BoxCollider2D>().enabled = false;
		theElements[blockCount].block.GetComponent<BlockDraggable>().enabled = false;
		theElements[blockCount].block.GetComponent<DragAndSnap>().enabled =false;

		theElements[blockCount].block.GetComponentInChildren<Image>().color = new Color(1f,1f,1f, 0.5f);
		theElements[blockCount].block.GetComponent<DragAndSnap>().joinHappened = true;
		theElements[blockCount].block.GetComponent<BlockDraggable>().overThisPanel = codePanelToUse;
		theElements[blockCount].block.GetComponent<BlockFollow>().BlockToFollow(pointer);
		theElements[blockCount].blockType = theElements[blockCount].block.GetComponent<DragAndSnap>().blockType;
		if (theElements[blockCount].block.GetComponentInChildren<Dropdown>())
		{
			theElements[blockCount].dropDown = theElements[blockCount].block.GetComponentInChildren<Dropdown>().gameObject;
			theElements[blockCount].block.GetComponentInChildren<Dropdown>().enabled = false;

		}
		if (theElements[blockCount].block.GetComponentInChildren<Button>())
		{
			theElements[blockCount].block.GetComponentInChildren<Button>().interactable = false;
		}
		// Only direct children are searched here, unlike the SnapPos lookup in RunTutorial, which
		// scans all descendants.
		foreach (Transform child in theElements[blockCount].block.transform)
		{
			if (child.name == "SnapPos")
			{
				theElements[blockCount].snapPos = child.gameObject;

			}
			if (child.name == "Button")
			{
				theElements[blockCount].sign = child.gameObject;
			}
			if (child.name =="TouchingSlot")
			{
				theElements[blockCount].iconPos = child.gameObject;
			}		

		}
	}



	/// <summary>
	/// Destroys every element's block, then unloads unused assets and forces a garbage collection.
	/// </summary>
	public void RemoveBlocks()
	{
		for (int i =0 ; i < theElements.Count; i++)
		{
			Destroy(theElements[i].block);	
		}

		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	// Update is called once per frame
	void Update () {


	}
}
