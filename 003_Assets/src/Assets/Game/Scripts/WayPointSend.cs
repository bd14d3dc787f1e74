using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// "WaypointHolder": the learning waypoints an online player reaches in a level (first key press, first move...),
// kept on the school server beside the player's other saves. Offline it does nothing.
public class WayPointSend : MonoBehaviour {

	public List<string> wayPointList = new List<string> ();
	public bool canUpload;

	GameObject gManager;

	void Start () {
		gManager = GameObject.Find ("GameManager");
	}

	public void SendWaypoint (string wayPoint) {
		if (gManager.GetComponent<GameManager> ().onlineAccount && !wayPointList.Contains (wayPoint)) {
			wayPointList.Add (wayPoint);
			canUpload = true;
		}
	}

	public void SendConcurrentWaypoint (string wayPoint) {
		SendWaypoint (wayPoint);
	}

	ES2Web WayPointWeb () {
		GameManager manager = gManager.GetComponent<GameManager> ();
		string myURL = manager.schoolUrl + "?webfilename=wayPoints" + manager.levelToStart + manager.username + "&webusername=" + manager.schoolID + "&webpassword=YOUR_WEB_PASSWORD";
		return new ES2Web (myURL + "&tag=" + manager.playerAuthToken);
	}

	public IEnumerator UploadData () {
		if (gManager.GetComponent<GameManager> ().onlineAccount && canUpload) {
			ES2Web web = WayPointWeb ();
			canUpload = false;
			yield return StartCoroutine (web.Upload (wayPointList));
			if (web.isError) {
				canUpload = true;
			}
		}
		yield return null;
	}

	public IEnumerator DownloadData () {
		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			ES2Web web = WayPointWeb ();
			yield return StartCoroutine (web.Download ());
			if (!web.isError) {
				wayPointList = web.LoadList<string> (gManager.GetComponent<GameManager> ().playerAuthToken);
			}
		}
		yield return null;
	}
}
