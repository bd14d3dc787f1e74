/*
 * Starts a level, either from a menu entry or from a typed name. It fills GameManager's start
 * fields and then loads a scene asynchronously. LoadLevelFromMain picks the published scene or the
 * builder scene and its save folder from playOnly, and starts the load three seconds after
 * operating the loading doors. LoadNewLevel reloads the active scene with the typed level, after
 * first destroying the objects of a user-made level. Both set shouldLoadLevel, levelToStart,
 * levelToRemove and sceneToStart before the load begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class OwnLevelLoad : MonoBehaviour
{
    public GameObject gManager;
    public GameObject topDoor;
    public GameObject bottomDoor;
    private GameObject sceneManager;
    public bool editorLevels;
    List<GameObject> levelObjectsToDestroy = new List<GameObject>();
    private AsyncOperation ao;
    // Use this for initialization
    void Start()
    {
        gManager = GameObject.Find("GameManager");
        sceneManager = GameObject.Find("SceneManagment");
    }

    IEnumerator LoadTheLevel()
    {
        // These locals hide the topDoor and bottomDoor fields; the doors are looked up by name in
        // the current scene on each call.
        GameObject topDoor = GameObject.Find("TopHalf");
        GameObject bottomDoor = GameObject.Find("BottomHalf");
        topDoor.GetComponent<LoadDoorOpen>().OperateDoor();
        bottomDoor.GetComponent<LoadDoorOpen>().OperateDoor();
        topDoor.GetComponent<LoadDoorOpen>().text.GetComponent<Text>().text = "SB";
        // The scene load starts only after the doors have had three seconds to move.
        yield return new WaitForSeconds(3);
        string sceneName = gManager.GetComponent<GameManager>().sceneToStart;
        ao = SceneManager.LoadSceneAsync(sceneName);
        ao.allowSceneActivation = true;
        yield return null;
    }

    public void LoadLevelFromMain()
    {
        // Entries outside the editor list always open for play only; editor entries keep whatever
        // playOnly GameManager already holds.
        if (!editorLevels)
        {
            gManager.GetComponent<GameManager>().playOnly = true;
        }
        string levelNameText = GetComponent<LevelBox>().levelName.GetComponent<Text>().text;
        // Spaces become underscores, so "My Level" becomes "My_Level"; an empty name stops the
        // load.
        string levelNameReplaced = levelNameText.Replace(" ", "_");
        if (levelNameReplaced != string.Empty)
        {
            if (gManager.GetComponent<GameManager>().playOnly)
            {
                gManager.GetComponent<GameManager>().sceneToStart = "PublishedScene";
                gManager.GetComponent<GameManager>().saveFolder = "PublishedLevels";
            }
            else
            {
                gManager.GetComponent<GameManager>().sceneToStart = "LevelBuilder";
                gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
            }
            gManager.GetComponent<GameManager>().levelToStart = levelNameReplaced;
            gManager.GetComponent<GameManager>().levelNumber = 99;
            // levelToRemove records the menu scene being left.
            gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
            gManager.GetComponent<GameManager>().shouldLoadLevel = true;
            StartCoroutine(LoadTheLevel());

        }
    }



    public void LoadNewLevel()
    {
        GameObject levelInput = GameObject.Find("LoadLevelText");
        string levelNameText = levelInput.GetComponent<Text>().text;
        string levelNameReplaced = levelNameText.Replace(" ", "_");
        if (levelNameReplaced != string.Empty)
        {
            GetComponent<AudioSource>().Play();

            sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
            if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel)
            {
                sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
                // The list is read from the user-level save handler's LevelObjects, and each
                // object in it is destroyed before the reload.
                levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;

                for (int i = 0; i < levelObjectsToDestroy.Count; i++)
                {
                    Destroy(levelObjectsToDestroy[i]);
                    print("destoyed");
                }
            }
            gManager.GetComponent<GameManager>().levelToStart = levelNameReplaced;
            // sceneToStart is the active scene, so this reloads the current scene with the new
            // level name.
            gManager.GetComponent<GameManager>().sceneToStart = SceneManager.GetActiveScene().name;
            gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
            gManager.GetComponent<GameManager>().shouldLoadLevel = true;
            ao = SceneManager.LoadSceneAsync(gManager.GetComponent<GameManager>().sceneToStart);
            ao.allowSceneActivation = true;
            
        }
    }

    /// <summary>
    /// Needs ao from an earlier LoadLevelFromMain or LoadNewLevel call; before that ao is null.
    /// </summary>
    public void BeginLoad()
    {
        ao.allowSceneActivation = true;
    }

}
