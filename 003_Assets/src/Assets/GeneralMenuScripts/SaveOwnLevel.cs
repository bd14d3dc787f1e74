/*
 * Runs the dialog in which the player names and saves their own level. When the dialog is enabled
 * it turns off camera zoom and loads the existing custom level names, online or from ES2 local
 * storage. BeginOwnLevelSave checks the typed name, swaps spaces for underscores and either opens
 * the overwrite panel when the name already exists or puts it at the front of
 * GameManager.customLevelNames and starts two saves: the level save on the "Save Button" object
 * and the save of the names list here. SaveOver repeats the two saves for a name already in the
 * list. namesUnknown, set by a download, keeps SaveAll from writing the names list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaveOwnLevel : MonoBehaviour
{
    public GameObject gManager;
    public GameObject overWritePanel;
    public GameObject inputFieldText;
    public GameObject myScroll;

    private string levelName;
    private string saveFolder;
    private string playerID;
    private string authToken;

    private string myURL;
    /// <summary>
    /// Becomes true only when a download still returns error code "00" after all its retries.
    /// </summary>
    private bool namesUnknown; // the stored names could not be downloaded

    public GameObject tooLongNote;
    public GameObject onlyLettersNote;


    public List<string> customLevelNamesFirst = new List<string>();

    public List<string> customLevelNames = new List<string>();

    private void Start()
    {
        gManager = GameObject.Find("GameManager");
    }

    private void OnEnable () 
    {
        // Zoom is turned off while the dialog is open; CloseWindow turns it back on.
        GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().AllowZoom = false;
        // The names are reloaded each time the dialog opens, so the duplicate check in
        // BeginTheSave uses fresh data.
        StartCoroutine(LoadAll());
    }

    /// <summary>
    /// Accepts letters, digits and spaces, using char.IsLetterOrDigit, so accented letters pass
    /// too. "My Level 2" returns true and "a-b" returns false; an empty string returns true because
    /// the loop never runs, which is why the caller also checks for empty.
    /// </summary>
    public static bool IsAllLettersOrDigits(string s) {
        foreach (var c in s) {
            if (!char.IsLetterOrDigit(c) && c != ' ')
                return false;
        }

        return true;
    }

    private IEnumerator BeginTheSave()
    {
        GameObject theInputField = GameObject.Find("gameNameText");

        string ownLevelName = theInputField.GetComponent<UnityEngine.UI.InputField>().text;

        // Checks happen in order: characters first, then length, then whether the name already
        // exists. Each failure shows its own note and stops the save.
        if (IsAllLettersOrDigits(ownLevelName) && ownLevelName != string.Empty)
        {
            // Length must be under 15, so 14 characters at most: "Castle Level 12" has 15 and is
            // rejected.
            if ( ownLevelName.Length < 15)
            {
                // Stored names use underscores, for example "My Level" becomes "My_Level";
                // PopulateLevelList turns them back into spaces for display.
                var smallOwnLevelName = ownLevelName.Replace(" ","_");

                // The comparison is on the underscore form and is case-sensitive, so "my_level"
                // and "My_Level" count as different names.
                if (gManager.GetComponent<GameManager>().customLevelNames.Contains(smallOwnLevelName))
                {
                    overWritePanel.SetActive(true);
                    print ("overwrite");
                }
                else
                {
                    // levelToStart is set before the saves start because the savers read it for
                    // their file names; SimpleActiveSave, for one, builds its file name from it.
                    gManager.GetComponent<GameManager>().levelToStart = smallOwnLevelName;
                    // Inserting at index 0 puts the newest name at the top of the list.
                    gManager.GetComponent<GameManager>().customLevelNames.Insert(0,smallOwnLevelName);

                    // Neither coroutine waits for the other, so the level save and the names-list
                    // save run side by side.
                    StartCoroutine(SaveProcess());
                    StartCoroutine(SaveAll());
                }
            }
            else
            {
                print ("Name must be shorther than 15 chars");
                tooLongNote.SetActive(true);
            }
        }
        else
        {
            print ("Must use only letters or numbers error here");
            onlyLettersNote.SetActive(true);
        }

        yield return null;
    }

    public void BeginOwnLevelSave()
    {
        StartCoroutine(BeginTheSave());
    }

    /// <summary>
    /// Called from the overwrite panel. The name is already in the list, so it is not added again
    /// and the character and length checks are not repeated.
    /// </summary>
    public void SaveOver()
    {
        GameObject theInputField = GameObject.Find("gameNameText");

        string ownLevelName = theInputField.GetComponent<UnityEngine.UI.InputField>().text;

        if (ownLevelName != string.Empty)
        {
            var smallOwnLevelName = ownLevelName.Replace(" ","_");
            {
                gManager.GetComponent<GameManager>().levelToStart = smallOwnLevelName;
                StartCoroutine(SaveProcess());
                StartCoroutine(SaveAll());
            }
        }
    }

    /// <summary>
    /// Waits for the level save on the "Save Button" object to finish, then hides the overwrite
    /// panel if it is showing and closes the dialog.
    /// </summary>
    private IEnumerator SaveProcess()
    {
        GameObject saveBtn = GameObject.Find("Save Button");

        yield return StartCoroutine(saveBtn.GetComponent<SaveAll>().DoTheSaveNow());

        if (overWritePanel.activeSelf)
        {
            overWritePanel.SetActive(false);
        }

        CloseWindow();
    }

    /// <summary>
    /// Unlike PopulateLevelList, reloads the URL and auth token from GameManager first, and it does
    /// not rebuild any UI.
    /// </summary>
    public IEnumerator DownloadCustomLevelData(string tag)
    {
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        myURL = myURL + "?webfilename=customLevelNames" + saveFolder + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";  
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);  // the tag is optional in download

        print ("pop level load url " + myURL);

        yield return StartCoroutine(web.Download());

        while (web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
            uploadTry++;

            yield return StartCoroutine(web.Download());
        }
        // Any other error code leaves namesUnknown false, and both lists are then emptied below.
        namesUnknown = web.errorCode == "00";
    
        if(web.isError) 
        {
            Debug.LogError(web.errorCode + ":" + web.error);
            customLevelNames.Clear();
            gManager.GetComponent<GameManager>().customLevelNames.Clear();
        } 
        else 
        {
            customLevelNames.Clear();

            customLevelNames = web.LoadList<string>(authToken); 

            gManager.GetComponent<GameManager>().customLevelNames.Clear();
            gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;
        }

        yield return null;
    }


    /// <summary>
    /// Same load as PopulateLevelList.LoadAll, without building a visible list.
    /// </summary>
    public IEnumerator LoadAll()
    {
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
            if (ES2.Exists(playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames"))     // check if the file exists
            {
                customLevelNames.Clear();
                customLevelNames = ES2.LoadList<string>(playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames");
                yield return new WaitForSeconds(.25f);
                print ("cust levl " + customLevelNames[0]);

                gManager.GetComponent<GameManager>().customLevelNames.Clear();
                gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;
            }
        }
    }


    /// <summary>
    /// Same upload as PopulateLevelList.UploadCustomLevels, except that it reports nothing to the
    /// progress display.
    /// </summary>
    public IEnumerator UploadCustomLevels(List<string> customLevelList, string tag)
    {
        var uploadTry = 0;
        var schoolDB = gManager.GetComponent<GameManager>().schoolID;
        var userName = gManager.GetComponent<GameManager>().username;

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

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
            print ("custom level name saved");
        }  

        yield return null;  
    }


    /// <summary>
    /// Writes the names list only when it has entries and the last download did not end unresolved.
    /// The input field is cleared in every case.
    /// </summary>
    public IEnumerator SaveAll()
    {
        gManager = GameObject.Find("GameManager");
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        customLevelNames = gManager.GetComponent<GameManager>().customLevelNames;
        playerID = gManager.GetComponent<GameManager>().playerID;

        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;

        if (customLevelNames.Count > 0 && !namesUnknown)
        {
            if (gManager.GetComponent<GameManager>().onlineAccount)
            {
                yield return StartCoroutine(UploadCustomLevels(customLevelNames, "customLevelNames"));  
            }
            else
            {
                ES2.Save(customLevelNames, playerID + saveFolder + "customLevelNames.txt" + "?tag=" + "customLevelNames");

                print ("offline save");
            }
        }   
        else
        {
            print ("nobot save");
        }
 
        inputFieldText.GetComponent<UnityEngine.UI.InputField>().text = string.Empty;

        yield return null;
    }


    /// <summary>
    /// Turns camera zoom back on and deactivates the parent object, which closes the whole dialog;
    /// the next OnEnable loads the names again.
    /// </summary>
    public void CloseWindow()
    {
        GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().AllowZoom = true;

        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
