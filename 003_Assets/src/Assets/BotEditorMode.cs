/*
 * Switches a bot between an editable, draggable state and a playable, input-driven state in
 * response to static events raised by TriggerEditorMode and DragBtn. Editor and drag modes put the
 * bot and its body on the "Invisible" layer, enable ObjectDraggable and turn off PlayerInput. Play
 * mode and drag exit reverse this and use the "Bot" layer. Play mode records the bot's position so
 * that editor mode can put it back there.
 */
using UnityEngine;

public class BotEditorMode : MonoBehaviour {
	GameObject sceneManager;
	GameObject gManager;
	Vector3 startingPosition;
	public GameObject myTrashDetector;
	public GameObject editorDragger;
	// Use this for initialization
	void Start () {
		// Subscriptions are made in Start, which runs once, and removed in OnDisable, so a
		// component that is disabled and then re-enabled is not subscribed again.
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;

		DragBtn.enterDragMode +=EnterDragMode;
		DragBtn.exitDragMode +=ExitDragMode;

		
		// Both objects are looked up by name once; gManager is read in EnterPlayMode.
		sceneManager = GameObject.Find("SceneManagment");
		gManager = GameObject.Find("GameManager");
	}

	void OnDisable(){
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;

		DragBtn.enterDragMode -=EnterDragMode;
		DragBtn.exitDragMode -=ExitDragMode;

		// Disabling the bot also destroys the rock and respawn point objects held by its
		// ProgrammableObject.
		Destroy(GetComponent<ProgrammableObject>().myRock);
		Destroy(GetComponent<ProgrammableObject>().respawnPoint);
	}

	public void EnterDragMode(){
		GetComponent<PlayerInput>().enabled = false;
		gameObject.layer = LayerMask.NameToLayer("Invisible");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");

		GetComponent<ObjectDraggable>().enabled = true;
		GetComponent<ObjectDraggable>().touchedRecycle = false;
		if(editorDragger){
			editorDragger.SetActive(true);
		}

	}
	public void ExitDragMode(){
		GetComponent<PlayerInput>().enabled = true;
		gameObject.layer = LayerMask.NameToLayer("Bot");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Bot");

		// Stores where the bot was dropped as the draggable's start position.
		GetComponent<ObjectDraggable>().objectStartPos = transform.position;
		GetComponent<ObjectDraggable>().enabled = false;
		if(editorDragger){
			editorDragger.SetActive(false);
		}
	}


	public void EnterPlayMode(){
		if(myTrashDetector){
			myTrashDetector.SetActive(false);
		}
		if(editorDragger){
			editorDragger.SetActive(false);
		}
		GetComponent<ObjectDraggable>().enabled = false;
		GetComponent<PlayerInput>().enabled = true;
		gameObject.layer = LayerMask.NameToLayer("Bot");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Bot");

		// needsHack is set here only when "LevelBuilder" is the scene to start; otherwise it keeps
		// its current value.
		if(gManager.GetComponent<GameManager>().sceneToStart == "LevelBuilder"){
			gameObject.GetComponent<ProgrammableObject>().needsHack = true;
		}

		// EnterEditorMode moves the bot back to this position. Until play mode has run once, it
		// holds the default zero vector.
		startingPosition = gameObject.transform.position;
	}

	public void EnterEditorMode(){
		if(myTrashDetector){
			myTrashDetector.SetActive(true);
		}
		if(editorDragger){
			editorDragger.SetActive(true);
		}
		GetComponent<ObjectDraggable>().enabled = true;
		GetComponent<PlayerInput>().enabled = false;
		gameObject.layer = LayerMask.NameToLayer("Invisible");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
		gameObject.GetComponent<ProgrammableObject>().needsHack = true;
		gameObject.transform.position = startingPosition;
		GetComponent<ObjectDraggable>().objectStartPos = transform.position;
	}
}
