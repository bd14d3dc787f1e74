/*
 * Captures and restores the state of each player object listed by the SceneManagement component:
 * parent, position, scale, respawn value, active flag and tutorial trigger. sceneManager must be
 * assigned beforehand. Start takes the player list from it, and SaveAll and LoadAll read it again
 * along with the level, folder, player id, URL and token from the GameManager. Online accounts go
 * through ES2Web under a per-user web file, and others use a local ES2 file keyed by player id,
 * folder and level. Saved entries map to players by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSave : MonoBehaviour {
	
	public GameObject sceneManager;

	/// <summary>
	/// Refers to the SceneManagement players list itself, so changes to that list show here.
	/// </summary>
	private List<GameObject> allPlayers;
	private string levelName;
	private string saveFolder;
	string myURL;
	string authToken;
	string playerID;
	GameObject gManager;
	GameObject progressHolder;
	GameObject saveProgress;
	public List<PlayerSaveValues> savedPlayerList = new List<PlayerSaveValues>();


	// Use this for initialization
	void Start () 

	{
		
		allPlayers = sceneManager.GetComponent<SceneManagement>().players;
		gManager = GameObject.Find ("GameManager");
		
	}
	
	public IEnumerator UploadPlayerData(List<PlayerSaveValues> playerData, string tag){
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager>().schoolID;
		string userName = gManager.GetComponent<GameManager>().username;
                // Appends to myURL in place, so it must hold only the base URL on entry. SaveAll
                // reloads it before calling this.
                myURL = myURL + "?webfilename=playerData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_ES2_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL +"&tag="+authToken);
		yield return StartCoroutine( web.Upload (playerData));
		// Retries while errorCode is "02", with at most five extra uploads.
		while(web.errorCode == "02" && uploadTry < 5){
			Debug.LogError(web.errorCode+":"+web.error+" PLAYER SAVE ERROR "+uploadTry); 
			uploadTry ++;
			    yield return StartCoroutine( web.Upload (playerData));
		}
		if(!web.isError){
			// saveProgress is set by SaveAll, which is why this upload depends on SaveAll running
			// first.
			saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
		}
		print("Player Save success");

	}


	public IEnumerator DownloadPlayerData( string tag){
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager>().schoolID;
		string userName = gManager.GetComponent<GameManager>().username;
                myURL = myURL + "?webfilename=playerData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_ES2_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL +"&tag="+authToken);
		yield return StartCoroutine( web.Download());
		// The download retries on "00", with at most five extra attempts.
		while(web.errorCode == "00" && uploadTry < 5){
			Debug.LogError(web.errorCode+":"+web.error+" Try "+uploadTry); 
			uploadTry ++;
			yield return StartCoroutine( web.Download());
		}
		print("ot of while try is "+uploadTry+"name is player save");
		if(web.isError){
			Debug.LogError(web.errorCode+":"+web.error);
		}else{
			savedPlayerList.Clear();
			savedPlayerList = web.LoadList<PlayerSaveValues>(authToken);
			// This loop is bounded by the downloaded count, so a saved list longer than allPlayers
			// throws here. The offline load bounds by allPlayers instead.
			for(int i = 0; i < savedPlayerList.Count; i++){
				
				// The parent is restored before position and scale, so localScale applies relative
				// to the restored parent. Position is set in world space.
				allPlayers[i].transform.parent = savedPlayerList[i].playerParent;
				allPlayers[i].transform.position = savedPlayerList[i].playerPosition;
				allPlayers[i].transform.localScale = savedPlayerList[i].playerScale;
				allPlayers[i].GetComponent<ProgrammableObject>().currentRespawn = savedPlayerList[i].playerRespawn;

				allPlayers[i].SetActive(savedPlayerList[i].isActive);
				// GetComponentInChildren(true) also searches inactive children, so the trigger is
				// found even after SetActive(false).
				allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).enabled = savedPlayerList[i].tutorialTriggerActive;
				allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).tutorialTriggerName = savedPlayerList[i].tutorialTriggerName;
			}
			// Only the online path calls ActivateTheActive after restoring the players.
			sceneManager.GetComponent<SceneManagement>().ActivateTheActive();
		}



	}	
	
	public IEnumerator SaveAll(){
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID = gManager.GetComponent<GameManager>().playerID;
		allPlayers = sceneManager.GetComponent<SceneManagement>().players;
		saveProgress = GameObject.Find ("SaveProgress");
		// Cleared first so repeated saves do not accumulate entries.
		savedPlayerList.Clear ();

                myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

		for(int i = 0; i < allPlayers.Count; i++){
			print("player is "+allPlayers[i].name);
			savedPlayerList.Add(new PlayerSaveValues(){
				
				playerParent = allPlayers[i].transform.parent,
				playerPosition = allPlayers[i].transform.position,
				playerScale = allPlayers[i].transform.localScale,
                                playerRespawn = allPlayers[i].GetComponent<ProgrammableObject>().currentRespawn,
				isActive = allPlayers[i].activeSelf,
				tutorialTriggerActive=allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).enabled,
                                tutorialTriggerName=allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).tutorialTriggerName,

			});

		}
		// Reads allPlayers[0], so SaveAll throws if the scene has no players.
		print("Player Saved Pos "+allPlayers[0].transform.position);
		
		// If the handler lists any moving platforms, they are resumed before the player data is
		// written.
		if(sceneManager.GetComponent<SceneManagement>().movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().allMovingPlatforms.Count > 0){
			sceneManager.GetComponent<SceneManagement>().movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().ResumeAllPlatforms();


		}

		if(gManager.GetComponent<GameManager>().onlineAccount){
			print("online save");
			yield return StartCoroutine(UploadPlayerData(savedPlayerList, "playerData"+levelName));
			
		}else{

			// Local ES2 path and tag built from the player id, folder and level. LoadAll checks
			// and reads the identical string.
			ES2.Save(savedPlayerList, playerID+saveFolder+levelName+"playerData.txt"+"?tag="+"playerData"+playerID+levelName);
			saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
			print("offline save player");
		}
		yield return null;

	}

	public IEnumerator LoadAll(){
		// Finds GameManager again, so LoadAll does not depend on Start having run first.
		gManager = GameObject.Find ("GameManager");
		levelName = gManager.GetComponent<GameManager> ().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID = gManager.GetComponent<GameManager>().playerID;
		allPlayers = sceneManager.GetComponent<SceneManagement> ().players;




                myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online load");
			yield return StartCoroutine (DownloadPlayerData ("playerData" + levelName));
		} else {
		
			if (ES2.Exists(playerID+saveFolder+levelName+"playerData.txt"+"?tag="+"playerData"+playerID+levelName))
			{
				savedPlayerList.Clear ();
				savedPlayerList = ES2.LoadList
					<PlayerSaveValues>(playerID+saveFolder+levelName+"playerData.txt"+"?tag="+"playerData"+playerID+levelName);
				// Bounded by allPlayers, so the saved list must have at least as many entries as
				// there are players.
				for(int i = 0; i < allPlayers.Count; i++){
					
					allPlayers[i].transform.parent = savedPlayerList[i].playerParent;
					allPlayers[i].transform.position = savedPlayerList[i].playerPosition;
					allPlayers[i].transform.localScale = savedPlayerList[i].playerScale;
					allPlayers[i].GetComponent<ProgrammableObject>().currentRespawn = savedPlayerList[i].playerRespawn;

					allPlayers[i].SetActive(savedPlayerList[i].isActive);
					allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).enabled = savedPlayerList[i].tutorialTriggerActive;
					allPlayers[i].GetComponentInChildren<ObjectTutorialCollider>(true).tutorialTriggerName = savedPlayerList[i].tutorialTriggerName;

					print(allPlayers[i].name + "  respy " + allPlayers[i].GetComponent<ProgrammableObject>().currentRespawn);
				}
				
			}
		}
		yield return null;
	}

	/// <summary>
	/// Turns on PlayerInput for each player, but only in levels that are not user-made. It uses
	/// allPlayers as last set by Start, SaveAll or LoadAll.
	/// </summary>
	public void ActivatePlayers(){
	
		if (!sceneManager.GetComponent<SceneManagement> ().isUserMadeLevel) {
			for (int i = 0; i < allPlayers.Count; i++){
				allPlayers [i].GetComponent<PlayerInput> ().enabled = true;
			}
		}



	}

}
/// <summary>
/// Per-player record serialised by ES2. Its fields mirror those copied in SaveAll and restored in
/// both load paths.
/// </summary>
public class PlayerSaveValues{
	public Transform playerParent { get; set; }
	public Vector3 playerPosition { get; set; }
	public Vector3 playerScale { get; set; }
	public int playerRespawn { get; set; }
	public bool isActive { get; set; }
	public bool tutorialTriggerActive { get; set; }
	public string tutorialTriggerName { get; set; }
}
