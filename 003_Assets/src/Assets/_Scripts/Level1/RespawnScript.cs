using UnityEngine;

// A checkpoint: a character that touches it comes back here from now on.
public class RespawnScript : MonoBehaviour {

	public int myRespawnNumber;

	void OnTriggerEnter2D (Collider2D other) {
		if (other.transform.parent && other.transform.parent.tag == "Player") {
			SceneManagement manager = GameObject.Find ("SceneManagment").GetComponent<SceneManagement> ();
			other.transform.parent.GetComponent<ProgrammableObject> ().currentRespawn = myRespawnNumber;
			manager.activeRespawn = myRespawnNumber;
			manager.SetActiveRespawn ();
			foreach (GameObject respawn in manager.respawns) {
				respawn.GetComponentInChildren<SpawnPoint> ().CheckIfRunning ();
			}
		}
	}
}
