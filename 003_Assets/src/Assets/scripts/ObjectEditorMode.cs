/*
 * Switches one placed object between editor, play and drag modes by listening to the static
 * TriggerEditorMode and DragBtn events. It subscribes in OnEnable and unsubscribes in OnDisable,
 * so a disabled object receives none of them. Each mode turns ObjectDraggable on or off and shows
 * or hides the optional editorDragger and trash detector.
 */
using UnityEngine;

public class ObjectEditorMode : MonoBehaviour
{
	public GameObject myTrashDetector;
	public GameObject editorDragger;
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
	public void ExitDragMode()
	{
		GetComponent<ObjectDraggable>().enabled = false;
		if(editorDragger)
		{
			editorDragger.SetActive(false);
		}
	}
	public void EnterDragMode ()
	{
		GetComponent<ObjectDraggable>().enabled = true;
		// Clears any recycle flag left from before, so the next drag deletes the object only if it
		// reaches the bin again.
		GetComponent<ObjectDraggable>().touchedRecycle = false;
		if(editorDragger)
		{
			editorDragger.SetActive(true);
		}
	}
	public void EnterPlayMode ()
	{
		GetComponent<ObjectDraggable>().enabled = false;
		if(myTrashDetector)
		{
			myTrashDetector.SetActive(false);
		}
		if(editorDragger)
		{
			editorDragger.SetActive(false);
		}
	}
	public void EnterEditorMode ()
	{
		GetComponent<ObjectDraggable>().enabled = true;
		if(myTrashDetector)
		{
			myTrashDetector.SetActive(true);
		}
		if(editorDragger)
		{
			editorDragger.SetActive(true);
		}
	}
}
