/*
 * Runs one scripted tutorial when its object is enabled: it spawns an on-screen pointer, freezes
 * the player, and plays voice clips with matching text. It then either just points at each entry
 * of theBlocks, or walks the player through dragging each block onto a code panel. Enabling starts
 * one of two coroutines, which drive the whole sequence by yielding on timers and on polling
 * helpers that watch SceneManagement, the player and the response flag. Other scripts report
 * progress through ResponseReceiver, DropDownUpdate and SignUpdate, which set response only while
 * the matching waiting flag is on. At the end the code panel blocks are reactivated, input is
 * restored, SceneManagement is cleared, and RunTutorial may switch on autoStartTut.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;



public partial class TutorialSegment : MonoBehaviour {



    public GameObject player;
    public GameObject tutObject; //object the tutorial is on.

    public Canvas magnifier;
    public bool findItem;
    public string findMe;
    /// <summary>
    /// Magnifier animator trigger names, used in order through animCounter by each dropdown or sign
    /// step that actually runs, across all blocks. It needs at least as many entries as those
    /// steps, and animCounter is reset to 0 only in OnEnable.
    /// </summary>
    public string[] animations;
    private int animCounter;
    private Animator magnifierAnim;

    private int dropDownListCount;

    /// <summary>
    /// Blocks whose dropdowns get ReactivateDropdown when RunTutorial finishes.
    /// </summary>
    public List<GameObject> dropDownBlocksUsed = new List<GameObject>();

    /// <summary>
    /// One entry per block, matched to theBlocks by index. Its messageText and voiceMessage lists
    /// are read in step, and NextBlock fills in the spawned block, blockType and child references.
    /// </summary>
    public List<TutElements> theElements = new List<TutElements>();

    public GameObject pointer; //pointer prefab, sits on top of scree (Thit will attach once object is instaniated)
    private GameObject myPointer; //my pointer instantiated from prefabato play with

    public GameObject previousBlock; //block just places, where next block will be sotuck to.
    private GameObject blockMouse;

    public List<GameObject> theBlocks = new List<GameObject>();
    /// <summary>
    /// Filled in OnEnable with the tab named by each block's DragAndSnap.myTab; RunTutorial reads
    /// it with the same index as theBlocks.
    /// </summary>
    public List<GameObject> theTabs = new List<GameObject>();

    private int blockCount;

    public GameObject sceneManager; //the scene manager. .  will need it to check for stuff sometimes

    public GameObject blockDropPos;//block drop position.
    /// <summary>
    /// Target the pointer guides the dragged block to: the drop marker for the first block, and
    /// after that the SnapPos under previousBlock.
    /// </summary>
    private GameObject dropPos;
    public GameObject topAttached;//top block attacehd

    public GameObject myEndTrigger;
    public GameObject nextTutorial; //tutorial to run once this one has finished (so we can have virtual tutorial).
    public GameObject popOut;

    public string finalTextMessage; //message to show at end
    public AudioClip openCodePanel;
    public AudioClip startVoice; //first message to say
    public AudioClip finalVoiceMessage; //audio file with message from the end.

    /// <summary>
    /// Found in OnEnable as tutObject's name plus "CodePanel". Spawned blocks are parented here,
    /// and its tagged blocks are switched off at start and back on at the end.
    /// </summary>
    private GameObject codePanelToUse;
    private AudioClip voice; //audio to play
    private float audioLength; //length of the audio clip
    /// <summary>
    /// Message ResponseReceiver must get while responseWaiting is set, built as the element's
    /// blockType plus "dropped".
    /// </summary>
    private string messageNeeded;
    /// <summary>
    /// Set by the three receiver methods and polled by WaitForResponse; each waiting step in
    /// RunTutorial clears it again afterwards.
    /// </summary>
    public bool response;
    private bool responseWaiting;
    private bool dropDownWaiting;
    private bool signWaiting;
    /// <summary>
    /// Index of the block being taught. It is shared with DropDownUpdate and SignUpdate, which
    /// compare against theElements at this index.
    /// </summary>
    private int blockCounter;
    /// <summary>
    /// Position in the current element's messageText and voiceMessage lists. In RunTutorial, slot 0
    /// is the drop hint, 1 the dropdown hint and 2 the sign hint, because the counter is advanced
    /// whether or not a step runs.
    /// </summary>
    private int messageCount;
    /// <summary>
    /// When true, OnEnable runs RunPointerTutorial, which only points and talks, instead of the
    /// drag-and-drop RunTutorial.
    /// </summary>
    public bool pointAtTutorial; //when we dont draop blocks in

	/// <summary>
	/// If set, the first child of this object is switched off when the tutorial ends.
	/// </summary>
	public bool shouldHideTextOnComplete = false;

    /// <summary>
    /// Activated at the very end of RunTutorial, if set.
    /// </summary>
    public GameObject autoStartTut;


    /// <summary>
    /// Yields each frame while the drop marker still reports touchingBlock, then yields one more
    /// frame.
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
    /// Lets the drop marker move. After one second it calls Deactivate on each active child under
    /// the code panel tagged Action, MainControl or TempOff; the Reactivate loop at the end of both
    /// coroutines reverses this.
    /// </summary>
    private IEnumerator SetDropPos()
    {
        blockDropPos.GetComponent<TargetCollideCheck>().canMove = true;
        yield return new WaitForSeconds(1f);
        Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();

        foreach (var child in allBlocks)
        {
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                child.GetComponent<CodeBlockStateChange>().Deactivate();
            }
        }
    }

    /// <summary>
    /// Builds the pointer, collects tabs, registers with SceneManagement and starts the chosen
    /// coroutine.
    /// </summary>
    void OnEnable()
    {
        Vector3 pos = transform.position;
		blockMouse = GameObject.Find ("BlockMouse");

		magnifierAnim = magnifier.GetComponent<Animator> ();
		animCounter = 0;
        // Places the pointer at the child named PointerStartPos if there is one, with the last
        // such child winning; otherwise it uses this object's position.
        foreach (Transform child in transform)
        {
            if (child.name == "PointerStartPos")
            {
                pos = child.position;
            }
        }

        // The pointer becomes a child of this object, so it is hidden with it. Scale is reset
        // after parenting, and position is applied last.
        myPointer = Instantiate<GameObject>(pointer, transform.position, Quaternion.identity);
        myPointer.transform.SetParent(transform);
        myPointer.transform.localScale = new Vector3(1, 1, 1);
        myPointer.transform.position = pos;

        // Only blocks with DragAndSnap add an entry, so theTabs lines up with theBlocks index for
        // index only when each block has one. Entries are appended on every enable.
        foreach (GameObject block in theBlocks)
        {
            if (block.GetComponent<DragAndSnap>())
            {
                theTabs.Add(GameObject.Find(block.GetComponent<DragAndSnap>().myTab));
            }
        }

        // SceneManagement keeps this tutorial as curentTutorial, with tutorialRunning true, until
        // the coroutine clears both at its end.
        sceneManager.GetComponent<SceneManagement>().curentTutorial = gameObject;
        sceneManager.GetComponent<SceneManagement>().tutorialRunning = true;

        if (!pointAtTutorial)
        {
            StartCoroutine(RunTutorial());
        }
        else
        {
            StartCoroutine(RunPointerTutorial());
        }

        // The coroutine started above has already run up to its first yield. Neither variant reads
        // codePanelToUse or blockDropPos before a WaitForSeconds, so setting them here comes in
        // time.
        codePanelToUse = GameObject.Find(tutObject.name + "CodePanel");
       blockDropPos = codePanelToUse.GetComponent<CodePanelSetUp>().dropMarker;
       StartCoroutine(SetDropPos());

       // Sets reserve to 0 on each object listed in SceneManagement's blocksWithReserve.
       foreach (GameObject objectAndBlock in sceneManager.GetComponent<SceneManagement>().blocksWithReserve)
       {
          objectAndBlock.GetComponent<PrefabClick>().reserve = 0;
       }


    }




    /// <summary>
    /// With true, calls setActive on BlockMouse and freezes the player: it zeroes runSpeed,
    /// currentSpeed and jumpHeight, clears iCanMove and disables the CharacterController. With
    /// false, calls notActive and restores only iCanMove and the CharacterController; the zeroed
    /// speed and jump values are not set back here.
    /// </summary>
    void DisableInputMain(bool state)
    {
        if (state)
        {
            blockMouse.GetComponent<BlockClick>().setActive();
            this.player.GetComponent<PlayerInput>().runSpeed = 0;
            this.player.GetComponent<PlayerInput>().currentSpeed = 0;
            this.player.GetComponent<PlayerInput>().jumpHeight = 0;
            this.player.GetComponent<PlayerInput>().iCanMove = false;
            this.player.GetComponent<CharacterController>().enabled = false;
        }
        else
        {
            blockMouse.GetComponent<BlockClick>().notActive();
            this.player.GetComponent<PlayerInput>().iCanMove = true;
            this.player.GetComponent<CharacterController>().enabled = true;
        }
    }

    /// <summary>
    /// Called through Invoke after a hint clip's length, so notActive runs on BlockMouse once the
    /// clip has had time to finish.
    /// </summary>
    void UnwaitMouse()
    {
        print("unwait");
        blockMouse.GetComponent<BlockClick>().notActive();
    }

    /// <summary>
    /// Like DisableInputMain, but touches only BlockMouse and leaves the player's movement as it
    /// is.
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

    /// <summary>
    /// Accepts a drop report only while responseWaiting is set. For an element whose blockType is
    /// ifTouching, the expected message is "ifTouchingdropped". Any other message, or any message
    /// while not waiting, leaves response unchanged.
    /// </summary>
    public void ResponseReceiver(string message)
    {
        if (responseWaiting)
        {
            if (message == messageNeeded)
            {
                response = true;
            }
        }
        print("resp " + message + " " + messageNeeded);
    }

    /// <summary>
    /// While dropDownWaiting is set, sets response when the chosen value equals DropDownValue of
    /// the element at blockCounter.
    /// </summary>
    public void DropDownUpdate(string ddValue)
    {
        print("dd value is " + ddValue);
        if (dropDownWaiting)
        {
          if(ddValue == theElements[blockCounter].DropDownValue)
          {
            response = true;
          }
        }
    }

    /// <summary>
    /// While signWaiting is set, sets response when the chosen sign equals SignValue of the element
    /// at blockCounter.
    /// </summary>
    public void SignUpdate(string theSign)
    {
        if (signWaiting)
        {
          if(theSign == theElements[blockCounter].SignValue)
          {
            response  = true;
          }
        }
    }

    /// <summary>
    /// Waits until the AudioSource has started playing, not until it finishes.
    /// </summary>
    IEnumerator WaitForAudio()
    {
        while (!GetComponent<AudioSource>().isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Polls response once per frame and, once it is set, clears requiredBlock in SceneManagement.
    /// The caller must reset response to false, or the next wait ends at once.
    /// </summary>
    IEnumerator WaitForResponse()
    {
        while (!response)
        {
            print("waiting for response");
            yield return null;
        }
        sceneManager.GetComponent<SceneManagement>().requiredBlock = string.Empty;
    }

    /// <summary>
    /// Polls until SceneManagement's activePanel has the given name, for example "ControlPanel"
    /// after the ControlTab step.
    /// </summary>
    IEnumerator WaitForTab(string panelName)
    {
        while (sceneManager.GetComponent<SceneManagement>().activePanel.name != panelName)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits first for any active code panel, then for the one named after tutObject, so a panel
    /// for another object does not end the wait.
    /// </summary>
    IEnumerator WaitForCodePanel()
    {
        while (!sceneManager.GetComponent<SceneManagement>().activeCodePanel)
        {
            yield return null;
        }
        while (sceneManager.GetComponent<SceneManagement>().activeCodePanelName != tutObject.name + "CodePanel")
        {
            yield return null;
        }
    }


    /// <summary>
    /// Waits until the player's PlayerInput reports onGround; both coroutines call this before
    /// freezing the player.
    /// </summary>
    IEnumerator WaitForGrounded()
    {
        while (!player.GetComponent<PlayerInput>().onGround)
        {
            yield return null;
        }
    }

	/// <summary>
	/// Always yields at least one frame, then keeps yielding while the animation plays.
	/// </summary>
	IEnumerator WaitForAnimation(Animation animation)
	{
		do yield return null;  while (animation.isPlaying);
	}


    /// <summary>
    /// Talk-and-point variant: moves the pointer to each entry of theBlocks in turn while playing
    /// that element's messages, without waiting for any player action.
    /// </summary>
    IEnumerator RunPointerTutorial()
    {
        // With findItem, theBlocks is replaced by the direct children named Dropdown of the object
        // called findMe, and the player's code area is opened if it is hidden. theElements must
        // then match those children by index.
        if (findItem)
        {
            theBlocks.Clear();
            GameObject findThis = GameObject.Find(findMe);

            foreach (Transform trans in findThis.transform)
            {
                if (trans.name == "Dropdown")
                {
                    theBlocks.Add(trans.gameObject);
                }
            }

            if (!player.GetComponent<ProgrammableObject>().isShowing)
            {
                player.GetComponent<ProgrammableObject>().ToggleCodeArea();
            }

        }

        // The active player's ObjectTutorialCollider is armed with myEndTrigger when one is set;
        // otherwise it is disabled and cleared.
        if (myEndTrigger != null)
        {
			sceneManager.GetComponent<SceneManagement> ().activePlayer.GetComponentInChildren<ObjectTutorialCollider> ().enabled = true;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = myEndTrigger;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = myEndTrigger.name;
        }
        else
        {
			sceneManager.GetComponent<SceneManagement> ().activePlayer.GetComponentInChildren<ObjectTutorialCollider> ().enabled = false;
            sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = null;
            sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = string.Empty;
        }

        blockCounter = 0;
        bool openMenu = false;

        yield return StartCoroutine(WaitForGrounded());
        DisableInputMain(true);
        if (startVoice != null)
        {
            

            // Only with a startVoice is the first child switched on here. The wait is the clip
            // length plus 1.5 seconds, so a 3-second clip pauses for 4.5 seconds.
            transform.GetChild(0).gameObject.SetActive(true);
            voice = startVoice;
            GetComponent<AudioSource>().clip = voice;
            GetComponent<AudioSource>().Play();
            audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength+1.5f);
        }
        else
        {
            
            yield return new WaitForSeconds(1.5f);
        }


        // theElements needs an entry for each block, and each voiceMessage list must be at least
        // as long as its messageText list.
        foreach (GameObject block in theBlocks)
        {
            messageCount = 0;
            GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
            GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
            GetComponent<AudioSource>().Play();
            messageCount++;

            // Objects with a CanvasRenderer are passed to MovePointerTo as UI elements; others are
            // passed as scene objects.
            if (block.GetComponent<CanvasRenderer>())
            {
                myPointer.GetComponent<MoveTutPointer>().MovePointerTo(block, myPointer.transform.position, 2f, true, true);
            }
            else
            {
                myPointer.GetComponent<MoveTutPointer>().MovePointerTo(block, myPointer.transform.position, 2f, false, true);
            }

            // Entries named BurgerMenu toggle the menu tutorial after the clip plus 1.5 seconds.
            // The first such entry opens it, the next one closes it, and so on.
            if(block.name == "BurgerMenu")
            {
                if(!openMenu)
                {
                    audioLength = GetComponent<AudioSource>().clip.length;
                    yield return new WaitForSeconds(audioLength + 1.5f);

                    GameObject.Find("MenuPanel").GetComponent<GameMenuPanel>().DisplayMenuTutorial(true);
                    openMenu = true;
                }
                else
                {
                    audioLength = GetComponent<AudioSource>().clip.length;
                    yield return new WaitForSeconds(audioLength + 1.5f);

                    GameObject.Find("MenuPanel").GetComponent<GameMenuPanel>().DisplayMenuTutorial(false);
                    openMenu = false;
                }
            }
            else
            {
                audioLength = GetComponent<AudioSource>().clip.length;
                yield return new WaitForSeconds(audioLength+2f);
            }
            

            // Plays the element's remaining messages from index 1, each followed by its clip
            // length plus 2 seconds. With three messages, indices 1 and 2 play here.
            for (int i = 1; i < theElements[blockCounter].messageText.Count; i++)
            {
                GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
                GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount];
                GetComponent<AudioSource>().Play();
                messageCount++;

                audioLength = GetComponent<AudioSource>().clip.length;
                yield return new WaitForSeconds(audioLength + 2f);
            }

            blockCounter++;
        }

        // A non-empty final text is shown with finalVoiceMessage; an empty one only waits 1.5
        // seconds.
        if (finalTextMessage != string.Empty)
        {
            GetComponentInChildren<Text>().text = finalTextMessage;
            GetComponent<AudioSource>().clip = finalVoiceMessage;
            GetComponent<AudioSource>().Play();

            audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength + 2f);
        }
        else
        {
            print("wait now");
            yield return new WaitForSeconds(1.5f);
        }

        // Deactivating this object stops its coroutines, but the current step still runs to the
        // next yield, so the cleanup below still happens. With an end trigger set, the object
        // stays active.
        if (myEndTrigger == null)
        {
            gameObject.SetActive(false);
        }
        // Undoes the Deactivate calls made in SetDropPos.
        Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();

        foreach (var child in allBlocks)
        {
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                child.GetComponent<CodeBlockStateChange>().Reactivate();
            }
        }
        sceneManager.GetComponent<SceneManagement>().curentTutorial = null;
        sceneManager.GetComponent<SceneManagement>().tutorialRunning = false;
        DisableInputMain(false);

      if(shouldHideTextOnComplete)
      {
        transform.GetChild(0).gameObject.SetActive(false);
      }

        Destroy(myPointer);

        yield return null;
    }

    /// <summary>
    /// Drag-and-drop variant. For each block, it makes sure the right code panel and tab are open,
    /// spawns a faded copy of the block on the pointer, and points at where the block must go. It
    /// then waits for the player's drop and walks through the optional dropdown, sign and
    /// if-touching steps.
    /// </summary>
    IEnumerator RunTutorial()
    {
        GameObject menuBtn = GameObject.Find("BurgerMenu");
        // The menu button stays non-interactable until this coroutine reaches its end.
        menuBtn.GetComponent<Button>().interactable = false;
        if (myEndTrigger != null)
        {
			sceneManager.GetComponent<SceneManagement> ().activePlayer.GetComponentInChildren<ObjectTutorialCollider> ().enabled = true;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = myEndTrigger;
			sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = myEndTrigger.name;
        }
        else
        {
			sceneManager.GetComponent<SceneManagement> ().activePlayer.GetComponentInChildren<ObjectTutorialCollider> ().enabled = false;
            sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().TutorialTrigger = null;
            sceneManager.GetComponent<SceneManagement>().activePlayer.GetComponentInChildren<ObjectTutorialCollider>().tutorialTriggerName = string.Empty;
        }
        yield return new WaitForSeconds(.2f);

        yield return StartCoroutine(WaitForGrounded());
        DisableInputMain(true);

        if (player != null)
        {
            voice = startVoice;
            GetComponent<AudioSource>().clip = voice;
            GetComponent<AudioSource>().Play();

            // A missing startVoice gives a zero wait instead of reading a null clip's length.
            audioLength = startVoice != null ? startVoice.length : 0;
            yield return new WaitForSeconds(audioLength);


            yield return new WaitForSeconds(1f);
            // If tutObject's code panel is not the active one, the player is told to click the
            // object. Input is released so they can move and click, then locked again once that
            // panel is active and the player is grounded.
            if (sceneManager.GetComponent<SceneManagement>().activeCodePanel == null || sceneManager.GetComponent<SceneManagement>().activeCodePanel.name != tutObject.name + "CodePanel")
            {
                GetComponentInChildren<Text>().text = "Click " + tutObject.name + " to open the code panel";
                voice = openCodePanel;
                GetComponent<AudioSource>().clip = voice;
                GetComponent<AudioSource>().Play();

                audioLength = GetComponent<AudioSource>().clip.length;
                yield return new WaitForSeconds(audioLength);


                //move pointer to subject
                myPointer.GetComponent<MoveTutPointer>().MovePointerTo(tutObject, myPointer.transform.position, 1.5f, false, true); //signature (gameObject, position to move from, how fast (seconds), is UI element?)


                DisableInputMain(false);

                yield return StartCoroutine(WaitForCodePanel());
                // After each guided wait, allStop is set on the pointer's MoveTutPointer and its
                // CanvasGroup alpha is put back to 1.
                myPointer.GetComponent<MoveTutPointer>().allStop = true;
                myPointer.GetComponent<CanvasGroup>().alpha = 1f;


                yield return StartCoroutine(WaitForGrounded());
                DisableInputMain(true);
            }

        }

        blockCounter = 0;

        foreach (GameObject block in theBlocks)
        {
            messageCount = 0;

            // Tabs and panels share a stem: ControlTab maps to ControlPanel and to the text "Click
            // the Control tab". The tab step is skipped when that panel is already active.
            if (sceneManager.GetComponent<SceneManagement>().activePanel.name != theTabs[blockCounter].name.Replace("Tab", "Panel"))
            {
                GetComponentInChildren<Text>().text = "Click the " + theTabs[blockCounter].name.Replace("Tab", string.Empty) + " tab";

                // A tab name outside these five leaves voice as the clip assigned before.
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
                    default:
                        break;
                }
                GetComponent<AudioSource>().clip = voice;
                GetComponent<AudioSource>().Play();

                myPointer.GetComponent<MoveTutPointer>().MovePointerTo(theTabs[blockCounter], myPointer.transform.position, 1.5f, true, false);

                // Only BlockMouse is released for the tab click; it is locked again once the panel
                // changes.
                DisableInput(false);
                yield return StartCoroutine(WaitForTab(theTabs[blockCounter].name.Replace("Tab", "Panel")));

                myPointer.GetComponent<MoveTutPointer>().allStop = true;

                DisableInput(true);
            }

            // Points at the object named after the block plus "Icon".
            myPointer.GetComponent<MoveTutPointer>().MovePointerTo(GameObject.Find(block.name + "Icon"), myPointer.transform.position, 1f, true, false);

            yield return new WaitForSeconds(2f);

            //reactivae blocks in case we modified them
            for (int i = 0; i < theElements.Count; i++)
            {
                if (theElements[i].block)
                {
                    theElements[i].block.GetComponent<CodeBlockStateChange>().Reactivate();
                }
            }

            // NextBlock must run before the drop step, because it sets the blockType used for
            // messageNeeded and requiredBlock.
            NextBlock(blockCounter);

            GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
            GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount]; //same with audio clips

            GetComponent<AudioSource>().Play();
            messageCount++;
            
            audioLength = GetComponent<AudioSource>().clip.length;


            // Later blocks are guided to the last SnapPos found under previousBlock, which also
            // becomes topAttached. The first block goes to the drop marker, which is pushed down
            // first.
            if (blockCounter != 0)
            {
                topAttached = previousBlock;
                Transform[] allChildren = previousBlock.GetComponentsInChildren<Transform>();
                for (int i = 0; i < allChildren.Length; i++)
                {
                    if (allChildren[i].name == "SnapPos")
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


            myPointer.GetComponent<MoveTutPointer>().MovePointerTo(dropPos, myPointer.transform.position, 2f, true, true);
            yield return new WaitForSeconds(2f);

            print("drop it now");
            // The mouse is released only now, after the pointer has shown the route.
            DisableInput(false);
            //waiting for dropped block....


            messageNeeded = theElements[blockCounter].blockType + "dropped";
            responseWaiting = true;
            // requiredBlock tells SceneManagement which block type is expected; WaitForResponse
            // clears it when the drop is reported.
            sceneManager.GetComponent<SceneManagement>().requiredBlock = theElements[blockCounter].blockType;
            yield return StartCoroutine(WaitForResponse());
            myPointer.GetComponent<MoveTutPointer>().allStop = true;
            responseWaiting = false;
            response = false;
            myPointer.GetComponent<CanvasGroup>().alpha = 1;
            // The pointer is hidden and the faded copy destroyed once the drop has been reported.
            myPointer.SetActive(false);
            Destroy(theElements[blockCounter].block);


            // The dropdown and sign steps, the magnifier exit and this praise clip belong only to
            // elements with DropDownOption. Both steps read the Dropdown and ChangeXBlock on
            // previousBlock.
            if (theElements[blockCounter].DropDownOption)
            {
            //wait for dropdown to be set correctly
            if(previousBlock.GetComponentInChildren<Dropdown>().captionText.text != theElements[blockCounter].DropDownValue )
            {

      

                DisableInput(false);
                blockMouse.GetComponent<BlockClick>().setActive();
                // Plays the magnifier entry, waits 2 seconds, then fires the next name from
                // animations.
                magnifierAnim.SetTrigger("entry");
                yield return new WaitForSeconds(2f);



                magnifierAnim.SetTrigger(animations[animCounter]);
                animCounter++;

                dropDownWaiting = true;
                GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
                GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount]; //same with audio clips
                GetComponent<AudioSource>().Play();

                audioLength = GetComponent<AudioSource>().clip.length;
                // UnwaitMouse is scheduled for the end of the hint clip. requiredBlock is set to
                // "none" while the dropdown choice is awaited through DropDownUpdate.
                Invoke("UnwaitMouse", audioLength);

                print("waiting fro dropdown" + theElements[blockCounter].DropDownValue);
                sceneManager.GetComponent<SceneManagement>().requiredBlock = "none";
                
                Invoke("UnwaitMouse", audioLength);
                yield return StartCoroutine(WaitForResponse());



             


                myPointer.GetComponent<MoveTutPointer>().allStop = true;
                dropDownWaiting = false;
                response = false;
                popOut.SetActive(false);
                DisableInput(true);

            }



            // Moves past the dropdown slot whether or not that step ran, so the sign hint is
            // always read from slot 2.
            messageCount++;
            previousBlock.GetComponentInChildren<Dropdown>().enabled = false;
            // The sign step mirrors the dropdown step, matched by SignUpdate, and is skipped if
            // ChangeXBlock already holds SignValue. The pointer first moves to popOut.
            if (theElements[blockCounter].changeSignOption)
            {
                if (previousBlock.GetComponent<ChangeXBlock>().sign != theElements[blockCounter].SignValue)
                {
                    signWaiting = true;
                    DisableInput(false);
                    blockMouse.GetComponent<BlockClick>().setActive();

                    myPointer.GetComponent<MoveTutPointer>().MovePointerTo(popOut, myPointer.transform.position, .5f, true, false);

                    magnifierAnim.SetTrigger(animations[animCounter]);
                    animCounter++;

                    GetComponentInChildren<Text>().text = theElements[blockCounter].messageText[messageCount];
                    GetComponent<AudioSource>().clip = theElements[blockCounter].voiceMessage[messageCount]; //same with audio clips
                    GetComponent<AudioSource>().Play();
                    audioLength = GetComponent<AudioSource>().clip.length;
                    print("waiting fro sign" + theElements[blockCounter].SignValue);
                    sceneManager.GetComponent<SceneManagement>().requiredBlock = "none";


                    Invoke("UnwaitMouse", audioLength);
                    yield return StartCoroutine(WaitForResponse());
                    myPointer.GetComponent<MoveTutPointer>().allStop = true;
                    signWaiting = false;
                    response = false;
                    popOut.SetActive(false);
                    DisableInput(true);
                }
                // Afterwards the block's button is disabled and messageCount moves past the sign
                // slot.
                previousBlock.GetComponentInChildren<Button>().enabled = false;
                messageCount++;
            }

    
            myPointer.SetActive(true);

            // The exit trigger fires even when no entry trigger was sent for this block.
            magnifierAnim.SetTrigger("exit");

            print("exit triggered");
            voice = Resources.Load("Audio/Tutorials/WellDoneCorrect") as AudioClip;
            GetComponent<AudioSource>().clip = voice;
            GetComponent<AudioSource>().Play();

            audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength);
            }
            else
            {
            
               // Elements without DropDownOption reset the flags, lock BlockMouse and go straight
               // to the praise clip.
               responseWaiting = false;
               response = false;
               DisableInput(true);
               myPointer.SetActive(true);
               voice = Resources.Load("Audio/Tutorials/WellDoneCorrect") as AudioClip;
               GetComponent<AudioSource>().clip = voice;
               audioLength = GetComponent<AudioSource>().clip.length;
               GetComponent<AudioSource>().Play();

               yield return new WaitForSeconds(audioLength);
            
            }
            // Extra step for ifTouching blocks. A copy of the player's current icon rides on the
            // pointer to show the drag, then the player must drop the real icon into the block's
            // TouchingSlot.
            if(theElements[blockCounter].blockType == "ifTouching")
            {
               print("I'm an if....");
               //take icon and place it in slot
               blockMouse.GetComponent<BlockClick>().setActive();
               myPointer.GetComponent<MoveTutPointer>().MovePointerTo(player, myPointer.transform.position, 2f, false, false); //signature (gameObject, position to move from, how fast (seconds), is UI element?)
               GetComponent<AudioSource>().clip = Resources.Load("Audio/Tutorials/IfTutorial/SmallIconToIfTouch") as AudioClip;
               GetComponent<AudioSource>().Play();
               GetComponentInChildren<Text>().text = "Hold the left button down on Switch for a few seconds.";
               yield return new WaitForSeconds(4f);
               // The icon is parented to the pointer as its first child, so it moves with the
               // pointer and is drawn before the pointer's other children.
               GameObject theSwitchIcon =(GameObject)Instantiate(Resources.Load("Prefabs/SwitchGIcon"),myPointer.transform.position,Quaternion.identity);
               theSwitchIcon.GetComponent<Image>().sprite = player.GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[player.GetComponent<ProgrammableObject>().currentSpriteIndex];
               theSwitchIcon.transform.SetParent(myPointer.transform);
               theSwitchIcon.transform.localScale = new Vector3(1, 1, 1);
               theSwitchIcon.transform.SetAsFirstSibling();
               GetComponentInChildren<Text>().text = "Wait for the small icon to appear.";
               yield return new WaitForSeconds(5f);
               GetComponentInChildren<Text>().text = "Drag the small icon to the if touching block.";
               GameObject ifSlot = null;
               // Takes the last TouchingSlot under tutObject's code area; if there is none, ifSlot
               // stays null.
               Transform[] allChildren = tutObject.GetComponent<ProgrammableObject>().myCodeArea.GetComponentsInChildren<Transform>();
                foreach (var child in allChildren)
               {
                  if(child.name == "TouchingSlot")
                  {
                     ifSlot = child.gameObject;
                     print("isflot is " + ifSlot.name);
                  }
               }
               yield return new WaitForSeconds(3f);
               myPointer.GetComponent<MoveTutPointer>().MovePointerTo(ifSlot, myPointer.transform.position, 2f, true, true); //signature (gameObject, position to move from, how fast (seconds), is UI element?)
               yield return new WaitForSeconds(4f);
               // Player input is fully released for the icon drag, then locked again once
               // WaitForIconPut sees the icon in the slot.
               DisableInputMain(false);
               yield return StartCoroutine(WaitForIconPut(ifSlot));
               Destroy(theSwitchIcon);
               DisableInputMain(true);
               voice = Resources.Load("Audio/Tutorials/WellDoneCorrect") as AudioClip;
               GetComponent<AudioSource>().clip = voice;
               GetComponent<AudioSource>().Play();

               audioLength = GetComponent<AudioSource>().clip.length;
               yield return new WaitForSeconds(audioLength);



            }

            print("next step");
            blockCounter++;
        }

        // finalVoiceMessage's length is read directly here, so this variant needs that clip set.
        GetComponentInChildren<Text>().text = finalTextMessage;
        GetComponent<AudioSource>().clip = finalVoiceMessage;
        audioLength = GetComponent<AudioSource>().clip.length;
        GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(audioLength + 1f);

        if (myEndTrigger == null)
        {
            gameObject.SetActive(false);
        }
        // Undoes the Deactivate calls from SetDropPos.
        Transform[] allBlocks = codePanelToUse.GetComponentsInChildren<Transform>();
        foreach (var child in allBlocks)
        {
            if (child.tag == "Action" || child.tag == "MainControl" || child.tag == "TempOff")
            {
                child.GetComponent<CodeBlockStateChange>().Reactivate();
            }
        }
        // Faded copies still alive get Deactivate; destroyed ones test false and are skipped.
        for (int i = 0; i < theElements.Count; i++)
        {
            if (theElements[i].block)
            {
                theElements[i].block.GetComponent<CodeBlockStateChange>().Deactivate();
            }
        }


        DisableInputMain(false);


        sceneManager.GetComponent<SceneManagement>().curentTutorial = null;
        sceneManager.GetComponent<SceneManagement>().tutorialRunning = false;

    // With shouldHideTextOnComplete, the first child is switched off here as well.
    if(shouldHideTextOnComplete)
    {
      transform.GetChild(0).gameObject.SetActive(false);
	    	RemoveBlocks();
	    	Destroy(myPointer);
    }
  


        // The menu button disabled at the start is usable again.
        menuBtn.GetComponent<Button>().interactable = true;



        //properly remove blocks...
        RemoveBlocks();
	    	Destroy(myPointer);

        //reactivate dropdown....
        if(dropDownBlocksUsed.Count >0)
        {
            foreach (var dropDownBlock in dropDownBlocksUsed)
            {
                dropDownBlock.GetComponent<CodeBlockStateChange>().ReactivateDropdown();
            }
        }
		
		// The drop marker may move again, as set in SetDropPos.
		blockDropPos.GetComponent<TargetCollideCheck>().canMove = true;

		// Activating autoStartTut runs its OnEnable, which can start another tutorial.
		if(autoStartTut)
		{
			autoStartTut.SetActive(true);
		}

        yield return null;
    }

    /// <summary>
    /// Polls each frame until the slot's first child has a name containing "SwitchGIcon"; Contains
    /// also matches the "(Clone)" suffix Unity adds to instances. The demo icon sits under the
    /// pointer, not the slot, so it does not count.
    /// </summary>
    IEnumerator WaitForIconPut(GameObject iconSlot)
    {
        bool iconWasPut = false;
        while(!iconWasPut)
        {
            print("wait for put");
            if(iconSlot.transform.childCount >0)
            {
                if(iconSlot.transform.GetChild(0).name.Contains("SwitchGIcon"))
                {
                    iconWasPut = true;
                }    
            }

            yield return null;
        }

    }
        
    /// <summary>
    /// Spawns a faded, non-interactive copy of theBlocks[blockCount] under the code panel, set to
    /// follow the pointer. The copy, its blockType and its child parts are recorded in
    /// theElements[blockCount].
    /// </summary>
    public void NextBlock(int blockCount)
    {


        theElements[blockCount].block = Instantiate<GameObject>(theBlocks[blockCount], myPointer.transform.position, Quaternion.identity);
        theElements[blockCount].block.transform.SetParent(codePanelToUse.transform);
        theElements[blockCount].block.transform.localScale = new Vector3(1, 1, 1);
        // The collider, dragging and snapping are turned off and alpha is set to half, so the copy
        // only shows the move.
        theElements[blockCount].block.GetComponent<BoxCollider2D>().enabled = false;
        theElements[blockCount].block.GetComponent<BlockDraggable>().enabled = false;
        theElements[blockCount].block.GetComponent<DragAndSnap>().enabled = false;
        theElements[blockCount].block.GetComponentInChildren<Image>().color = new Color(1, 1, 1,.5f);
        theElements[blockCount].block.GetComponent<DragAndSnap>().joinHappened = true;
        theElements[blockCount].block.GetComponent<BlockDraggable>().overThisPanel = codePanelToUse;
        theElements[blockCount].block.GetComponent<BlockFollow>().BlockToFollow(myPointer);
        // blockType comes from the copy's DragAndSnap and later forms messageNeeded and
        // requiredBlock.
        theElements[blockCount].blockType = theElements[blockCount].block.GetComponent<DragAndSnap>().blockType;



    //hide nested dopdown if it exists
    if(theElements[blockCount].block.GetComponentInChildren<Dropdown>())
    {
         // A nested Dropdown is stored on the element and disabled until the tutorial re-enables
         // it.
         theElements[blockCount].dropDown = theElements[blockCount].block.GetComponentInChildren<Dropdown>().gameObject;
         theElements[blockCount].block.GetComponentInChildren<Dropdown>().enabled = false;
    }

    if(theElements[blockCount].block.GetComponentInChildren<Button>())
    {
         // A nested Button is made non-interactable.
         theElements[blockCount].block.GetComponentInChildren<Button>().interactable = false;
    }


        // Only direct children are scanned, and a later child with the same name overwrites an
        // earlier match.
        foreach (Transform trans in theElements[blockCount].block.transform)
        {
            if (trans.name == "SnapPos")
            {
                theElements[blockCount].snapPos = trans.gameObject;
            }

            if(trans.name == "Button")
            {
                theElements[blockCount].sign = trans.gameObject;
            }

         if(trans.name == "TouchingSlot")
         {
            theElements[blockCount].iconPos = trans.gameObject;
         }

        }

    }

    /// <summary>
    /// Destroys every spawned copy in theElements, then unloads unused assets and forces a garbage
    /// collection.
    /// </summary>
    public void RemoveBlocks()
    {
        for (int i = 0; i < theElements.Count; i++)
        {
            Destroy(theElements[i].block);
        }


      Resources.UnloadUnusedAssets();
      System.GC.Collect();
    }

    /// <summary>
    /// Empty: all timing is handled by the coroutines.
    /// </summary>
    void Update()
    {




    }
}
