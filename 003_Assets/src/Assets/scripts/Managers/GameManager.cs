/*
 * A persistent singleton that holds the player's progress: completed levels, a violum purse count
 * and a songs list. Each of these is saved and loaded either locally through ES2 files keyed by
 * playerID, or remotely through ES2Web when onlineAccount is set. Start keeps the first instance
 * across scene loads and destroys later copies. It then either runs a one-time rename of saved
 * data before loading, or loads straight away. Online calls build a URL from schoolUrl, username,
 * schoolID and playerAuthToken and retry on one error code. unlockedLevel is derived from the
 * completed-level count.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;
using System.Text;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first GameManager to reach Start; later copies find it non-null and destroy
	/// themselves.
	/// </summary>
	private static GameManager instance = null;
	public bool shouldLoadLevel;
	public bool noCamera = false;
	public int levelNumber;
	/// <summary>
	/// One more than the number of completed levels, 1 when there are none, or 21 when allOpen is
	/// set.
	/// </summary>
	public int unlockedLevel;
	public bool allOpen;
	public bool allComplete;
	public List<string> savedLevels = new List<string>();
	public List<string> customLevelNames = new List<string>();
	public List<string> songsList = new List<string>();
	public List<string> completedLevels = new List<string>();
	public int violumPurse;
	public GameObject theCamera;
	public bool validated;
	public string levelToStart;
	public string levelToRemove;
	public string sceneToStart;
	public string saveFolder;
	public bool tempLoadFromCustom;

	public Texture2D cursorTexture;
	public Texture2D crossHairTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;

	public bool playOnly;
	public string playerID;
	public string playerAuthToken;
	public string schoolUrl;
	public bool onlineAccount;
	public string schoolID;
	public string username;
	public string loginID;
	private string myURL;

	void Start (){
		Application.runInBackground = true;
		// With vSync off, the frame rate is capped at 60.
		if (QualitySettings.vSyncCount == 0)
		{
			Application.targetFrameRate = 60;
		}

        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;

			Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
			// The "updated" preference records that RunUpdate's rename has already happened, so
			// the rename runs once per device. Until then, the three loads wait for it.
			string myUp = PlayerPrefs.GetString ("updated");
			if (myUp != "yesUpdated") {
				StartCoroutine (RunUpdate ());
			} else {
				StartCoroutine (LoadCompletedLevels ());
				StartCoroutine (LoadViolumPurse ());
				StartCoroutine (LoadSongList ());
			}
		}
	}

	IEnumerator RunUpdate(){
		DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
		FileInfo[] fInfo = info.GetFiles();
		DirectoryInfo[] dInfo = info.GetDirectories ();

		// Any top-level folder or file whose name contains "player1" is renamed with that part
		// changed to "Player1". Both lists are read before any move, and a folder's contents move
		// with it.
		foreach (DirectoryInfo f in dInfo) {
			if (f.Name.Contains ("player1")) {
				print (Application.persistentDataPath +"/"+f.Name);
				System.IO.Directory.Move (Application.persistentDataPath +"/"+f.Name, Application.persistentDataPath +"/"+f.Name.Replace("player1","Player1"));
			}
		}

		foreach (FileInfo f in fInfo) {
			if (f.Name.Contains ("player1")) {
				print (Application.persistentDataPath +"/"+f.Name);
				System.IO.File.Move (Application.persistentDataPath +"/"+f.Name, Application.persistentDataPath +"/"+f.Name.Replace("player1","Player1"));
			}
		}

		PlayerPrefs.SetString ("updated", "yesUpdated");

		// Needs a CurrentUserPanel object in the scene; the note shows for a second before the
		// loads start.
		GameObject currentUser = GameObject.Find ("CurrentUserPanel");
		currentUser.GetComponent<CurrentUserPanel> ().updateNote.SetActive (true);
		yield return new WaitForSeconds (1f);
		StartCoroutine(LoadCompletedLevels());
		StartCoroutine(LoadViolumPurse());
		StartCoroutine(LoadSongList());
	}

	/// <summary>
	/// Reloads all three stores using the current playerID and onlineAccount values.
	/// </summary>
	public void LocalPlayerChange(){
		StartCoroutine(LoadCompletedLevels());
		StartCoroutine(LoadViolumPurse());
		StartCoroutine(LoadSongList());
	}

	//Used to relaod the same level when changing password (tutorial only)
	public void StartWithLevel() {
		SceneManager.LoadScene(levelToStart);
	}
		
	//use for tutorial only
	public void LoadALevel(string level) {
		SceneManager.LoadScene(level);
	}

	public IEnumerator UploadData(string saveType){		
		int uploadTry = 0;
		myURL = schoolUrl;
		// saveType picks both the value sent and the remote file name, which is saveType followed
		// by username, e.g. "songsList" plus the username.
		myURL = myURL + "?webfilename=" + saveType + username + "&webusername=" + schoolID + "&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web (myURL + "&tag=" + playerAuthToken);

		switch (saveType) 
		{
		case "violumPurse":
			yield return StartCoroutine(web.Upload<int>(violumPurse));
			break;
		case "songsList":
			yield return StartCoroutine(web.Upload<string>(songsList));
			break;
		case "completedLevels":
			yield return StartCoroutine(web.Upload<string>(completedLevels));
			break;
		default:
			print ("no upload");
			break;
		}

		// Retries only while the error code is "00", at most five more times, so the upload runs
		// up to six times in all; any other error code ends the loop at once.
		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry );
			uploadTry++;

			switch (saveType) 
			{
			case "violumPurse":
				yield return StartCoroutine(web.Upload<int>(violumPurse));
				break;
			case "songsList":
				yield return StartCoroutine(web.Upload<string>(songsList));
				break;
			case "completedLevels":
				yield return StartCoroutine(web.Upload<string>(completedLevels));
				break;
			default:
				print ("no upload");
				break;
			}
		}

		// Only success is logged here.
		if (!web.isError) {
			print ("uploaded " + saveType);
		}
		yield return null;
	}

	public IEnumerator DownloadData(string loadType){		
		int uploadTry = 0;
		myURL = schoolUrl;
		myURL = myURL + "?webfilename=" + loadType + username + "&webusername=" + schoolID + "&webpassword=YOUR_WEB_PASSWORD";
		print ("url is " + schoolUrl);

		ES2Web web = new ES2Web (myURL + "&tag=" + playerAuthToken);
		yield return StartCoroutine(web.Download());

		// Same retry rule as UploadData: up to six download attempts while the code stays "00".
		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry );
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}
		print ("ot of while try is " + uploadTry + "name is violum save" );

		// On failure the value is reset to its empty default rather than kept, e.g.
		// completedLevels is cleared and unlockedLevel goes back to 1.
		if (web.isError) {
			Debug.LogError (web.errorCode + ":" + web.error);
			switch (loadType) 
			{
			case "violumPurse":
				violumPurse = 0;
				break;
			case "songsList":
				songsList.Clear ();
				break;
			case "completedLevels":
				completedLevels.Clear ();
				unlockedLevel = 1;
				break;
			default:
				print ("no upload");
				break;
			}
		} 
		else {
			switch (loadType) 
			{
			case "violumPurse":
				violumPurse = web.Load<int>(playerAuthToken);
				break;
			case "songsList":
				songsList.Clear ();
				songsList = web.LoadList<string>(playerAuthToken);
				break;
			case "completedLevels":
				completedLevels.Clear ();
				completedLevels = web.LoadList<string>(playerAuthToken);
				// Three completed levels give an unlockedLevel of 4.
				unlockedLevel = completedLevels.Count + 1;
				break;
			default:
				print ("no upload");
				break;
			}
		}
		yield return null;
	}

	public IEnumerator SaveViolumPurse(){
		if (onlineAccount) {
			print ("online save");
			yield return StartCoroutine (UploadData("violumPurse"));
		} else {
			// The file name is playerID plus the store's name, and the ES2 tag names the entry
			// inside that file.
			ES2.Save (violumPurse, playerID + "violumPurse.txt?tag=violumPurse");
			print ("offline save tele");
		}
		yield return null;
	}

	public IEnumerator LoadViolumPurse(){
		if (onlineAccount) {
			print ("online save");
			yield return StartCoroutine (DownloadData("violumPurse"));

		} else {
			// A missing file means nothing has been saved yet, so the purse starts at 0.
			if (ES2.Exists (playerID + "violumPurse.txt?tag=violumPurse")) {
				violumPurse = ES2.Load<int> (playerID + "violumPurse.txt?tag=violumPurse");
			} else {
				violumPurse = 0;
			}
		}
		yield return null;
	}

	public IEnumerator SaveSongList(){
		if (onlineAccount) {
			yield return StartCoroutine (UploadData("songsList"));
		} else {
			ES2.Save (songsList, playerID + "songsList.txt?tag=songsList");
			print ("offline save song list");
		}
		yield return null;
	}

	public IEnumerator LoadSongList(){
		if (onlineAccount) {
			print ("online load");
			yield return StartCoroutine (DownloadData("songsList"));

		} else {
			// A missing file leaves an empty list.
			if (ES2.Exists (playerID + "songsList.txt?tag=songsList")) {
				songsList.Clear ();
				songsList = ES2.LoadList<string> (playerID + "songsList.txt?tag=songsList");
			} else {
				songsList.Clear ();
			}
		}
		yield return null;
	}

	public IEnumerator SaveCompletedLevels(){
		if (onlineAccount) {
			yield return StartCoroutine (UploadData("completedLevels"));
		} else {
			ES2.Save (completedLevels, playerID + "completedLevels.txt?tag=completedLevels");
			print ("offline levels comp list");
		}
		yield return null;
	}

	public IEnumerator LoadCompletedLevels(){
		//if allComplete is checked, the game will treat the player as having completed all levels.
		if(allComplete){
			completedLevels.Clear ();
			completedLevels.Add ("LevelOne");
			completedLevels.Add ("LevelTwo");
			completedLevels.Add ("LevelThree");
			completedLevels.Add ("LevelFour");
			completedLevels.Add ("LevelFive");
			completedLevels.Add ("LevelSix");
			completedLevels.Add ("LevelSeven");
			completedLevels.Add ("LevelEight");
			completedLevels.Add ("LevelNine");
			completedLevels.Add ("LevelTen");
			completedLevels.Add ("LevelEleven");
			completedLevels.Add ("LevelTwelve");
			completedLevels.Add ("LevelThirteen");
			completedLevels.Add ("LevelFourteen");
			completedLevels.Add ("LevelFifteen");
			completedLevels.Add ("LevelSixteen");
			completedLevels.Add ("LevelSeventeen");
			completedLevels.Add ("LevelEighteen");
			completedLevels.Add ("LevelNineteen");
			completedLevels.Add ("LevelTwenty");
		}else if (onlineAccount) {
			print ("online load");
			yield return StartCoroutine (DownloadData("completedLevels"));

		} else {
			if (ES2.Exists (playerID + "completedLevels.txt?tag=completedLevels")) {
				completedLevels.Clear ();
				completedLevels = ES2.LoadList<string> (playerID + "completedLevels.txt?tag=completedLevels");
				unlockedLevel = completedLevels.Count + 1;
			} else {
				completedLevels.Clear ();
				unlockedLevel = 1;
			}
		}
		// allOpen overrides every branch above and unlocks up to level 21.
		if (allOpen) {
			unlockedLevel = 21;
		}
		yield return null;
	}
}
