/*
 * Runs a block program against codedObject. The child blocks are flattened into the holder's list
 * of actions, and StartSequence replays that list a set number of times. GetGoing starts each
 * action by name as one of this class's coroutines and waits for it, so the commands run one after
 * another. Nested repeat blocks sit in repeatsList in child order, and repeatCounter hands them
 * out one at a time to each "Repeats" action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CodeBlockRepeat : MonoBehaviour {

	public GameObject		codedObject;
	/// <summary>
	/// The Nth "Repeats" action that runs uses repeatsList[repeatCounter], so this list's order has
	/// to match the order of the actions.
	/// </summary>
	public List<GameObject> repeatsList = new List<GameObject>();
	public List<GameObject> myActionChildren = new List<GameObject>();
	/// <summary>
	/// This is a number of frames, not seconds: MoveX sets it and StopMovement counts against it.
	/// </summary>
	public float			delayTime;

	private int 			repeatsCount;
	private int			 	repeatCounter;
	private string			areaTouching = string.Empty;
	private bool			readyToFire = true;

	/// <summary>
	/// Refills the actions from myActionChildren. Children tagged Action or MainControl add their
	/// ChangeXBlock action, value and string. Any child whose DragAndSnap blockType is "repeat" is
	/// added to repeatsList, whatever its tag, so every child needs a DragAndSnap.
	/// </summary>
	public void AddAllCodeBlocks()
	{
		CodeBlockCodeHolder myCode = GetComponent<CodeBlockCodeHolder>();
		if (myCode.actions != null)
		{
			myCode.actions.Clear();
			repeatsList.Clear();
		}

		foreach(GameObject actionsListed in myActionChildren)
		{
			if (actionsListed.gameObject.tag == "MainControl" || actionsListed.gameObject.tag == "Action")
			{
				ActionBlock newBlock = new ActionBlock();
				newBlock.action = actionsListed.GetComponent<ChangeXBlock>().action;
				newBlock.value = actionsListed.GetComponent<ChangeXBlock>().value;
				newBlock.aString = actionsListed.GetComponent<ChangeXBlock>().aString;
				myCode.actions.Add(newBlock);
			}


			if (actionsListed.gameObject.GetComponent<DragAndSnap>().blockType == "repeat")
			{
				repeatsList.Add(actionsListed.gameObject);
			}
		}
	}

	/// <summary>
	/// Does the same clear and refill as AddAllCodeBlocks.
	/// </summary>
	public void RemoveCodeBlocks()
	{
		CodeBlockCodeHolder myCode = GetComponent<CodeBlockCodeHolder>();
		if (myCode.actions != null)
		{
			myCode.actions.Clear();
			repeatsList.Clear();
		}

		foreach(GameObject actionsListed in myActionChildren)
		{
			if (actionsListed.gameObject.tag == "MainControl" || actionsListed.gameObject.tag == "Action")
			{
				ActionBlock newBlock = new ActionBlock();
				newBlock.action = actionsListed.GetComponent<ChangeXBlock>().action;
				newBlock.value = actionsListed.GetComponent<ChangeXBlock>().value;
				newBlock.aString = actionsListed.GetComponent<ChangeXBlock>().aString;
				myCode.actions.Add(newBlock);
			}


			if (actionsListed.gameObject.GetComponent<DragAndSnap>().blockType == "repeat")
			{
				repeatsList.Add(actionsListed.gameObject);
			}
		}
	}

	private void OnMouseUp()
	{
		if (areaTouching == "LoopCodeArea")
		{
			print ("drop code");
		}
	}

	/// <summary>
	/// Value 1 shows codedObject and any other value hides it. For an object named "Loop", both
	/// cases only play its invisible clip, and only when no audio is playing.
	/// </summary>
	IEnumerator ShowHide(object[] parms)
	{
		float value = (float)parms[0];
		string aString = (string)parms[1];

		if (codedObject != null)
		{
			if (value == 1)
			{
				if (codedObject.name == "Loop")
				{
					if (!codedObject.GetComponent<AudioSource>().isPlaying)
					{
						codedObject.GetComponent<AudioSource>().clip = codedObject.GetComponent<ProgrammableObject>().invisible;
						codedObject.GetComponent<AudioSource>().Play();
					}
				}
				else
				{
					if (codedObject.GetComponent<ProgrammableObject>())
					{	
						// Showing restores the layer named in originalLayer, turns the first child
						// BoxCollider2D back on and sets full opacity.
						codedObject.layer = LayerMask.NameToLayer(codedObject.GetComponent<ProgrammableObject>().originalLayer);
						if (codedObject.GetComponentInChildren<BoxCollider2D>())
						{
							codedObject.GetComponentInChildren<BoxCollider2D>().enabled = true;
						}
						codedObject.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1.0f);

					}
					print ("SHOW");
				}
			}
			else
			{
				if (codedObject.name == "Loop")
				{
					if (!codedObject.GetComponent<AudioSource>().isPlaying)
					{
						codedObject.GetComponent<AudioSource>().clip = codedObject.GetComponent<ProgrammableObject>().invisible;
						codedObject.GetComponent<AudioSource>().Play();
					}
				}
				else
				{
					if (codedObject.GetComponent<ProgrammableObject>())
					{
						codedObject.layer = LayerMask.NameToLayer("Invisible");

						if (codedObject.GetComponentInChildren<BoxCollider2D>())
						{
							codedObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
						}
						// Hiding waits for the countdown's CountOver before this command finishes,
						// so the next action starts only after that.
						codedObject.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.2f);
						codedObject.GetComponent<ProgrammableObject>().myCountdown.SetActive(true);
						yield return StartCoroutine(codedObject.GetComponent<ProgrammableObject>().myCountdown.GetComponent<MyCountDown>().CountOver());
						print ("back from yield");
					}
					print ("HIDE");
				}
			}
		}
		yield return null;
	}



	/// <summary>
	/// Changes power only for value 1 with powerState true (which sets it false) or value 0 with
	/// powerState false (which sets it true); after either change Power() runs and is awaited. The
	/// 1.5 second wait afterwards happens in every case.
	/// </summary>
	IEnumerator Power(object[] parms)
	{
		float value = (float)parms[0];
		string aString = (string)parms[1];

		if (codedObject != null && codedObject.GetComponent<ProgrammableObject>().hasPower)
		{
			if ((value == 1 && codedObject.GetComponent<PowerScript>().powerState == true) || (value == 0 && codedObject.GetComponent<PowerScript>().powerState == false))
			{
				if (value == 1)
					codedObject.GetComponent<PowerScript>().powerState = false;
				else
					codedObject.GetComponent<PowerScript>().powerState = true;

				yield return StartCoroutine(codedObject.GetComponent<PowerScript>().Power());
			}
		}

		yield return new WaitForSeconds(1.5f);

		yield return null;
	}

	IEnumerator PrintIt(object[] parms)
	{
		float value = (float)parms[0];
		string aString = (string)parms[1];

		if (codedObject != null)
		{
			print (aString);
		}

		yield return null;
	}

	IEnumerator StopMovementJump(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
	}

	/// <summary>
	/// Each frame adds one to i. If isMovingRight no longer matches the sign of newSpeed, it ends
	/// early and leaves runSpeed alone. Otherwise runSpeed becomes 0 once i reaches delayTime.
	/// </summary>
	IEnumerator StopMovement(float waitTime, float newSpeed)
	{
		bool canLoop = true;
		float now = Time.deltaTime;
		int i = 0;
		while(canLoop)
		{
			
			i++;

			if (codedObject.GetComponent<PlayerInput>().isMovingRight && newSpeed < 0)
			{
				break;
			}

			if (!codedObject.GetComponent<PlayerInput>().isMovingRight && newSpeed > 0)
			{
				break;
			}

			if (i >= delayTime)
			{
				canLoop = false;
				codedObject.GetComponent<PlayerInput>().runSpeed = 0;
				print("in a stop");
				break;
			}

			yield return null;
		}
			

		yield return null;
	}

	IEnumerator MoveX(object[] parms)
	{
		float speed = (float)parms[0];
		string aString = (string)parms[1];

		if (codedObject != null)
		{
			// Only magnitudes 5, 10 and 15, after truncating to int, pick a speedDelay entry. For
			// example, -10 uses speedDelay[1], while 7.9 becomes 7 and falls back to 100 frames.
			int theSpeed = Mathf.Abs((int)speed);

			switch(theSpeed)
			{
			case 5:
				delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[0];
				break;
				case 10:
				delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[1];
				break;
				case 15:
				delayTime = codedObject.GetComponent<ProgrammableObject>().speedDelay[2];
				break;
			default:
				delayTime = 100;
				break;
			}

			// The sign of runSpeed sets the direction flag that StopMovement checks; a speed of 0
			// sets it to false and starts no stop loop.
			speed *= codedObject.GetComponent<ProgrammableObject>().speedForce;
			codedObject.GetComponent<PlayerInput>().runSpeed = speed;
			codedObject.GetComponent<PlayerInput>().noSlow = true;
			if (speed > 0)
				codedObject.GetComponent<PlayerInput>().isMovingRight = true;
			else
				codedObject.GetComponent<PlayerInput>().isMovingRight = false;

			if (speed != 0) 
			{
				yield return StartCoroutine (StopMovement (delayTime, speed));
			}

			yield return null;
		}
	}

	IEnumerator waitForLand()
	{
		yield return new WaitForSeconds(.5f);
	}

	IEnumerator MoveY(object[] parms)
	{
		float speed = (float)parms[0];
		string aString = (string)parms[1];




		print ("I am moving Y with key");
		if (codedObject != null && speed != 0)
		{
				// A vertical mover that is not a jumper gets jumpHeight = speed for half a second,
				// then 0.
				if (codedObject.GetComponent<PlayerInput>().canMoveVertically && !codedObject.GetComponent<PlayerInput>().isJumper)
				{
				codedObject.GetComponent<PlayerInput>().jumpHeight = speed;
					yield return StartCoroutine(StopMovementJump(.5f));
				print("END STOP MOVE");
				codedObject.GetComponent<PlayerInput>().jumpHeight = 0;
					yield return null;
				}
				else if (codedObject.GetComponent<PlayerInput>().canMoveVertically && codedObject.GetComponent<PlayerInput>().isJumper)
				{


				// A jumper launches only when touchingGround is true. The flag is cleared and
				// speed is added to jumpHeight; after 0.5 s, the loop below waits frame by frame
				// for the flag to come back before zeroing jumpHeight.
				if (codedObject.GetComponent<ProgrammableObject>().touchingGround)
				{
					codedObject.GetComponent<ProgrammableObject>().touchingGround = false;
					print ("moving speed "+speed);
					codedObject.GetComponent<PlayerInput>().jumpHeight += speed;
					codedObject.GetComponent<PlayerInput>().canJump = true;
					bool inAir = true;
					yield return StartCoroutine(waitForLand());
				}
					while (!(codedObject.GetComponent<ProgrammableObject>().touchingGround))
					{
						print ("waiting...");
						yield return null;
					}
					codedObject.GetComponent<PlayerInput>().jumpHeight = 0;
				print ("done waiting...");
					yield return null;

					
				}
			
		}
	}

	IEnumerator ChangeSize(object[] parms)
	{
		float value = (float)parms[0];
		string aString = (string)parms[1];

		if (codedObject != null)
		{
			Vector3 setScale = codedObject.transform.localScale;
			print ("pre scale "+codedObject.transform.localScale);
				// Applies value to x and y and keeps the sign of x: scale (-2, 2, 1) with value 3
				// becomes (-3, 3, 1). Nothing changes when |x| already equals value or when x is
				// 0.
				if (Mathf.Abs(setScale.x) != value)
				{
					if (setScale.x > 0)
					{
						codedObject.transform.localScale = new Vector3(value, value, codedObject.transform.localScale.z);
					}
					else if (setScale.x < 0)
					{
						codedObject.transform.localScale = new Vector3(value*-1, value, codedObject.transform.localScale.z);
					}
				}
				

		}


		yield return null;
	}

	/// <summary>
	/// Runs the nested block at repeatCounter for (int)value passes (2.9 gives 2), then moves the
	/// counter on. Once the counter is past the end of repeatsList, nothing runs.
	/// </summary>
	IEnumerator Repeats(object[] parms)
	{
		float value = (float)parms[0];
		string aString = (string)parms[1];

		foreach(GameObject repeatListed in repeatsList)
		{
		}
			

				if (repeatCounter < repeatsList.Count)
				{
					int repeatValue = (int)value;
					GameObject tempRepeatBlock = repeatsList[repeatCounter];
					yield return StartCoroutine(tempRepeatBlock.GetComponent<CodeBlockRepeat>().StartSequence(repeatValue));
					repeatCounter++;
				}
			
				
			
		


		yield return null;
	}

	/// <summary>
	/// Makes one pass over the holder's actions in order. Each action's value and string go into an
	/// object array, and the action is started and awaited before the next one begins.
	/// </summary>
	IEnumerator GetGoing()
	{

			for (int i = 0; i < GetComponent<CodeBlockCodeHolder>().actions.Count; i++)
			{

				string actionCall = GetComponent<CodeBlockCodeHolder>().actions[i].action;
				float aFloat = GetComponent<CodeBlockCodeHolder>().actions[i].value;
				string aString = GetComponent<CodeBlockCodeHolder>().actions[i].aString;

				object[] paras = new object[]{
					aFloat, aString
				};

			if (actionCall == "Repeats")
			{
				// A "Repeats" whose nested block has no children is skipped. The counter still
				// moves on, so later Repeats stay matched to repeatsList.
				GameObject checkRepeatBlock = repeatsList[repeatCounter];

				if (checkRepeatBlock.GetComponent<CodeBlockRepeat>().myActionChildren.Count > 0)
					yield return StartCoroutine(actionCall, paras);
				else
					repeatCounter++;
			}
			else
			{
				yield return StartCoroutine(actionCall, paras);
			}

			}
	
		// Resetting here makes each pass start again from the first nested block.
		repeatCounter = 0;


		yield return null;
	}
	
	/// <summary>
	/// Resets this block's repeat counter and runs GetGoing repeats times in a row; a value of 0 or
	/// less runs nothing.
	/// </summary>
	public IEnumerator StartSequence(int repeats)
	{
		repeatCounter = 0;

		for (int i =0; i < repeats; i++)
		{
			yield return StartCoroutine(GetGoing());
		}


		yield return null;
	}
	
	// Update is called once per frame
	void Update () 
	{


	}

	void Start()
	{
	}

}
