/*
 * Drives a powered object in one of two modes chosen by objectType. A "switch" swaps its sprite
 * and icons and powers its linked doors, platforms and laser doors on or off. A "movable" toggles
 * PlayerInput movement and gravity. Start caches the movement flags and, unless GameManager is
 * loading a level, runs Power once. Power reads powerState on every run, so powerState must be set
 * before Power is started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class PowerScript : MonoBehaviour {

	public bool powerState;
	public bool doubleSwitch;
	public bool timedSwitch;
	public Sprite[] objectSprite;
	SkeletonAnimation skeletonAnimation;
	public string objectType;
	bool moveVertical;
	bool moveHorizontal;
	/// <summary>
	/// Targets that react to this object's power state; null entries are skipped, and each target
	/// is handled according to its tag.
	/// </summary>
	public List<GameObject> mySwitchObjects = new List<GameObject>();
	public List<Vector3> myDoorPosition = new List<Vector3>();
	GameObject gManager;
	public bool usinGameLoop;
	public bool justStarted = true;

	void Start () {
		// The original movement flags are cached here so MovableObject can restore them after a
		// power-off has cleared them on PlayerInput.
		if (GetComponent<PlayerInput>()){
			moveVertical = GetComponent<PlayerInput>().canMoveVertically;
			moveHorizontal = GetComponent<PlayerInput>().canMoveHorizontally;
		}

		skeletonAnimation = GetComponent<SkeletonAnimation>();
		gManager = GameObject.Find("GameManager");
		// While a level is being loaded, the initial Power run is skipped.
		if (!gManager.GetComponent<GameManager>().shouldLoadLevel) {
			StartCoroutine(Power());
		}

	}

	void OnDestroy () {
		
	}
	
	public IEnumerator Power () {

		// Only the first run waits one second and then registers this object as the linked switch
		// of each LaserDoor target. justStarted is cleared before the wait, so a second run
		// started in the meantime skips this block.
		if (justStarted) {
			justStarted = false;
			yield return new WaitForSeconds(1f);

			foreach (GameObject mySwitchObject in mySwitchObjects) {
				if (mySwitchObject){
					switch(mySwitchObject.tag){
					case "LaserDoor":
						mySwitchObject.GetComponent<LaserDoor>().myLinkedSwitch = gameObject;
						break;
					}
				}
			}
		}

		// Any objectType other than "switch" or "movable" does nothing.
		switch(objectType){

		case "switch":
			yield return StartCoroutine(PowerSwitch());
			break;

		case "movable":
			yield return StartCoroutine(MovableObject());
			break;
		}
		yield return null;
	}

	IEnumerator PowerSwitch () {
		if (powerState) {
			GetComponent<SpriteRenderer>().sprite = objectSprite[1];
			GetComponent<ProgrammableObject>().currentSpriteIndex = 1;
			if (GetComponent<ProgrammableObject>().myObjectIcons.Count > 0){
				foreach (GameObject objectIcon in GetComponent<ProgrammableObject>().myObjectIcons){
					objectIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[1];
				}
			}
			// Targets are handled in list order, and each MetalDoor or HiddenPlatform coroutine
			// finishes before the next target starts.
			foreach (GameObject mySwitchObject in mySwitchObjects) {
				if (mySwitchObject){
					switch(mySwitchObject.tag){
					case "MetalDoor":
						yield return StartCoroutine(mySwitchObject.GetComponent<MetalDoor>().PowerOn(1.0f));
						break;
					case "HiddenPlatform":
						yield return StartCoroutine(mySwitchObject.GetComponent<HiddenPlatform>().PowerOn());
						break;
					case "LaserDoor":
						mySwitchObject.GetComponent<LaserDoor>().LaserDoorOn ();
						break;
					}
				}
			}
		} else {
			GetComponent<SpriteRenderer>().sprite = objectSprite[0];
			GetComponent<ProgrammableObject>().currentSpriteIndex = 0;
			if (GetComponent<ProgrammableObject>().myObjectIcons.Count > 0){
				foreach (GameObject objectIcon in GetComponent<ProgrammableObject>().myObjectIcons){
					objectIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[0];
				}
			}
			foreach (GameObject mySwitchObject in mySwitchObjects) {
				if (mySwitchObject){
					switch(mySwitchObject.tag){
					case "MetalDoor":
						yield return StartCoroutine(mySwitchObject.GetComponent<MetalDoor>().PowerOff(1.0f));
						break;
					case "HiddenPlatform":
						yield return StartCoroutine(mySwitchObject.GetComponent<HiddenPlatform>().PowerOff());
						break;
					// The laser goes off for 0.1 seconds. Outside the game loop it is then
					// switched back on and powerState becomes true, so the switch only pulses.
					case "LaserDoor":
						mySwitchObject.GetComponent<LaserDoor>().LaserDoorOff ();
						yield return new WaitForSeconds(0.1f);
						if (!usinGameLoop){
						powerState = true;
						mySwitchObject.GetComponent<LaserDoor>().LaserDoorOn ();
						}
						break;
					}
				}
			}
		}
		yield return null;
	}


	IEnumerator MovableObject () {
		if (powerState) {
			GetComponent<PlayerInput>().isJumper = false;
			GetComponent<PlayerInput>().canMoveHorizontally = moveHorizontal;
			GetComponent<PlayerInput>().canMoveVertically = moveVertical;
			GetComponent<PlayerInput>().gravity = 0f;

		} else {
			GetComponent<PlayerInput>().isJumper = true;
			GetComponent<PlayerInput>().canMoveHorizontally = false;
			GetComponent<PlayerInput>().canMoveVertically = false;
			// Gravity of 20 lets the unpowered object fall like a jumper.
			GetComponent<PlayerInput>().gravity = 20f;
			// Horizontal takes precedence, so an object that moves both ways gets the left-right
			// animation.
			if (moveHorizontal){
				skeletonAnimation.AnimationName = "power-off-left-right";
			}else if (moveVertical){
				print("pow off vert");
				skeletonAnimation.AnimationName = "power-off-up-down";
			}
		}
		yield return null;
	}

}
