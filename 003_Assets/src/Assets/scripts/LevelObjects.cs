/*
 * Saves and restores the objects placed in a custom level, either to a web store through ES2Web or
 * to a local ES2 file, depending on GameManager.onlineAccount. SaveAll and LoadAll first copy the
 * level name, save folder, URL, auth token and player ID from the GameManager cached in Start, and
 * the upload and download coroutines then read those fields. Saving turns each live object in
 * levelObjects into a LevelObjectSaveValues record through its MyPrefab component. Loading does
 * the reverse: it instantiates prefabs by name and registers each one with SceneManagement lists
 * according to its tag or name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LevelObjects : MonoBehaviour {

    /// <summary>
    /// Set from GameManager.levelToStart in SaveAll and LoadAll; it is part of both the web file
    /// name and the local ES2 key, so saving and loading must see the same value.
    /// </summary>
    string levelName;
    string saveFolder;
    string authToken;
    /// <summary>
    /// Holds the bare schoolUrl after SaveAll or LoadAll. The upload and download coroutines then
    /// append the query string to this field itself.
    /// </summary>
    string myURL;
    string playerID;
    /// <summary>
    /// Cached in Start; every save and load path reads GameManager through it, so Start must have
    /// run before any of them.
    /// </summary>
    GameObject gManager;
    GameObject sceneManager;
    /// <summary>
    /// Only assigned in SaveAll, where it is looked up by name; both save paths call UpdateCount on
    /// it once a save succeeds.
    /// </summary>
    GameObject saveProgress;
    /// <summary>
    /// Serialized form of the level, one record per object. After a load, entry g matches entry g
    /// of levelObjects.
    /// </summary>
    public List<LevelObjectSaveValues> levelObjectsData = new List<LevelObjectSaveValues>();
    /// <summary>
    /// Live instances that SaveAll reads from and both load paths rebuild. Objects that are not in
    /// this list are neither saved nor restored.
    /// </summary>
    public List<GameObject> levelObjects = new List<GameObject>();

    // Use this for initialization
    void Start () {

        // Looked up by name once; the load paths register spawned objects with the SceneManagement
        // component on this object.
        gManager = GameObject.Find("GameManager");
        sceneManager = GameObject.Find("SceneManagment");
    

	
	}
    /// <summary>
    /// Uploads the records to the web store as one file whose name is built from save folder, level
    /// name and user name. It expects SaveAll to have set myURL, saveFolder, levelName, authToken
    /// and saveProgress first.
    /// </summary>
    public IEnumerator UploadLevelObjectData(List<LevelObjectSaveValues> levelObjectData, string tag)
    {
        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;
        // Worked example: with schoolUrl "u", saveFolder "F", levelName "L", username "N" and
        // schoolID "S", myURL becomes
        // "u?webfilename=levelObjectDataFLN&webusername=S&webpassword=…". Because the result is
        // stored back into the field, this step relies on SaveAll or LoadAll resetting myURL
        // beforehand.
        myURL = myURL + "?webfilename=levelObjectData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
        // The auth token is passed as the ES2 tag, and DownloadLevelObjectData loads the list back
        // under that same tag.
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);
        yield return StartCoroutine(
                web.Upload(levelObjectData)
            );
        
        
            // Retries while errorCode equals "00", at most five more times, so the upload runs at
            // most six times in total. Any other error code ends the loop at once.
            while (web.errorCode == "00" && (uploadTry < 5))
            {
                Debug.LogError(web.errorCode + ":" + web.error + " ERROR LEVEL OBJS UPLOAD" + uploadTry);
                uploadTry++;
                yield return StartCoroutine(
            web.Upload(levelObjectData)
        );

            }
        
        print("ot of while try is " + uploadTry + "name is level obj save");
        // The progress display only advances when the last attempt reports no error.
        if (!web.isError)
        {
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
        }



    }
    /// <summary>
    /// Download counterpart of UploadLevelObjectData; it uses the same URL construction and retry
    /// loop. On success it replaces levelObjectsData and levelObjects and spawns every saved object
    /// into the scene.
    /// </summary>
    public IEnumerator DownloadLevelObjectData(string tag)
    {
        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;
        // Builds the same file name as the upload, so a level saved under one save folder, level
        // name and user name is only found again with all three unchanged.
        myURL = myURL + "?webfilename=levelObjectData" + saveFolder + levelName + userName + "&webusername=" + schoolDB + "&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + authToken);
        yield return StartCoroutine(
                web.Download()
            );
        
        
            // Same retry rule as the upload: at most six downloads, and it stops early on any
            // error code other than "00".
            while (web.errorCode == "00" && (uploadTry < 5))
            {
                Debug.LogError(web.errorCode + ":" + web.error + " Try " + uploadTry);
                uploadTry++;
                yield return StartCoroutine(
            web.Download()
        );

            }
        
        print("ot of while try is " + uploadTry + "name is level obj save");
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            levelObjectsData.Clear();

            // LoadList returns a new list, which replaces the one that was just cleared; the list
            // is keyed by the auth token used as the tag on upload.
            levelObjectsData = web.LoadList<LevelObjectSaveValues>(authToken);
            levelObjects.Clear();
            // Spawns one object per record in saved order. Order matters because the player
            // branches below only find Respawn objects that have already been spawned.
            for (int g = 0; g < levelObjectsData.Count; g++)
            {
                // The prefab is resolved from Resources by the saved myPrefabName, e.g. objectName
                // "Crate" loads "Prefabs/Crate"; it is spawned unrotated at the saved position.
                GameObject generatedObj = Instantiate(Resources.Load("Prefabs/" + levelObjectsData[g].objectName), levelObjectsData[g].objectPosition, Quaternion.identity) as GameObject;
                levelObjects.Add(generatedObj);
                // Kept across scene loads, like the code rocks and bot spawns created below.
                DontDestroyOnLoad(generatedObj);
                // The 0.2 s pause comes before specialValue is applied, so the new object's Start
                // has already run with the prefab's default value. It also makes loading slow: 50
                // objects take at least 10 s.
                yield return new WaitForSeconds(0.2f);
                generatedObj.GetComponent<MyPrefab>().specialValue = levelObjectsData[g].specialValue;
                if (generatedObj.tag == "Ground")
                {

                    // The platform is configured from the saved specialValue in a separate
                    // coroutine, which this loop does not wait for.
                    StartCoroutine(generatedObj.GetComponent<PlatformLoader>().SetUpPlatform(levelObjectsData[g].specialValue));

                }
                if (generatedObj.tag == "Violum")
                {
                    generatedObj.transform.SetParent(GameObject.Find("ViolumHolder").transform);
                    sceneManager.GetComponent<SceneManagement>().collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Add(generatedObj);
                    print("v need " + sceneManager.GetComponent<SceneManagement>().violumNeeded);

                }
                // Player prefabs are told apart by name; a clone's name contains the prefab name,
                // so "Switch" and "Loop" select the two player kinds.
                if (generatedObj.tag == "Player")
                {

                    if (generatedObj.name.Contains("Switch"))
                    {
                        generatedObj.GetComponent<ObjectGrabber>().playerParent = GameObject.Find("PlayersHolder").transform;
                        generatedObj.layer = LayerMask.NameToLayer("Invisible");
                        generatedObj.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
                        generatedObj.transform.SetParent(GameObject.Find("PlayersHolder").transform);
                        sceneManager.GetComponent<SceneManagement>().players.Add(generatedObj);
                        sceneManager.GetComponent<SceneManagement>().respawnObjects.Add(generatedObj);
                        // Every Switch or Loop player gets the first entry of respawnObjects,
                        // which is the first player registered in this load unless the list
                        // already held entries.
                        generatedObj.GetComponent<ProgrammableObject>().respawnPoint=sceneManager.GetComponent<SceneManagement>().respawnObjects[0];
                        if (sceneManager.GetComponent<SceneManagement>().waitForActivePlayer == generatedObj.name)
                        {
                            sceneManager.GetComponent<SceneManagement>().activePlayer = generatedObj;
                        }


                        // Searches active Respawn-tagged objects and keeps the last one whose
                        // specialValue is 2. If none is spawned yet, originalRespawn and
                        // currentRespawn keep their prior values.
                        GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");

                        for (int f = 0; f < respawns.Length; f++)
                        {
                            if (respawns[f].GetComponent<MyPrefab>().specialValue == 2)
                            {
                                generatedObj.GetComponent<ProgrammableObject>().originalRespawn = respawns[f];
                                generatedObj.GetComponent<ProgrammableObject>().currentRespawn = respawns[f].GetComponentInChildren<RespawnScript>().myRespawnNumber;
                            }
                        }
                        // Finds the Switch build button, resets its BuildPrefabClick counter to 0
                        // and sets its first child's image alpha to 0.3.
                        GameObject activeBuildButton = GameObject.Find("BSwitch");
                        activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                        activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);

                    }
                    if (generatedObj.name.Contains("Loop"))
                    {
                        generatedObj.GetComponent<ObjectGrabber>().playerParent = GameObject.Find("PlayersHolder").transform;
                        generatedObj.layer = LayerMask.NameToLayer("Invisible");
                        generatedObj.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
                        generatedObj.transform.SetParent(GameObject.Find("PlayersHolder").transform);
                        sceneManager.GetComponent<SceneManagement>().players.Add(generatedObj);
                        sceneManager.GetComponent<SceneManagement>().respawnObjects.Add(generatedObj);
                        generatedObj.GetComponent<ProgrammableObject>().respawnPoint=sceneManager.GetComponent<SceneManagement>().respawnObjects[0];
                        if (sceneManager.GetComponent<SceneManagement>().waitForActivePlayer == generatedObj.name)
                        {
                            sceneManager.GetComponent<SceneManagement>().activePlayer = generatedObj;
                        }


                        GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");
                        for (int f = 0; f < respawns.Length; f++)
                        {
                            // The Loop player uses the Respawn whose specialValue is 1; the Switch
                            // player above uses 2.
                            if (respawns[f].GetComponent<MyPrefab>().specialValue == 1)
                            {
                                generatedObj.GetComponent<ProgrammableObject>().originalRespawn = respawns[f];
                                generatedObj.GetComponent<ProgrammableObject>().currentRespawn = respawns[f].GetComponentInChildren<RespawnScript>().myRespawnNumber;
                            }
                        }

                        // Same button reset as for Switch, but applied to the Loop build button.
                        GameObject activeBuildButton = GameObject.Find("BLoop");
                        activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                        activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);

                    }

                }
                if (generatedObj.tag == "Collectible")
                {
                    sceneManager.GetComponent<SceneManagement>().collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks.Add(generatedObj);
                }
                if ((generatedObj.tag == "PowerSwitch") || (generatedObj.tag == "DoublePowerSwitch"))
                {
                    sceneManager.GetComponent<SceneManagement>().switchSaveHandler.GetComponent<SwitchSave>().allSwitches.Add(generatedObj);
                }
                // Respawn numbers are list positions: the first Respawn registered gets 0, the
                // next 1, and so on, assuming the list started empty.
                if (generatedObj.tag == "Respawn")
                {
                    sceneManager.GetComponent<SceneManagement>().respawns.Add(generatedObj);
                    generatedObj.GetComponentInChildren<RespawnScript>().myRespawnNumber = sceneManager.GetComponent<SceneManagement>().respawns.IndexOf(generatedObj);
                }
                // Resets the Teleporter build button in the same way as the player buttons.
                if (generatedObj.name.Contains("Teleporter"))
                {
                    GameObject activeBuildButton = GameObject.Find("BTeleporter");
                    activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                    activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);
                }
                // MiniBots carry extra saved state: hack code, whether a hack is needed, and
                // positions for their code rock and spawn point.
                if (generatedObj.name.Contains("MiniBot"))
                {

                    generatedObj.GetComponent<ProgrammableObject>().hackCode = levelObjectsData[g].hackValue;
                    generatedObj.GetComponent<ProgrammableObject>().needsHack = levelObjectsData[g].booleanValue;
                    // A saved code of "0" is widened to "000" before it reaches the code rock, so
                    // the rock receives "000".
                    if (generatedObj.GetComponent<ProgrammableObject>().hackCode == "0")
                    {
                        generatedObj.GetComponent<ProgrammableObject>().hackCode = "000";
                    }
                    // pos2 is a Vector2, so the saved z of the spawn point is dropped and the
                    // BotSpawn is placed at z = 0.
                    Vector3 pos = levelObjectsData[g].secondObjectPosition; Vector2 pos2 = levelObjectsData[g].thirdObjectPosition;
                    sceneManager.GetComponent<SceneManagement>().botSaveHandler.GetComponent<BotsSave>().allBots.Add(generatedObj);
                    generatedObj.GetComponent<ProgrammableObject>().hackPanel = sceneManager.GetComponent<SceneManagement>().hackPanel;

                    // Each MiniBot gets its own code rock at the saved second position, linked
                    // through myRock; SaveAll later reads that rock's position back.
                    GameObject codeRock = Instantiate(Resources.Load("Prefabs/CodeRockEd"), pos, Quaternion.identity) as GameObject;
                    DontDestroyOnLoad(codeRock);
                    generatedObj.GetComponent<ProgrammableObject>().myRock = codeRock;
                    codeRock.GetComponent<CodeRock>().myCode = generatedObj.GetComponent<ProgrammableObject>().hackCode;
                    codeRock.GetComponent<CodeRock>().SetCodeFromString();



                    // The bot's spawn point is linked through respawnPoint; SaveAll later reads
                    // its position as the third position.
                    GameObject botSpawn = Instantiate(Resources.Load("Prefabs/BotSpawn"), pos2, Quaternion.identity) as GameObject;
                    DontDestroyOnLoad(botSpawn);
                    generatedObj.GetComponent<ProgrammableObject>().respawnPoint = botSpawn;
                    
                    // Adds 90° about x to the spawned marker's rotation, keeping the other two
                    // angles.
                    botSpawn.transform.eulerAngles = new Vector3(botSpawn.transform.eulerAngles.x+90, botSpawn.transform.eulerAngles.y, botSpawn.transform.eulerAngles.z);

                }


            }

        }
    }
    /// <summary>
    /// Posts the temporary screenshot to the level screenshot endpoint as a draft custom level,
    /// then removes any thumbnail stored in the local level folder.
    /// </summary>
    IEnumerator SaveLevelThumbnail()
    {
        string kind = "draft_customlevel";
        Texture2D temp = new Texture2D(0, 0);
        WWW wwwtex = new WWW("file://" + Application.persistentDataPath + "/" + "temp/screenshots/" + "thumbnail.png");
        yield return wwwtex;
        temp = wwwtex.texture;
        // The loaded texture is re-encoded to PNG so the bytes match the "image/png" type declared
        // on the form.
        byte[] bytes = temp.EncodeToPNG();
        // Yielding a plain object only defers the rest to the next frame.
        yield return bytes;

        
            WWWForm form = new WWWForm();
            form.AddField("auth_token", authToken);
            form.AddField("kind", kind);
            form.AddField("level", levelName);
            // The form sends the auth token, the kind, the level name and the PNG as the "capture"
            // field; the response text is only printed and not checked.
            form.AddBinaryData("capture", bytes, "capture.png", "image/png");
            string shotUrl = "https://levels.example/api/screenshot";
            WWW wwwUpload = new WWW(shotUrl, form);
            yield return wwwUpload; print(wwwUpload.text);
        if(System.IO.File.Exists(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/thumbnail.png"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/thumbnail.png");
        }
    }
    /// <summary>
    /// Entry point for saving: it refreshes the cached identity and path fields, rebuilds
    /// levelObjectsData from levelObjects, and then stores it online or offline.
    /// </summary>
    public IEnumerator SaveAll()
    {


        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;
        
        // Must be found before either save path runs, because both of them call UpdateCount on it.
        saveProgress = GameObject.Find("SaveProgress");
        levelObjectsData.Clear();
        // Written only for MiniBots; it becomes booleanValue on each record.
        bool tempBoolHolder = false;
        
        for (int h = 0; h < levelObjects.Count; h++)
        {
            // Copies a MiniBot's live hack code, code rock position and spawn point position into
            // its MyPrefab, so the generic record built below picks them up.
            if(levelObjects[h].tag=="MiniBot")
            {
                levelObjects[h].GetComponent<MyPrefab>().hackValue=levelObjects[h].GetComponent<ProgrammableObject>().hackCode;
                levelObjects[h].GetComponent<MyPrefab>().secondObjectPosition=levelObjects[h].GetComponent<ProgrammableObject>().myRock.transform.position;
                levelObjects[h].GetComponent<MyPrefab>().thirdObjectPosition = levelObjects[h].GetComponent<ProgrammableObject>().respawnPoint.transform.position;
                tempBoolHolder=levelObjects[h].GetComponent<ProgrammableObject>().needsHack;
            }
            // For objects that are not MiniBots, hackValue and the two extra positions are
            // whatever their MyPrefab currently holds.
            levelObjectsData.Add(new LevelObjectSaveValues
            {
                objectName = levelObjects[h].GetComponent<MyPrefab>().myPrefabName,
                objectPosition = levelObjects[h].transform.position,
                specialValue = levelObjects[h].GetComponent<MyPrefab>().specialValue,
                hackValue = levelObjects[h].GetComponent<MyPrefab>().hackValue,
                booleanValue=tempBoolHolder,
                secondObjectPosition = levelObjects[h].GetComponent<MyPrefab>().secondObjectPosition,
                thirdObjectPosition = levelObjects[h].GetComponent<MyPrefab>().thirdObjectPosition
        });
            print(levelObjects[h].GetComponent<MyPrefab>().myPrefabName + " saving bool"+tempBoolHolder);

            print("name " + levelObjects[h].GetComponent<MyPrefab>().myPrefabName + "sv " + levelObjects[h].GetComponent<MyPrefab>().specialValue);
        }
        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print("online save");



            // Online save: upload the records first, then the thumbnail; each step waits for the
            // one before.
            yield return StartCoroutine(
    UploadLevelObjectData(levelObjectsData, "levelObjectData" + levelName)
);
            yield return StartCoroutine
    (
    SaveLevelThumbnail()
);
        }
        else
        {

            // Worked key: playerID "7", saveFolder "F", levelName "L" gives
            // "7FLlevelObjectData.txt?tag=levelObjectDataL". LoadAll builds the identical string.
            ES2.Save(levelObjectsData, playerID + saveFolder + levelName + "levelObjectData.txt?tag=levelObjectData" + levelName);
            saveProgress.GetComponent<SaveProgressDisplay>().UpdateCount();
            print("offline save level objs");
            print("temp file is " + Application.persistentDataPath + "/" + "temp/screenshots/" + "thumbnail.png");
            print("new file is " + Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/thumbnail.png");
            // File.Move throws if the destination exists, so any older thumbnail is deleted first.
            if(System.IO.File.Exists(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/thumbnail.png")){
                System.IO.File.Delete(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/thumbnail.png");
            }
                // Builds persistentDataPath/playerID/saveFolder/levelName/ when it is missing.
                if (!System.IO.Directory.Exists(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/"))
                {
                    System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/" + playerID + "/");
                    System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/");
                    System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/");
                }
                // Waits frame by frame until ES2 reports the level folder as existing, and only
                // then moves the file into it.
                while (!ES2.Exists(Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/"))
                {
                    yield return null;
                }
            // Moves the temporary screenshot into the level folder as thumbnail.png. This throws
            // if the temporary file is missing.
            System.IO.File.Move(Application.persistentDataPath + "/" + "temp/screenshots/" + "thumbnail.png",
    Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + levelName + "/" + "thumbnail.png");
        }

        yield return null;
    }
    /// <summary>
    /// Entry point for loading: it refreshes the cached fields like SaveAll, then downloads online
    /// or reads the local ES2 key and respawns the objects.
    /// </summary>
    public IEnumerator LoadAll()
    {
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;
       

        if (gManager.GetComponent<GameManager>().onlineAccount)
        {
            print("level object load save folder is " + saveFolder);
            yield return StartCoroutine
    (
    DownloadLevelObjectData("levelObjectData" + levelName)
    );
        }
        else
        {



            // When the key is absent, nothing is cleared or spawned and the current lists stay as
            // they are.
            if (ES2.Exists(playerID + saveFolder + levelName + "levelObjectData.txt?tag=levelObjectData" + levelName))
            {
                levelObjectsData.Clear();

                levelObjectsData = ES2.LoadList<LevelObjectSaveValues>(playerID + saveFolder + levelName + "levelObjectData.txt?tag=levelObjectData" + levelName);
                if (levelObjectsData.Count > 0)
                {
                    print("obj to load for level pre loop" + levelObjectsData[0].objectName);
                }
                // The spawn loop below mirrors the one in DownloadLevelObjectData, including the
                // 0.2 s pause per object.
                levelObjects.Clear();
                for (int g = 0; g < levelObjectsData.Count; g++)
                {
                    print("obj to load for level " + levelObjectsData[g].objectName);
                    GameObject generatedObj = Instantiate(Resources.Load("Prefabs/" + levelObjectsData[g].objectName), levelObjectsData[g].objectPosition, Quaternion.identity) as GameObject;
                    levelObjects.Add(generatedObj);
                    DontDestroyOnLoad(generatedObj);
                    yield return new WaitForSeconds(0.2f);
                    generatedObj.GetComponent<MyPrefab>().specialValue = levelObjectsData[g].specialValue;
                    if (generatedObj.tag == "Ground")
                    {
                        print("i am ground");
                        StartCoroutine(generatedObj.GetComponent<PlatformLoader>().SetUpPlatform(levelObjectsData[g].specialValue));

                    }
                    if (generatedObj.tag == "Violum")
                    {
                        generatedObj.transform.SetParent(GameObject.Find("ViolumHolder").transform);
                        sceneManager.GetComponent<SceneManagement>().collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Add(generatedObj);
                        print("v need " + sceneManager.GetComponent<SceneManagement>().violumNeeded);

                    }
                    if (generatedObj.tag == "Player")
                    {

                        if (generatedObj.name.Contains("Switch"))
                        {
                            generatedObj.GetComponent<ObjectGrabber>().playerParent = GameObject.Find("PlayersHolder").transform;
                            generatedObj.layer = LayerMask.NameToLayer("Invisible");
                            generatedObj.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
                            generatedObj.transform.SetParent(GameObject.Find("PlayersHolder").transform);
                            sceneManager.GetComponent<SceneManagement>().players.Add(generatedObj);
                            sceneManager.GetComponent<SceneManagement>().respawnObjects.Add(generatedObj);
                            // Here, unlike the download path, respawnPoint is not taken from
                            // respawnObjects.
                            if (sceneManager.GetComponent<SceneManagement>().waitForActivePlayer == generatedObj.name)
                            {
                                sceneManager.GetComponent<SceneManagement>().activePlayer = generatedObj;
                            }


                            GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");


                            for (int f = 0; f < respawns.Length; f++)
                            {
                                if (respawns[f].GetComponent<MyPrefab>().specialValue == 2)
                                {
                                    generatedObj.GetComponent<ProgrammableObject>().originalRespawn = respawns[f];
                                    print("resp numb " + respawns[f].GetComponentInChildren<RespawnScript>().myRespawnNumber);
                                    generatedObj.GetComponent<ProgrammableObject>().currentRespawn = respawns[f].GetComponentInChildren<RespawnScript>().myRespawnNumber;
                                    print("resp numb AGAIN " + generatedObj.GetComponent<ProgrammableObject>().currentRespawn);
                                }
                            }
                            GameObject activeBuildButton = GameObject.Find("BSwitch");
                            activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                            activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);

                        }
                        if (generatedObj.name.Contains("Loop"))
                        {
                            generatedObj.GetComponent<ObjectGrabber>().playerParent = GameObject.Find("PlayersHolder").transform;
                            generatedObj.layer = LayerMask.NameToLayer("Invisible");
                            generatedObj.GetComponent<ProgrammableObject>().myBody.layer = LayerMask.NameToLayer("Invisible");
                            generatedObj.transform.SetParent(GameObject.Find("PlayersHolder").transform);
                            sceneManager.GetComponent<SceneManagement>().players.Add(generatedObj);
                            sceneManager.GetComponent<SceneManagement>().respawnObjects.Add(generatedObj);
                            if (sceneManager.GetComponent<SceneManagement>().waitForActivePlayer == generatedObj.name)
                            {
                                sceneManager.GetComponent<SceneManagement>().activePlayer = generatedObj;
                            }


                            GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");
                            for (int f = 0; f < respawns.Length; f++)
                            {
                                if (respawns[f].GetComponent<MyPrefab>().specialValue == 1)
                                {
                                    generatedObj.GetComponent<ProgrammableObject>().originalRespawn = respawns[f];
                                    generatedObj.GetComponent<ProgrammableObject>().currentRespawn = respawns[f].GetComponentInChildren<RespawnScript>().myRespawnNumber;
                                }
                            }
                            GameObject activeBuildButton = GameObject.Find("BLoop");
                            activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                            activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);

                        }

                    }
                    if (generatedObj.tag == "Collectible")
                    {
                        sceneManager.GetComponent<SceneManagement>().collectBlockSaveHandler.GetComponent<CollectBlockSave>().collectBlocks.Add(generatedObj);
                        // Collectibles loaded from a local save are registered and then
                        // deactivated.
                        generatedObj.SetActive(false);
                    }
                    if ((generatedObj.tag == "PowerSwitch") || (generatedObj.tag == "DoublePowerSwitch"))
                    {
                        sceneManager.GetComponent<SceneManagement>().switchSaveHandler.GetComponent<SwitchSave>().allSwitches.Add(generatedObj);
                    }
                    if (generatedObj.tag == "Respawn")
                    {
                        sceneManager.GetComponent<SceneManagement>().respawns.Add(generatedObj);
                        generatedObj.GetComponentInChildren<RespawnScript>().myRespawnNumber = sceneManager.GetComponent<SceneManagement>().respawns.IndexOf(generatedObj);
                    }
                    if (generatedObj.name.Contains("Teleporter"))
                    {
                        GameObject activeBuildButton = GameObject.Find("BTeleporter");
                        activeBuildButton.GetComponentInChildren<BuildPrefabClick>().counter = 0;
                        activeBuildButton.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);
                    }

                    if (generatedObj.name.Contains("MiniBot"))
                    {

                        generatedObj.GetComponent<ProgrammableObject>().hackCode = levelObjectsData[g].hackValue;
                        generatedObj.GetComponent<ProgrammableObject>().needsHack = levelObjectsData[g].booleanValue;
                        Vector3 pos = levelObjectsData[g].secondObjectPosition; Vector2 pos2 = levelObjectsData[g].thirdObjectPosition;
                        // A hack code of "0" becomes "000" here too, before the code rock reads
                        // it.
                        if(generatedObj.GetComponent<ProgrammableObject>().hackCode=="0")
                        {
                            generatedObj.GetComponent<ProgrammableObject>().hackCode = "000";
                        }
                        sceneManager.GetComponent<SceneManagement>().botSaveHandler.GetComponent<BotsSave>().allBots.Add(generatedObj);
                        generatedObj.GetComponent<ProgrammableObject>().hackPanel = sceneManager.GetComponent<SceneManagement>().hackPanel;

                        GameObject codeRock = Instantiate(Resources.Load("Prefabs/CodeRockEd"), pos, Quaternion.identity) as GameObject;
                        DontDestroyOnLoad(codeRock);
                        generatedObj.GetComponent<ProgrammableObject>().myRock = codeRock;
                        codeRock.GetComponent<CodeRock>().myCode = generatedObj.GetComponent<ProgrammableObject>().hackCode;
                        codeRock.GetComponent<CodeRock>().SetCodeFromString();



                        GameObject botSpawn = Instantiate(Resources.Load("Prefabs/BotSpawn"), pos2, Quaternion.identity) as GameObject;
                        DontDestroyOnLoad(botSpawn);
                        generatedObj.GetComponent<ProgrammableObject>().respawnPoint = botSpawn;


                        botSpawn.transform.eulerAngles = new Vector3(botSpawn.transform.eulerAngles.x + 90, botSpawn.transform.eulerAngles.y, botSpawn.transform.eulerAngles.z);
                        print("MINI BotsSave LOAD "+levelObjectsData[g].booleanValue);

                    }


                }


            }
        }
            yield return null;
        

    }
    
}


/// <summary>
/// One saved level object, as produced by SaveAll and consumed by both load paths.
/// </summary>
public class LevelObjectSaveValues
{
    /// <summary>
    /// Prefab name under Resources/Prefabs used to respawn the object.
    /// </summary>
    public string objectName { get; set; }
    public Vector3 objectPosition { get; set; }
    /// <summary>
    /// Per-object setting: the platform setup value for Ground, and the respawn selector (1 or 2)
    /// for Respawn objects.
    /// </summary>
    public int specialValue { get; set; }
    public string hackValue { get; set; }
    /// <summary>
    /// Restored into ProgrammableObject.needsHack for MiniBots.
    /// </summary>
    public bool booleanValue { get; set; }
    /// <summary>
    /// Code rock position; the load paths read it and thirdObjectPosition only for MiniBots.
    /// </summary>
    public Vector3 secondObjectPosition { get; set; }
    public Vector3 thirdObjectPosition { get; set; }
}
