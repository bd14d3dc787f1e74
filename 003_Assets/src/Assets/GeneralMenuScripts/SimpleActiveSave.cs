/*
 * Saves and restores whether each object in simpleActiveObjects is active, separately for each
 * level. SaveAll records every object's activeSelf into SimpleActiveSaveValues in list order, then
 * uploads the list or saves it through ES2 under a name built from the player ID, save folder and
 * levelToStart, and reports one step to SaveProgressDisplay. LoadAll reads the list back and
 * applies SetActive by index, so the order and count of simpleActiveObjects must match what was
 * saved. Start has to find GameManager before either method runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleActiveSave : MonoBehaviour
{
    private string levelName;
    private string saveFolder;

    private GameObject gManager;

    private GameObject saveProgress;

    private string authToken;

    private string myURL;

    private string playerID;

    /// <summary>
    /// One entry per object, in the same order as simpleActiveObjects.
    /// </summary>
    public List<SimpleActiveSaveValues> simpleActiveSavedList = new List<SimpleActiveSaveValues>();

    public List<GameObject> simpleActiveObjects = new List<GameObject>();


    private void Start () 
    {
        gManager = GameObject.Find("GameManager");
    }

    public IEnumerator UploadStateData(List<SimpleActiveSaveValues> simpleActiveSavedList, string tag)
    {
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        // Includes the level name in the remote file name, so each level's states are stored
        // separately.
        myURL = myURL + "?webfilename=simpleActiveData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

        yield return StartCoroutine(web.Upload(simpleActiveSavedList));

        // After the first attempt, repeats while the error code is "00", up to five more times.
        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Upload(simpleActiveSavedList));
        }
    
        print ("ot of while try is " + uploadTry + "name is active save");

        // Progress advances only on success, so a failed upload leaves the display short of 100%.
        if(!web.isError) 
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }    

        yield return null;
    }

    public IEnumerator DownloadStateData(string tag)
    {
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        myURL = myURL + "?webfilename=simpleActiveData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);  // the tag is optional in download

        yield return StartCoroutine(web.Download());

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Download());
        }
    
        print ("ot of while try is " + uploadTry + "name is active save");

        if(web.isError) 
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        } 
        else 
        {
            simpleActiveSavedList.Clear();

            simpleActiveSavedList = web.LoadList<SimpleActiveSaveValues>(authToken); 

            // Applies the states by index, so the loaded list needs at least as many entries as
            // simpleActiveObjects; a shorter list throws ArgumentOutOfRangeException.
            for (var i = 0 ; i < simpleActiveObjects.Count ; i++ )
            {
                simpleActiveObjects[i].SetActive(simpleActiveSavedList[i].isActive);
            }
        }//end of if download error

        yield return null;
    }

    //Save all files
    public IEnumerator SaveAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        saveProgress = GameObject.Find("SaveProgress");

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        playerID = gManager.GetComponent<GameManager>().playerID;

        // With no objects nothing is written, but a step is still reported so the progress total
        // can be reached.
        if (simpleActiveObjects.Count > 0)
        {
            simpleActiveSavedList.Clear();

            for (var i = 0; i < simpleActiveObjects.Count; i++)
            {
                simpleActiveSavedList.Add(new SimpleActiveSaveValues {
                    isActive = simpleActiveObjects[i].activeSelf,
                });
            }  

            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                print ("online save");
                yield return StartCoroutine(UploadStateData(simpleActiveSavedList, "simpleActiveData" + levelName));  
            }
            else
            {
                // Local key is player ID + save folder + level name + "simpleActiveData.txt", with
                // the tag "simpleActiveData" + level name; LoadAll checks and reads the same
                // string.
                ES2.Save(simpleActiveSavedList, playerID + saveFolder + levelName + "simpleActiveData.txt?tag=simpleActiveData" + levelName);

                saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();

                print ("offline save");
            }
        }
        else
        {
            print ("simple active no save but update");
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }

        yield return null;
    }

    //load all files
    public IEnumerator LoadAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        playerID = gManager.GetComponent<GameManager>().playerID;

        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print ("online load");
            yield return StartCoroutine(DownloadStateData("simpleActiveData" + levelName));
        }
        else
        {
            // When no file exists for this level, the objects keep their current states.
            if (ES2.Exists(playerID + saveFolder + levelName + "simpleActiveData.txt?tag=simpleActiveData" + levelName))     // check if the file exists
            {
                simpleActiveSavedList.Clear();

                simpleActiveSavedList = ES2.LoadList<SimpleActiveSaveValues>(playerID + saveFolder + levelName + "simpleActiveData.txt?tag=simpleActiveData" + levelName);

                print ("i loaded simple activefile");
                for (var i = 0 ; i < simpleActiveObjects.Count ; i++ )
                {
                    simpleActiveObjects[i].SetActive(simpleActiveSavedList[i].isActive);
                }
            }
        }

        yield return null;
    }
}

/// <summary>
/// Holds one object's saved active state, as one entry in the list that ES2 saves and loads.
/// </summary>
public class SimpleActiveSaveValues
{
    public bool isActive { get; set; }
}
