/*
 * Shows this image and its add and sub buttons in editor mode and hides them in play mode, driven
 * by TriggerEditorMode's static events.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditBtnScript : MonoBehaviour {

	public GameObject addBtn;
	public GameObject subBtn;

	void Start () {

		TriggerEditorMode.enterEditorMode += EnterEditorMode;
		TriggerEditorMode.enterPlayMode += EnterPlayMode;


	}

	void OnDisable() {

		// Removes the handlers added in Start.
		TriggerEditorMode.enterEditorMode -= EnterEditorMode;
		TriggerEditorMode.enterPlayMode -= EnterPlayMode;

	}

	public void EnterPlayMode()
	{
		GetComponent<Image>().enabled = false;
		addBtn.SetActive (false);
		subBtn.SetActive (false);

	}

	public void EnterEditorMode()
	{
		GetComponent<Image>().enabled = true;
		addBtn.SetActive (true);
		subBtn.SetActive (true);
	}


}
