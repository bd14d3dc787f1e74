/*
 * Saves and restores two flags, loopThrough and switchThrough, of the TeleportCode on this object
 * or its children, as a one-entry list. Whether it goes through the web or local ES2 calls depends
 * on GameManager.onlineAccount. Start finds the GameManager, and SaveAll and LoadAll then copy the
 * level, folder, URL, token and player id into fields the upload and download coroutines read. A
 * successful save reports to SaveProgressDisplay.UpdateCount.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class TeleportStateSave : MonoBehaviour
{
    string levelName;
    string saveFolder;
    GameObject gManager;
    GameObject saveProgress;
    string authToken;
    /// <summary>
    /// Base URL copied from GameManager.schoolUrl; the upload and download coroutines append their
    /// query string onto this field itself.
    /// </summary>
    string myURL;
    string playerID;

    /// <summary>
    /// Holds a single entry after SaveAll, and loading reads only index 0.
    /// </summary>
    public List<TeleporterSaveValues> teleportSavedList = new List<TeleporterSaveValues>();

    void Start()
    {
        gManager = GameObject.Find("GameManager");
    }

    /// <summary>
    /// Uploads with one attempt plus up to five retries while errorCode is "00", so at most six
    /// tries; the webfilename is "teleportData" + saveFolder + levelName + user name. It reads
    /// saveProgress, which only SaveAll sets.
    /// </summary>
    public IEnumerator UploadTeleportData(List<TeleporterSaveValues> teleportSavedList, string tag)
    {

        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "teleportData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Upload(teleportSavedList));

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Upload(teleportSavedList));
        }
        print("ot of while try is " + uploadTry + "name is teleport save");
        // UpdateCount runs only when the final attempt shows no error.
        if (web.isError == false)
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }


        yield return null;

    }


    /// <summary>
    /// Uses the same file name and retry scheme as UploadTeleportData, with fields that LoadAll
    /// sets.
    /// </summary>
    public IEnumerator DownloadTeleportData(string tag)
    {
        int uploadTry = 0;


        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "teleportData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Download());

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Download());
        }
        print("ot of while try is " + uploadTry + "name is teleport save");
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            teleportSavedList.Clear();
            teleportSavedList = web.LoadList<TeleporterSaveValues>(authToken);

            // Only entry 0 is applied, so any further entries in the downloaded list are ignored.
            GetComponentInChildren<TeleportCode>().loopThrough = teleportSavedList[0].loopThrough;
            GetComponentInChildren<TeleportCode>().switchThrough = teleportSavedList[0].switchThrough;
        }


        yield return null;
    }


    
    public IEnumerator SaveAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        saveProgress = GameObject.Find("SaveProgress");
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;

        teleportSavedList.Clear();

        // GetComponentInChildren checks this object first, then its children, and returns the
        // first TeleportCode found; loading uses the same lookup, so both reach the same component
        // while the hierarchy is unchanged.
        teleportSavedList.Add(new TeleporterSaveValues
        {
            loopThrough = GetComponentInChildren<TeleportCode>().loopThrough,
            switchThrough = GetComponentInChildren<TeleportCode>().switchThrough
        });
            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                print("online save");
            yield return StartCoroutine(UploadTeleportData(teleportSavedList, "teleportData" + levelName));
            }
            else
            {
            // Local key example: playerID "p7", saveFolder "S/" and level "L1" give
            // "p7S/L1teleportData.txt?tag=teleportDataL1"; LoadAll checks and loads the same
            // string.
            ES2.Save(teleportSavedList, playerID + saveFolder + levelName + "teleportData" + ".txt" + "?tag=" + "teleportData" + levelName);
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
            print("offline save");
            }

        yield return null;
    }
    public IEnumerator LoadAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;
        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print("online load");
            yield return StartCoroutine(DownloadTeleportData("teleportData" + levelName));
        }
        else
        {
        // If ES2.Exists reports no entry under this key, the teleporter flags are left as they
        // are.
        if (ES2.Exists(playerID + saveFolder + levelName + "teleportData" + ".txt" + "?tag=" + "teleportData" + levelName))
        {
            teleportSavedList.Clear();
            teleportSavedList = ES2.LoadList<TeleporterSaveValues>(playerID + saveFolder + levelName + "teleportData" + ".txt" + "?tag=" + "teleportData" + levelName);
            print("i loaded simple teleport data");
            GetComponentInChildren<TeleportCode>().loopThrough = teleportSavedList[0].loopThrough;
            GetComponentInChildren<TeleportCode>().switchThrough = teleportSavedList[0].switchThrough;

            }
        }
        yield return null;
    }

}

/// <summary>
/// One saved pair of teleporter flags.
/// </summary>
public class TeleporterSaveValues
{
    public bool loopThrough { get; set; }
    public bool switchThrough { get; set; }
}
