using UnityEngine;

// A code block lying in the level: a character that touches it in play adds one of its kind to the palette.
// Disabled until the level has loaded (SceneManagement.ActivateTheActive enables it).
public class CodeBlockCollect : MonoBehaviour {

	public GameObject myIcon; //the palette icon of this block

	void OnTriggerEnter2D (Collider2D other) {
		if (enabled && other.transform.parent && other.transform.parent.tag == "Player"
			&& !GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ().editorModeActive) {
			myIcon.GetComponent<PrefabClick> ().blockCount++;
			myIcon.GetComponent<PrefabClick> ().SetBlockCounter ();
			gameObject.SetActive (false);
		}
	}
}
