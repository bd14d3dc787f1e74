/*
 * Saves and restores the positions of the objects in allMovingPlatforms. Online accounts use an
 * ES2 web store and others use a local ES2 file. SaveAll and LoadAll run as coroutines. Each first
 * reloads the level name, save folder, player id, server URL and auth token from the GameManager,
 * then branches on onlineAccount. Saved entries are matched to platforms by list index alone, so
 * allMovingPlatforms must keep the same order between a save and a load. PauseAllPlatforms and
 * ResumeAllPlatforms switch each platform's EasyMover off or on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MovingPlatformsSave : MonoBehaviour {

    private string levelName;
    private string saveFolder;
    GameObject gManager;
    GameObject saveProgress;
    string authToken;
    string myURL;
    string playerID;
    /// <summary>
    /// One entry per platform, in the same order as allMovingPlatforms.
    /// </summary>
    public List<MovingPlatformSaveValues> movingPlatformList = new List<MovingPlatformSaveValues>();
    public List<GameObject> allMovingPlatforms;

    // Use this for initialization
    void Start()
    {
        gManager = GameObject.Find("GameManager");
    }

    public void PauseAllPlatforms()
    {
        if (allMovingPlatforms.Count > 0)
        {
            for (int i = 0; i < allMovingPlatforms.Count; i++)
            {
                // Each platform needs an EasyMover on itself or a child; without one,
                // GetComponentInChildren returns null and this line throws.
                allMovingPlatforms[i].GetComponentInChildren<EasyMover>().enabled = false;
            }
        }

    }

    public void ResumeAllPlatforms()
    {
        if (allMovingPlatforms.Count > 0)
        {
            for (int i = 0; i < allMovingPlatforms.Count; i++)
            {
                allMovingPlatforms[i].GetComponentInChildren<EasyMover>().enabled = true;
            }
        }

    }






    /// <summary>
    /// Uses the saveFolder, levelName, myURL, authToken and saveProgress fields that SaveAll sets,
    /// so it must run after SaveAll has filled them.
    /// </summary>
    public IEnumerator UploadPlatformData(List<MovingPlatformSaveValues> movingPlatformList, string tag){
		
	
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager>().schoolID;
		string userName = gManager.GetComponent<GameManager>().username;
                // myURL is appended to in place. It must hold only the base school URL on entry,
                // which SaveAll ensures by reloading it. The web file name joins
                // "movingPlatformData", the save folder, the level and the username, and the
                // school id goes in webusername.
                myURL = myURL + "?webfilename=movingPlatformData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_ES2_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL+"&tag="+authToken);		
                yield return StartCoroutine(web.Upload(movingPlatformList));
		// Repeats the upload while errorCode is "00", up to five more times, so there are at most
		// six attempts.
		while(web.errorCode == "00" && uploadTry < 5){
			Debug.LogError(web.errorCode+":"+web.error+" Try "+uploadTry); 
			uploadTry ++;
                        yield return StartCoroutine(web.Upload(movingPlatformList));
		}
		print("ot of while try is "+uploadTry+"name is mov plat save");

		if(!web.isError){
			
			// The save counter advances only when the final attempt reports no error.
			saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
		}
		yield return null;

	}



	public IEnumerator DownloadPlatformData(string tag){
		int uploadTry = 0;
		string schoolDB = gManager.GetComponent<GameManager>().schoolID;
		string userName = gManager.GetComponent<GameManager>().username;
                // Builds the same web file name as the upload, so a download finds what
                // UploadPlatformData wrote for the same folder, level and user.
                myURL = myURL + "?webfilename=movingPlatformData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_ES2_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL+"&tag="+authToken);		
		yield return StartCoroutine(web.Download());
		while(web.errorCode == "00" && uploadTry < 5){
			Debug.LogError(web.errorCode+":"+web.error+" Try "+uploadTry); 
			uploadTry ++;
		    yield return StartCoroutine(web.Download());
		}
		print("ot of while try is "+uploadTry+"name is mov plat save");

		if(web.isError){
			Debug.LogError(web.errorCode+":"+web.error);

		}else{
			movingPlatformList.Clear();
			// Replaces the field with the downloaded list, read using the auth token as the tag.
			movingPlatformList = web.LoadList<MovingPlatformSaveValues>(authToken);
			for(int i = 0; i < allMovingPlatforms.Count; i++){
				// Indexes the saved list by the platform count. If fewer entries were saved than
				// there are platforms, this throws ArgumentOutOfRangeException.
				allMovingPlatforms[i].transform.position = movingPlatformList[i].platformPosition;
				print("plat load is "+movingPlatformList[i].platformPosition);

			}

		}
		yield return null;

	}
				



	public IEnumerator SaveAll(){
		levelName = gManager.GetComponent<GameManager>().levelToStart;
		saveFolder = gManager.GetComponent<GameManager>().saveFolder;
		playerID = gManager.GetComponent<GameManager>().playerID;
		saveProgress = GameObject.Find ("SaveProgress");

                myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        
        // With no platforms nothing is written, but UpdateCount is still called, as after a real
        // save.
        if (allMovingPlatforms.Count > 0)
        {
            movingPlatformList.Clear();
            for (int i = 0; i < allMovingPlatforms.Count; i++)
            {
                // Only the world position of each platform is stored.
                movingPlatformList.Add(new MovingPlatformSaveValues()
                {
                    platformPosition = allMovingPlatforms[i].transform.position,


                });
                print("plat save is " + allMovingPlatforms[i].transform.position);


            }
            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                print("online save");
                yield return StartCoroutine(UploadPlatformData(movingPlatformList, "movingPlatformData" + levelName));


            }
            else
            {

                // ES2 file path plus tag. Player id "7", folder "CustomLevels" and level "Lvl1"
                // give "7CustomLevelsLvl1movingPlatformData.txt?tag=movingPlatformData7Lvl1".
                // LoadAll builds the identical string.
                ES2.Save(movingPlatformList, playerID + saveFolder + levelName + "movingPlatformData.txt" + "?tag=" + "movingPlatformData" + playerID + levelName);
                saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
                print("offline save");

            }
        }
        else
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
            print("no plat save");
        }
        yield return null;

	
	
    }




    public IEnumerator LoadAll(){


        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        playerID = gManager.GetComponent<GameManager>().playerID;



        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

		if (gManager.GetComponent<GameManager> ().onlineAccount) {
			print ("online load");
			yield return StartCoroutine (DownloadPlatformData ("movingPlatformData" + levelName));
		}else{
		// With no local file, the platforms are left where they are.
		if (ES2.Exists(playerID+saveFolder+levelName+"movingPlatformData.txt" + "?tag=" + "movingPlatformData" + playerID + levelName)) {
                movingPlatformList.Clear();
				movingPlatformList = ES2.LoadList<MovingPlatformSaveValues>(playerID+saveFolder+levelName+"movingPlatformData.txt" + "?tag=" + "movingPlatformData" + playerID + levelName);
				print("i loaded platform file");
                for (int i = 0; i < allMovingPlatforms.Count; i++)
                {

                    // Uses the same index matching as the online load, so the saved list needs at
                    // least as many entries as allMovingPlatforms.
                    allMovingPlatforms[i].transform.position = movingPlatformList[i].platformPosition;
                    print("plat load is " + movingPlatformList[i].platformPosition);

                }
            }


        }
        yield return null;

    }
    }

/// <summary>
/// Per-platform record serialised by ES2; it holds only the position.
/// </summary>
public class MovingPlatformSaveValues{

        public Vector3 platformPosition { get; set; }

    }
