/*
 * Records the icon name and linked character of each object slot in allSlots and restores them
 * later. Whether that goes through the web or through local ES2 calls depends on
 * GameManager.onlineAccount. Start must run first to find the GameManager and ObjectsPanel
 * objects. SaveAll and LoadAll then copy the level, folder, URL, token and player id from
 * GameManager into fields that UploadSlotsData and DownloadSlotsData read. Saved entries are
 * matched to slots only by list index, so the saved list and allSlots must keep the same order.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SlotSave : MonoBehaviour
{
    GameObject objectsSlots;
    string levelName;
    GameObject gManager;
    string saveFolder;
    GameObject saveProgress;
    string authToken;
    /// <summary>
    /// Base URL copied from GameManager.schoolUrl; the upload and download coroutines append their
    /// query string onto this field itself.
    /// </summary>
    string myURL;
    string playerID;

    public List<ObjectSlotSaveValues> slotsSavedList = new List<ObjectSlotSaveValues>();

    /// <summary>
    /// Slot objects, each carrying an ObjectHolder; position in this list is the only link between
    /// a slot and its saved entry.
    /// </summary>
    public List<GameObject> allSlots = new List<GameObject>();

    void Start()
    {
        gManager = GameObject.Find("GameManager");
        objectsSlots = GameObject.Find("ObjectsPanel");
    }


    /// <summary>
    /// Sends the list through ES2Web to a remote file named from "objectSlotsData", saveFolder,
    /// levelName and the user name; for example saveFolder "S", level "L1" and user "u1" give
    /// webfilename "objectSlotsDataSL1u1". It reads saveProgress and the other fields that SaveAll
    /// sets.
    /// </summary>
    public IEnumerator UploadSlotsData(List<ObjectSlotSaveValues> slotsSavedList, string tag)
    {

        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "objectSlotsData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Upload(slotsSavedList));

        // One attempt runs before the loop and up to five retries follow while errorCode stays
        // "00", so there are at most six uploads; if the first three return "00" and the fourth
        // does not, uploadTry ends at 3.
        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Upload(slotsSavedList));
        }
        print("ot of while try is " + uploadTry + "name is slot save");
        // Progress is counted only when the last attempt reports no error, so a failed upload
        // leaves the count unchanged.
        if (web.isError == false)
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }
       

        yield return null;

    }
   

    /// <summary>
    /// Builds the same remote file name as UploadSlotsData from fields that LoadAll sets, with the
    /// same retry loop around Download.
    /// </summary>
    public IEnumerator DownloadSlotsData(string tag)
    {
        int uploadTry = 0;


        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;

        myURL += "?webfilename=" + "objectSlotsData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=" + "WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);


        yield return StartCoroutine(web.Download());

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;
            yield return StartCoroutine(web.Download());
        }
        print("ot of while try is " + uploadTry + "name is slot save");
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            slotsSavedList.Clear();
            // authToken serves both as the URL tag value and as the argument to LoadList;
            // assigning a new list here means the Clear above only emptied the old list object.
            slotsSavedList = web.LoadList<ObjectSlotSaveValues>(authToken);

            // Expects the downloaded list to hold at least allSlots.Count entries, in slot order.
            for (int i = 0; i < allSlots.Count; i++)
            {
                allSlots[i].GetComponent<ObjectHolder>().iconName = slotsSavedList[i].iconName;
                allSlots[i].GetComponent<ObjectHolder>().myCharacterLinkedToObject = slotsSavedList[i].myCharacterLinkedToObject;
                // A slot with an icon name is rebuilt through LateStart, and an empty name only
                // gets ResetColor; a null name is not equal to string.Empty and takes the
                // LateStart branch.
                if (allSlots[i].GetComponent<ObjectHolder>().iconName != string.Empty)
                {
                    allSlots[i].GetComponent<ObjectHolder>().LateStart();
                }
                else
                {
                    allSlots[i].GetComponent<ObjectHolder>().ResetColor();
                }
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
        // Waits for the panel to finish UpdateIconsList before reading iconName from each slot, so
        // the saved names come after that refresh.
        yield return StartCoroutine(objectsSlots.GetComponent<ObjectPanelScript>().UpdateIconsList());
        slotsSavedList.Clear();

        for (int i = 0; i < allSlots.Count; i++)
        {
            print("SLOT - " + i + " " + allSlots[i].GetComponent<ObjectHolder>().iconName);
            slotsSavedList.Add(new ObjectSlotSaveValues
            {
                iconName = allSlots[i].GetComponent<ObjectHolder>().iconName,
                myCharacterLinkedToObject = allSlots[i].GetComponent<ObjectHolder>().myCharacterLinkedToObject
            });
        }
        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print("online save");
            yield return StartCoroutine(UploadSlotsData(slotsSavedList, "objectSlotsData" + levelName));
        }
        else
        {
            // Local key example: playerID "p7", saveFolder "S/" and level "L1" give
            // "p7S/L1objectSlotsData.txt?tag=objectSlotsDataL1"; LoadAll builds the same string to
            // find it again.
            ES2.Save(slotsSavedList, playerID + saveFolder + levelName + "objectSlotsData" + ".txt" + "?tag=" + "objectSlotsData" + levelName);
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
            yield return StartCoroutine(DownloadSlotsData("objectSlotsData" + levelName));
        }
        else
        {
            // If ES2.Exists reports nothing under this key, the slots are left as they are.
            if (ES2.Exists(playerID + saveFolder + levelName + "objectSlotsData" + ".txt" + "?tag=" + "objectSlotsData" + levelName))
            {
                slotsSavedList.Clear();
                slotsSavedList = ES2.LoadList<ObjectSlotSaveValues>(playerID + saveFolder + levelName + "objectSlotsData" + ".txt" + "?tag=" + "objectSlotsData" + levelName);
                print("i loaded object slot file");

                // Same per-slot restore as the download path: empty names get ResetColor, others
                // LateStart.
                for (int i = 0; i < allSlots.Count; i++)
                {
                    allSlots[i].GetComponent<ObjectHolder>().iconName = slotsSavedList[i].iconName;
                    allSlots[i].GetComponent<ObjectHolder>().myCharacterLinkedToObject = slotsSavedList[i].myCharacterLinkedToObject;

                    if (allSlots[i].GetComponent<ObjectHolder>().iconName != string.Empty)
                    {
                        allSlots[i].GetComponent<ObjectHolder>().LateStart();
                    }
                    else
                    {
                        allSlots[i].GetComponent<ObjectHolder>().ResetColor();
                    }
                }
            }
        }

        yield return null;

    }
}



/// <summary>
/// Plain data holder for one slot's icon name and linked character.
/// </summary>
public class ObjectSlotSaveValues
{
    public string iconName { get; set; }
    public string myCharacterLinkedToObject { get; set; }

}
