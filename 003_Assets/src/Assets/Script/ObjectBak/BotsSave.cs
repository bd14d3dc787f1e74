/*
 * Saves and restores each listed bot's world position, local scale and ProgrammableObject
 * needsHack flag for the current level. It uses ES2 web transfer or ES2 local storage, chosen by
 * the GameManager's onlineAccount flag. SaveAll and LoadAll copy the level, folder, player, URL
 * and token from the GameManager found in Start. SaveAll also finds the save progress display,
 * which the upload or the local save ticks once. Records pair with allBots by list index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BotsSave : MonoBehaviour {

	//list of bot values
	public List<BotSaveValues> savedBotList = new List<BotSaveValues>();
	//the bots in the level
	public List<GameObject> allBots;

	string levelName;
	string saveFolder;
	GameObject gManager;
	GameObject saveProgress;

	string authToken;
	string myURL ;
	string playerID;

	// Use this for initialization
	void Start () {
		// Every other method reads settings through this reference, so nothing here works before
		// Start.
		gManager = GameObject.Find ("GameManager");

	}

	public IEnumerator UploadBotData(List<BotSaveValues> botSavedList, string tag) {
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		// The remote file name is botData plus the folder, level and user name, and the school ID
		// is passed as the web user name.
		myURL = myURL + "?webfilename=botData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
		//this puts the info in the correct string format and sends(puts) it
		ES2Web web = new ES2Web (myURL + "&tag=" + authToken);
		yield return StartCoroutine (web.Upload (savedBotList)); 
		// Makes at most six uploads: the first, plus five retries while the error code matches the
		// checked value.
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine (web.Upload (savedBotList)); 
		}
		print (@"ot of while try is "+uploadTry+"name is bot save");
		// Only a successful upload ticks the progress display that SaveAll found earlier.
		if (!web.isError)
		{
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
		}
		yield return null;
	}

	public IEnumerator DownloadBotData(string tag) {
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager> ().schoolID;
		string userName = gManager.GetComponent<GameManager> ().username;
		myURL = myURL + "?webfilename=botData" + saveFolder + levelName+userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());
		while (web.errorCode == "00"  && uploadTry <5) {
			Debug.LogError (web.errorCode + ":" + web.error+" Try "+uploadTry);
			uploadTry ++;
			yield return StartCoroutine(web.Download());
		}
		print (@"ot of while try is "+uploadTry+"name is bot save");
		if (web.isError)
		{

			Debug.LogError (web.errorCode + ":" + web.error);
		}
		else
		{
			savedBotList.Clear ();
			// The downloaded records, read with the token as their tag, replace the current list.
			savedBotList = web.LoadList<BotSaveValues> (authToken);

			for (int i = 0; i < allBots.Count; i++) {
				// Assumes at least allBots.Count records in the same order as allBots. Fewer
				// records throw an index error.
				allBots[i].transform.position = savedBotList [i].botPosition;
				allBots[i].transform.localScale = savedBotList [i].botScale;
				allBots[i].GetComponent<ProgrammableObject> ().needsHack = savedBotList [i].needsHack;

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


		// With no bots nothing is written, but progress still ticks once, as it would after a
		// write.
		if (allBots.Count > 0) {
			savedBotList.Clear ();
			for (int i = 0; i < allBots.Count; i++) {			
				savedBotList.Add (new BotSaveValues {
					botPosition = allBots [i].transform.position, 
					botScale = allBots[i].transform.localScale,
					needsHack = allBots [i].GetComponent<ProgrammableObject> ().needsHack
				});
			}
			if (gManager.GetComponent<GameManager> ().onlineAccount) {
				print ("online save");
				yield return StartCoroutine (UploadBotData (savedBotList, (@"botData" + levelName)));
			} else {
				// The local key for player "p1", folder "MainLevels" and level "L2" is
				// "p1MainLevelsL2botData.txt?tag=botDatap1L2". LoadAll checks and reads the same
				// string.
				ES2.Save (savedBotList, playerID + saveFolder + levelName + "botData.txt" + "?tag=botData" + playerID + levelName);
				saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
				print ("offline save");
			}
		} else {
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
			print ("nobot save");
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
			yield return StartCoroutine (DownloadBotData (@"botData" + levelName));
		} else {

			// Without a local file, the bots keep their current transforms and flags.
			if (ES2.Exists (playerID + saveFolder + levelName + "botData.txt" + "?tag=botData" + playerID + levelName)) {
				savedBotList.Clear ();
				savedBotList = ES2.LoadList<BotSaveValues> (playerID + saveFolder + levelName + "botData.txt" + "?tag=botData" + playerID + levelName);
				print ("i loaded bot activefile needs hack is " + savedBotList [0].needsHack);

				for (int i = 0; i < allBots.Count; i++) {
					allBots [i].transform.position = savedBotList [i].botPosition;
					allBots [i].transform.localScale = savedBotList [i].botScale;
					allBots [i].GetComponent<ProgrammableObject> ().needsHack = savedBotList [i].needsHack;

				}
			}
		}
		yield return null;
	}
}
/// <summary>
/// One record per bot, filled from its transform and its ProgrammableObject.
/// </summary>
public class BotSaveValues {
	public Vector3 botPosition {get;set;}
	public Vector3 botScale {get;set;}

	public bool needsHack {get;set;}


}
