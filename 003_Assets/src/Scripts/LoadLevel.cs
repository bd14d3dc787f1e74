/*
 * Restarts the current level behind a door transition. Start caches the GameManager, the doors
 * held by SceneManagement and the load panel, and hides the panel. ReloadCurrentLevel picks the
 * save folder by scene kind and then either calls LevelLoader or opens the panel. LevelLoader
 * records the active scene in the GameManager, toggles both doors and starts CloseAndLoad, which
 * loads that scene once the doors have had time to move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour {

    public GameObject gManager;
    public GameObject topDoor;
    public GameObject bottomDoor;
    private GameObject levelEditLoad;
    private GameObject sceneManager;
    private AsyncOperation ao;
    private List<GameObject> levelObjectsToDestroy = new List<GameObject>();
    
    // Use this for initialization
    void Start () {
        gManager = GameObject.Find("GameManager");
        sceneManager = GameObject.Find("SceneManagment");
        levelEditLoad = GameObject.Find("LoadLevelPanel");
        topDoor = sceneManager.GetComponent<SceneManagement>().topDoor;
        bottomDoor = sceneManager.GetComponent<SceneManagement>().bottomDoor;
        if (levelEditLoad)
        {
            levelEditLoad.SetActive(false);
        }
    }

    public void ReloadCurrentLevel()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PublishedScene")
        {
            gManager.GetComponent<GameManager>().saveFolder = "PublishedLevelsPlay";
            LevelLoader();
        }
        else if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel == true)
        {
            gManager.GetComponent<GameManager>().saveFolder = "CustomLevels";
            levelEditLoad.SetActive(true);
        }
        else
        {
            gManager.GetComponent<GameManager>().saveFolder = "MainLevels";
            LevelLoader();
        }

    }

    public void LevelLoader()
    {
        print("i play here");
        GetComponent<AudioSource>().Play();
        sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
        if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel == true)
        {
            sceneManager.GetComponent<SceneManagement>().changeOfScene = true;
            // Each object held in the LevelObjects list of the user level's save handler is
            // destroyed before the scene reloads.
            levelObjectsToDestroy = sceneManager.GetComponent<SceneManagement>().userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects;
            for (int i = 0; i < levelObjectsToDestroy.Count; i++)
            {
                Destroy(levelObjectsToDestroy[i]);
                print("destoyed");
            }
        }

        // The active scene's name goes into both sceneToStart and levelToRemove, so the same scene
        // is loaded again.
        gManager.GetComponent<GameManager>().sceneToStart = SceneManager.GetActiveScene().name;
        gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
        gManager.GetComponent<GameManager>().shouldLoadLevel = true;
        topDoor.GetComponent<LoadDoorOpen>().OperateDoor();
        bottomDoor.GetComponent<LoadDoorOpen>().OperateDoor();
        StartCoroutine(CloseAndLoad());
    }
    IEnumerator CloseAndLoad ()
    {
        // Two seconds matches the lerpTime of LoadDoorOpen, so the doors finish moving before the
        // single-mode load replaces the scene.
        yield return new WaitForSeconds(2f);
         ao = SceneManager.LoadSceneAsync(gManager.GetComponent<GameManager>().sceneToStart);
        ao.allowSceneActivation = true;
    }

    public void BeginLoad ()
    {
        // ao is only assigned after the wait in CloseAndLoad, so this call works only once that
        // load has begun.
        ao.allowSceneActivation = true;
    }
}
