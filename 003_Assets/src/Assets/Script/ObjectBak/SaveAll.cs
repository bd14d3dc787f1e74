using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Entry point for saving a level: picks the save folder, captures a thumbnail for user-made
/// levels, then starts every per-system save.
/// </summary>
public class SaveAll : MonoBehaviour {
	 

private ES2AutoSaveManager mgr; 
private GameObject gManager;
private GameObject sceneManager;
private GameObject saveProgress;
private GameObject theTeleporter;


public GameObject levelEditSave;
public GameObject levelProgress;
	

	// Use this for initialization
	void Start () {
		gManager = GameObject.Find ("GameManager");
		sceneManager = GameObject.Find ("SceneManagment");
		levelProgress = GameObject.Find ("LevelProgressHolder");

		saveProgress = sceneManager.GetComponent<SceneManagement> ().saveProgress;
		if (levelEditSave) {
			levelEditSave.SetActive (false);
		}
	}

	private Image[] menuImages;
	/// <summary>
	/// The folder is chosen here because every save handler reads GameManager.saveFolder when it
	/// runs.
	/// </summary>
	public IEnumerator DoTheSave(){
		if (sceneManager.GetComponent<SceneManagement> ().isUserMadeLevel) {
			if (!System.IO.Directory.Exists (Application.persistentDataPath + "/temp/")) {
				System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/temp/");
				System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/temp/screenshots/");
			}

			var menu = GameObject.Find ("MenuPanel");
			var testMenu = GameObject.Find ("TestMenuPanel");
			// Starts empty so the Concat and the re-enable loop below still work when MenuPanel is
			// missing.
			menuImages = new Image[0];
			if (menu) {
				menuImages = menu.GetComponentsInChildren<Image> ();
				foreach (Image c in menuImages) {
					c.enabled = false;
				}
			}
			if (testMenu) {
				menuImages = menuImages.Concat (testMenu.GetComponentsInChildren<Image> ()).ToArray ();
				foreach (Image c in menuImages) {
					c.enabled = false;
				}
			}
			Cursor.visible = false;
			// Menu images and the cursor stay hidden for one frame, because the screenshot is
			// written after that frame renders.
			Application.CaptureScreenshot (Application.persistentDataPath + "/temp/screenshots/thumbnail.png");
			yield return null;
			foreach (Image c in menuImages) {
				c.enabled = true;
			}
			Cursor.visible = true;
			print ("back from screenshot yield");
			// PublishedScene saves at once; other user levels only open the levelEditSave panel
			// and do not call DoTheSaveNow here.
			if (Application.loadedLevelName == "PublishedScene") {

				gManager.GetComponent<GameManager> ().saveFolder = "PublishedLevelsPlay";
				yield return StartCoroutine (DoTheSaveNow ());
			} else {

			if (sceneManager.GetComponent<SceneManagement> ().editorModeActive) {
				gManager.GetComponent<GameManager> ().saveFolder = "CustomLevels";
			} else {
				gManager.GetComponent<GameManager> ().saveFolder = "PublishedLevels";
			}
			levelEditSave.SetActive (true);
			}
		} else {
			gManager.GetComponent<GameManager> ().saveFolder = "MainLevels";
			yield return StartCoroutine (DoTheSaveNow ());
		}
		yield return null;
	}

/// <summary>
/// Starts all save handlers and sets the progress total they count toward.
/// </summary>
public IEnumerator DoTheSaveNow(){

		saveProgress.SetActive (true);

		theTeleporter = GameObject.Find ("Teleporter");
		//it  gets deactivated by systems, so need to find the clone...
		if (!theTeleporter) {
			print ("need other tele");
			theTeleporter = GameObject.Find ("Teleporter(Clone)");
		}
			


			string levelName = gManager.GetComponent<GameManager> ().levelToStart;
			string folderName = gManager.GetComponent<GameManager> ().saveFolder;

		GameObject[] allSaveBlocks = GameObject.FindGameObjectsWithTag ("MySaveBlock");//find all active save blocks
		print ("how many save block " + allSaveBlocks.Length);
		//send a hundred count for each major save state. For each block type, all will call this at same time
		//the slowest is save block, so I'll fire all these off at once before the block count
		//so the bar starts at 10ish percent

		int addedObjCount = 11;
		if (gManager.GetComponent<GameManager> ().saveFolder != "MainLevels") {
			addedObjCount = 6;
		}

		saveProgress.GetComponent<SaveProgressDisplay> ().totalSaveObjectCount = allSaveBlocks.Length + addedObjCount;
		saveProgress.GetComponent<SaveProgressDisplay> ().SetUpSteps ();



		yield return new WaitForSeconds (0.25f);

		//send block architecture save states to MY GameManager object if it is not null
		for (int i = 0; i < allSaveBlocks.Length; i++) {
			print ("all save blocks is " + allSaveBlocks[i].transform.parent.name);
			// Save blocks are prepared one at a time, each fully finished and followed by an extra
			// frame before the next begins.
			yield return StartCoroutine (allSaveBlocks [i].GetComponent<CodeBlockLoad> ().SetMeUpForSaving ());
				yield return null;
		}
			


		transform.parent.tag = "NotObjectCodePanel";

		string levelToSave = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// Records the last saved scene and marks this scene as saved with the value 1.
		PlayerPrefs.SetString ("MainSavedLevel", levelToSave);
		PlayerPrefs.SetInt (levelToSave, 1);
		print ("i have saved " + levelToSave + PlayerPrefs.GetInt (levelToSave));
		// Keeps savedLevels free of duplicates across repeated saves.
		if (!gManager.GetComponent<GameManager> ().savedLevels.Contains (levelToSave)) {
			gManager.GetComponent<GameManager> ().savedLevels.Add (levelToSave);
		}

		//this takes the info already 'gathered' by devices like switches and sends it to ES2 as a save command
		//I kept the actual save commands here for readability
		StartCoroutine (sceneManager.GetComponent<SceneManagement> ().SceneManagerSave());



			
			// Player, bots, platforms, violums and teleporter are only saved for built-in levels.
			if(gManager.GetComponent<GameManager> ().saveFolder == "MainLevels"){
			//**save the playerobject (the player)
			sceneManager.GetComponent<SceneManagement> ().movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().PauseAllPlatforms();
			StartCoroutine (sceneManager.GetComponent<SceneManagement> ().playerSaveHandler.GetComponent<PlayerSave>().SaveAll());

			//save violums
			StartCoroutine(sceneManager.GetComponent<SceneManagement> ().collectViolumSaveHandler.GetComponent<ViolumSave>().SaveAll());
			//save active states
			StartCoroutine(sceneManager.GetComponent<SceneManagement> ().simpleActiveSaveHandler.GetComponent<SimpleActiveSave>().SaveAll());
			//save programmable object including all bots and all bot states, positions, hack needs.
			StartCoroutine(sceneManager.GetComponent<SceneManagement> ().botSaveHandler.GetComponent<BotsSave>().SaveAll());
			//platforms
			StartCoroutine (sceneManager.GetComponent<SceneManagement> ().movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().SaveAll());
			//teleporter
			if (theTeleporter) {
				StartCoroutine (theTeleporter.GetComponent<TeleportStateSave> ().SaveAll ());

			}
			//block architecuter a save is handled automatically by game manager because it is not a scene specific object







				if (gManager.GetComponent<GameManager> ().onlineAccount) {
					// For online accounts, the progress upload finishes before the shared saves
					// below start.
					yield return StartCoroutine (levelProgress.GetComponent<LevelProgressTracker> ().UploadProgress ());
				}
			}

			

		// These run for every folder and are not awaited, so the print below comes before they
		// finish; completion is tracked by SaveProgressDisplay.
		StartCoroutine (sceneManager.GetComponent<SceneManagement> ().collectBlockSaveHandler.GetComponent<CollectBlockSave> ().SaveAll());
		StartCoroutine (sceneManager.GetComponent<SceneManagement> ().blockIconSaveHandler.GetComponent<BlockIconSave> ().SaveAll());
		StartCoroutine (sceneManager.GetComponent<SceneManagement> ().switchSaveHandler.GetComponent<SwitchSave> ().SaveAll());
		StartCoroutine (sceneManager.GetComponent<SceneManagement> ().objectSlotSaveHandler.GetComponent<SlotSave> ().SaveAll());
		if (sceneManager.GetComponent<SceneManagement> ().isUserMadeLevel) {
			StartCoroutine (sceneManager.GetComponent<SceneManagement> ().userLevelSaveHandler.GetComponent<LevelObjects> ().SaveAll());
		}




		print ("BACK FROM YIELDING SAVES");
			yield return null;
		

}



	/// <summary>
	/// Plays the confirmation sound and hides the progress display only after the clip's full
	/// length.
	/// </summary>
	public IEnumerator ConfirmSaveDone(){ 
		print(
			"total update count is " + 
			saveProgress.GetComponent<SaveProgressDisplay> ().stepCount);

		GetComponent<AudioSource>().Play();
		float length = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(length);
		saveProgress.SetActive (false);
		
	}

	public void SaveClick(){
	
		StartCoroutine (DoTheSave ());
	}
}
