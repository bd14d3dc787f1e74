/*
 * Controls a platform in the level editor through the TriggerEditorMode and DragBtn events. In
 * editor and drag modes it shows its add and remove buttons and enables dragging, and in play mode
 * it hides them. Its box collider is made 0.8 tall for editing and 0.3 for play. SetUpPlatform
 * builds a platform of a given length through AddPlatform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlatformLoader : MonoBehaviour
{

	public GameObject addButton;
	public GameObject removeButton;
	public GameObject myTrashDetector;
	// Use this for initialization
	void OnEnable ()
	{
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

	public void EnterDragMode ()
	{
		print (gameObject.name);
		addButton.SetActive(true);
		removeButton.SetActive(true);
		GetComponent<ObjectDraggable>().enabled = true;
		GetComponent<ObjectDraggable>().touchedRecycle = false;
	}
	public void ExitDragMode()
	{
		addButton.SetActive(false);
		removeButton.SetActive(false);
		GetComponent<ObjectDraggable>().enabled = false;
	}
	public IEnumerator SetUpPlatform (int counter)
	{
		addButton.GetComponent<AddPlatform>().Init();
		// Init runs once, then AddNextPlatform runs counter - 1 times, each waited on in turn:
		// counter 3 gives two additions, and counter 1 or less gives none.
		for (var i = 0; i < counter - 1; i++)
		{
			yield return StartCoroutine(addButton.GetComponent<AddPlatform>().AddNextPlatform());
			print ("platform added");
		}
		yield return null;
	}

	public void EnterPlayMode ()
	{
		addButton.SetActive(false);
		removeButton.SetActive(false);
		GetComponent<ObjectDraggable>().enabled = false;
		Vector3 colSize = GetComponent<BoxCollider>().size;
		// Only the y size changes; x and z keep their current values.
		colSize.y = 0.3f;
		GetComponent<BoxCollider>().size = colSize;
	}
	public void EnterEditorMode ()
	{
		addButton.SetActive(true);
		removeButton.SetActive(true);
		GetComponent<ObjectDraggable>().enabled = true;
		Vector3 colSize = GetComponent<BoxCollider>().size;
		colSize.y = 0.8f;
		GetComponent<BoxCollider>().size = colSize;
	}
}
