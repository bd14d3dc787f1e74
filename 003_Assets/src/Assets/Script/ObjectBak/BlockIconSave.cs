/*
 * Saves and restores each block icon's count, reserve value and label text for the current level.
 * It uses ES2 web transfer when the GameManager's onlineAccount flag is set, and ES2 local storage
 * otherwise. SaveAll and LoadAll first copy the level name, save folder, player ID, base URL and
 * token from the GameManager found in Start, so they must run after Start. Saved entries pair with
 * blockIcons by list index, so the order of blockIcons fixes the saved layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BlockIconSave : MonoBehaviour {
	
	public List<BlockIconSaveValues> blockSavedList = new List<BlockIconSaveValues>();
	/// <summary>
	/// Entry i of blockSavedList is written from, and restored to, element i of this list.
	/// </summary>
	public List<GameObject> blockIcons = new List<GameObject>();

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
		// Looked up once by name. Every other method reads GameManager settings through this
		// reference, so none of them works before Start has run.
		gManager = GameObject.Find ("GameManager");
	}

	/// <summary>
	/// Ticks saveProgress, which only SaveAll assigns, so this coroutine is started from SaveAll.
	/// </summary>
	public IEnumerator UploadBlockIconData(List<BlockIconSaveValues> blockSavedList, string tag) {
		int uploadTry = 0;

		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		// The remote file name joins the save folder, level and user name, and the school ID is
		// passed as the web user name.
		myURL = myURL + "?webfilename=bkIconData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";

		//this puts the info in the correct string format and sends(puts) it
		ES2Web web = new ES2Web (myURL + "&tag=" + authToken);
		yield return StartCoroutine (web.Upload (blockSavedList)); 
		// Retries while the error code equals the checked value and fewer than five retries have
		// run. That allows at most six uploads: the first, plus retries with uploadTry from 0 to
		// 4.
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine (web.Upload (blockSavedList)); 
		}
		print (@"ot of while try is "+uploadTry+"name is block icon");
		// Only a successful last attempt advances the progress display.
		if (!web.isError)
		{
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
		}
		yield return null;
	}

	public IEnumerator DownloadBlockIconData(string tag) {
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		myURL = myURL + "?webfilename=bkIconData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine(web.Download());
		}
		print ("done block icon save download");
		if (web.isError)
		{
			
			Debug.LogError (web.errorCode + ":" + web.error);

		}
		else
		{
			blockSavedList.Clear ();
			// The downloaded list, read with the token as its tag, replaces the current one.
			blockSavedList = web.LoadList<BlockIconSaveValues> (authToken);
			//go through block icons

			for (int i = 0; i < blockIcons.Count; i++) {
				// Indexes the loaded list by icon position, so it must hold at least
				// blockIcons.Count entries. Extra entries are ignored, and fewer throw an index
				// error.
				blockIcons [i].GetComponent<PrefabClick> ().blockCount = blockSavedList [i].blockCount;
				blockIcons [i].GetComponent<PrefabClick> ().reserve = blockSavedList [i].reserve;
				// The count label is the Text on the first child of the icon's first child.
				blockIcons [i].transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = blockSavedList [i].countText;
			print ("text loaded from online is "+ blockSavedList [i].countText);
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



		// Rebuilt from scratch, so repeated saves do not append duplicate entries.
		blockSavedList.Clear ();
		for (int i = 0; i < blockIcons.Count; i++) {			
			blockSavedList.Add (new BlockIconSaveValues {
				blockCount = blockIcons [i].GetComponent<PrefabClick> ().blockCount, 
				reserve = blockIcons [i].GetComponent<PrefabClick> ().reserve,
				countText = blockIcons [i].transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text
			});
			print ("text is "+ blockSavedList [i].countText);
		}

		// Online saves wait for the upload, which ticks progress itself. Offline saves write
		// immediately and tick progress here.
		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online save");
			yield return StartCoroutine (UploadBlockIconData (blockSavedList, (@"blockIconData" + levelName)));
		} else {
			// The local key for player "p1", folder "MainLevels" and level "L2" is
			// "p1MainLevelsL2blockIconData.txt?tag=blockIconDatap1L2". LoadAll builds the same
			// string.
			ES2.Save (blockSavedList, playerID + saveFolder + levelName + "blockIconData.txt" + "?tag=blockIconData" + playerID + levelName);
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
			print ("offline save");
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
			yield return StartCoroutine (DownloadBlockIconData (@"blockIconData" + levelName));
		} else {
			// With no local file, the icons keep their current values.
			if (ES2.Exists (playerID + saveFolder + levelName + "blockIconData.txt" + "?tag=blockIconData" + playerID + levelName)) {
				blockSavedList.Clear ();
				blockSavedList = ES2.LoadList<BlockIconSaveValues> (playerID + saveFolder + levelName + "blockIconData.txt" + "?tag=blockIconData" + playerID + levelName);
				print ("i loaded blocck icons file");
				//go through block icons

				for (int i = 0; i < blockIcons.Count; i++) {
					blockIcons [i].GetComponent<PrefabClick> ().blockCount = blockSavedList [i].blockCount;
					blockIcons [i].GetComponent<PrefabClick> ().reserve = blockSavedList [i].reserve;
					blockIcons [i].transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = blockSavedList [i].countText;
				print ("text loaded is "+ blockSavedList [i].countText);
				}
			}
		}
		yield return null;
	}
}
/// <summary>
/// One record per icon, filled from its PrefabClick and its count label.
/// </summary>
public class BlockIconSaveValues {
	public int blockCount{get;set;}
	public string countText{get;set;}
	public int reserve{get;set;}
	
}
