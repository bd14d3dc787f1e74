/*
 * Runs one visual code block's program against a target object. AddAllCodeBlocks copies the
 * block's attached action blocks into the CodeBlockCodeHolder's actions list. FixedUpdate starts
 * GetGoing when the block's trigger fires: continuously for a main loop, while a set key is held
 * for a key press, or while the target collides with a named object for an if-touching block.
 * GetGoing walks the actions in order and starts each one by name as a coroutine in this class
 * (MoveX, ShowHide, Power and so on), waiting for each before starting the next. readyToFire keeps
 * one run at a time per block, repeatCounter pairs Repeats actions with the collected repeat
 * blocks, and canSend lets this component make at most one canSend-gated waypoint report through
 * WayPointSend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using TUIOsharp;
using TUIOsharp.Entities;
using TUIOsharp.DataProcessors;

using Spine;
using Spine.Unity;


public class CodeBlockDrag : MonoBehaviour 
{
	/// <summary>
	/// Frame count that StopMovement waits before zeroing the run speed; MoveX sets it from the
	/// target's speedDelay table.
	/// </summary>
	public float delayTime = 0f;
	private string areaTouching = string.Empty;
	/// <summary>
	/// Object the actions act upon; FixedUpdate does nothing while it is null.
	/// </summary>
	public GameObject codedObject;
	public GameObject TutorialPane;
	GameObject wpHolder;
	GameObject gManager;
	bool online;
	/// <summary>
	/// Object name an if-touching block waits for; it is compared with entries of
	/// MyCollisions.collidingObjects, and while it is empty that trigger never fires.
	/// </summary>
	public string ifTouch = string.Empty;

	int repeatsCount = 0;
	/// <summary>
	/// Child blocks whose blockType is "repeat", in myActionChildren order; the nth Repeats action
	/// runs the nth entry.
	/// </summary>
	public List<GameObject>repeatsList = new List<GameObject>();
	/// <summary>
	/// True while a run was started by an if-touching trigger; it switches waypoint names to their
	/// "touching_" forms.
	/// </summary>
	bool fromIfTouch = false;
    /// <summary>
    /// Key a keyPress block polls each physics step; SetKeyControl sets it from the dropdown.
    /// </summary>
    public KeyCode setKey;
    KeyCode keyPressing;
    /// <summary>
    /// True while runs come from a mainLoop block; Power hands it to PowerScript and clears it
    /// after its wait.
    /// </summary>
    bool usingGameLoop = false;
    /// <summary>
    /// Blocks attached under this one; AddAllCodeBlocks reads both the actions and the repeat
    /// blocks from this list.
    /// </summary>
    public List<GameObject> myActionChildren = new List<GameObject>();
	/// <summary>
	/// Gate for all of FixedUpdate; setting it false stops new runs but leaves coroutines already
	/// running alone.
	/// </summary>
	public bool iCanRun = true;
	/// <summary>
	/// Cleared when a run starts and set again only at the end of GetGoing, so a block never
	/// overlaps its own runs.
	/// </summary>
	bool readyToFire = true;
	/// <summary>
	/// Set true in Start and cleared by the first gated waypoint send; nothing in this class sets
	/// it true again.
	/// </summary>
	bool canSend = false;

	/// <summary>
	/// Sums of the truncated values of ChangeX and ChangeY children, rebuilt by AddAllCodeBlocks.
	/// </summary>
	public int myTotalXSpeed = 0;
	public int myTotalYSpeed = 0;
    bool keyDownCheck = false;
    GameObject manager;
    SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// A caption of "null" leaves setKey unchanged. Direction words map to arrow keys, so "Up"
    /// parses as KeyCode.UpArrow; any other caption must be an exact KeyCode name or Enum.Parse
    /// throws.
    /// </summary>
    public void SetKeyControl(Dropdown target)
    {
        if (target.captionText.text != "null")
        {
            string tempKey = target.captionText.text;
            if (target.captionText.text == "Right" || target.captionText.text == "Left" || target.captionText.text == "Up" || target.captionText.text == "Down")
            {
                tempKey += "Arrow";
            }
            setKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), tempKey);
        }


        // The current tutorial is told of the choice whether or not setKey changed. An if-tutorial
        // gets only the caption, while any other tutorial segment also records this block in
        // dropDownBlocksUsed. A "SceneManagment" object must exist or this throws.
        manager = GameObject.Find("SceneManagment");
        if (manager.GetComponent<SceneManagement>().tutorialRunning == true && manager.GetComponent<SceneManagement>().curentTutorial.name.Contains("IfTutorial"))
        {
            manager.GetComponent<SceneManagement>().curentTutorial.GetComponent<IfTutorial>().DropDownUpdate(target.captionText.text);
        }
        else if (manager.GetComponent<SceneManagement>().tutorialRunning == true)
        {
            manager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().DropDownUpdate(target.captionText.text);
            manager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().dropDownBlocksUsed.Add(this.gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the actions list from scratch on each call, so calling it twice does not duplicate
    /// entries.
    /// </summary>
    public void AddAllCodeBlocks()
    {

        CodeBlockCodeHolder CBCH = GetComponent<CodeBlockCodeHolder>();
        // The Add in the loop still needs actions to be non-null whenever a MainControl or Action
        // child exists; repeatsList is cleared only inside this check.
        if (CBCH.actions != null)
        {
            CBCH.actions.Clear();
            repeatsList.Clear();
        }
        myTotalXSpeed = 0;
        myTotalYSpeed = 0;
        foreach (GameObject G in myActionChildren)
        {
            // Only children tagged MainControl or Action become actions, and each of them must
            // carry a ChangeXBlock; the repeat check below applies to every child, so each one
            // needs a DragAndSnap.
            if (G.gameObject.tag == "MainControl" || G.gameObject.tag == "Action")
            {
                CBCH.actions.Add(new ActionBlock { action = G.GetComponent<ChangeXBlock>().action, value = G.GetComponent<ChangeXBlock>().value, aString = G.GetComponent<ChangeXBlock>().aString, thisBlock = G.gameObject });
                if (G.gameObject.GetComponent<DragAndSnap>().name.Contains("ChangeX"))
                {
                    // Both sign branches add the value in the same way, so the total is the plain
                    // sum: values 5 and -10 give -5, and (int) truncates, so 7.9 adds 7.
                    if (G.gameObject.GetComponent<ChangeXBlock>().sign == "pos")
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalXSpeed += speedInt;
                    }
                    else
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalXSpeed += speedInt;
                    }
                }
                if (G.gameObject.GetComponent<DragAndSnap>().name.Contains("ChangeY"))
                {
                    if (G.gameObject.GetComponent<ChangeXBlock>().sign == "pos")
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalYSpeed += speedInt;
                    }
                    else
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalYSpeed += speedInt;
                    }
                }
            }
            // Repeat blocks are kept in the order they appear, which is the order in which Repeats
            // actions consume them.
            if (G.gameObject.GetComponent<DragAndSnap>().blockType == "repeat")
            {
                repeatsList.Add(G.gameObject);
            }
        }
    }

    /// <summary>
    /// Rebuilds the actions list and totals exactly as AddAllCodeBlocks does, so the result follows
    /// whatever myActionChildren holds at call time.
    /// </summary>
    public void RemoveCodeBlocks()
    {

        CodeBlockCodeHolder CBCH = GetComponent<CodeBlockCodeHolder>();
        if (CBCH.actions != null)
        {
            CBCH.actions.Clear();
            repeatsList.Clear();
        }
        myTotalXSpeed = 0;
        myTotalYSpeed = 0;
        foreach (GameObject G in myActionChildren)
        {
            if (G.gameObject.tag == "MainControl" || G.gameObject.tag == "Action")
            {
                CBCH.actions.Add(new ActionBlock { action = G.GetComponent<ChangeXBlock>().action, value = G.GetComponent<ChangeXBlock>().value, aString = G.GetComponent<ChangeXBlock>().aString, thisBlock = G.gameObject });

                if (G.gameObject.GetComponent<DragAndSnap>().name.Contains("ChangeX"))
                {
                    if (G.gameObject.GetComponent<ChangeXBlock>().sign == "pos")
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalXSpeed += speedInt;
                    }
                    else
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalXSpeed += speedInt;
                    }
                }
                if (G.gameObject.GetComponent<DragAndSnap>().name.Contains("ChangeY"))
                {
                    if (G.gameObject.GetComponent<ChangeXBlock>().sign == "pos")
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalYSpeed += speedInt;
                    }
                    else
                    {
                        int speedInt = (int)G.gameObject.GetComponent<ChangeXBlock>().value;
                        myTotalYSpeed += speedInt;
                    }
                }
            }
            if (G.gameObject.GetComponent<DragAndSnap>().blockType == "repeat")
            {
                repeatsList.Add(G.gameObject);
            }
        }
    }

	// Use this for initialization
	void Start () 
	{
		// Objects are looked up by name. wpHolder may be null, which the jump and key-press paths
		// test, while the other sends assume it exists; a missing GameManager throws here.
		wpHolder = GameObject.Find("WaypointHolder");

		gManager = GameObject.Find("GameManager");
		online = gManager.GetComponent<GameManager>().onlineAccount;
		canSend = true;
	}
	void OnMouseUp()
	{
		if(areaTouching == "LoopCodeArea")
		{
			print ("drop code");
		}
	}

    /// <summary>
    /// Every action coroutine takes one object[] because StartCoroutine by name passes a single
    /// argument: [0] is a float value, [1] a string and [2] the source block.
    /// </summary>
    IEnumerator ShowHide(System.Object[] parms)
    {
        float value = (float)parms[0];
        string aString = (string)parms[1];
        if (codedObject != null)
        {
            string updateforWayPoint = "show_hide";
            // The waypoint name records whether the run came from an if-touching trigger.
            if (fromIfTouch == true)
            {
                updateforWayPoint = "touching_show_hide";
            }
            // A value of 1 shows the object; any other value hides it.
            if (value == 1)
            {
                //Show Codeblock
                if (codedObject.name == "Loop" || codedObject.name == "Switch")
                {
                    // "Loop" and "Switch" objects never change visibility; they only play the
                    // invisible clip, and skip even that while their audio is already playing.
                    if (!codedObject.GetComponent<AudioSource>().isPlaying)
                    {
                        //Play Invisible Audio Clip
                        codedObject.GetComponent<AudioSource>().clip = codedObject.GetComponent<ProgrammableObject>().invisible;
                        codedObject.GetComponent<AudioSource>().Play();
                    }
                }
                else
                {
                    if (codedObject.GetComponent<ProgrammableObject>())
                    {
						// Showing restores originalLayer, re-enables the child collider and sets
						// full opacity.
						codedObject.layer = LayerMask.NameToLayer(codedObject.GetComponent<ProgrammableObject>().originalLayer);
						if(codedObject.GetComponentInChildren<BoxCollider2D>())
						{
						codedObject.GetComponentInChildren<BoxCollider2D>().enabled = true;
						}
                        codedObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
					if(!codedObject.GetComponent<ProgrammableObject>().nonWaypoint  && canSend == true)
					{
						canSend = false;
						wpHolder.GetComponent<WayPointSend>().SendWaypoint(updateforWayPoint);
                    }
                        
                    }
                    print("SHOW");
                }
            }
            else
            {
                //Hide Codeblock
                if (codedObject.name == "Loop" || codedObject.name == "Switch")
                {
                    if (!codedObject.GetComponent<AudioSource>().isPlaying)
                    {
                        //Play Invisible Audio Clip
                        codedObject.GetComponent<AudioSource>().clip = codedObject.GetComponent<ProgrammableObject>().invisible;
                        codedObject.GetComponent<AudioSource>().Play();
                    }
                }
                
                else
                {
                    if (codedObject.GetComponent<ProgrammableObject>())
                    {
						// Hiding moves the object to the "Invisible" layer and disables its child
						// collider.
						codedObject.layer = LayerMask.NameToLayer("Invisible");
						if(codedObject.GetComponentInChildren<BoxCollider2D>())
						{
						codedObject.GetComponentInChildren<BoxCollider2D>().enabled = false;

							if(codedObject.GetComponentInChildren<MyCollisions>())
							{
								// Removes this object's name from each partner's collision list
								// and then clears its own list, so no if-touching check sees a
								// contact that a disabled collider will never end; each partner is
								// found by its stored name, so one that no longer exists would
								// throw.
								foreach(string coll in codedObject.GetComponentInChildren<MyCollisions>().collidingObjects)
								{
									GameObject.Find(coll).GetComponentInChildren<MyCollisions>().collidingObjects.Remove(codedObject.name);
								}
							codedObject.GetComponentInChildren<MyCollisions>().collidingObjects.Clear();
							}
						}
                        // Fades the object to 20% alpha and starts its countdown.
                        codedObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .2f);
                        codedObject.GetComponent<ProgrammableObject>().myCountdown.SetActive(true);
                        codedObject.GetComponent<ProgrammableObject>().myCountdown.GetComponent<MyCountDown>().StartCountDown();
						
						
						if(!codedObject.GetComponent<ProgrammableObject>().nonWaypoint  && canSend == true)
						{
							canSend = false;
							wpHolder.GetComponent<WayPointSend>().SendWaypoint(updateforWayPoint);
						
						}

						// Only hidden programmable objects reach this wait, so a hide stalls the
						// GetGoing sequence for 5 seconds before the next action.
						yield return new WaitForSeconds(5);
						print("back from yield");
						
					}

                    print("HIDE");
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Prints the string argument when a target exists; the value is ignored.
    /// </summary>
    IEnumerator PrintIt(System.Object[] parms)
    {
        float value = (float)parms[0];
        string aString = (string)parms[1];
        if (codedObject != null)
        {
            print(aString);
            
        }

        yield return null;
    }
    IEnumerator Power(System.Object[] parms)
    {
        float value = (float)parms[0];
        string aString = (string)parms[1];
        if (codedObject != null)
        {
            string updateforWayPoint = "set_power";
            if (fromIfTouch == true)
            {
                updateforWayPoint = "touching_power";
            }
            // Objects without hasPower are skipped with no wait.
            if (codedObject.GetComponent<ProgrammableObject>().hasPower)
            {
                // Acts only when the request matches the current state: value 1 with powerState
                // true sets it false, and value 0 with powerState false sets it true; value 1 with
                // powerState false, for example, changes nothing.
                if ((value == 1 && codedObject.GetComponent<PowerScript>().powerState == true || value == 0f && codedObject.GetComponent<PowerScript>().powerState == false))
                {
                    if (value == 1)
                    {
                        codedObject.GetComponent<PowerScript>().usinGameLoop = usingGameLoop;
                        codedObject.GetComponent<PowerScript>().powerState = false;
                    }
                    else
                    {
                        codedObject.GetComponent<PowerScript>().usinGameLoop = usingGameLoop;
                        codedObject.GetComponent<PowerScript>().powerState = true;
                    }
                    print(updateforWayPoint + "a");
                    if (!codedObject.GetComponent<ProgrammableObject>().nonWaypoint && canSend == true)
                    {
                        print(updateforWayPoint + "b");
                        canSend = false;
                        wpHolder.GetComponent<WayPointSend>().SendWaypoint(updateforWayPoint);
                        // A mainLoop run also reports "game_loop" concurrently, but only alongside
                        // the one gated send.
                        if(usingGameLoop == true)
                        {
                            print("hgklll " + usingGameLoop);
                            wpHolder.GetComponent<WayPointSend>().SendConcurrentWaypoint("game_loop");
                        }
                    }
                    
                    // Waits for PowerScript.Power to finish and then 1.5 seconds more before the
                    // next action. It then clears usingGameLoop, which FixedUpdate sets again when
                    // the next mainLoop run starts.
                    yield return StartCoroutine(codedObject.GetComponent<PowerScript>().Power());
                    print("power done *******" + usingGameLoop);
                    yield return new WaitForSeconds(1.5f);
                    usingGameLoop = false;

                }
            }
        }
        yield return null;
    }



    /// <summary>
    /// Decides whether there is room to grow from currentScale to targetScale, given the free
    /// distance measured for the target; Switch objects never resize.
    /// </summary>
    bool CanGrowCheck(float distance, float currentScale, float targetScale)
    {
        if (codedObject.name == "Switch") {
            return false;
        }
        // Matches on the scale's text, so only scales that print exactly as "0.5", "1" or "2" get
        // checked, and anything else, such as 0.75, is allowed. For example, going from 1 to 2
        // with distance 12 is refused, while distance 20 is allowed. Shrinking is always allowed.
        switch(currentScale.ToString())
        {
            case("0.5"):
                if (targetScale == 1f && distance < 9f)
                {
                    return false;
                }
                if (targetScale == 2f && distance < 18f)
                {
                    return false;
                }
                return true;
            case ("1"):
                if (targetScale == 2f && distance < 18f)
                {
                    return false;
                }
                return true;
            case ("2"):
                return true;
        }
        return true;
    }

    IEnumerator ChangeSize(System.Object[] parms)
    {
        float value = (float)parms[0];
        string aString = (string)parms[1];

        if (codedObject != null)
        {
            codedObject.GetComponent<ProgrammableObject>().canGrow = true;
            // The distance comes from the target's hit field and is passed to CanGrowCheck.
            float topDistance = codedObject.GetComponent<ProgrammableObject>().hit.distance;
            if (codedObject.GetComponent<ProgrammableObject>().canGrow == true)
            {
                Vector3 codedObjectScale = codedObject.transform.localScale;
                // Compares magnitudes, so a flipped object (negative x) already at the requested
                // size is left alone.
                if (Mathf.Abs(codedObjectScale.x) != value)
                {
                    bool canGrow = CanGrowCheck(topDistance, Mathf.Abs(codedObjectScale.x), value);
                    if (canGrow == true)
                    {
                        // Keeps the facing sign, so scale (-1, 1) with value 2 becomes (-2, 2); an
                        // x scale of exactly 0 matches neither branch.
                        if (codedObjectScale.x > 0)
                        {
                            codedObject.transform.localScale = new Vector3(value, value, codedObject.transform.localScale.z);
                            if (!codedObject.GetComponent<ProgrammableObject>().nonWaypoint && canSend == true)
                            {
                                canSend = false;
                                wpHolder.GetComponent<WayPointSend>().SendWaypoint("set_size");
                            }

                        }
                        else if (codedObjectScale.x < 0)
                        {
                            codedObject.transform.localScale = new Vector3(value * -1, value, codedObject.transform.localScale.z);
                            if (!codedObject.GetComponent<ProgrammableObject>().nonWaypoint && canSend == true)
                            {
                                canSend = false;
                                wpHolder.GetComponent<WayPointSend>().SendWaypoint("set_size");
                            }

                        }
                    }
                    else
                    {
                        // With no room, the noRoom clip plays and the sequence is held for its
                        // length plus half a second.
                        codedObject.GetComponent<AudioSource>().PlayOneShot(codedObject.GetComponent<ProgrammableObject>().noRoom, 1.0f);
                        float audioLength = codedObject.GetComponent<ProgrammableObject>().noRoom.length;
                        yield return new WaitForSeconds(audioLength + .5f);
                    }


                }


            }
        }
        yield return null;
    }
    /// <summary>
    /// A plain timed wait, used by MoveY.
    /// </summary>
    IEnumerator StopMovementJump(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

    }

    /// <summary>
    /// Counts frames rather than seconds: each pass yields one frame, and the loop stops once i
    /// reaches the delayTime field, since waitTime is not read. With delayTime 30, runSpeed is
    /// zeroed about 30 frames after MoveX set it.
    /// </summary>
    IEnumerator StopMovement(float waitTime, float newSpeed)
    {
        bool canLoop = true;
        float now = Time.deltaTime;
        int i = 0;
        while (canLoop == true)
        {
            i++;
            // If the direction now differs from the one this call started with, another MoveX has
            // taken over, so this exits without zeroing that newer speed.
            if (codedObject.GetComponent<PlayerInput>().isMovingRight == true && newSpeed < 0)
            {
                break;
            }
            else if (codedObject.GetComponent<PlayerInput>().isMovingRight == false && newSpeed > 0)
            {
                break;
            }
            else
            {
                if (i >= delayTime)
                {
                    canLoop = false;
                    codedObject.GetComponent<PlayerInput>().runSpeed = 0;
                    break;
                }
            }
            yield return null;
        }
        yield return null;
    }

    IEnumerator MoveX(System.Object[] parms)
    {
        float speed = (float)parms[0];
        string aString = (string)parms[1];

        if (codedObject != null)
        {

            // The magnitude picks the stop delay: 5, 10 and 15 use speedDelay entries 0, 1 and 2,
            // and any other value (7.5 truncates to 7) waits 100 frames.
            int theSpeed = Mathf.Abs((int)speed);
            switch (theSpeed)
            {
                case (5):
                    delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[0];
                    break;
                case (10):
                    delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[1];
                    break;
                case (15):
                    delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[2];
                    break;
                default:
                    delayTime = 100f;
                    break;
            }



            // For example, speed -10 with speedForce 2 picks speedDelay[1], sets runSpeed to -20
            // and sets isMovingRight false.
            speed = speed * codedObject.GetComponent<ProgrammableObject>().speedForce;
                codedObject.GetComponent<PlayerInput>().runSpeed = speed;
                codedObject.GetComponent<PlayerInput>().noSlow = true;

            // Zero counts as leftward here: it sets isMovingRight false and can report
            // "change_x_minus", but it skips the stop wait below.
            if (speed > 0)
            {
                codedObject.GetComponent<PlayerInput>().isMovingRight = true;
                if(codedObject.GetComponent<ProgrammableObject>().nonWaypoint == false && canSend == true)
                {
                    canSend = false;
                    wpHolder.GetComponent<WayPointSend>().SendWaypoint("change_x_plus");
                }
            }
            else
            {
                codedObject.GetComponent<PlayerInput>().isMovingRight = false;
                if(codedObject.GetComponent<ProgrammableObject>().nonWaypoint == false && canSend == true)
                {
                    canSend = false;
                    wpHolder.GetComponent<WayPointSend>().SendWaypoint("change_x_minus");
                }
            }
            // The run waits until StopMovement ends, so consecutive MoveX actions take effect one
            // after another.
            if (speed != 0)
            {
                    yield return StartCoroutine(StopMovement(delayTime, speed));
            }
            yield return null;

        }
    }

    IEnumerator waitForLand()
    {
        yield return new WaitForSeconds(.5f);
    }

    IEnumerator MoveY(System.Object[] parms)
    {
        float speed = (float)parms[0];
        string aString = (string)parms[1];

        // Pushes the speed away from zero by jumpForce: 3 becomes 3 + jumpForce, -3 becomes -3 -
        // jumpForce, and 0 stays 0 and does nothing.
        int jumpForce = codedObject.GetComponent<ProgrammableObject>().jumpForce;

        if (speed > 0)
        {
            speed = speed + jumpForce;
        }
        else if (speed < 0)
        {
            speed = speed - jumpForce;
        }

        print("I am moving Y with key");
        if (codedObject != null && speed != 0)
        {
            // Vertical movers that are not jumpers get jumpHeight for half a second, after which
            // it is set back to zero.
            if (codedObject.GetComponent<PlayerInput>().canMoveVertically == true && codedObject.GetComponent<PlayerInput>().isJumper == false)
            {


                codedObject.GetComponent<PlayerInput>().jumpHeight = speed;
                yield return StartCoroutine(StopMovementJump(.5f));
                codedObject.GetComponent<PlayerInput>().jumpHeight = 0;
                yield return null;
            }
            else if (codedObject.GetComponent<PlayerInput>().canMoveVertically == true && codedObject.GetComponent<PlayerInput>().isJumper == true)
            {
                bool inAir;
                // Jumpers jump only from the ground; touchingGround is cleared here, and the loop
                // below waits until it becomes true again.
                if (codedObject.GetComponent<ProgrammableObject>().touchingGround == true)
                {
                    codedObject.GetComponent<ProgrammableObject>().touchingGround = false;
                    codedObject.GetComponent<PlayerInput>().jumpHeight = codedObject.GetComponent<PlayerInput>().jumpHeight + speed;
                    codedObject.GetComponent<PlayerInput>().canJump = true;

                    inAir = true;
                    yield return StartCoroutine(waitForLand());

                    // Only the jump path checks online and a found WaypointHolder before
                    // reporting.
                    if (wpHolder && online == true)
                    {
                        if (!codedObject.GetComponent<ProgrammableObject>().nonWaypoint && canSend == true)
                        {
                            canSend = false;
                            wpHolder.GetComponent<WayPointSend>().SendWaypoint("change_y_plus");
                        }
                    }
                }

                // Waits frame by frame for landing so the next action runs after touchdown. This
                // also runs when the jump was skipped because the target was airborne, and if
                // touchingGround never becomes true the sequence stays here.
                while(codedObject.GetComponent<ProgrammableObject>().touchingGround == false)
                {
                    yield return null;
                }
                codedObject.GetComponent<PlayerInput>().jumpHeight = 0;
                yield return null;
                }
        }
    }
    /// <summary>
    /// Sets a uniform scale with z at 0 and no facing sign, unlike ChangeSize.
    /// </summary>
    IEnumerator Resize(System.Object[] parms)
	{
        float scale = (float)parms[0];
        string aString = (string)parms[1];
        if (codedObject != null)
		{	
			codedObject.transform.localScale = new Vector3(scale, scale, 0);
		}
		yield return null;

		}	

    /// <summary>
    /// parms[2] is the IfTouching block itself. Its ifTouch name is looked up in the target's child
    /// MyCollisions list, and on a match that block's own GetGoing runs with fromIfTouch set while
    /// this sequence waits for it.
    /// </summary>
    IEnumerator IfTouching(System.Object[] parms)
    {
        float scale = (float)parms[0];
        string aString = (string)parms[1];
        GameObject theBlock = (GameObject)parms[2];
        if (theBlock.GetComponent<CodeBlockDrag>().ifTouch != string.Empty) {
            print("coll ob" + codedObject.GetComponentInChildren<MyCollisions>().collidingObjects);
            if (codedObject.GetComponentInChildren<MyCollisions>().collidingObjects.Contains(theBlock.GetComponent<CodeBlockDrag>().ifTouch))
            {
                print("touched it");
                yield return StartCoroutine(theBlock.GetComponent<CodeBlockDrag>().GetGoing(true));
            }
        }

        yield return null;
    }

    /// <summary>
    /// Runs the repeat block at repeatCounter with the value truncated to an int count, waits for
    /// its sequence, and then advances the counter so the next Repeats action gets the next block;
    /// when the index is out of range it does nothing.
    /// </summary>
    IEnumerator Repeats(System.Object[] parms)
    {
        float value = (float)parms[0];
        string aString = (string)parms[1];
        if (repeatsList.Count > 0 && repeatCounter < repeatsList.Count)
        {
            int repeatValue = (int)value;
            GameObject tempRepeatBlock = repeatsList[repeatCounter];
            yield return StartCoroutine(tempRepeatBlock.GetComponent<CodeBlockRepeat>().StartSequence((int)value));
            repeatCounter++;

        }
        yield return null;

    }

    /// <summary>
    /// Index into repeatsList shared by GetGoing and Repeats; it is reset to 0 when a run ends.
    /// </summary>
    int repeatCounter = 0;
    IEnumerator GetGoing(bool ifTouch)
    {
        fromIfTouch = ifTouch;
        int i = 0;
        // Count is read on every pass, so changes to the actions list during a run take effect
        // mid-run.
        while (i < GetComponent<CodeBlockCodeHolder>().actions.Count)
        {
            string actionCall = GetComponent<CodeBlockCodeHolder>().actions[i].action;
            float aFloat = GetComponent<CodeBlockCodeHolder>().actions[i].value;
            string aString = GetComponent<CodeBlockCodeHolder>().actions[i].aString;
            GameObject aBlock = GetComponent<CodeBlockCodeHolder>().actions[i].thisBlock;
            // actionCall must name one of this class's coroutines that take an object[];
            // StartCoroutine by name then passes paras as its single argument.
            object[] paras = new System.Object[] { aFloat, aString, aBlock };


            
            // Indexes repeatsList without a bounds check, so there must be at least as many repeat
            // blocks as Repeats actions. Empty repeat blocks are skipped but still advance the
            // counter, which keeps later Repeats actions paired with their own blocks.
            if (actionCall == "Repeats")
            {
                GameObject checkRepeatBlock = repeatsList[repeatCounter];
                if(checkRepeatBlock.GetComponent<CodeBlockRepeat>().myActionChildren.Count > 0)
                {
                    yield return StartCoroutine(actionCall, paras);
                }
                else
                {
                    repeatCounter++;
                }
                

            }
            else if(actionCall == "IfTouching")
            {
                // An IfTouching block with no children is skipped.
                if(GetComponent<CodeBlockCodeHolder>().actions[i].thisBlock.GetComponent<CodeBlockDrag>().myActionChildren.Count > 0)
                {
                    yield return StartCoroutine(actionCall, paras);
                }
            }
            else
            {
                yield return StartCoroutine(actionCall, paras);
            }
            
            i++;
        }
        // Setting readyToFire back lets FixedUpdate start the next run.
        repeatCounter = 0;
        readyToFire = true;
        yield return null;

    }

    /// <summary>
    /// Runs in the physics step, and each trigger starts GetGoing only when readyToFire is set, so
    /// one block never overlaps its runs.
    /// </summary>
    void FixedUpdate()
    {
        if (iCanRun == true)
        {
            if (codedObject != null && GetComponent<DragAndSnap>() != null)
            {
                // A mainLoop block restarts as soon as its previous run ends, which gives a
                // continuous loop.
                if (GetComponent<DragAndSnap>().blockType == "mainLoop")
                {
                    if (readyToFire)
                    {

                        readyToFire = false;
                        usingGameLoop = true;
                        print("GET GOING " + usingGameLoop);
                        StartCoroutine(GetGoing(false));
                    }
                }
                else
                {
                    // Blocks that are not main loops clear usingGameLoop on every step.
                    usingGameLoop = false;
                }

                // GetKey stays true while the key is held, so holding it reruns the sequence back
                // to back; each start sends "key_pressed" when online, outside the canSend gate.
                if (GetComponent<DragAndSnap>().blockType == "keyPress" && Input.GetKey(setKey) && readyToFire)
                {
                    readyToFire = false;
                    StartCoroutine(GetGoing(false));
                    if (!codedObject.GetComponent<ProgrammableObject>().nonWaypoint)
                    {
                        if (wpHolder && online == true)
                        {
                            wpHolder.GetComponent<WayPointSend>().SendWaypoint("key_pressed");
                        }
                    }
                }

                // Polls the collision list on the target's myBody and starts a run with
                // fromIfTouch true whenever that list holds ifTouch.
                if (GetComponent<DragAndSnap>().blockType == "ifTouching" && ifTouch != string.Empty && codedObject.GetComponent<ProgrammableObject>().myBody.GetComponent<MyCollisions>().collidingObjects.Contains(ifTouch) && readyToFire)
                {
                    readyToFire = false;
                    StartCoroutine(GetGoing(true));
                }
            }
        }
    }

}
