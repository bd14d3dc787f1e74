/*
 * Runs a teleporter that beams up the Loop and Switch characters once activated, then ends the
 * level after both are through. OnTriggerEnter2D freezes the entering player and invokes a beam-up
 * routine one second later. That routine either hands control to the other character or sets
 * fadeOut, which Update turns into the FadeOutBeam coroutine. Editor, play and drag mode events
 * switch physics and dragging on the parent object and gate canTeleport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeleportCode : MonoBehaviour {

	/// <summary>
	/// Set by Activate and ExitDragMode, cleared in drag and editor mode, and checked before any
	/// player is handled in OnTriggerEnter2D.
	/// </summary>
	bool canTeleport;

	public float minimum = 1.0F;
	public float maximum = 0.0F;
	float startTime;

	/// <summary>
	/// Set by the beam-up routines once both characters are through, and consumed by Update to
	/// start the level-end coroutine once.
	/// </summary>
	private bool fadeOut;

	GameObject manager;
	GameObject active;

	public GameObject CollectAllViolumTrigger;
	public AudioClip beamMeUp;
	public AudioClip allViolum;

	/// <summary>
	/// True once that character has entered, or when no such character exists in the scene, so a
	/// level with one character can still finish.
	/// </summary>
	public bool loopThrough; 
	public bool switchThrough;
	public GameObject loopChar, switchChar;

	GameObject gManager;

	public float duration = 5.0f;
	/// <summary>
	/// After FadeOutBeam assigns it, this refers to the same list object as
	/// LevelObjects.levelObjects, not a copy.
	/// </summary>
	public List<GameObject> levelObjectsToDestroy = new List<GameObject>();

	GameObject progressHolder;
	GameObject wayPointTracker;
	// Use this for initialization
	void Start () {
		// Objects are found by name. manager and gManager are later used without null checks, so
		// they must exist in the scene.
		manager = GameObject.Find ("SceneManagment");
		gManager = GameObject.Find("GameManager");
		progressHolder = GameObject.Find ("LevelProgressHolder");
		wayPointTracker = GameObject.Find ("WaypointHolder");
	}

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable leaves no handler attached to the static
		// events after this object is disabled.
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;
		DragBtn.enterDragMode += EnterDragMode;
		DragBtn.exitDragMode += ExitDragMode;
	}

	void OnDisable()
	{
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
		DragBtn.enterDragMode -= EnterDragMode;
		DragBtn.exitDragMode -= ExitDragMode;
	}

	public void EnterDragMode()
	{
		// The Rigidbody and ObjectDraggable are taken from this object or its parents. Making the
		// body kinematic stops physics from moving the teleporter while it is dragged.
		GetComponentInParent<Rigidbody>().isKinematic = true;
		GetComponentInParent<ObjectDraggable>().enabled = true;
		GetComponentInParent<ObjectDraggable> ().touchedRecycle = false;
		canTeleport = false;
	}

	public void ExitDragMode()
	{
		GetComponentInParent<Rigidbody>().isKinematic = false;
		GetComponentInParent<ObjectDraggable>().enabled = false;
		canTeleport = true;
	}

	/// <summary>
	/// canTeleport is not set here, so the teleporter stays inert in play mode until Activate runs.
	/// </summary>
	public void EnterPlayMode()
	{
		GetComponentInParent<Rigidbody>().useGravity = true;
		GetComponentInParent<Rigidbody>().isKinematic = false;

		GetComponentInParent<ObjectDraggable>().enabled = false;

	}

	public void EnterEditorMode()
	{
		GetComponentInParent<Rigidbody>().useGravity = false;
		GetComponentInParent<Rigidbody>().isKinematic = true;

		GetComponentInParent<ObjectDraggable>().enabled = true;
		canTeleport = false;

		// Resets the parent's animation to the off state and re-arms the collect-all trigger so
		// the level can be replayed.
		transform.parent.GetComponent<Animator> ().SetTrigger ("TeleporterOff");
		CollectAllViolumTrigger.SetActive (true);
	}

	IEnumerator FadeOutBeam()
	{
		// The scene name is read before the four-second wait, so the branch below uses the scene
		// the beam-up started in.
		string thisScene = Application.loadedLevelName;

		yield return new WaitForSeconds (4.0f);

		// When playtesting in LevelBuilder, only the parent's audio clip is swapped, and no scene
		// change or saving happens.
		if (thisScene == "LevelBuilder" && !manager.GetComponent<SceneManagement>().editorModeActive) {
			transform.parent.GetComponent<AudioSource> ().clip = allViolum;
		} else {

			if (manager.GetComponent<SceneManagement> ().isUserMadeLevel) {
				// For user-made levels, every listed object except this teleporter's parent is
				// destroyed, the MainMenu scene is loaded, and the parent is destroyed last.
				int n =  manager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects> ().levelObjects.Count;
				manager.GetComponent<SceneManagement>().changeOfScene = true;
				levelObjectsToDestroy = manager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;
				print("in if" + levelObjectsToDestroy.Count);
				// The count is read once before the loop, and i runs from 0 to count - 1.
				for (int count = levelObjectsToDestroy.Count, i = 0; i < count; i++) {
					print ("del " + i);
					if (levelObjectsToDestroy [i] != transform.parent.gameObject) {
						Destroy(levelObjectsToDestroy [i]);
					}
				} 

				manager.GetComponent<SceneManagement>().changeOfScene = true;
				gManager.GetComponent<GameManager> ().shouldLoadLevel = false;
				SceneManager.LoadScene ("MainMenu");
				Destroy (transform.parent.gameObject);



			}
			else
			{
				// Progress and waypoints are uploaded only when a progress holder exists and the
				// player has an online account. Both uploads finish before the local saves.
				if(progressHolder && gManager.GetComponent<GameManager> ().onlineAccount)
				{
					progressHolder.GetComponent<LevelProgressTracker> ().highestPercent = 100;
					yield return StartCoroutine (progressHolder.GetComponent<LevelProgressTracker> ().UploadProgress ());

					yield return StartCoroutine (wayPointTracker.GetComponent<WayPointSend> ().UploadData ());
				}

				gManager.GetComponent<GameManager> ().saveFolder = "CompletedLevels";

				yield return StartCoroutine (manager.GetComponent<SceneManagement> ().collectViolumSaveHandler.GetComponent<ViolumSave> ().SaveAll ());

				// Surplus violum goes into the purse, for example 12 collected with 10 needed adds
				// 2.
				int savedViolum = manager.GetComponent<SceneManagement> ().violumCollected - manager.GetComponent<SceneManagement> ().violumNeeded;
				gManager.GetComponent<GameManager> ().violumPurse += savedViolum;

				yield return StartCoroutine (gManager.GetComponent<GameManager> ().SaveViolumPurse ());

				// Only the first completion of a level is recorded. unlockedLevel becomes the
				// completed count plus one, so 3 completed levels unlock level 4.
				if (!gManager.GetComponent<GameManager> ().completedLevels.Contains (gManager.GetComponent<GameManager> ().levelToStart)) {
					gManager.GetComponent<GameManager> ().completedLevels.Add (gManager.GetComponent<GameManager> ().levelToStart);

					gManager.GetComponent<GameManager> ().unlockedLevel = gManager.GetComponent<GameManager> ().completedLevels.Count + 1;
				}

				yield return StartCoroutine (gManager.GetComponent<GameManager> ().SaveCompletedLevels ());

			}
			// Runs after either the user-level branch or the story-level branch.
			manager.GetComponent<SceneManagement> ().levelCompPanel.SetActive (true);
		}
	}

	/// <summary>
	/// After four seconds, hands control to the given character and plays that character's
	/// all-violum clip on the AudioHub. The clip is chosen by whether the name contains Loop or
	/// Switch.
	/// </summary>
	IEnumerator SwitchCharacter(GameObject character)
	{
		yield return new WaitForSeconds (4.0f);

		character.GetComponent<ProgrammableObject> ().CharacterSwitch ();
		GameObject audioHub = GameObject.Find ("AudioHub");

		if (character.name.Contains ("Loop")) {
			audioHub.GetComponent<AudioSource> ().clip = audioHub.GetComponent<AudioHubHolder> ().loopAllViolum;
		}
		if (character.name.Contains ("Switch")) {
			audioHub.GetComponent<AudioSource> ().clip = audioHub.GetComponent<AudioHubHolder> ().switchAllViolum;
		}

		float audioLength = audioHub.GetComponent<AudioSource> ().clip.length;
		audioHub.GetComponent<AudioSource> ().Play ();

	}

	// Update is called once per frame
	void Update () {
		if (fadeOut) {
			// Clearing the flag before starting the coroutine makes it start only once per
			// beam-up.
			fadeOut = false;
			StartCoroutine ("FadeOutBeam");
		}
	}

	/// <summary>
	/// Enables teleporting and plays the parent's activation sound and animation.
	/// </summary>
	public void Activate()
	{
		canTeleport = true;

		transform.parent.GetComponent<AudioSource> ().Play ();
		transform.parent.GetComponent<Animator> ().SetTrigger ("ActivateTeleporter");
	}

	/// <summary>
	/// Invoked one second after Loop enters. If both characters are through, the level end begins;
	/// if Switch has not entered yet, control passes to Switch.
	/// </summary>
	void BeginBeamUpLoop()
	{
		if (loopThrough && switchThrough) {
			fadeOut = true;
		} else if (!switchThrough) {
			StartCoroutine (SwitchCharacter (switchChar));
		}

		transform.GetComponent<Transform> ().localScale = new Vector2 (1, 1);

		GetComponent<Animator> ().SetTrigger ("BeamMeUp");
		active.SetActive (false);
		string currentScene = Application.loadedLevelName;
		// In a LevelBuilder playtest the hidden player gets iCanMove back; otherwise it is removed
		// from the scene's player list.
		if (currentScene == "LevelBuilder" && !manager.GetComponent<SceneManagement>().editorModeActive) {
			active.GetComponent<PlayerInput> ().iCanMove = true;
		} else {
			manager.GetComponent<SceneManagement> ().players.Remove (active);
		}

		transform.parent.GetComponent<AudioSource> ().clip = beamMeUp;
		transform.parent.GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// Mirrors BeginBeamUpLoop for Switch, passing control to Loop if Loop has not entered yet, and
	/// using a 1.1 scale and the BeamSwitchUp trigger.
	/// </summary>
	void BeginBeamUpSwitch()
	{
		if (loopThrough && switchThrough) {
			fadeOut = true;
		} else if (!loopThrough) {
			StartCoroutine (SwitchCharacter (loopChar));
		}

		transform.GetComponent<Transform> ().localScale = new Vector2 (1.1f, 1.1f);

		active.SetActive (false);
		string currentScene = Application.loadedLevelName;
		if (currentScene == "LevelBuilder" && !manager.GetComponent<SceneManagement>().editorModeActive) {
			active.GetComponent<PlayerInput> ().iCanMove = true;
		} else {
			manager.GetComponent<SceneManagement> ().players.Remove (active);
		}

		GetComponent<Animator> ().SetTrigger ("BeamSwitchUp");
		active.SetActive (false);

		transform.parent.GetComponent<AudioSource> ().clip = beamMeUp;
		transform.parent.GetComponent<AudioSource> ().Play ();
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if (canTeleport) {
			// Characters are looked up by name or clone name on each entry. For example, with only
			// Loop in the scene, switchThrough becomes true here, and Loop entering then leads
			// straight to the level end.
			loopChar = GameObject.Find ("Loop");
			if (!loopChar) {
				loopChar = GameObject.Find ("Loop(Clone)");
			}

			switchChar = GameObject.Find ("Switch");
			if (!switchChar) {
				switchChar = GameObject.Find ("Switch(Clone)");
			}

			if (!loopChar) {
				loopThrough = true;
			}

			if (!switchChar) {
				switchThrough = true;
			}

			// Only colliders whose parent is tagged Player are handled, and that parent is treated
			// as the player object.
			if (other.gameObject.transform.parent && other.gameObject.transform.parent.tag == "Player") {
				
				manager.GetComponent<SceneManagement>().activePlayer = other.gameObject.transform.parent.gameObject;

				active = manager.GetComponent<SceneManagement>().activePlayer;
				// Zeroing speed and jump and clearing iCanMove freeze the player during the
				// one-second delay before the beam.
				active.GetComponent<PlayerInput> ().runSpeed = 0f;
				active.GetComponent<PlayerInput> ().currentSpeed = 0f;
				active.GetComponent<PlayerInput> ().jumpHeight = 0f;
				startTime = Time.time;
				active.GetComponent<PlayerInput> ().iCanMove = false;
				Vector3 pos = transform.position;
				// Centres the player horizontally on the teleporter and keeps its height and
				// depth.
				active.transform.position = new Vector3 (pos.x, active.transform.position.y, active.transform.position.z);


				// The parent's name picks the beam routine. A player whose name contains neither
				// Loop nor Switch is frozen but not beamed.
				if (other.gameObject.transform.parent.name.Contains ("Loop")) {
					loopThrough = true;
					Invoke ("BeginBeamUpLoop", 1.0f);
				} else if (other.gameObject.transform.parent.name.Contains ("Switch")) {
					switchThrough = true;
					Invoke ("BeginBeamUpSwitch", 1.0f);
				}



			}
		}
	}


		

}
