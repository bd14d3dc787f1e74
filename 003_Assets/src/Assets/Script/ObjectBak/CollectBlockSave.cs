/*
 * Saves and restores whether each collectable block in the level is active. It uses ES2 web
 * transfer or ES2 local storage, chosen by the GameManager's onlineAccount flag. SaveAll and
 * LoadAll copy the level, folder, player, URL and token from the GameManager found in Start.
 * SaveAll also finds the save progress display, which is ticked once after a successful write.
 * Records pair with collectBlocks by index. Restoring turns each block on or off and enables the
 * BoxCollider of those left active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CollectBlockSave : MonoBehaviour {
	
	//holder for information
	public List<CollectBlockSaveValues> collectBlockSavedList = new List<CollectBlockSaveValues>();
	//list of blocks in level
	public List<GameObject> collectBlocks = new List<GameObject>();

	string levelName;
	string saveFolder;
	GameObject gManager;
	GameObject saveProgress;

	//library info
	string authToken;
	string myURL;
	string playerID;

	// Use this for initialization
	void Start () {
		// Found once here; every other method depends on this reference.
		gManager = GameObject.Find ("GameManager");
	}

	public IEnumerator UploadCollectBlockData(List<CollectBlockSaveValues> collectBlockSavedList, string tag) {
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		// The remote file name is blockData plus the folder, level and user name.
		myURL = myURL + "?webfilename=blockData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";

		//this puts the info in the correct string format and sends(puts) it
		ES2Web web = new ES2Web (myURL + "&tag=" + authToken);
		yield return StartCoroutine (web.Upload (collectBlockSavedList)); 
		// Makes the first upload plus up to five retries while the error code matches the checked
		// value, so six uploads at most.
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine (web.Upload (collectBlockSavedList)); 
		}
		print (@"ot of while try is "+uploadTry+"name is bot save");
		// Progress ticks only when the last attempt succeeded.
		if (!web.isError)
		{
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
		}
		yield return null;
	}

	public IEnumerator DownloadCollectBlockData(string tag) {
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		myURL = myURL + "?webfilename=blockData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine(web.Download());
		}
		print (@"ot of while try is "+uploadTry+"name is collect block");
		if (web.isError)
		{

			Debug.LogError (web.errorCode + ":" + web.error);
		}
		else
		{
			collectBlockSavedList.Clear ();
			// The downloaded list replaces the current one and must hold at least
			// collectBlocks.Count entries.
			collectBlockSavedList = web.LoadList<CollectBlockSaveValues> (authToken);

			for (int i = 0; i < collectBlocks.Count; i++) {
				collectBlocks[i].SetActive (collectBlockSavedList [i].isActive);
				// SetActive does not change a component's enabled flag, so the collider of an
				// active block is switched on explicitly. Inactive blocks keep their collider as
				// it is.
				if (collectBlocks[i].activeSelf) {
					collectBlocks [i].GetComponent<BoxCollider> ().enabled = true;
				}

			}


		}
		yield return null;
	}
	public IEnumerator SaveAll(){
		levelName =	gManager.GetComponent<GameManager> ().levelToStart;
		saveFolder = gManager.GetComponent<GameManager> ().saveFolder;
		playerID = gManager.GetComponent<GameManager> ().playerID;
		saveProgress = GameObject.Find ("SaveProgress");

		//library info
		myURL = gManager.GetComponent<GameManager> ().schoolUrl;
		authToken = gManager.GetComponent<GameManager> ().playerAuthToken;


		// With no blocks, no file is written, but progress still ticks once.
		if (collectBlocks.Count > 0) {
			collectBlockSavedList.Clear ();
			for (int i = 0; i < collectBlocks.Count; i++) {			
				// Only activeSelf is stored, so a block that is itself active under an inactive
				// parent saves as active.
				collectBlockSavedList.Add (new CollectBlockSaveValues {
					isActive = collectBlocks [i].activeSelf,
				});
			}
			if (gManager.GetComponent<GameManager> ().onlineAccount) {
				print("online save");
				yield return StartCoroutine (UploadCollectBlockData (collectBlockSavedList, (@"collectBlockData" + levelName)));
			} else {
				// The local key for player "p1", folder "MainLevels" and level "L2" is
				// "p1MainLevelsL2collectBlockData.txt?tag=collectBlockDatap1L2". LoadAll uses the
				// same string.
				ES2.Save (collectBlockSavedList, playerID + saveFolder + levelName + "collectBlockData.txt" + "?tag=collectBlockData" + playerID + levelName);
				saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
				print("offline save");
			}
		} else {
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
			print ("no block save");
		}
		yield return null;
	}
	public IEnumerator LoadAll(){
		levelName =	gManager.GetComponent<GameManager> ().levelToStart;
		saveFolder = gManager.GetComponent<GameManager> ().saveFolder;
		playerID = gManager.GetComponent<GameManager> ().playerID;

		//library info
		myURL = gManager.GetComponent<GameManager> ().schoolUrl;
		authToken = gManager.GetComponent<GameManager> ().playerAuthToken;

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online load");
			yield return StartCoroutine (DownloadCollectBlockData (@"collectBlockData" + levelName));
		} else {
			// With no local file, the blocks stay in their current state.
			if (ES2.Exists (playerID + saveFolder + levelName + "collectBlockData.txt" + "?tag=collectBlockData" + playerID + levelName)) {
				collectBlockSavedList.Clear ();
				collectBlockSavedList = ES2.LoadList<CollectBlockSaveValues> (playerID + saveFolder + levelName + "collectBlockData.txt" + "?tag=collectBlockData" + playerID + levelName);
				print ("i loaded collect blocks file");
				for (int i = 0; i < collectBlocks.Count; i++) {
					collectBlocks [i].SetActive (collectBlockSavedList [i].isActive);
					if (collectBlocks [i].activeSelf) {
						collectBlocks [i].GetComponent<BoxCollider> ().enabled = true;
					}
				}
			}
		}
		yield return null;
	}
}
/// <summary>
/// One record per collect block.
/// </summary>
public class CollectBlockSaveValues {
	public bool isActive {get;set;}
}
