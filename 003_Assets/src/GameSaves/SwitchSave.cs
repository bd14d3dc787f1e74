/*
 * Saves and restores the power state of every switch in allSwitches. In user-made levels it also
 * saves where each switch's metal door stands, or both doors for a double switch. Start finds
 * GameManager, SceneManagment and MetalDoorHolder. SaveAll and LoadAll then copy the level,
 * folder, URL, token and player id into fields the upload and download coroutines use, and pick
 * web or local storage by GameManager.onlineAccount. Loading in a user-made level spawns MetalDoor
 * prefabs from Resources at the saved positions, registers them on each PowerScript, then starts
 * its Power coroutine, pairing switches and entries by index.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SwitchSave : MonoBehaviour
{
    GameObject gManager;
    GameObject sceneManager;
    /// <summary>
    /// Parent for the door objects created while loading.
    /// </summary>
    GameObject metalDoorHolder;
    string levelName;
    string saveFolder;
    GameObject saveProgress;
    string authToken;
    /// <summary>
    /// Base URL copied from GameManager.schoolUrl; the upload and download coroutines append their
    /// query string onto this field itself.
    /// </summary>
    string myURL;
    string playerID;

    /// <summary>
    /// One entry per switch, in allSwitches order.
    /// </summary>
    public List<SwitchSaveValues> switchSavedList = new List<SwitchSaveValues>();

    public List<GameObject> allSwitches = new List<GameObject>();

   
    void Start()
    {
        gManager = GameObject.Find("GameManager");
        sceneManager = GameObject.Find("SceneManagment");
        metalDoorHolder = GameObject.Find("MetalDoorHolder");
    }

    /// <summary>
    /// Uploads with one attempt plus up to five retries while errorCode is "00"; the webfilename is
    /// "switchesData" + saveFolder + levelName + user name. It reads saveProgress, which only
    /// SaveAll sets.
    /// </summary>
    public IEnumerator UploadSwitchData(List<SwitchSaveValues> switchSavedList, string tag)
    {

        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "switchesData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Upload(switchSavedList));

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Upload(switchSavedList));
        }
        print("ot of while try is " + uploadTry + "name is switch save");
        // UpdateCount runs only when the final attempt shows no error.
        if (web.isError == false)
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }
       

        yield return null;

    }
   

    /// <summary>
    /// Uses the same file name and retry scheme as UploadSwitchData, with fields that LoadAll sets.
    /// </summary>
    public IEnumerator DownloadSwitchData(string tag)
    {
        int uploadTry = 0;

        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "switchesData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Download());

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Download());
        }
        print("ot of while try is " + uploadTry + "name is switch save");
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {

            switchSavedList.Clear();
            switchSavedList = web.LoadList<SwitchSaveValues>(authToken);

            // Each switch reads entry i, so the list needs at least allSwitches.Count entries.
            for (int i = 0; i < allSwitches.Count; i++)
            {
                allSwitches[i].GetComponent<PowerScript>().powerState = switchSavedList[i].powerState;

                if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel)
                {
                    // Positions are appended, so indexes 0 and 1 below hold the just-loaded door
                    // positions only when myDoorPosition was empty beforehand.
                    allSwitches[i].GetComponent<PowerScript>().myDoorPosition.Add(switchSavedList[i].doorOnePosition);

                    // The "as GameObject" cast gives null if the instantiated object is not a
                    // GameObject; the door is parented under MetalDoorHolder and recorded in
                    // mySwitchObjects so SaveAll can later read its transform.
                    var metalDoor = Instantiate(Resources.Load("Prefabs/MetalDoor"), allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0], Quaternion.identity) as GameObject;
                    metalDoor.transform.SetParent(metalDoorHolder.transform);
                    allSwitches[i].GetComponent<PowerScript>().mySwitchObjects.Add(metalDoor);

                    // doubleSwitch comes from the switch in the scene, not from the saved entry,
                    // so a second door is created only for switches that are double now.
                    if (allSwitches[i].GetComponent<PowerScript>().doubleSwitch)
                    {
                        allSwitches[i].GetComponent<PowerScript>().myDoorPosition.Add(switchSavedList[i].doorTwoPosition);
                        var secondMetalDoor = Instantiate(Resources.Load("Prefabs/MetalDoor"), allSwitches[i].GetComponent<PowerScript>().myDoorPosition[1], Quaternion.identity) as GameObject;
                        secondMetalDoor.transform.SetParent(metalDoorHolder.transform);
                        // The second door of a double switch is marked isInverted.
                        secondMetalDoor.GetComponent<MetalDoor>().isInverted = true;
                        allSwitches[i].GetComponent<PowerScript>().mySwitchObjects.Add(secondMetalDoor);
                    }
                }
                // Power is started but not awaited; the loop moves on to the next switch as soon
                // as Power first yields.
                StartCoroutine(allSwitches[i].GetComponent<PowerScript>().Power());
            }
        }


        yield return null;
    }


    public IEnumerator SaveAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;
        saveProgress = GameObject.Find("SaveProgress");


        // With no switches nothing is written, but UpdateCount still runs, just as after a
        // successful save.
        if (allSwitches.Count > 0)
        {

            switchSavedList.Clear();
            for (int i = 0; i < allSwitches.Count; i++)
            {

                // Only user-made levels record door positions; in other levels the door fields
                // keep their default Vector3, which is zero.
                if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel)
                {
                    if (!allSwitches[i].GetComponent<PowerScript>().doubleSwitch)
                    {
                        // Copies the door object's current transform position into myDoorPosition
                        // before saving, so a moved door is saved where it now stands. This needs
                        // at least one entry already in both myDoorPosition and mySwitchObjects.
                        allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0] = allSwitches[i].GetComponent<PowerScript>().mySwitchObjects[0].transform.position;
                        switchSavedList.Add(new SwitchSaveValues
                        {
                            powerState = allSwitches[i].GetComponent<PowerScript>().powerState,
                            doorOnePosition = allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0]
                        });
                    }
                    else
                    {
                        // Double switches need two entries in each list, with index 1 being the
                        // second door.
                        allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0] = allSwitches[i].GetComponent<PowerScript>().mySwitchObjects[0].transform.position;
                        allSwitches[i].GetComponent<PowerScript>().myDoorPosition[1] = allSwitches[i].GetComponent<PowerScript>().mySwitchObjects[1].transform.position;

                        switchSavedList.Add(new SwitchSaveValues
                        {
                            powerState = allSwitches[i].GetComponent<PowerScript>().powerState,
                            doorOnePosition = allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0],
                            doorTwoPosition = allSwitches[i].GetComponent<PowerScript>().myDoorPosition[1]
                        });
                    }
                }
                else
                {
                    switchSavedList.Add(new SwitchSaveValues
                    {
                        powerState = allSwitches[i].GetComponent<PowerScript>().powerState
                    });
                }

            }
            // The tag argument passed here is built like the local key's tag part, e.g.
            // "switchesDataL1" for level "L1".
            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                print("online save");
                yield return StartCoroutine(UploadSwitchData(switchSavedList, "switchesData" + levelName));
            }
            else
            {
                // Local key example: playerID "p7", saveFolder "S/" and level "L1" give
                // "p7S/L1switchesData.txt?tag=switchesDataL1"; LoadAll checks and loads the same
                // string.
                ES2.Save(switchSavedList, playerID + saveFolder + levelName + "switchesData" + ".txt" + "?tag=" + "switchesData" + levelName);
                saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
                print("offline save");
            }
        }
        else
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
            print("no swithc save");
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
            yield return StartCoroutine(DownloadSwitchData("switchesData" + levelName));
        }
        else
        {
        // Without a local entry the switches keep their current state and no Power coroutine is
        // started.
        if (ES2.Exists(playerID + saveFolder + levelName + "switchesData" + ".txt" + "?tag=" + "switchesData" + levelName))
        {
            switchSavedList.Clear();
            switchSavedList = ES2.LoadList<SwitchSaveValues>(playerID + saveFolder + levelName + "switchesData" + ".txt" + "?tag=" + "switchesData" + levelName);
            print("i loaded switch power  file");

            // Same per-switch restore as the download path, including door spawning for user-made
            // levels.
            for (int i = 0; i < allSwitches.Count; i++)
            {
                allSwitches[i].GetComponent<PowerScript>().powerState = switchSavedList[i].powerState;

                if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel)
                {
                    allSwitches[i].GetComponent<PowerScript>().myDoorPosition.Add(switchSavedList[i].doorOnePosition);

                    var metalDoor = Instantiate(Resources.Load("Prefabs/MetalDoor"), allSwitches[i].GetComponent<PowerScript>().myDoorPosition[0], Quaternion.identity) as GameObject;
                    metalDoor.transform.SetParent(metalDoorHolder.transform);
                    allSwitches[i].GetComponent<PowerScript>().mySwitchObjects.Add(metalDoor);

                    if (allSwitches[i].GetComponent<PowerScript>().doubleSwitch)
                    {
                        allSwitches[i].GetComponent<PowerScript>().myDoorPosition.Add(switchSavedList[i].doorTwoPosition);
                        var secondMetalDoor = Instantiate(Resources.Load("Prefabs/MetalDoor"), allSwitches[i].GetComponent<PowerScript>().myDoorPosition[1], Quaternion.identity) as GameObject;
                        secondMetalDoor.transform.SetParent(metalDoorHolder.transform);
                        secondMetalDoor.GetComponent<MetalDoor>().isInverted = true;
                        allSwitches[i].GetComponent<PowerScript>().mySwitchObjects.Add(secondMetalDoor);
                    }
                }
                StartCoroutine(allSwitches[i].GetComponent<PowerScript>().Power());
            }
        }
        }
        yield return null;

    }

}

/// <summary>
/// doorTwoPosition is filled only for double switches in user-made levels and otherwise stays at
/// its default.
/// </summary>
public class SwitchSaveValues
{
    public bool powerState { get; set; }
    public Vector3 doorOnePosition { get; set; }
    public Vector3 doorTwoPosition { get; set; }

}
