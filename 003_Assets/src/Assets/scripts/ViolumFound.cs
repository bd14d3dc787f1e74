using UnityEngine;
using UnityEngine.UI;

// A violum pickup: a character that touches it collects it; the last one needed opens the teleporter.
public class ViolumFound : MonoBehaviour {

	public bool wasCollected;

	void OnTriggerEnter2D (Collider2D other) {
		if (wasCollected || !other.transform.parent || other.transform.parent.tag != "Player") {
			return;
		}
		SceneManagement manager = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ();
		if (manager.editorModeActive) {
			return;
		}
		wasCollected = true;
		manager.violumCollected++;
		manager.violumPanel.GetComponentInChildren<Text> ().text = manager.violumCollected.ToString ();
		GetComponent<SpriteRenderer> ().enabled = false;
		GetComponent<Collider2D> ().enabled = false;

		if (manager.violumCollected == manager.violumNeeded) {
			GameObject collectTrigger = GameObject.Find ("CollectAllViolumTrigger");
			if (collectTrigger) {
				collectTrigger.SetActive (false);
			}
			GameObject theTeleporter = GameObject.Find ("Teleporter");
			if (!theTeleporter) {
				theTeleporter = GameObject.Find ("Teleporter(Clone)");
			}
			theTeleporter.GetComponentInChildren<TeleportCode> ().Activate ();
		}
	}
}
