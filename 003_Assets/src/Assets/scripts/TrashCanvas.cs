/*
 * Shows this object's first child in editor mode and hides it in play mode. It subscribes to the
 * TriggerEditorMode events in Start and unsubscribes in OnDisable.
 */
using UnityEngine;

public class TrashCanvas : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;
	}
	void OnDisable()
	{
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;
	}
	public void EnterPlayMode ()
	{
		transform.GetChild(0).gameObject.SetActive(false);
	}
	public void EnterEditorMode ()
	{
		transform.GetChild(0).gameObject.SetActive(true);
	}	
}
