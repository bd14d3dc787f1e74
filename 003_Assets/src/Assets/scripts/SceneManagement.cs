/*
 * Restores and saves the per-level state of a running scene, and drives the start-up sequence that
 * brings a loaded level into play. Start finds the GameManager object and runs ViolumCount.
 * ViolumCount loads this class's own values through SceneManagerLoad, which reads an Easy Save 2
 * file offline or downloads it through ES2Web online. It then runs each save handler's LoadAll in
 * turn, sets up the camera, violum panels and level-specific UI, waits, activates players, opens
 * the doors and unloads the previous scene through RemoveOldScene. SceneManagerSave writes the
 * same values back as a single-entry list, and Update handles Tab character switching and the
 * help-mode click. Every save and load coroutine reads gManager, so Start must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using TUIOsharp;
using System.Linq;


/// <summary>
/// Scene-wide controller that holds the active character, respawn bookkeeping and violum counts,
/// and sequences loading of all save handlers.
/// </summary>
public class SceneManagement : MonoBehaviour 
{
	

	/// <summary>
	/// Order in this list is the order Tab cycles through characters.
	/// </summary>
	public List<GameObject> players = new List<GameObject>();
	public List<GameObject> saveHandlers = new List<GameObject>();
	public bool canConnectBlocks = true;

	public bool isUserMadeLevel;
	public bool editorModeActive = false;

	public GameObject levelCompPanel;

	public GameObject activePlayer;
	public GameObject activeObject;
	public GameObject activePanel;
	public GameObject activeCodePanel;

	public GameObject curentTutorial;
	/// <summary>
	/// Violum still missing (needed minus collected); a value of zero or less lets ViolumCount
	/// activate the teleporter.
	/// </summary>
	private int displayViolum;

	/// <summary>
	/// Found only for online accounts playing MainLevels; otherwise null, and progress percentages
	/// are then neither saved nor restored.
	/// </summary>
	private GameObject progressHolder;

	public bool changeOfScene;

	public GameObject playerSaveHandler;
	public GameObject blockIconSaveHandler;
	public GameObject collectBlockSaveHandler;
	public GameObject collectViolumSaveHandler;
	public GameObject objectSlotSaveHandler;
	public GameObject switchSaveHandler;
	public GameObject simpleActiveSaveHandler;
	public GameObject movingPlatformSaveHandler;
	public GameObject botSaveHandler;
	public GameObject userLevelSaveHandler;

	public GameObject hackPanel;

	public string activeCodePanelName;

	public GameObject violumPanel;
	public GameObject teleportPanel;
	public GameObject tabPanel;
	public GameObject controlPanel;
	private GameObject theTeleporter;

	public GameObject topDoor;
	public GameObject bottomDoor;

	public GameObject loadingCircle;

	private GameObject  gManager;

	/// <summary>
	/// After RenumberRespawns, a respawn's position in this list equals its respawn number, and
	/// activeRespawn indexes into it.
	/// </summary>
	public List<GameObject> respawns = new List<GameObject>();
	public List<GameObject> respawnObjects = new List<GameObject>();

	public List<GameObject> tutorialSteps = new List<GameObject>();

	private Texture2D cursorTexture;

	public GameObject[] instMes;

	public GameObject Tutorial;

	public bool tutorialRunning;

	public Transform startCharacter;

	public List<GameObject> blocksWithReserve = new List<GameObject>();

	public int violumNeeded;
	public int violumCollected;

	public bool helpModeActive;
	public int activeRespawn;
	public int tutorialStep;
	public int respawnCount;
	public ES2AutoSaveManager mgr;
	public GameObject startWithTutorial;

	public bool iLoaded;
	public bool needCodePanels;

	public GameObject saveProgress;
	/// <summary>
	/// Name of the saved active player when no object with that name existed at load time; empty
	/// when the lookup succeeded.
	/// </summary>
	public string waitForActivePlayer;

	private string saveFolder;

	private string authToken;
	private string myURL;
	private string playerID;

	public List<GameObject> allCodePanels = new List<GameObject>();

	/// <summary>
	/// Holds one SceneManagerSaveValues entry; loaders read only index 0.
	/// </summary>
	public List<SceneManagerSaveValues> sceneManagementSave = new List<SceneManagerSaveValues>();

	private Vector3 panOrigin;
	private Vector3 oldPos;

	private bool bDragging;

	public string requiredBlock;
	void Awake () 
	{
	}

	/// <summary>
	/// Frees unreferenced assets and then forces a managed garbage collection.
	/// </summary>
	public void CleanMe(){
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public void CleanUp(){
		// Runs the cleanup 0.75 s later instead of in the current frame.
		Invoke("CleanMe", .75f);
	}

	void OnApplicationQuit(){
	}

	void HelpModeOff(){
		helpModeActive = false;
	}

	/// <summary>
	/// Sets each respawn's number to its index in the list, so that player currentRespawn values,
	/// activeRespawn and list positions agree. For example, after the second of three respawns is
	/// removed, the former third one becomes number 1.
	/// </summary>
	public void RenumberRespawns(){
		for (int i = 0; i < respawns.Count; i++) {
			respawns[i].GetComponentInChildren<RespawnScript>().myRespawnNumber = i;
		}
	}

	void Update () 
	{
		// A click in help mode restores the cursor texture right away, but helpModeActive stays
		// true for 0.2 s after the click.
		if(Input.GetMouseButtonDown(0) && helpModeActive){
			Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
			Invoke("HelpModeOff",.2f);
		}

		// Tab moves to the next entry in players after activeObject and wraps around. With 3
		// players and activeObject at index 2, the index becomes 3 and wraps to 0. IndexOf returns
		// -1 for an object not in the list, which then yields index 0. Tab is ignored while a
		// tutorial runs.
		if (Input.GetKeyDown(KeyCode.Tab) && !tutorialRunning) 
		{
			int placeInPlayerList = players.IndexOf(activeObject);
			placeInPlayerList++;
			if(placeInPlayerList == players.Count){
				placeInPlayerList = 0;
			} 

			// activePlayer moves on only when it is the current activeObject; CharacterSwitch is
			// called on activePlayer in either case.
			if(activePlayer == activeObject){
				activePlayer = players[placeInPlayerList];
			}

			activePlayer.GetComponent<ProgrammableObject>().CharacterSwitch();
		}
	}

	void CameraRoll()
	{
	}

	/// <summary>
	/// Shows the starting tutorial only when no saved state was loaded (iLoaded stays false on a
	/// fresh start).
	/// </summary>
	void BeginTutorial()
	{
		if(startWithTutorial){
			if(!iLoaded){
				startWithTutorial.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Marks each respawn's SpawnPoint as selected when at least one player's currentRespawn equals
	/// its number, and as unselected otherwise. The inner loop breaks on the first match, so a
	/// later match overrides earlier false writes, and a respawn with no match ends false. With an
	/// empty players list, respawns are left unchanged.
	/// </summary>
	public void SetActiveRespawn()
	{
		for (int i = 0; i < respawns.Count; i++) {
			for (int j = 0; j < players.Count; j++) {
				if(players[j].GetComponent<ProgrammableObject>().currentRespawn == respawns[i].GetComponentInChildren<RespawnScript>().myRespawnNumber){
					respawns[i].transform.GetChild(0).gameObject.GetComponent<SpawnPoint>().selected = true;
					break;
				}else{
					respawns[i].transform.GetChild(0).gameObject.GetComponent<SpawnPoint>().selected = false;
				}
			}
		}
	}

	/// <summary>
	/// Final step of ViolumCount. It unloads the scene named by GameManager.levelToRemove and
	/// starts the active respawn point running. It then tells the camera pan/zoom to set up and
	/// shows the tutorial 1.5 s later.
	/// </summary>
	void RemoveOldScene()
	{
		string levelToRemove = gManager.GetComponent<GameManager>().levelToRemove;
		print ("scene would be unloaded " + levelToRemove);
		SceneManager.UnloadSceneAsync(levelToRemove);
		print ("pre respawn");
		// activeRespawn must be a valid index into respawns here.
		if(respawns.Count > 0)
			respawns[activeRespawn].transform.GetChild(0).gameObject.GetComponent<SpawnPoint>().running = true;
		print ("pre camera");
		Camera.main.GetComponent<ProCamera2DPanAndZoom>().setUpStart = true;
		print ("pre beginTut");
		Invoke("BeginTutorial", 1.5f);
	}

	/// <summary>
	/// Uploads the scene values to the school server. The remote file name joins "sceneManager",
	/// the save folder, the level name and the user name, and the auth token is passed as the
	/// ES2Web tag. The URL and token fields are refreshed from GameManager on every call.
	/// </summary>
	public IEnumerator UploadSceneData(List<SceneManagerSaveValues> sceneManagementSave, string tag)
	{
		int uploadTry = 0;
		var schoolDB = gManager.GetComponent<GameManager>().schoolID;
		var userName = gManager.GetComponent<GameManager>().username;
		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;
		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		myURL = myURL + "?webfilename=sceneManager" + saveFolder + levelName +userName+"&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";

		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Upload(sceneManagementSave));

		// Repeats the upload while the error code is "00", at most five extra attempts after the
		// first.
		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Upload(sceneManagementSave));
		}

		print ("ot of while try is " + uploadTry + "name is scene man save");

		// The save-progress counter advances only when the final attempt reported no error.
		if (!web.isError) {
			saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount ();
		}
		
		yield return null;
	}

	/// <summary>
	/// Downloads the same remote file as DownloadSceneData but applies only highestPercent.
	/// ViolumCount starts it without waiting, for online MainLevels when no saved game is loaded.
	/// </summary>
	public IEnumerator DownloadHighestProgress()
	{
		int uploadTry = 0;
		var schoolDB = gManager.GetComponent<GameManager>().schoolID;
		var userName = gManager.GetComponent<GameManager>().username;
		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;
		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		myURL = myURL + "?webfilename=sceneManager" + saveFolder + levelName +userName+"&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";

		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());

		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}

		print ("ot of while try is " + uploadTry + "name is scene man save");


		if (web.isError) {
			Debug.LogError (web.errorCode + ":" + web.error);

		} else {

			// The downloaded list replaces the field, so index 0 is the entry that was uploaded by
			// SceneManagerSave.
			sceneManagementSave.Clear();
			sceneManagementSave = web.LoadList<SceneManagerSaveValues>( authToken);


			if(progressHolder){
				print ("i am setting high as " + sceneManagementSave[0].highestPercent);
				progressHolder.GetComponent<LevelProgressTracker>().highestPercent = sceneManagementSave[0].highestPercent;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Online counterpart of the offline branch in SceneManagerLoad. It restores violum counts,
	/// tutorial state, respawns and the active player from entry 0 of the downloaded list, using
	/// the same URL and retry scheme as UploadSceneData.
	/// </summary>
	public IEnumerator DownloadSceneData(string tag)
	{
		int uploadTry = 0;
		var schoolDB = gManager.GetComponent<GameManager>().schoolID;
		var userName = gManager.GetComponent<GameManager>().username;
		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;
		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		myURL = myURL + "?webfilename=sceneManager" + saveFolder + levelName +userName+"&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";

		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());

		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}

		print ("ot of while try is " + uploadTry + "name is scene man save");

		if (web.isError) {
			Debug.LogError (web.errorCode + ":" + web.error);

		} else {

			sceneManagementSave.Clear();
			sceneManagementSave = web.LoadList<SceneManagerSaveValues>( authToken);

			violumNeeded = sceneManagementSave[0].violumNeeded;
			violumCollected = sceneManagementSave[0].violumCollected;
			tutorialStep = sceneManagementSave[0].tutorialStep;
			tutorialRunning = sceneManagementSave[0].tutorialRunning;
			respawnCount = sceneManagementSave[0].respawnCount;
			GameObject savedPlayer = GameObject.Find(sceneManagementSave[0].activePlayerName);
			activePlayer = savedPlayer;
			// When the saved name matches no object, activePlayer becomes null and the name is
			// kept in waitForActivePlayer.
			waitForActivePlayer = savedPlayer ? string.Empty : sceneManagementSave[0].activePlayerName;
			activeRespawn = sceneManagementSave[0].activeRespawn;

			print ("PRE SAVE PRE SAVE");
			// Retargets the camera for built-in levels and for PublishedLevels; with no active
			// player, the camera is left with no target.
			if(!isUserMadeLevel || gManager.GetComponent<GameManager>().saveFolder == "PublishedLevels"){
				GameObject theCamera = GameObject.Find("MainCamera");
				theCamera.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
				if(activePlayer){
					theCamera.GetComponent<ProCamera2D>().AddCameraTarget(activePlayer.transform, 1f,1f,0,new Vector2(0,0));
				}
			}

			// Both the current and the highest progress percentage come from the save when a
			// progress tracker exists.
			if(progressHolder){
				progressHolder.GetComponent<LevelProgressTracker>().percent = sceneManagementSave[0].progressPercent;
				progressHolder.GetComponent<LevelProgressTracker>().highestPercent = sceneManagementSave[0].highestPercent;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Rebuilds sceneManagementSave as one entry describing the current scene, then uploads it for
	/// online accounts or writes it with ES2.Save offline. The offline key joins playerID, save
	/// folder, level name and "sceneManager.txt", and the part after "?tag=" names the tag inside
	/// that file.
	/// </summary>
	public IEnumerator SceneManagerSave(){
		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;

		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;
		sceneManagementSave.Clear();

		bool isSwitch = false;
		bool isLoop = false;
		// hasSwitch and hasLoop become true if any player's name contains "Switch" or "Loop".
		for (int i = 0; i <players.Count; i++) {
			if(players[i].name.Contains("Switch")){
				isSwitch = true;
			}

			if(players[i].name.Contains("Loop")){
				isLoop = true;
			}
		}

		// A missing active player is stored as an empty name.
		string theActivePlayer;
		if(!activePlayer){
			theActivePlayer = string.Empty;
		} else {
			theActivePlayer = activePlayer.name;
		}

		// Progress percentages are included only when progressHolder was found in Start.
		if(progressHolder){
			sceneManagementSave.Add (new SceneManagerSaveValues{violumCollected = violumCollected, violumNeeded = violumNeeded, 
				tutorialStep = tutorialStep, tutorialRunning = tutorialRunning, respawnCount = respawnCount, 
				activePlayerName = theActivePlayer, activeRespawn = activeRespawn, hasSwitch = isSwitch, hasLoop = isLoop,
				progressPercent = progressHolder.GetComponent<LevelProgressTracker>().percent,
				highestPercent = progressHolder.GetComponent<LevelProgressTracker>().highestPercent});
		}else{
			sceneManagementSave.Add (new SceneManagerSaveValues{violumCollected = violumCollected, violumNeeded = violumNeeded, 
				tutorialStep = tutorialStep, tutorialRunning = tutorialRunning, respawnCount = respawnCount, 
				activePlayerName = theActivePlayer, activeRespawn = activeRespawn, hasSwitch = isSwitch, hasLoop = isLoop});
		}


		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online save");
			yield return  StartCoroutine (UploadSceneData (sceneManagementSave, "sceneManager" + levelName));
		} else {
			ES2.Save (sceneManagementSave, playerID + saveFolder + levelName + "sceneManager.txt?tag=sceneManager" + levelName);
			saveProgress.GetComponent<SaveProgressDisplay> ().UpdateCount ();
			print ("offline scene man save");

		}

		yield return null;
	}

	/// <summary>
	/// Restores this class's fields for the current level. Online, it waits for DownloadSceneData.
	/// Offline, it reads the local file only if it exists, and with no file nothing changes.
	/// </summary>
	public IEnumerator SceneManagerLoad(){
		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;

		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online load");
			yield return  StartCoroutine (DownloadSceneData ("sceneManager" + levelName));
			print ("BACK FROM SCENE MAN LOAD");
		} else if (ES2.Exists (playerID + saveFolder + levelName + "sceneManager.txt?tag=sceneManager" + levelName)) {
			sceneManagementSave.Clear ();
			sceneManagementSave = ES2.LoadList<SceneManagerSaveValues> (playerID + saveFolder + levelName + "sceneManager.txt?tag=sceneManager" + levelName);
			print ("i loaded scene manager file");

			violumNeeded = sceneManagementSave [0].violumNeeded;
			violumCollected = sceneManagementSave [0].violumCollected;
			tutorialStep = sceneManagementSave [0].tutorialStep;
			tutorialRunning = sceneManagementSave [0].tutorialRunning;
			respawnCount = sceneManagementSave [0].respawnCount;
			GameObject savedPlayer = GameObject.Find (sceneManagementSave [0].activePlayerName);
			// Unlike the online path, a failed lookup leaves activePlayer at its previous value.
			if (savedPlayer) {
				activePlayer = savedPlayer;
				waitForActivePlayer = string.Empty;
			} else {
				waitForActivePlayer = sceneManagementSave [0].activePlayerName;
			}
			activeRespawn = sceneManagementSave [0].activeRespawn;

			// Non-user levels retarget the camera to activePlayer, which must be set at this
			// point.
			if (!isUserMadeLevel) {
				GameObject theCamera = GameObject.Find ("MainCamera");
				theCamera.GetComponent<ProCamera2D> ().RemoveAllCameraTargets (0);
				theCamera.GetComponent<ProCamera2D> ().AddCameraTarget (activePlayer.transform, 1f, 1f, 0, new Vector2 (0, 0));

			}
		}

		yield return null;
	}

	/// <summary>
	/// Enables the CodeBlockCollect component on every collect block whose own active flag is set,
	/// so blocks left inactive by loading stay without it.
	/// </summary>
	public void ActivateTheActive() {
		print ("ACTIVATE NOW");
		var theList = collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks;
		for (int i = 0; i < theList.Count; i++) {
			if (theList [i].activeSelf) {
				theList [i].GetComponent<CodeBlockCollect> ().enabled = true;
			}
		}

	}

	/// <summary>
	/// Downloads the MainLevels levelObjectData file for the current level and user, with the same
	/// retry rule as the other downloads. The local saveFolder shadows the field, so the field is
	/// not changed.
	/// </summary>
	public IEnumerator CheckIfMainLevelsOnline(string tag){
		int uploadTry = 0;
		var schoolDB = gManager.GetComponent<GameManager>().schoolID;
		var userName = gManager.GetComponent<GameManager>().username;
		playerID = gManager.GetComponent<GameManager>().playerID;
		var levelName = gManager.GetComponent<GameManager>().levelToStart;


		string saveFolder = "MainLevels";
		myURL = gManager.GetComponent<GameManager>().schoolUrl;
		authToken = gManager.GetComponent<GameManager>().playerAuthToken;
		playerID = gManager.GetComponent<GameManager>().playerID;

		myURL = myURL + "?webfilename=levelObjectData" + saveFolder + levelName +userName+"&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";

		ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

		yield return StartCoroutine(web.Download());

		while (web.errorCode == "00" && uploadTry < 5) {
			Debug.LogError (web.errorCode + ":" + web.error + " Try " + uploadTry);
			uploadTry++;
			yield return StartCoroutine(web.Download());
		}

		yield return null;
	}

	/// <summary>
	/// Start-up sequence for the level. If a save should be loaded, it restores scene values and
	/// then each handler in a fixed order, waiting for each before the next. Otherwise it just sets
	/// up the camera. Then it updates the violum UI, applies level-specific tweaks, waits 3 s,
	/// activates players, handles completed levels and teleporter activation, opens the doors and
	/// removes the old scene.
	/// </summary>
	IEnumerator ViolumCount()
	{
		// The teleporter may exist under its scene name or as an instantiated clone.
		theTeleporter = GameObject.Find("Teleporter");

		if(!theTeleporter){
			theTeleporter = GameObject.Find("Teleporter(Clone)");
		}

		var levelName = gManager.GetComponent<GameManager>().levelToStart;
		var saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID = gManager.GetComponent<GameManager>().playerID;

		if( gManager.GetComponent<GameManager>().shouldLoadLevel){

			string levelToLoad = gManager.GetComponent<GameManager>().levelToStart;

			// Offline only: when there is no MainLevels save but a CustomLevels save exists for
			// this level, loading switches to CustomLevels and sets tempLoadFromCustom, which is
			// cleared later in this method.
			if(!gManager.GetComponent<GameManager> ().onlineAccount){
				if(!ES2.Exists (playerID + "MainLevels" + levelToLoad + "sceneManager.txt?tag=sceneManager"+ levelToLoad) 
					&& ES2.Exists(playerID + "CustomLevels"+levelToLoad+"sceneManager.txt?tag=sceneManager"+ levelToLoad)){
					gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
					gManager.GetComponent<GameManager>().tempLoadFromCustom = true;
					saveFolder = "CustomLevels";
				}
			}

			// Online accounts always attempt the load; offline needs the local file. iLoaded then
			// keeps BeginTutorial from showing the starting tutorial.
			if(ES2.Exists(playerID + saveFolder + levelToLoad + "sceneManager.txt?tag=sceneManager"+ levelToLoad) ||
				gManager.GetComponent<GameManager>().onlineAccount){
				iLoaded = true;

				print ("pre coll vioulm 1" + violumNeeded);

				yield return  StartCoroutine(SceneManagerLoad());
				// User-made levels rebuild their placed objects after the scene values are
				// restored.
				if(isUserMadeLevel){
					yield return StartCoroutine(userLevelSaveHandler.GetComponent<LevelObjects>().LoadAll());
					print ("all user objects loaded");
				}

				// Searched again after loading, so a teleporter present only after the loads is
				// found.
				theTeleporter = GameObject.Find("Teleporter");

				if(!theTeleporter){
					theTeleporter = GameObject.Find("Teleporter(Clone)");
				}

				// Handler state for non-custom folders. The teleporter load runs alongside the
				// rest, while every other LoadAll is awaited. Platforms resume only after players
				// and bots are loaded.
				if( gManager.GetComponent<GameManager>().saveFolder != "CustomLevels"){

					if(theTeleporter){
						StartCoroutine(theTeleporter.GetComponent<TeleportStateSave>().LoadAll());
					}

					if(movingPlatformSaveHandler){
						yield return StartCoroutine(movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().LoadAll());
					}
					if(collectBlockSaveHandler){
						yield return StartCoroutine(collectBlockSaveHandler.GetComponent<CollectBlockSave>().LoadAll());
					}
					if(collectViolumSaveHandler){
						yield return StartCoroutine(collectViolumSaveHandler.GetComponent<ViolumSave>().LoadAll());
					}

					if(simpleActiveSaveHandler){
						yield return StartCoroutine(simpleActiveSaveHandler.GetComponent<SimpleActiveSave>().LoadAll());
					}

					print ("pre coll vioulm 2" + violumNeeded);

					//load the character stats
					if(playerSaveHandler){
						yield return StartCoroutine(playerSaveHandler.GetComponent<PlayerSave>().LoadAll());
					}

					//Ballbot loading
					if(botSaveHandler){
						yield return StartCoroutine(botSaveHandler.GetComponent<BotsSave>().LoadAll());
					}

					if(movingPlatformSaveHandler){
						movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().ResumeAllPlatforms();
					}
				}

				// Switches, slots and block icons are loaded for every save folder, including
				// CustomLevels.
				if(switchSaveHandler){
					yield return StartCoroutine(switchSaveHandler.GetComponent<SwitchSave>().LoadAll());
				}

				if(objectSlotSaveHandler){
					yield return StartCoroutine(objectSlotSaveHandler.GetComponent<SlotSave>().LoadAll());
				}

				if(blockIconSaveHandler){
					yield return StartCoroutine(blockIconSaveHandler.GetComponent<BlockIconSave>().LoadAll());
				}

				print ("done yielding and loading parts");

				// User-made levels keep the camera unchanged and enter editor mode instead.
				if(!isUserMadeLevel){
					GameObject theCamera = GameObject.Find("MainCamera");
					theCamera.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
					theCamera.GetComponent<ProCamera2D>().AddCameraTarget(activePlayer.transform, 1f,1f,0,new Vector2(0,0));

				}else{
					editorModeActive = true; //activate if a user level
				}

			}
		}else{
			// No saved state is loaded. Online MainLevels still fetch the highest progress in the
			// background.
			if( gManager.GetComponent<GameManager>().onlineAccount && gManager.GetComponent<GameManager>().saveFolder == "MainLevels"){
				StartCoroutine(DownloadHighestProgress());
			}

			if(!isUserMadeLevel){
				//reset camera
				GameObject theCamera = GameObject.Find("MainCamera");
				theCamera.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
				theCamera.GetComponent<ProCamera2D>().AddCameraTarget(activePlayer.transform, 1f,1f,0,new Vector2(0,0));
			} else {
				editorModeActive = true;
			}

			if(movingPlatformSaveHandler){
				movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().ResumeAllPlatforms();
			}
		}



		// Online MainLevels also start downloading waypoint data if a WaypointHolder exists.
		if( gManager.GetComponent<GameManager>().onlineAccount && gManager.GetComponent<GameManager>().saveFolder == "MainLevels"){
			GameObject wayPointHolder =  GameObject.Find ("WaypointHolder");
			if(wayPointHolder){
				StartCoroutine (wayPointHolder.GetComponent<WayPointSend> ().DownloadData ());

			}
		}



		// Example: with 5 violum needed and 3 collected, displayViolum is 2. The teleport panel
		// shows 5 and the violum panel shows 3.
		displayViolum = violumNeeded - violumCollected;
		teleportPanel.GetComponentInChildren<Text>().text = violumNeeded.ToString();
		violumPanel.GetComponentInChildren<Text>().text = violumCollected.ToString();

		// In LevelOne, a player at a respawn below 2 gets the intro with the tab and control
		// panels hidden. From respawn 2 on, the "Loop" character is made clickable instead.
		if(gManager.GetComponent<GameManager>().levelToStart == "LevelOne" && activePlayer.GetComponent<ProgrammableObject>().currentRespawn < 2){
			tabPanel.SetActive(false);
			controlPanel.SetActive(false);
			if (GameObject.Find("GameIntro")) {
				StartCoroutine(GameObject.Find("GameIntro").GetComponent<GameIntro>().RunIntro());
			}
		}else if(gManager.GetComponent<GameManager>().levelToStart == "LevelOne" && activePlayer.GetComponent<ProgrammableObject>().currentRespawn >= 2){
			GameObject.Find("Loop").GetComponent<ProgrammableObject>().notClickable = false;
		}

		// In LevelNine, while the TriggerNeedSwitch object exists, the switch icon cannot be
		// dragged and is shown at half opacity.
		if(gManager.GetComponent<GameManager>().levelToStart == "LevelNine" && GameObject.Find("TriggerNeedSwitch")){
			GameObject switchIcon = GameObject.Find("SwitchGIcon");
			switchIcon.GetComponent<IconDraggable> ().enabled = false;
			var newColor = switchIcon.GetComponent<Image> ().color;
			newColor.a = .5f;
			switchIcon.GetComponent<Image> ().color = newColor;
		}

		if(respawns.Count > 0){
			respawns[activeRespawn].transform.GetChild(0).gameObject.GetComponent<SpawnPoint>().running = true;
		}

		// Players are activated only after this 3 s delay.
		yield return new WaitForSeconds(3f);

		playerSaveHandler.GetComponent<PlayerSave>().ActivatePlayers();

		GameObject topHalf = GameObject.Find("TopHalf");
		GameObject bottomHalf = GameObject.Find("BottomHalf");

		if(gManager.GetComponent<GameManager>().saveFolder == "MainLevels" || gManager.GetComponent<GameManager>().tempLoadFromCustom){
			GameObject editButton = GameObject.Find("EditorBtn");
		}

		// The CustomLevels redirect from the start of this method applies only to this one load.
		if(gManager.GetComponent<GameManager>().tempLoadFromCustom){
			gManager.GetComponent<GameManager>().tempLoadFromCustom = false;
		}


		// Each spawn point rechecks its running flag now that activeRespawn's point was set
		// running.
		foreach (var item in respawns) {
			item.GetComponentInChildren<SpawnPoint>().CheckIfRunning();
		}

		// In custom levels, all collect blocks are activated first, so ActivateTheActive enables
		// collection on every one of them.
		if(gManager.GetComponent<GameManager>().saveFolder == "CustomLevels"){
			foreach (var item in collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks) {
				item.SetActive(true);
			}
		}
		ActivateTheActive();

		Camera.main.GetComponent<ProCamera2DPanAndZoom>().setUpStart = true;

		// Play-only sessions are switched from the editor into play mode through the editor
		// button, if present.
		if(gManager.GetComponent<GameManager>().playOnly){
			GameObject editorButton = GameObject.Find("EditorBtn");
			if(editorButton){
				editorButton.GetComponent<TriggerEditorMode>().PlayMode();
			}
		}

		// A completed built-in level clears its violum counts and sets the highest progress to
		// 100. It loads violum pickups with saveFolder temporarily set to "CompletedLevels", then
		// sets the folder to "MainLevels".
		if(!isUserMadeLevel && gManager.GetComponent<GameManager>().completedLevels.Contains(gManager.GetComponent<GameManager>().levelToStart)){
			displayViolum = 0;
			violumNeeded = 0;
			violumCollected = 0;
			teleportPanel.GetComponentInChildren<Text>().text = "0";
			violumPanel.GetComponentInChildren<Text>().text = "0";
			gManager.GetComponent<GameManager>().saveFolder = "CompletedLevels";
			if(progressHolder){
				progressHolder.GetComponent<LevelProgressTracker>().highestPercent = 100;
			}

			if(collectViolumSaveHandler){
				yield return StartCoroutine(collectViolumSaveHandler.GetComponent<ViolumSave>().LoadAll());
			}

			gManager.GetComponent<GameManager>().saveFolder = "MainLevels";
		}



		// && binds tighter than ||, so this is displayViolum <= 0 together with either MainLevels
		// or PublishedLevelsPlay. Otherwise, outside CustomLevels, equal counts also activate the
		// teleporter; for example, 4 needed and 4 collected in PublishedLevels takes the second
		// branch.
		if(displayViolum <= 0 && gManager.GetComponent<GameManager>().saveFolder == "MainLevels" || 
			displayViolum <= 0 && gManager.GetComponent<GameManager>().saveFolder == "PublishedLevelsPlay"){
				GameObject collectTrigger = GameObject.Find("CollectAllViolumTrigger");
				if(collectTrigger){
					collectTrigger.SetActive(false);
				}
			print ("violum not needed");
			theTeleporter.GetComponentInChildren<TeleportCode>().Activate();
		} else if(gManager.GetComponent<GameManager>().saveFolder != "CustomLevels" && violumCollected == violumNeeded){
			GameObject collectTrigger = GameObject.Find("CollectAllViolumTrigger");
			if(collectTrigger){
				collectTrigger.SetActive(false);
			}
			print ("violum not needed");
			theTeleporter.GetComponentInChildren<TeleportCode>().Activate();
		}

		// Published levels point the camera at the active player and wait 1 s before the doors
		// open.
		if(gManager.GetComponent<GameManager>().saveFolder == "PublishedLevels" ||
			gManager.GetComponent<GameManager>().saveFolder == "PublishedLevelsPlay"){


			GameObject theCamera = GameObject.Find("MainCamera");
			theCamera.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
			theCamera.GetComponent<ProCamera2D>().AddCameraTarget(activePlayer.transform, 1f,1f,0,new Vector2(0,0));
			yield return new WaitForSeconds(1f);

		}

		// Doors open before the previous scene is unloaded and the tutorial is scheduled.
		topDoor.GetComponent<LoadDoorOpen>().OperateDoor();
		bottomDoor.GetComponent<LoadDoorOpen>().OperateDoor();
		RemoveOldScene();
	}

	/// <summary>
	/// gManager is found here before ViolumCount starts, and every save and load coroutine depends
	/// on it being present.
	/// </summary>
	void Start()
	{
		gManager = GameObject.Find("GameManager");

		if( gManager.GetComponent<GameManager>().onlineAccount && gManager.GetComponent<GameManager>().saveFolder == "MainLevels"){
			progressHolder = GameObject.Find("LevelProgressHolder");
		
		}

		StartCoroutine(ViolumCount());
	}
}
