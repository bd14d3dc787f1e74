/*
 * Puts a player character into editor, drag or play mode on the static TriggerEditorMode and
 * DragBtn events. In editor and drag modes, PlayerInput is off, dragging is on, and both the
 * character and its myBody sit on the Invisible layer. Play mode and leaving drag mode undo this
 * and use the Player layer. Entering play records the position, and entering the editor moves the
 * character back there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerEditorMode : MonoBehaviour
{
	private GameObject sceneManager;
	private GameObject objectsSlots;
	public GameObject myTrashDetector;
	private Vector3 startingPosition;
	void OnEnable()
	{
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;
		DragBtn.enterDragMode += EnterDragMode;
		DragBtn.exitDragMode += ExitDragMode;
		// These lookups run each time the component is enabled, right after subscribing, so the
		// references are set before any mode event arrives.
		sceneManager = GameObject.Find("SceneManagment");
		objectsSlots = GameObject.Find("ObjectsPanel");
	}
	void OnDisable()
	{
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
		DragBtn.enterDragMode -= EnterDragMode;
		DragBtn.exitDragMode -= ExitDragMode;
	}

	IEnumerator SlotsAndActivePlayer ()
	{
		// Waits for the objects panel to rebuild its icon list and then, only if no active player
		// is set, picks the character whose name is stored on the holder in "Slot (0)".
		yield return StartCoroutine (objectsSlots.GetComponent<ObjectPanelScript>().UpdateIconsList());
		if(!sceneManager.GetComponent<SceneManagement>().activePlayer)
		{
			GameObject firstIconHolder = GameObject.Find ("Slot (0)");
			GameObject currentGuy = GameObject.Find (firstIconHolder.GetComponent<ObjectHolder>().myCharacterLinkedToObject);
			sceneManager.GetComponent<SceneManagement>().activePlayer = currentGuy;
		}

	}
	public void EnterDragMode ()
	{
		GetComponent<PlayerInput>().enabled = false;
		gameObject.layer = LayerMask.NameToLayer("Invisible");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");

		GetComponent<ObjectDraggable>().enabled = true;
		GetComponent<ObjectDraggable>().touchedRecycle = false;
	}
	public void ExitDragMode()
	{
		GetComponent<ObjectDraggable>().enabled = false;
		GetComponent<PlayerInput>().enabled = true;
		// Records the drop point so ObjectDraggable's start position follows the character.
		GetComponent<ObjectDraggable>().objectStartPos = gameObject.transform.position;
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Player");
	}
	public void EnterPlayMode ()
	{
		if(myTrashDetector)
		{
			myTrashDetector.SetActive(false);
		}
		GetComponent<ObjectDraggable>().enabled = false;
		GetComponent<PlayerInput>().enabled = true;
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Player");
		StartCoroutine (SlotsAndActivePlayer());
		startingPosition = gameObject.transform.position;
	}
	public void EnterEditorMode ()
	{
		if(myTrashDetector)
		{
			myTrashDetector.SetActive(true);
		}
		GetComponent<ObjectDraggable>().enabled = true;
		GetComponent<PlayerInput>().enabled = false;
		gameObject.layer = LayerMask.NameToLayer("Invisible");
		gameObject.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
		// startingPosition stays at its default zero vector until the first EnterPlayMode, so
		// entering the editor before any play moves the character to the origin.
		gameObject.transform.position = startingPosition;
		GetComponent<ObjectDraggable>().objectStartPos = gameObject.transform.position;
	}
}
