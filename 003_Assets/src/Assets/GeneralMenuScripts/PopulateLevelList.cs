/*
 * Loads the player's custom level names and shows them as a list of text entries under this
 * object, and can save that list back. Whether the names come from ES2 local storage or from a web
 * server through ES2Web depends on GameManager.onlineAccount. LoadAll and SaveAll copy settings
 * from the "GameManager" object into fields that the download, upload and PrepareList steps then
 * read, so one of them must run before those. Loaded names are handed to
 * GameManager.customLevelNames, and PrepareList rebuilds the entries from that list. SaveAll
 * reports each finished save to SaveProgressDisplay.UpdateCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopulateLevelList : MonoBehaviour
{
    private GameObject gManager;
    private GameObject saveProgress;

    private string levelName;
    private string saveFolder;
    private string authToken;
    private string myURL;
    private string playerID;

    public List<string> customLevelNamesFirst = new List<string>();

    public List<string> customLevelNames = new List<string>();

    public GameObject myScroll;


    private void Start()
    {
        print ("I started");
    }


    private void OnEnable () 
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        print (scene.name);

        if (scene.name == "MainMenu")
        {
            print ("yep");
        }
    }

    public IEnumerator DownloadCustomLevelData(string tag)
    {
        // Counts the retries made after the first download attempt.
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        // The remote file name joins "customLevelNames", the save folder and the user name, and
        // the school ID goes in as the web user name, so each user in a school gets a separate
        // file.
        myURL = myURL + "?webfilename=customLevelNames" + saveFolder + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";  
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);  // the tag is optional in download

        print ("pop level load url " + myURL);

        yield return StartCoroutine(web.Download());

        // After the first attempt, the download is repeated while the error code is "00", up to
        // five more times, so there are at most six attempts in all.
        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;

            yield return StartCoroutine(web.Download());
        }
    
        // On failure both lists are emptied and the list is rebuilt, so the UI shows no entries
        // rather than stale ones.
        if(web.isError) 
        {
            Debug.LogError(web.errorCode + ":" + web.error);
            customLevelNames.Clear();
            gManager.GetComponent<GameManager>().customLevelNames.Clear();
            PrepareList();
        } 
        else 
        {
            customLevelNames.Clear();

            // The auth token is also the tag read from the downloaded data, matching the tag put
            // in the URL. LoadList returns a new list, so the Clear above empties only the old
            // one.
            customLevelNames = web.LoadList<string>(authToken); 

            gManager.GetComponent<GameManager>().customLevelNames.Clear();
            // After this assignment this component and GameManager hold the same list object, so a
            // change made through either is seen by both.
            gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;

            PrepareList();
        }

        yield return null;
    }


    public IEnumerator LoadAll()
    {
        // Refreshes every setting on each load, because the download URL and the local key are
        // built from them.
        gManager = GameObject.Find("GameManager");
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        playerID = gManager.GetComponent<GameManager>().playerID;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print ("online load " + myURL);

            yield return StartCoroutine(DownloadCustomLevelData("customLevelNames"));
        }
        else
        {
            print("should be loading");
            // Local key is player ID + save folder + "customLevelNames.txt" with the tag
            // "customLevelNames", the same key that SaveAll writes.
            if (ES2.Exists(playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames"))     // check if the file exists
            {
                customLevelNames.Clear();
                customLevelNames = ES2.LoadList<string>(playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames");
                yield return new WaitForSeconds(.25f);
                // Reads the first element, so the stored list must have at least one entry;
                // SaveAll writes it only when the list is non-empty.
                print ("cust levl " + customLevelNames[0]);

                gManager.GetComponent<GameManager>().customLevelNames.Clear();
                gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;

                PrepareList();
            }
        }
    }


    /// <summary>
    /// Sends the list to the same remote file that DownloadCustomLevelData reads, retrying on error
    /// code "00" as the download does. The progress display is advanced only when the upload
    /// succeeds.
    /// </summary>
    public IEnumerator UploadCustomLevels(List<string> customLevelList, string tag)
    {
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        myURL = myURL + "?webfilename=customLevelNames" + saveFolder + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);

        print ("pop level save url " + myURL);

        yield return StartCoroutine(web.Upload(customLevelList));

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;

            yield return StartCoroutine(web.Upload(customLevelList));
        }

        if(!web.isError) 
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
            print ("custom level name saved");
        }  

        yield return null;
    }


    /// <summary>
    /// Saves GameManager's current names list online or locally and reports one step to
    /// SaveProgressDisplay, then clears the name input and rebuilds the list.
    /// </summary>
    public IEnumerator SaveAll()
    {
        gManager = GameObject.Find("GameManager");
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        customLevelNames = gManager.GetComponent<GameManager>().customLevelNames;

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        playerID = gManager.GetComponent<GameManager>().playerID;

        // Must be found here, since UploadCustomLevels uses it to report progress.
        saveProgress = GameObject.Find("SaveProgress");

        if (customLevelNames.Count > 0)
        {
            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                print ("online save");

                yield return StartCoroutine(UploadCustomLevels(customLevelNames, "customLevelNames"));  
            }
            else
            {
                ES2.Save(customLevelNames, playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames");

                saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();

                print ("offline save");
            }
        }   
        else
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();

            print ("nobot save");
        }

        GameObject inputFieldText = GameObject.Find("SaveLevelInputField");

        inputFieldText.GetComponent<UnityEngine.UI.InputField>().text = string.Empty;
    
        PrepareList();

        yield return null;
    }

    /// <summary>
    /// Rebuilds the visible list: removes the existing entries, adds one prefab instance per name
    /// in GameManager.customLevelNames, then resets the height and scroll position.
    /// </summary>
    private void PrepareList()
    {
        // GetComponentsInChildren also returns this object's own Transform, which the check below
        // skips so that only the entries are destroyed.
        Transform[] myTransforms = gameObject.GetComponentsInChildren<Transform>();
        for (var t = 0; t < myTransforms.Length; t++)
        {
            if (myTransforms[t].gameObject != gameObject)
                Destroy(myTransforms[t].gameObject);
        }

        string prefabName;
        // The same script serves two lists, and the object's name decides which entry prefab is
        // used.
        if (gameObject.name == "SaveGameList")
        {
            prefabName = "LevelNameField";
        }
        else
        {
            prefabName = "LoadLevelNameField";
        }

        customLevelNames = gManager.GetComponent<GameManager>().customLevelNames;

        if (gManager.GetComponent<GameManager>().customLevelNames.Count > 0)
            print ("in prep " + gManager.GetComponent<GameManager>().customLevelNames[0]);

        for (var i = 0; i < customLevelNames.Count; i++)
        {
            // Loads the prefab by name from Resources under "Prefabs/UIPrefabs/".
            GameObject listPrefab = Instantiate(Resources.Load("Prefabs/UIPrefabs/" + prefabName), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            listPrefab.transform.SetParent(transform);
            string position = i.ToString();
            // Turns the stored underscore form back into spaces for display, for example
            // "My_Level" shows as "My Level".
            var levelName = customLevelNames[i].Replace("_"," ");
            listPrefab.GetComponent<UnityEngine.UI.Text>().text = levelName;
            // Scale is reset after parenting, since SetParent keeps the world transform by default
            // and the entry could otherwise take a different scale under the canvas.
            listPrefab.transform.localScale = new Vector3(1,1,1);
        }

        Vector2 myRtrans = gameObject.GetComponent<RectTransform>().sizeDelta;

        // The height is set to a fixed 810 whatever the number of entries.
        myRtrans.y = 810;

        gameObject.GetComponent<RectTransform>().sizeDelta = myRtrans;

        // Moves the scrollbar to 1, the end of its value range.
        myScroll.GetComponent<UnityEngine.UI.Scrollbar>().value = 1;
    }
}
